using System;

namespace Elrevia.Eco.Handles
{
	/// <summary>
	/// Provides OCLExpression based derivation functions for one column.
	/// </summary>
	[Serializable]
	[System.ComponentModel.TypeConverter(typeof(ColumnConverter))]
	    
	public class Column : OclColumn 
	{
		bool m_EventDerivedValue = false;
		/// <summary>
		/// Marks the value of the column as derived by an event.
		/// Setting it to true also makes the column read-only.
		/// </summary>
		public override bool EventDerivedValue 
		    {
			get 
			{
				return m_EventDerivedValue;
			}
			set 
			{
				// Setting the value back to false does not clear IsReadOnly; the column stays
				// read-only until that is reset separately.
				m_EventDerivedValue = value;
				if (value) 
				{
					IsReadOnly = true;
				}
			}
		}
	}
}
