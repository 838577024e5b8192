/*
 * Declares the call for commands run only for their effect, which returns the row count the
 * provider reports.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace Britelio.Database
{
	[Obsolete("Please use the Britelio.Database nuget")]
	public interface IGenericDatabaseRunNon
	{
		int RunNon(string query, CommandType commandType = CommandType.Text, List<DbParameter> parameters = null, int timeOut = 30); 
	}
}
