using System;
using System.ComponentModel;

namespace Elrevia.Data.Common {

	/// <summary>
	/// This assembly's own category attribute; the text comes from RenverelResources by key.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	internal sealed class LocalizableCategoryAttribute : CategoryAttribute {

		public LocalizableCategoryAttribute(string key) : base(key) {
		}

		protected override string GetLocalizedString(string value) {
			return RenverelResources.GetString(value);
		}
	}
}
