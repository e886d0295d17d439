using System;
using System.ComponentModel;
using System.Drawing.Design;

using Elrevia.Eco.Services;

namespace Elrevia.Eco.Handles
{
	/// <summary>
	/// Provides OCLExpression based derivation functions for one column.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(OclColumnConverter))]
	public class OclColumn : AbstractColumn, IHasEditableExpression
	    {
		/// <summary>
		/// Returns the static context associated with the containing collection.
		/// </summary>
		IStaticContext IHasEditableExpression.StaticContext 
		    {
			get 
			{
				// This throws NullReferenceException until the column has been added to a
				// ColumnCollection.
				return Owner.StaticContext;
			}
		}
		string m_Expression = "";
		
		/// <summary>
		/// Provides the OCL Expression that derives the value. Must be set.
		/// </summary>
		[LocalizableCategory("sCategoryDerivation")]
		[LocalizableDescription("sPropertyDerivationExpression")]
		[Editor("Elrevia.Eco.Handles.Design.OclEditorWakeup, Elrevia.Eco.Handles.Design", typeof(UITypeEditor))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Browsable(true)]
		[DefaultValue("")]
		public override string Expression 
		    {
			get 
			{
				return m_Expression;
			}
			set 
			{
				// A change notification is raised only on a real change, so reassigning the same
				// expression does not redraw bound views.
				if (Expression != value) 
				{
					m_Expression = value;
					Changed();
				}
			}
		}

		/// <summary>
		/// An OCL column is never event-derived, and assignments are ignored.
		/// </summary>
		public override bool EventDerivedValue 
		    {
			get 
			{
				return false;
			}
			set 
			{
			}
		}
	}
}
