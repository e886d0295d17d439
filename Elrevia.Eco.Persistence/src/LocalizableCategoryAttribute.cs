using System;
using Elrevia.Eco.Exceptions;
using Elrevia.Eco.Globalization;

namespace Elrevia.Eco.Persistence
{
	/// <summary>LocalizableCategoryAttribute is an AttributeClass used to automatically add a Category-attribute (which can be displayed in property inspectors) to members (or their properties), based on a resource-file and the applications default culture.</summary>
	[AttributeUsage(AttributeTargets.All)]
	internal sealed class LocalizableCategoryAttribute : AbstractLocalizableCategoryAttribute
	{
		/// <summary>Initializes a new LocalizableCategory using the resource key.</summary>
		/// <param name="key">The key used to retrieve the string to display as category in the appropriate resource file.</param>
		public LocalizableCategoryAttribute(string key) : base(key) { }
	}
}
