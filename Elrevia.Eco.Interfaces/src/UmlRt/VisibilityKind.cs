namespace Elrevia.Eco.UmlRt
{
	
	
	/// <summary>
	/// The visibility of a feature.
	/// </summary>
	public enum VisibilityKind
	{
		/// <summary>
		/// The numeric values are part of the contract; keep them when reordering.
		/// </summary>
		Private_ = 0,
		Protected_ = 1,
		Public_ = 2,
		Package = 3
	}
}
