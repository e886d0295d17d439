using System;
using System.ComponentModel;
using System.Drawing.Design;

using Elrevia.Eco.Services;
using Elrevia.Eco.UmlRt;

namespace Elrevia.Eco.Handles
{
	/// <summary>
	/// Provides event based derivation model functions for one column.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(EventDerivedColumnConverter))]
	public class EventDerivedColumn : AbstractColumn, IHasTypeSystem
	    {
		string m_TypeName = "";

		/// <summary>
		/// No expression applies to this column kind; reads return a fixed placeholder and writes
		/// are ignored.
		/// </summary>
		public override string Expression 
		    {
			get 
			{
				return "n/a";
			}
			set 
			{
			}
		}

		/// <summary>
		/// This column kind is always event-derived, and assignments are ignored.
		/// </summary>
		public override bool EventDerivedValue 
		    {
			get 
			{
				return true;
			}
			set 
			{
			}
		}

		/// <summary>
		/// Returns the type system associated with the containing collection.
		/// </summary>
		IEcoTypeSystem IHasTypeSystem.TypeSystem 
		    {
			get 
			{
				// This needs an owner whose StaticContext is not null; otherwise it throws.
				return Owner.StaticContext.TypeSystem;
			}
		}

		/// <summary>
		/// Provides, optionally, the name of the UML type the derived value corresponds to.
		/// If null, the value can only be obtained as an object.
		/// </summary>
		[LocalizableCategory("sCategoryDerivation")]
		[LocalizableDescription("sPropertyTypeName")]
		[Editor("Elrevia.Eco.Handles.Design.AnyTypeNameSelectorEditor, Elrevia.Eco.Handles.Design", typeof(UITypeEditor))]
		[DefaultValue("")]
		public string TypeName 
		    {
			get 
			{
				return m_TypeName;
			}
			set 
			{
				// Unlike the other properties, this setter does not call Changed, so owners are
				// not notified.
				m_TypeName = value;
			}
		}
	}
}
