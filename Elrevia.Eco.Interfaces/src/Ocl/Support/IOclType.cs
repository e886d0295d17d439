/*
 * Describes a type as the OCL evaluator sees it. Predicates classify the type, IsSameType,
 * ConformsTo and LeastCommonType compare it with a second type, and the collection members move
 * between a type and its collection forms.
 */
using System;
using Elrevia.Eco.UmlRt;

namespace Elrevia.Eco.Ocl.Support
{
	/// <summary>
	/// Type information used by the OCL evaluator.
	/// </summary>
	public interface IOclType
	{
		string Name();
		bool IsListType();
		bool IsObjectListType();
		bool IsObjectType();
		bool IsPrimitiveType();
		bool IsEnumType();
		bool IsSimpleType();
		bool IsSameType(IOclType oclType);
		bool ConformsTo(IOclType oclType);
		bool HasUmlType();
		IOclType BagType();
		IOclType SetType();
		IOclType SequenceType();
		IOclType OrderedSetType();
		IOclType CollectionType { get; }
		IOclType ElementType { get; }
		IOclType LeastCommonType(IOclType oclType);
		IClassifier UMLType { get; }
	}
}
