namespace Elrevia.Eco.UmlRt
{
	/// <summary>
	/// A feature of an IClassifier
	/// </summary>
	public interface IFeature : IModelElement
	{
		/// <summary>
		/// Returns the scope (instance or classifier) of the Feature
		/// </summary>
		ScopeKind OwnerScope {get;}

		/// <summary>
		/// Returns the visibility (private, protected, public or package) of the feature.
		/// </summary>
		VisibilityKind Visibility {get;}

		/// <summary>
		/// Returns the IClassifier owner of the feature.
		/// </summary>
		IClassifier Owner {get;}

		/// <summary>
		/// Returns whether this is a method or field
		/// </summary>
		FeatureType FeatureType {get;}		
	}
}
