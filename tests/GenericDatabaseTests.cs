/*
 * Runs GenericDatabase against a SQLite file that is created afresh for each test. xUnit builds a
 * new instance of the class for every test, so the constructor creates a three-row items table and
 * Dispose deletes the file afterwards. The tests cover each way of running a command: filling a
 * DataSet through an adapter type, reading a scalar with a fallback, and the reader callbacks with
 * or without a hasRows flag and extra arguments. They also cover non-query row counts and the
 * exception raised when the connection string is missing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using Britelio.Database;
using Mono.Data.Sqlite;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Runs GenericDatabase against a real SQLite file in a temp folder.
    /// </summary>
    public class GenericDatabaseTests : IDisposable
    {
        /// <summary>
        /// The GUID name keeps the files of separate test instances from colliding.
        /// </summary>
        private readonly string _file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");
        private readonly IGenericDatabase _db;

        public GenericDatabaseTests()
        {
            _db = new GenericDatabase<SqliteConnection, SqliteCommand>("Data Source=" + _file);
            // SQLite assigns an INTEGER PRIMARY KEY as the rowid, so the three inserts get ids 1,
            // 2 and 3, which the id filters in the tests depend on.
            _db.RunNon("CREATE TABLE items (id INTEGER PRIMARY KEY, name TEXT, note TEXT)");

            foreach (var name in new[] { "one", "two", "three" })
                _db.RunNon("INSERT INTO items (name) VALUES (@name)", parameters: Parameters("@name", name));
        }

        public void Dispose()
        {
            File.Delete(_file);
        }

        /// <summary>
        /// Wraps one parameter in the list shape that the run methods accept.
        /// </summary>
        private static List<DbParameter> Parameters(string name, object value)
        {
            return new List<DbParameter> { new SqliteParameter(name, value) };
        }

        /// <summary>
        /// Reads column 0 of every row and returns an empty string when there are no rows.
        /// </summary>
        private static string ReadNames(DbDataReader reader)
        {
            var names = new List<string>();
            while (reader.Read())
                names.Add(reader.GetString(0));
            return string.Join(",", names);
        }

        [Fact]
        public void RunFillsDataSet()
        {
            var data = _db.Run<SqliteDataAdapter>("SELECT id, name FROM items ORDER BY id");

            Assert.Equal(3, data.Tables[0].Rows.Count);
            Assert.Equal("three", data.Tables[0].Rows[2]["name"]);
        }

        [Fact]
        public void RunScalarReturnsValueOrDefault()
        {
            // The fallback is a long, to match the Int64 that SQLite returns for COUNT(*).
            Assert.Equal(3L, _db.Run("SELECT COUNT(*) FROM items", 0L));
            Assert.Equal("two", _db.Run("SELECT name FROM items WHERE id = @id", "none", parameters: Parameters("@id", 2)));
            // Both a missing row (id 99) and a NULL note produce the fallback.
            Assert.Equal("none", _db.Run("SELECT name FROM items WHERE id = @id", "none", parameters: Parameters("@id", 99)));
            Assert.Equal("none", _db.Run("SELECT note FROM items WHERE id = @id", "none", parameters: Parameters("@id", 1)));
        }

        [Fact]
        public void RunReaderForms()
        {
            // These are the four callback shapes: with or without the hasRows flag, and with or
            // without the args array.
            Func<DbDataReader, bool, string> withHasRows = (reader, hasRows) => hasRows + ":" + ReadNames(reader);
            Func<DbDataReader, string> build = ReadNames;
            Func<DbDataReader, bool, object[], string> withArgs = (reader, hasRows, args) => args[0] + ReadNames(reader);
            Func<DbDataReader, object[], string> buildWithArgs = (reader, args) => args[0] + ReadNames(reader);
            var all = "SELECT name FROM items ORDER BY id";
            var none = "SELECT name FROM items WHERE id > @id";

            Assert.Equal("True:one,two,three", _db.Run(all, withHasRows));
            // With no matching rows, the hasRows form still returns the callback's output with
            // False, while the forms that take a fallback return "empty" instead of the callback's
            // empty string.
            Assert.Equal("False:", _db.Run(none, withHasRows, parameters: Parameters("@id", 9)));
            Assert.Equal("one,two,three", _db.Run(all, build, "empty"));
            Assert.Equal("empty", _db.Run(none, build, "empty", parameters: Parameters("@id", 9)));
            // Values placed after the command type and parameter list reach the callback as args,
            // so args[0] is "names:".
            Assert.Equal("names:one,two,three", _db.Run(all, withArgs, CommandType.Text, null, 30, "names:"));
            Assert.Equal("names:one,two,three", _db.Run(all, buildWithArgs, "empty", CommandType.Text, null, 30, "names:"));
            Assert.Equal("empty", _db.Run(none, buildWithArgs, "empty", CommandType.Text, Parameters("@id", 9), 30, "names:"));
        }

        [Fact]
        public void RunNonReturnsRowsChanged()
        {
            // Ids 2 and 3 are both greater than 1, so two rows change.
            Assert.Equal(2, _db.RunNon("UPDATE items SET note = @note WHERE id > @id", parameters: new List<DbParameter> { new SqliteParameter("@note", "x"), new SqliteParameter("@id", 1) }));
        }

        [Theory]
        [InlineData(null)]
        [InlineData("")]
        public void MissingConnectionStringThrows(string connectionString)
        {
            // Construction succeeds without a connection string; the check happens only when a
            // command runs.
            var db = new GenericDatabase<SqliteConnection, SqliteCommand> { ConnectionString = connectionString };

            // The exception names the ConnectionString property as its parameter.
            var error = Assert.Throws<ArgumentNullException>(() => db.RunNon("SELECT 1"));
            Assert.Equal("ConnectionString", error.ParamName);
        }
    }
}
