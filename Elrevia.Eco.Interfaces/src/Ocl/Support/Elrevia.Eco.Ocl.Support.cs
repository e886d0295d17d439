using Elrevia.Eco.Cache;
using Elrevia.Eco.DataRepresentation;
using Elrevia.Eco.Ocl;
using Elrevia.Eco.UmlRt;
using Elrevia.Eco.Services;
using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.Ocl.Support;
using Elrevia.Eco.Subscription;

namespace Elrevia.Eco.Ocl.Support
{	
	#region Interfaces used when implementing Ocl Support
	
	#region IOclNamedEnumLiteral

	public interface IOclNamedEnumLiteral : IOclValue
	{
		string Name { get; }
	}

	#endregion
	
	#region IOclOperation
	
	/// <summary>
	/// Operation in the expression language, with formal parameters, result type deduction and
	/// evaluation.
	/// </summary>
	public interface IOclOperation
	{
		IOclType[] FormalParameters { get; }
		string Name { get; }
		/// <summary>
		/// If false (default), the result is never readonly. 
		/// If true the result depends on the arguments: for each 
		/// element in the arg array equal to true, the result 
		/// readonly state is also true.
		/// </summary>
		bool ResultIsReadOnly(bool[] args);
		bool IsDotNotation { get;}
		bool IsPostFix { get;}
		/// <summary>
		/// When true, the arguments are first brought to a common type.
		/// </summary>
		bool ArgsNeedCommonType { get; }

		/// <summary>
		/// Reads the argument values and writes the result through parameters.
		/// </summary>
		void Evaluate(IOclOperationParameters parameters);
		IOclType ResultType { get;}
		OclResultTypeDeduceMethod DeduceMethod { get;}
		/// <summary>
		/// Called with the support services before the operation is used.
		/// </summary>
		void Initialize(IOclOperationSupport support);
	}
	#endregion

	#region IOclOperationParameters

	public interface IOclOperationParameters
	{
		IOclValue[] Values {get;}
		IOclValue Result { get; set; }
		/// <summary>
		/// Subscribers that evaluation registers with, so the result can be recomputed when its
		/// inputs change.
		/// </summary>
		SubscriberPair SubscriberBlock {get; set;}
	}

	#endregion
	
	#endregion
}
