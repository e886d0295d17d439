using System;
using System.ComponentModel;

namespace Elrevia.Data.Common {

	/// <summary>
	/// This assembly's own description attribute; the text comes from RenverelResources by key.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	internal sealed class LocalizableDescriptionAttribute : DescriptionAttribute {

		public LocalizableDescriptionAttribute(string key) : base(key) {
		}

		public override string Description {
			get { return RenverelResources.GetString(DescriptionValue); }
		}
	}
}
