using System;
using Elrevia.Eco.Globalization;

namespace Elrevia.Eco.Handles
{
	/// <summary>
	/// For internal use by the framework
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	internal sealed class LocalizableDescriptionAttribute : AbstractLocalizableDescriptionAttribute
	{
		/// <summary>
		/// The description is passed unchanged to the base attribute, which resolves the localized
		/// text.
		/// </summary>
		public LocalizableDescriptionAttribute(string description)
			: base(description)
		{
		}
	}
}
