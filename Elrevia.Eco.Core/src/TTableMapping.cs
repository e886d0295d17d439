namespace Elrevia.Eco.Internal
{
	/// <summary>
	/// Where a class's members are stored: in its own table, in its parent's table, in the
	/// tables of its children, or in a table that exists already outside the model.
	/// </summary>
	public enum TTableMapping
	{
		tmOwn,
		tmParent,
		tmChildren,
		tmImported
	}

	/// <summary>
	/// Optimistic locking as written in the tagged values; bolmDefault defers to the superclass
	/// or the model.
	/// </summary>
	public enum TBoldOptimisticLockingMode
	{
		bolmDefault,
		bolmOff,
		bolmModifiedMembers,
		bolmAllMembers,
		bolmTimeStamp
	}

	/// <summary>
	/// Delete action of an association end as written in the tagged values; daDefault (the
	/// default value) defers to the model's choice from the aggregation kind.
	/// </summary>
	public enum TDeleteAction
	{
		daDefault,
		daAllow,
		daProhibit,
		daCascade
	}
}
