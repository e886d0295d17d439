/*
 * Holds one OCL evaluation value. The value can be an element, set either as owned or as a
 * reference, or a classifier for type nodes, and TransferValue takes its value from another node.
 */
using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.UmlRt;

namespace Elrevia.Eco.Ocl.Support
{
	/// <summary>
	/// A value node in an OCL evaluation.
	/// </summary>
	public interface IOclValue
	{
		IElement Element { get; }
		IOclType OclType { get; }
		void SetOwnedElement(IElement value);
		void SetReferenceElement(IElement value);
		void SetReferenceClassifier(IClassifier value);
		bool IsTypeNode { get; }
		bool OwnsValue { get; }
		IClassifier ClassifierValue { get; }
		void TransferValue(IOclValue node);
	}
}
