using System;
using System.Runtime.Serialization;
using Elrevia.Eco.Internal;
using Elrevia.Eco.Internal.Units;

namespace Elrevia.Eco
{
	/// <summary>
	/// The core's EcoException: the interfaces' EcoException plus the constructor the core throws
	/// with, which formats a Pascal-style message ("%s") with its arguments.
	/// </summary>
	[Serializable()]
	public class EcoException : Elrevia.Eco.Exceptions.EcoException
	{
		public EcoException()
		{
		}
		public EcoException(string message) : base(message)
		{
		}
		public EcoException(string message, Exception inner) : base(message, inner)
		{
		}
		public EcoException(string message, object[] args, ExceptionOptions options = default(ExceptionOptions)) : base(BoldUtils.Format(message, args))
		{
		}
		protected EcoException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
