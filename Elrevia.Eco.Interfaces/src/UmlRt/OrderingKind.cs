namespace Elrevia.Eco.UmlRt
{
	
	
	/// <summary>
	/// The ordering of a multi-valued feature.
	/// </summary>
	public enum OrderingKind
	{
		/// <summary>
		/// Ordered is zero, so a defaulted value means ordered.
		/// </summary>
		Ordered = 0,
        Unordered = 1
	}
}
