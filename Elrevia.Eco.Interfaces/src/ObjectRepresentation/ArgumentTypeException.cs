/*
 * ArgumentException whose message comes from a resource: sIsNotA with the full names of both
 * types, or sArgumentIsNotA with only the target type's full name.
 */
using System;
using System.Runtime.Serialization;
using Elrevia.Eco.Globalization;

namespace Elrevia.Eco.ObjectRepresentation
{
	[Serializable]
	public class ArgumentTypeException : ArgumentException
	{
		static private string FormatArgument(string fromTypeName, string toTypeName)
		{
			return ResManager.GetString(typeof(ArgumentTypeException), "sIsNotA", fromTypeName, toTypeName);
		}

		static private string FormatArgument(string toTypeName)
		{
			return ResManager.GetString(typeof(ArgumentTypeException), "sArgumentIsNotA", toTypeName);
		}

		/// <summary>
		/// Both types must be non-null, because their FullName is read before the base constructor
		/// runs.
		/// </summary>
		public ArgumentTypeException(Type fromType, Type toType)
			: base(FormatArgument(fromType.FullName, toType.FullName))
		{
		}

		public ArgumentTypeException(Type toType)
			: base(FormatArgument(toType.FullName))
		{
		}

		// Protected

		protected ArgumentTypeException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
