using System;

namespace Elrevia.Eco.Internal
{
	/// <summary>
	/// State of the system's transaction; nothing but the unit's holder uses it yet.
	/// </summary>
	public enum TBoldTransactionState
	{
		Default = 0
	}

	/// <summary>
	/// Raised when an optimistic locking check fails.
	/// </summary>
	public delegate void TBoldOptimisticLockingFailedEvent(object Sender, EventArgs e);

	/// <summary>
	/// Arguments of an object id change.
	/// </summary>
	public class IdChangedEventargs : EventArgs
	{
	}
}
