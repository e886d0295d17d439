/*
 * Base for category attributes whose text comes from resources under a key, fetched once through
 * ResManager and then cached.
 */
namespace Elrevia.Eco.Globalization
{
	using System;
	using System.ComponentModel;
	using Elrevia.Eco.Globalization;

	[AttributeUsage(AttributeTargets.All)]
	public abstract class AbstractLocalizableCategoryAttribute : CategoryAttribute
	{
		private string key;
		private string description = null;
		public AbstractLocalizableCategoryAttribute(string key)
			: base()
		{
			this.key = key;
		}

		protected override string GetLocalizedString(string value)
		{
			// The value argument is not used; only the key decides the text.
			if(description == null)
				description = ResManager.GetString(this, key);
			return description;
		}
	}
}
