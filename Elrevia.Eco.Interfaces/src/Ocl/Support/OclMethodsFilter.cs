using System;

namespace Elrevia.Eco.Ocl.Support
{
	/// <summary>
	/// Filter for selecting OCL methods.
	/// </summary>
	[Flags]
	public enum OclMethodsFilter
	{
		/// <summary>
		/// In this flags enum Any is zero, so Any sets no restriction and IsQueryOnly combines
		/// bitwise.
		/// </summary>
		Any = 0,
		IsQueryOnly = 1
	}

	/// <summary>
	/// How the result type of an OCL operation is deduced.
	/// </summary>
	public enum OclResultTypeDeduceMethod
	{
		ExplicitType,
		LoopVariableType,
		TypeOfSource,
		ListElementTypeOfSource,
		TypeOfFirstParam,
		TypeOfSecondParam,
		LeastCommonType_SourceAndFirstParam,
		LeastCommonType_FirstAndSecondParam,
		FirstParamAsSequence,
		ObjectListFromSourceType,
		MetaType,
		TypeCast,
		SourceAsBag,
		SourceAsSet,
		SourceAsSequence,
		SourceAsOrderedSet,
		ObjectListFromFirstParamType,
		Boolean_TypesMustShareDomain
	}
}
