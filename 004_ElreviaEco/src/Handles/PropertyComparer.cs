using System;
using System.ComponentModel;
using System.Collections;

namespace Elrevia.Eco.Handles
{
	/// <summary>
	/// Sorts rows by one property's value.
	/// </summary>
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
            // A null or non-comparable left value makes the pair compare equal.
            IComparable xComparable = m_PropertyDescriptor.GetValue(x) as IComparable; 
			if(xComparable == null)
				return 0;
			return xComparable.CompareTo(m_PropertyDescriptor.GetValue(y));
		}

		#endregion
	}
}
