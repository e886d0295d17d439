using System.ComponentModel;

namespace Elrevia.Eco.Handles
{
	/// <summary>
	/// Used to signal that a list has changed.
	/// </summary>
	public delegate void SignalListChangedHandler(ListChangedEventArgs args);
}
