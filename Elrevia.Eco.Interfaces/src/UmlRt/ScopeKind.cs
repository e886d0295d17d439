namespace Elrevia.Eco.UmlRt
{
	
	
	/// <summary>
	/// The scope of a feature.
	/// </summary>
	public enum ScopeKind
	{
		//The feature applies to each object in the extent
		Instance = 0,
		//The feature applies to the entire extent
		Classifier = 1
	}
}
