using System;
using System.Runtime.Serialization;
using Elrevia.Eco.Exceptions;

namespace Elrevia.Eco.ObjectRepresentation
{
	/// <summary>
	/// This exception should be thrown if an object could not be deleted.
	/// </summary>
	[Serializable]
	public class EcoObjectDeleteException : EcoException
	{
		// Public

		public EcoObjectDeleteException()
			: base()
		{
		}

		/// <summary>
		/// Passes the message through unchanged to the base exception.
		/// </summary>
		public EcoObjectDeleteException(string message)
			: base(message)
		{
		}

		/// <summary>
		/// Keeps the inner exception so the original cause of the failed delete stays reachable.
		/// </summary>
		public EcoObjectDeleteException(string message, Exception inner)
			: base(message, inner)
		{
		}

		// Protected

		protected EcoObjectDeleteException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
		
	}
}
