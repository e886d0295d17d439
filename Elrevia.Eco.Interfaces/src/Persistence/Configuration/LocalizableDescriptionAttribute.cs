/*
 * Internal description attribute whose text the shared base class localizes on first read.
 */
namespace Elrevia.Eco.Persistence.Configuration
{
	using System;
	using Elrevia.Eco.Globalization;

	[AttributeUsage(AttributeTargets.All)]
	internal sealed class LocalizableDescriptionAttribute : AbstractLocalizableDescriptionAttribute
	{
		public LocalizableDescriptionAttribute(string description)
			: base(description)
		{
		}
	}
}
