/*
 * Groups what static reasoning about an expression uses: the type system, the OCL type service,
 * the variables and the static UML type.
 */
using Elrevia.Eco.UmlRt;


namespace Elrevia.Eco.Services
{
	/// <summary>
	/// Summary description for IStaticContext.
	/// </summary>
	public interface IStaticContext
	{
		IEcoTypeSystem TypeSystem { get; }
		IOclTypeService OclTypeService { get; }
		IExternalVariableList VariableList { get; }
		IClassifier StaticUmlType { get; }
	}
}
