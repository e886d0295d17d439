using System;

namespace Elrevia.Data.Common {

	/// <summary>
	/// Raised by the RENVEREL client classes.
	/// </summary>
	public class RenverelException : Exception {

		public RenverelException(string message) : base(message) {
		}
	}
}
