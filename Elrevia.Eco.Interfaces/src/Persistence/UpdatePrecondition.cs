using System;

namespace Elrevia.Eco.Persistence
{
	/// <summary>
	/// Base class for classes carrying the information needed to check
	/// values in the database against old values before updating.
	/// </summary>
	[Serializable]
	public abstract class UpdatePrecondition
	{
		/// <summary>
		/// Constructs a new instance of UpdatePrecondition.
		/// </summary>
		protected UpdatePrecondition()
		{}
	}

	/// <summary>
	/// Base class for classes carrying the result of an update
	/// operation.
	/// </summary>
	[Serializable]
	public abstract class UpdateResult
	{
		/// <summary>
		/// Indicates if the operation failed or not.
		/// </summary>
		/// <value>True if the operation failed, false otherwise.</value>
		public abstract bool Failed {get;}

		/// <summary>
		/// A textual description of the reason for the failure.
		/// This property shoud only be used after checking <see cref="UpdateResult.Failed"/>.
		/// </summary>
		/// <value>A textual description of the reason for the failure.</value>
		public abstract string FailureReason {get;}

		/// <summary>
		/// Constructs a new instance of UpdateResult.
		/// </summary>
		protected UpdateResult()
		{}
	}
}
