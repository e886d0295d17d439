namespace Elrevia.Eco.Internal
{
	/// <summary>
	/// Kinds of external space event: a class extent changed, an object's embedded or non-embedded
	/// state changed, an object was deleted, or a lock was lost or got.
	/// </summary>
	public enum TBoldEcoSpaceSubscriptionType
	{
		bsClassChanged,
		bsEmbeddedStateOfObjectChanged,
		bsNonEmbeddedStateOfObjectChanged,
		bsLockLost,
		bsGotLocks,
		bsObjectDeleted
	}
}
