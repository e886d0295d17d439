/*
 * ArgumentException whose message is built from the sDoesNotConform resource and the two given
 * type names.
 */
using System;
using System.Runtime.Serialization;
using Elrevia.Eco.Globalization;

namespace Elrevia.Eco.ObjectRepresentation
{
	[Serializable]
	public class ArgumentNonConformException : ArgumentException
	{
		/// <summary>
		/// Must be static because it is called in the base initializer, before the instance exists.
		/// </summary>
		static private string FormatArgument(string fromTypeName, string toTypeName)
		{
			return ResManager.GetString(typeof(ArgumentNonConformException), "sDoesNotConform", fromTypeName, toTypeName);
		}

		public ArgumentNonConformException(string fromTypeName, string toTypeName)
			: base(FormatArgument(fromTypeName, toTypeName))
		{
		}

		// Protected

		protected ArgumentNonConformException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
