namespace Elrevia.Eco.Persistence.Connection
{
	/// <summary>
	/// A query: a data set whose SQL and parameters are set before it is opened.
	/// </summary>
	public interface IQuery : IDataSet, IQueryBase
	{
	}
}
