/*
 * Orders rows for sorting by the value that one property descriptor reads from each row, using
 * IComparable.CompareTo on the first value.
 */
using System;
using System.ComponentModel;
using System.Collections;

namespace Elrevia.Eco.Handles
{
	public sealed class PropertyComparer : IComparer
	{
		private readonly PropertyDescriptor m_PropertyDescriptor;
		public PropertyComparer(PropertyDescriptor propertyDescriptor)
		{
			m_PropertyDescriptor = propertyDescriptor;
		}

		#region IComparer Members

		int IComparer.Compare(object x, object y)
		{
            // A null or non-comparable value sorts before comparable values; two such values compare equal.
            IComparable xComparable = m_PropertyDescriptor.GetValue(x) as IComparable; 
			IComparable yComparable = m_PropertyDescriptor.GetValue(y) as IComparable;
			if(xComparable == null)
				return yComparable == null ? 0 : -1;
			if(yComparable == null)
				return 1;
			// For example, values 3 and 7 give 3.CompareTo(7), a negative number, so x sorts
			// before y.
			return xComparable.CompareTo(yComparable);
		}

		#endregion
	}
}
