using System;

namespace Elrevia.Eco.Persistence
{
	/// <summary>
	/// Indicates success for an update operation.
	/// </summary>
	[Serializable]
	public sealed class OkResult : UpdateResult
	{
		/// <summary>
		/// Always false for this class.
		/// </summary>
		/// <value>False.</value>
		public override bool Failed
		{
			// Success is constant, so callers need not read FailureReason.
			get {return false;}
		}

		/// <summary>
		/// Always the empty string for this class.
		/// </summary>
		/// <value>The empty string "".</value>
		public override string FailureReason
		{
			// An empty string rather than null, so callers can use it without a null check.
			get {return "";}
		}
	}
}
