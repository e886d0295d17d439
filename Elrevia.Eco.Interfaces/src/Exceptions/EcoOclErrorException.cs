/*
 * Abstract base for exceptions about an expression: each subclass must report the expression text,
 * a position within it and whether the error is internal.
 */
using System;

namespace Elrevia.Eco.Exceptions
{
	[Serializable]
	public abstract class EcoOclErrorException : EcoException
	{
		public EcoOclErrorException()
		{
		}
		public EcoOclErrorException(string message) : base(message)
		{

		}
		public EcoOclErrorException(string message, Exception inner) : base(message, inner)
		{

		}
		protected EcoOclErrorException(System.Runtime.Serialization.SerializationInfo info, 
			System.Runtime.Serialization.StreamingContext context) : base(info, context) 
		{}

		public abstract int Position
		{
			get;
		}

		public abstract string Expression
		{
			get;
		}

		public abstract bool InternalError
		{
			get;
		}
	}
}
