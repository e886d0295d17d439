/*
 * Base for description attributes that treat the constructor text as a resource key and replace it
 * with the looked-up string the first time Description is read.
 */
namespace Elrevia.Eco.Globalization
{
	using System;
	using System.ComponentModel;

	[AttributeUsage(AttributeTargets.All)]
	public abstract class AbstractLocalizableDescriptionAttribute : DescriptionAttribute
	{
		private bool localized = false;

		public AbstractLocalizableDescriptionAttribute(string description)
			: base(description){}

		public override string Description
		{
			get
			{
				if (!localized)
				{					
					DescriptionValue = ResManager.GetString(this, DescriptionValue);
					// The flag stops a second lookup that would use the already localized text as
					// the key.
					localized = true;
				}
				return DescriptionValue;
			}
		}
	}
}
