// Stands in for the Renverel ADO.NET data provider's schema enums (Elrevia.Data.Schema), which no package registry serves.
// Only the members the project uses.
namespace Elrevia.Data.Schema
{
	/// <summary>
	/// Which tables ISQLMetaData.GetTables lists.
	/// </summary>
	public enum TableType
	{
		/// <summary>The user's own tables.</summary>
		TablesOnly,
		/// <summary>The tables of the system catalog.</summary>
		DataDictionary
	}

	/// <summary>
	/// Which indexes ISQLMetaData.GetIndices lists.
	/// </summary>
	public enum IndexType
	{
		/// <summary>The indexes that are not primary keys.</summary>
		Index
	}
}
