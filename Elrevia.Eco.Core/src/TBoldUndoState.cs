using Elrevia.Eco.Cache;

namespace Elrevia.Eco.Internal
{
	/// <summary>
	/// Mode of the undo handler: recording changes normally, or replaying an undo or a redo
	/// block (changes made then are not recorded as new undo steps).
	/// </summary>
	public enum TBoldUndoState
	{
		busNormal,
		busUndoing,
		busRedoing
	}

	/// <summary>
	/// Kind of an undo block; blocks are made with the default kind.
	/// </summary>
	public enum UndoBlockKind
	{
		Default = 0
	}

	/// <summary>
	/// What replaying an undo block does with an object: keep using it, delete it, or (for an
	/// object with no locator) bring it back as an existing persistent, new persistent or
	/// transient object.
	/// </summary>
	public enum ObjectAction
	{
		oaUse,
		oaDelete,
		oaExisingPersistent,
		oaNewPersistent,
		oaTransient
	}

	/// <summary>
	/// The two value spaces of one replayed block and the objects it touches: UnDoValueSpace holds
	/// the state to return to, RedoValueSpace collects the state being left.
	/// </summary>
	public struct UndoContext
	{
		public TBoldFreeStandingValueSpace RedoValueSpace;
		public TBoldFreeStandingValueSpace UnDoValueSpace;
		public Locator[] ObjectIds;
	}
}
