namespace Elrevia.Eco.Persistence.Connection
{
	/// <summary>
	/// Base interface for query interfaces
	/// </summary>
	public interface IQueryBase: IParameterized
	{
		/// <summary>
		/// SqlText is read-only, so the SQL changes only through AssignSqlText.
		/// </summary>
		string SqlText { get; }
		void AssignSqlText(string sql);
	}
}
