/*
 * InvalidOperationException subtype that adds no data. It offers the usual message and
 * inner-exception constructors plus the protected one used to deserialize it.
 */
using System;
using System.Runtime.Serialization;


namespace Elrevia.Eco.Services
{
	[Serializable]
	public class OptimisticLockException : InvalidOperationException
	{
		public OptimisticLockException() : base()
		{
		}

		public OptimisticLockException(string message)
			: base(message)
		{
		}

		public OptimisticLockException(string message, Exception inner)
			: base(message, inner)
		{
		}
		
		protected OptimisticLockException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
