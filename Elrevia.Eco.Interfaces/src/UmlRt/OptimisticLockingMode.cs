namespace Elrevia.Eco.UmlRt
{
	/// <summary>
	/// The Optimistic locking mode for an Eco class
	/// </summary>
	public enum OptimisticLockingMode
	{
		/// <summary>
		/// No optimistic locking
		/// </summary>
		Off = 0,											
		/// <summary>
		/// Optimistic locking is performed by checking the modified members 
		/// of the object against the members of the row in the database.
		/// </summary>
		ModifiedMembers = 1,
		/// <summary>
		/// Optimistic locking is performed by checking all members 
		/// of the object against the members of the row in the database.
		/// </summary>
		AllMembers = 2,
		/// <summary>
		/// Optimistic locking is performed by checking the object timestamp against the
		/// timestamp of the row in the database.
		/// </summary>
		TimeStamp = 3
	}
}
