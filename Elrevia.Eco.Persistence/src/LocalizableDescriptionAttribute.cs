using System;
using Elrevia.Eco.Exceptions;
using Elrevia.Eco.Globalization;

namespace Elrevia.Eco.Persistence
{
	/// <summary>LocalizableDescriptionAttribute is an AttributeClass used to automatically add a Description-attribute (which can be displayed in property inspectors) to members (or their properties), based on a resource-file and the applications default culture.</summary>
	[AttributeUsage(AttributeTargets.All)]    
	internal sealed class LocalizableDescriptionAttribute : AbstractLocalizableDescriptionAttribute
	{
		/// <summary>Initializes a new LocalizableDescription using the resource key.</summary>
		/// <param name="description">The key used to retrieve the string to display as description in the appropriate resource file.</param>
		public LocalizableDescriptionAttribute(string description) : base(description) { }
	}
}
