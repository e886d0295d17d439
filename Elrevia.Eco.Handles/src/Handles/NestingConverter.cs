using System;

namespace Elrevia.Eco.Handles
{
	/// <summary>
	/// Converter used when rendering a view in code.
	/// </summary>
	public sealed class NestingConverter : AbstractColumnConverter
	{
		/// <summary>
		/// The designer rebuilds the nesting through Nesting's parameterless constructor.
		/// </summary>
		protected override Type GetTargetType()
		{
			return typeof(Nesting);
		}
	}
}
