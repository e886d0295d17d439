/*
 * Internal category attribute that passes its resource key to the shared base class.
 */
namespace Elrevia.Eco.Persistence.Configuration
{
	using System;
	using Elrevia.Eco.Globalization;

	[AttributeUsage (AttributeTargets.All)]
	internal sealed class LocalizableCategoryAttribute : AbstractLocalizableCategoryAttribute
	{
		public LocalizableCategoryAttribute(string key): base(key)
		{
		}
	}
}
