namespace Elrevia.Eco.WinForm
{
	/// <summary>
	/// Enumeration that defines which user interventions are relevant.
	/// This enumeration is used by both ListActionEventArgs and 
	/// EcoActionEventArgs.
	/// </summary>
	public enum ListAction
	{
		/// <summary>
		/// No user intervention
		/// </summary>
		None,
		/// <summary>
		/// Navigation, editing and link actions a list control can raise on its current element.
		/// </summary>
		Add,
		Delete,
		MovePrev,
		MoveNext,
		MoveFirst,
		MoveLast,
		Unlink,
		Reload,
		ShowAutoForm,
		MoveUp,
		MoveDown
	}
}
