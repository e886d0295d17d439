using System.Data;

namespace Elrevia.Eco.Persistence.Connection
{
	/// <summary>
	/// Interface for a component that has parameters. Obviously used when putting
	/// values into columns.
	/// </summary>
	public interface IParameterized
	{
		void ClearParams();
		/// <summary>
		/// Parameters are looked up by name as ADO.NET IDataParameter objects.
		/// </summary>
		IDataParameter ParamByName(string value);
	}
}
