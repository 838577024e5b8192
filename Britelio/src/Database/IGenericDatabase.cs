using System;

namespace Britelio.Database
{
	[Obsolete("Please use the Britelio.Database nuget")]
	public interface IGenericDatabase : IGenericDatabaseRun, IGenericDatabaseRunNon
	{
	}
}
