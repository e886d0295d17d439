/*
 * Answers type questions about an expression for a context classifier, optionally with a variable
 * list. It gives the result type, the structural feature reported by ExpressionModelInfo, and
 * whether the expression is read-only. It also lists the installed OCL operations and accepts new
 * ones.
 */
using Elrevia.Eco.Ocl.Support;
using Elrevia.Eco.UmlRt;

namespace Elrevia.Eco.Services
{
	/// <summary>
	/// Summary description for IOclTypeService.
	/// </summary>
	public interface IOclTypeService
	{
		IClassifier ExpressionType (string expression, IClassifier context, bool reRaise);
		IClassifier ExpressionType (string expression, IClassifier context, bool reRaise, 
			IExternalVariableList variableList);
		IStructuralFeature ExpressionModelInfo(string expression, 
			IClassifier context, bool reRaise);
		IStructuralFeature ExpressionModelInfo(string expression, IClassifier context, 
			bool reRaise, IExternalVariableList variableList);
		bool ExpressionIsReadOnly(string expression, IClassifier context, 
			bool reRaise);
		bool ExpressionIsReadOnly(string expression, IClassifier context, 
			bool reRaise, IExternalVariableList variableList);
		IOclOperation[] InstalledOclOperations { get; }
		void InstallOperation(IOclOperation operation);
	}
}
