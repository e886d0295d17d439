namespace Elrevia.Eco.WinForm
{
	/// <summary>
	/// Enumeration that defines which user interventions are relevant.
	/// This enumeration is used by both ListActionEventArgs and 
	/// EcoActionEventArgs.
	/// </summary>
	public enum EcoAction
	{
		/// <summary>
		/// No user intervention
		/// </summary>
		None,
		/// <summary>
		/// Actions on the whole EcoSpace or its database, as opposed to ListAction, which acts on a
		/// single list.
		/// </summary>
		UpdateDatabase,
		Undo,
		Redo,
		SetCheckPoint,
		ToggleActive,
		CreateSchema,
		EvolveSchema
	}
}
