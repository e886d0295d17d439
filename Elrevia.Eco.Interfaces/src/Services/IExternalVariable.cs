/*
 * A named variable supplied from outside an expression, with its element, its static UML type and
 * a subscription hook.
 */
using Elrevia.Eco.Subscription;
using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.UmlRt;


namespace Elrevia.Eco.Services
{
	/// <summary>
	/// Summary description for IExternalVariable.
	/// </summary>
	public interface IExternalVariable
	{
		IElement Element { get; }
		string Name { get; }
		IClassifier StaticUmlType { get; }
		void Subscribe(ISubscriber subscriber);
	}
}
