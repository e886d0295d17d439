using Elrevia.Eco.Persistence.Connection;

namespace Elrevia.Eco.Persistence
{
	/// <summary>
	/// Summary description for IAutoIncAttributemapping.
	/// </summary>
	public interface IAutoIncAttributemapping: ISingleColumnAttributemapping
	{
		/// <summary>
		/// Takes the database so that the column change can be applied through it.
		/// </summary>
		void MakeColumnAutoInc(string tableName, string columnName, IDatabase database);
	}
}
