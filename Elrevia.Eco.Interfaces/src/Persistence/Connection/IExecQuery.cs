namespace Elrevia.Eco.Persistence.Connection
{
	/// <summary>
	/// Interface for querys that execute (no return value necessary) SQL statements
	/// </summary>
	public interface IExecQuery : IQueryBase
	{
		/// <summary>
		/// A batch opened by StartSqlBatch is closed by either EndSqlBatch or FailSqlBatch.
		/// </summary>
		void StartSqlBatch();
		void EndSqlBatch();
		void FailSqlBatch();
		void ExecSql();
		int RowsAffected { get; }
	}
}
