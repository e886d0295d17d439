using System;
using Elrevia.Eco.Globalization;

namespace Elrevia.Eco.Handles
{
	/// <summary>
	/// For internal use by the framework
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	internal sealed class LocalizableCategoryAttribute : AbstractLocalizableCategoryAttribute
	{
		/// <summary>
		/// The key is passed unchanged to the base attribute, which maps it to a localized
		/// category.
		/// </summary>
		public LocalizableCategoryAttribute(string key)
			: base(key)
		{
		}
	}
}
