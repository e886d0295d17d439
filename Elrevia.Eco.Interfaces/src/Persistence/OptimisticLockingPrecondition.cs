using System;
using Elrevia.Eco.DataRepresentation;


namespace Elrevia.Eco.Persistence
{
	/// <summary>
	/// This class carries the id's and versions of objects in the database that
	/// need to be check for optimistic lock conflicts before an update.
	/// </summary>
	[Serializable]
	public sealed class OptimisticLockingPrecondition : UpdatePrecondition
	{
		#region Public members
		
		/// <summary>
		/// A list of objects to be optimistic locked.
		/// Can be used to append objects to be checked.
		/// </summary>
		/// <value>A list of objects to be optimistic locked.</value>
		public Datablock Datablock
		{
			// Returns the live block, not a copy, which is how callers add objects to be checked.
			get {return m_Datablock;}
		}

		/// <summary>
		/// Indicates whether the list contains any objects to check
		/// or not.
		/// </summary>
		/// <value>True if objects to check exist, false if not.</value>
		public bool HasOptimisticLocks
		{
			// An empty block means there is nothing to lock-check before the update.
			get {return Datablock.Count > 0;}
		}

		#endregion
		
		#region Private members

		/// <summary>
		/// Created with the instance, so Datablock is never null.
		/// </summary>
		Datablock m_Datablock = new Datablock();

		#endregion
	}

	/// <summary>
	/// This class carries the objects that were out-of-date after an update failed
	/// with <see cref="PersistenceLayer.Update"/> because optimistic locking failed.
	/// </summary>
	[Serializable]
	public sealed class OptimisticLockingResult : UpdateResult
	{
		#region Public members

		/// <summary>
		/// A datablock containing the objects that where out-of-date. Empty if
		/// no optimistic locking failure is recorded in the result at hand.
		/// </summary>
		/// <value>A datablock containing the objects that where out-of-date.</value>
		public Datablock Conflicts
		{
			// Live block; whoever detects conflicts fills it directly.
			get {return m_Conflicts;}
		}

		/// <summary>
		/// Returns True if <see cref="Conflicts"/> is non-empty.
		/// </summary>
		/// <value>True if <see cref="Persistence.OptimisticLockingResult.Conflicts"/> is non-empty.</value>
		public override bool Failed
		{
			// Failure is derived only from the conflict count, so a result with no conflicts added
			// counts as success.
			get {return Conflicts.Count > 0;}
		}

		/// <summary>
		/// A textual description of the reason for the failure.
		/// This property shoud only be used after checking <see cref="UpdateResult.Failed"/>.
		/// </summary>
		/// <value>A textual description of the reason for the failure.</value>
		public override string FailureReason
		{
			// The message is formatted with the number of conflicting objects, for example 3 when
			// three objects were out of date.
			get {return Globalization.ResManager.GetString(this, "sOptimisticLockingFailed", Conflicts.Count);}
		}


		#endregion

		#region Private members

		/// <summary>
		/// Readonly, so the reference never changes; only its contents grow.
		/// </summary>
		readonly Datablock m_Conflicts = new Datablock();

		#endregion
	}
}
