using Elrevia.Eco.Persistence.Connection;

namespace Elrevia.Eco.Persistence
{
	/// <summary>
	/// Summary description for IAutoIncIdMapper.
	/// </summary>
	public interface IAutoIncIdMapper
	{
		/// <summary>
		/// Gets the table and column to prepare, and ColumnTypeForAutoInc gives the type for that
		/// column.
		/// </summary>
		void InitializeAutoIncField(string tableName, string columnName, IDatabase database);
		string ColumnTypeForAutoInc();
	}
}
