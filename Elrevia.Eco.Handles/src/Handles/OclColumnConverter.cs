using System;

namespace Elrevia.Eco.Handles
{
	/// <summary>
	/// Converter used when rendering a view in code.
	/// </summary>
	public sealed class OclColumnConverter : AbstractColumnConverter
	{
		/// <summary>
		/// The designer rebuilds the column through OclColumn's parameterless constructor.
		/// </summary>
		protected override Type GetTargetType() 
		    {
			return typeof(OclColumn);
		}
	}
}
