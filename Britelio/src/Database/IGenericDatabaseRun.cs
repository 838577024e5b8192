/*
 * Declares the query overloads that return data. A call can fill a DataSet through a chosen
 * adapter type, read a single scalar with a fallback, or build a result by passing a data reader
 * to a callback, with or without extra arguments.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace Britelio.Database
{
	[Obsolete("Please use the Britelio.Database nuget")]
	public interface IGenericDatabaseRun
	{
		DataSet Run<GenericDbDataAdapter>(string query, CommandType commandType = CommandType.Text, List<DbParameter> parameters = null, int timeOut = 30) where GenericDbDataAdapter : DbDataAdapter, new();
		/// <summary>
		/// In GenericDatabase this returns defaultObject when the query yields DBNull or null.
		/// </summary>
		T Run<T>(string query, T defaultObject, CommandType commandType = CommandType.Text, List<DbParameter> parameters = null, int timeOut = 30);
		/// <summary>
		/// In GenericDatabase, overloads taking a bool tell the callback whether there are rows and
		/// leave the empty case to it, while overloads taking defaultObject skip the callback when
		/// there are none.
		/// </summary>
		T Run<T>(string query, Func<DbDataReader, bool, T> buildItem, CommandType commandType = CommandType.Text, List<DbParameter> parameters = null, int timeOut = 30);
		T Run<T>(string query, Func<DbDataReader, T> buildItem, T defaultObject, CommandType commandType = CommandType.Text, List<DbParameter> parameters = null, int timeOut = 30);
		T Run<T>(string query, Func<DbDataReader, bool, object[], T> buildItem, CommandType commandType = CommandType.Text, List<DbParameter> parameters = null, int timeOut = 30, params object[] args);
		T Run<T>(string query, Func<DbDataReader, object[], T> buildItem, T defaultObject, CommandType commandType = CommandType.Text, List<DbParameter> parameters = null, int timeOut = 30, params object[] args);
	}
}
