/*
 * Evaluates OCL expressions and also inherits the type queries of IOclTypeService. The Evaluate
 * overloads take an optional root element and an optional external variable list. The
 * EvaluateAndSubscribe overloads can also take a static root type, plus two subscribers: one for
 * reevaluation and one for resubscription. CreateRetrieveCondition turns an expression, with its
 * root and variables, into an AbstractCondition, which is the type that IPersistenceMapper and
 * IPersistenceService accept for fetching.
 */
using Elrevia.Eco.Ocl.Support;
using Elrevia.Eco.Persistence;
using Elrevia.Eco.Subscription;
using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.UmlRt;

namespace Elrevia.Eco.Services
{
	/// <summary>
	/// Summary description for IOclService.
	/// </summary>
	public interface IOclService: IOclTypeService
	{
		IElement Evaluate(string expression);
		IElement Evaluate(string expression, IExternalVariableList variableList);
		IElement Evaluate (IElement root, string expression);
		IElement Evaluate(IElement root, string expression, IExternalVariableList variableList);
		IElement EvaluateAndSubscribe(IElement root, string expression,
			ISubscriber reevaluateSubscriber, ISubscriber resubscribeSubscriber);
		IElement EvaluateAndSubscribe(IElement root, IExternalVariableList variableList, 
			string expression, ISubscriber reevaluateSubscriber, ISubscriber resubscribeSubscriber);
		IElement EvaluateAndSubscribe(IElement root, IClassifier rootType, 
			string expression, ISubscriber reevaluateSubscriber, ISubscriber resubscribeSubscriber);
		IElement EvaluateAndSubscribe(IElement root, IClassifier rootType, 
			IExternalVariableList variableList, string expression, ISubscriber reevaluateSubscriber, ISubscriber resubscribeSubscriber);
		/// <summary>
		/// @obsolete Use EvaluateAndSubscribe
		/// </summary>
		IElement GetDerivedElement(IElement root, string expression);
		AbstractCondition CreateRetrieveCondition(IElement root, IExternalVariableList variableList, string expression);
	}
}
