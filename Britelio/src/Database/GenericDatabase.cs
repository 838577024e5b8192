/*
 * Runs one command per call against the provider chosen by the connection and command type
 * arguments. Each public method hands RunBase a delegate that captures its local cmd. RunBase
 * opens a fresh connection from the stored connection string, creates the command and writes it
 * into that same variable through its out parameter. Only then does it invoke the delegate, which
 * executes the command and shapes the result. Connection and command are disposed when RunBase
 * returns, so any reader must be fully consumed inside the delegate.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace Britelio.Database
{
	#region Class
	[Obsolete("Please use the Britelio.Database nuget")]
	public class GenericDatabase<GenericDbConnection, GenericDbCommand> : IGenericDatabase, IGenericDatabaseRun, IGenericDatabaseRunNon
		where GenericDbConnection : DbConnection, new()
		where GenericDbCommand : DbCommand, new()
	{
		#region Property
		private string _connectionString;

		public string ConnectionString
		{
			// Write-only; it is read at the start of each call, so a change applies from the next
			// query on.
			set { _connectionString = value; }
		}
		#endregion

		#region Constructors
		public GenericDatabase()
        {
        }

		public GenericDatabase(string connectionString)
		{
			_connectionString = connectionString;
		}
		#endregion

		#region Methods
		public DataSet Run<GenericDbDataAdapter>(string query, CommandType commandType = CommandType.Text, List<DbParameter> parameters = null, int timeOut = 30) where GenericDbDataAdapter : DbDataAdapter, new()
		{
			// RunBase assigns this through its out parameter before the delegate runs, so the
			// lambda sees the live command.
			GenericDbCommand cmd = null;
			return RunBase<DataSet>(out cmd, () =>
			{
				using (var ds = new DataSet())
				{
					using (var adapter = new GenericDbDataAdapter() { SelectCommand = cmd })
					{
						// Fill uses the already open connection and leaves it open for RunBase to
						// dispose.
						adapter.Fill(ds);
					}

					return ds;
				}
			}, query, commandType, parameters, timeOut);
		}

		public T Run<T>(string query, T defaultObject, CommandType commandType = CommandType.Text, List<DbParameter> parameters = null, int timeOut = 30)
		{
			GenericDbCommand cmd = null;
			return RunBase(out cmd, () =>
			{
				var result = cmd.ExecuteScalar();
				// DBNull and null both yield defaultObject; any other value is unboxed, so T must
				// match the provider's type exactly, e.g. a bigint count needs long, not int.
				return ((DBNull.Value != result) && (result != null)) ? (T)result : defaultObject;
			}, query, commandType, parameters, timeOut);
		}

		public T Run<T>(string query, Func<DbDataReader, bool, T> buildItem, CommandType commandType = CommandType.Text, List<DbParameter> parameters = null, int timeOut = 30)
		{
			GenericDbCommand cmd = null;
			return RunBase(out cmd, () =>
			{
				// buildItem receives the reader and whether it has rows, and must finish reading
				// before returning, since the connection is disposed right after.
				var dr = cmd.ExecuteReader(CommandBehavior.CloseConnection);
				return buildItem(dr, dr.HasRows);
			}, query, commandType, parameters, timeOut);
		}

		public T Run<T>(string query, Func<DbDataReader, T> buildItem, T defaultObject, CommandType commandType = CommandType.Text, List<DbParameter> parameters = null, int timeOut = 30)
		{
			GenericDbCommand cmd = null;
			return RunBase(out cmd, () =>
			{
				var dr = cmd.ExecuteReader(CommandBehavior.CloseConnection);
				// With no rows, buildItem is never called and defaultObject is returned.
				return dr.HasRows ? buildItem(dr) : defaultObject;
			}, query, commandType, parameters, timeOut);
		}

		public T Run<T>(string query, Func<DbDataReader, bool, object[], T> buildItem, CommandType commandType = CommandType.Text, List<DbParameter> parameters = null, int timeOut = 30, params object[] args)
		{
			GenericDbCommand cmd = null;
			return RunBase(out cmd, () =>
			{
				var dr = cmd.ExecuteReader(CommandBehavior.CloseConnection);
				// args is passed through unchanged to buildItem.
				return buildItem(dr, dr.HasRows, args);
			}, query, commandType, parameters, timeOut);
		}

		public T Run<T>(string query, Func<DbDataReader, object[], T> buildItem, T defaultObject, CommandType commandType = CommandType.Text, List<DbParameter> parameters = null, int timeOut = 30, params object[] args)
		{
			GenericDbCommand cmd = null;
			return RunBase(out cmd, () =>
			{
				var dr = cmd.ExecuteReader(CommandBehavior.CloseConnection);
				return dr.HasRows ? buildItem(dr, args) : defaultObject;
			}, query, commandType, parameters, timeOut);
		}

		public int RunNon(string query, CommandType commandType = CommandType.Text, List<DbParameter> parameters = null, int timeOut = 30)
		{
			GenericDbCommand cmd = null;
			// Returns the affected-row count as reported by the provider.
			return RunBase(out cmd, () => { return cmd.ExecuteNonQuery(); }, query, commandType, parameters, timeOut);
		}

		private T RunBase<T>(out GenericDbCommand genericDbCommand, Func<T> method, string query, CommandType commandType, List<DbParameter> parameters, int timeOut)
		{
			// A null or empty string is rejected before any connection is made.
			if (string.IsNullOrEmpty(this._connectionString))
				throw new ArgumentNullException("ConnectionString", "Connection string is not set.");

			using (var conn = new GenericDbConnection() { ConnectionString = this._connectionString })
			{
				// A newly created connection starts Closed, so this opens it.
				if (conn.State == ConnectionState.Closed)
					conn.Open();

				// timeOut becomes the command timeout in seconds.
				using (genericDbCommand = new GenericDbCommand()
				{
					CommandType = commandType,
					CommandText = query,
					Connection = conn,
					CommandTimeout = timeOut
				})
				{
					try
					{
						if (parameters != null)
						{
							genericDbCommand.Parameters.AddRange(parameters.ToArray());
						}

						return method();
					}
					finally
					{
						// Clearing detaches the caller's DbParameter objects, even when the
						// command throws, so the same list can be passed to a later call.
						genericDbCommand.Parameters.Clear();
					}
				}
			}
		}
		#endregion
	}
	#endregion
}
