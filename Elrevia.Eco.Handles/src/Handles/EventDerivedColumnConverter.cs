using System;

namespace Elrevia.Eco.Handles
{
	/// <summary>
	/// Converter used when rendering a view in code.
	/// </summary>
	public sealed class EventDerivedColumnConverter : AbstractColumnConverter
	{
		/// <summary>
		/// The designer rebuilds the column through EventDerivedColumn's parameterless constructor.
		/// </summary>
		protected override Type GetTargetType() 
		    {
			return typeof(EventDerivedColumn);
		}
	}
}
