namespace Elrevia.Eco.Persistence.Configuration
{
	/// <summary>Specifies the Engine type of a database</summary>
	public enum DataBaseEngine
	{
		/// <summary>Unknown</summary>
		Unknown = 0,
		/// <summary>Interbase SQL dialect 1</summary>
		InterbaseSqlDialect1 = 1,
		/// <summary>Interbase SQL dialect 3</summary>
		InterbaseSqlDialect3 = 2,
		/// <summary> General ANSI Sql-92 </summary>
		GenericANSISQL92 = 3,
		/// <summary>SqlServer RENVEREL</summary>
		SqlServerRenverel = 4,
		/// <summary>SqlServer SqlClient</summary>
		SqlServerSqlClient = 5,
		/// <summary>SqlServer 7 RENVEREL</summary>
		SqlServer7Renverel = 6,
		/// <summary>SqlServer 7 SqlClient</summary>
		SqlServer7SqlClient = 7,
		/// <summary>DBISAM</summary>
		DBISAM = 8,
		/// <summary>Oracle</summary>
		Oracle = 9,
		/// <summary>Advantage</summary>
		Advantage = 10,
		/// <summary>Informix</summary>
		Informix = 11,
		/// <summary>DB2</summary>
		DB2 = 12,
		/// <summary>SqlServer MBCS RENVEREL</summary>
		SqlServerMBCSRenverel = 13,
		/// <summary>SqlServer MBCS SqlClient</summary>
		SqlServerMBCSSqlClient = 14,
		/// <summary>SqlServer7 MBCS RENVEREL</summary>
		SqlServer7MBCSRenverel = 15,
		/// <summary>SqlServer7 MBCS SqlClient</summary>
		SqlServer7MBCSSqlClient = 16,
		/// <summary>Oracle MBCS</summary>
		OracleMBCS = 17,		 
		/// <summary>Interbase v3 MBCS</summary>
		InterbaseSqlDialect3MBCS = 18,
		/// <summary>DB2 MBCS</summary>
		DB2MBCS = 19,
		/// <summary>Sybase ASA ADO.NET Managed Provider</summary>
		SybaseCommon = 20,
		/// <summary>Sybase ASA ADO.NET Managed Provider RENVEREL</summary>
		SybaseRenverel = 21
	}
}
