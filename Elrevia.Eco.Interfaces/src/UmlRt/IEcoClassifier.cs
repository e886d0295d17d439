/*
 * Provides type operations for a classifier: conformance and IsA checks, the least common type
 * with another classifier, and value conversion to another classifier. It also gives the owning
 * type system and whether the classifier is abstract.
 */
using Elrevia.Eco.ObjectRepresentation;

namespace Elrevia.Eco.UmlRt
{
	/// <summary>
	/// Summary description for IEcoClassifier.
	/// </summary>
	public interface IEcoClassifier
	{
		IClassifier LeastCommonType(IClassifier classifier);
		bool ConformsTo(IClassifier classifier);
		object ConvertAsObject(object value, IClassifier toType);
		bool IsA(IClassifier classifier);

		IEcoTypeSystem TypeSystem { get; }
		bool IsAbstract { get; }
	}
    

}
