namespace Elrevia.Eco.Handles
{
	/// <summary>
	/// Event handler for reverse derive events.
	/// </summary>
	public delegate void ReverseDeriveEventHandler(object sender, ReverseDeriveEventArgs e);
}
