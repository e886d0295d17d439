namespace Elrevia.Eco.Handles
{
	/// <summary>
	/// Event handler for derive events.
	/// </summary>
	public delegate void DeriveEventHandler(object sender, DeriveEventArgs e);
}
