namespace Elrevia.Eco.UmlRt
{
	/// <summary>
	/// The action taken for a member when its object is saved.
	/// </summary>
	public enum SaveAction
	{
		/// <summary>
		/// None is zero, so an unset save action does nothing on save.
		/// </summary>
		None = 0,
		Freeze = 1,
		DbAssign = 2
	}
}
