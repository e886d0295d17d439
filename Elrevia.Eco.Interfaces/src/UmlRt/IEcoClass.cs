/*
 * Adds class-level model settings to a classifier: persistence, versioning, link class, optimistic
 * locking mode and default region generation. It also exposes all structural features, the index
 * where the class's own features begin, its superclass and an internal index.
 */
using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.Services;
using Elrevia.Eco.UmlRt;

namespace Elrevia.Eco.UmlRt
{
	/// <summary>
	/// Summary description for IEcoClass.
	/// </summary>
	public interface IEcoClass: IEcoClassifier
	{
		string DefaultStringRepresentation { get; }
		bool Versioned { get; }
		IStructuralFeatureCollection AllStructuralFeatures { get; }
		int FirstOwnStructuralFeatureIndex { get; }
		IClass SuperClass { get; }
		bool Persistent { get; }
		bool IsLinkClass { get; }
		int InternalIndex { get; }
		bool GenerateDefaultRegion { get; }
		Elrevia.Eco.UmlRt.OptimisticLockingMode OptimisticLockingMode { get; }
	}
}
