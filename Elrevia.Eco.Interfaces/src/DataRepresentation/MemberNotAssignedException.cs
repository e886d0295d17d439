using System;
using System.Runtime.Serialization;

using Elrevia.Eco.Exceptions;

namespace  Elrevia.Eco.DataRepresentation
{

	/// <summary>
	/// This exception should be thrown if a requested field was not yet
	/// initialized.
	/// </summary>
	[Serializable]
	public class MemberNotAssignedException : System.ArgumentException
	{
		// Public

		public MemberNotAssignedException()
			: base()
		{
		}
		
		/// <summary>
		/// Passes the message through unchanged to ArgumentException.
		/// </summary>
		public MemberNotAssignedException(string message)
			: base(message)
		{
		}

		/// <summary>
		/// Keeps the inner exception so the underlying cause stays reachable.
		/// </summary>
		public MemberNotAssignedException(string message, Exception inner)
			: base(message, inner)
		{
		}
		
		// Protected
		
		protected MemberNotAssignedException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
		
	}
}
