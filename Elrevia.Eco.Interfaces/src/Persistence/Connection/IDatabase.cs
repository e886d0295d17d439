using System;
using System.Data;
using System.Collections.Specialized;

namespace Elrevia.Eco.Persistence.Connection
{
	/// <summary>
	/// Interface to an IDataBase. Since there are more or less general for all System
	/// a number of methods from IDbConnection are repeated in this interface.
	/// </summary>
	public interface IDatabase
	{
		// A small abstraction on a database connection
		void StartTransaction();
		/// <summary>
		/// Commit and RollBack close what StartTransaction opened, and InTransaction shows whether
		/// one is open.
		/// </summary>
		void Commit();
		void RollBack();
		void Open();
		void Close();
		IQuery GetQuery();
		/// <summary>
		/// Each query from GetQuery or GetExecQuery has a matching Release method that takes it
		/// back.
		/// </summary>
		void ReleaseQuery(IQuery Query);
		IExecQuery GetExecQuery();
		void ReleaseExecQuery(IExecQuery Query);
		void ReleaseCachedObjects();
		StringCollection AllTableNames(string pattern, bool systemTables);
		bool SupportsDefaultColumnValues 
		{
			get;
		}

		bool TableExists(string tableName);
		DataTable GetIndexDefsForTable(string tableName);

		bool Connected 
		{
			 get;
		}
		bool InTransaction
		{
			get;
		}

		IDbConnection DbConnection
		{
				get;
		}
		DateTime OpenSince
		{
				get;
		}
	    
		void DisposeConnection();
	}
}
