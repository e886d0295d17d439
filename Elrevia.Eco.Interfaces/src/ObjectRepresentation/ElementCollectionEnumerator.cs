/*
 * Enumerates an IElementCollection by index, starting at -1. With Count 3, MoveNext returns true
 * for indices 0, 1 and 2, then false. Current throws InvalidOperationException outside that range,
 * including before the first MoveNext.
 */
using System;
using System.Collections;

namespace Elrevia.Eco.ObjectRepresentation
{
	public sealed class ElementCollectionEnumerator : IEnumerator
	{
		private int m_Index = -1;
		private IElementCollection m_ElementCollection;

		public ElementCollectionEnumerator(IElementCollection elementCollection)
		{
			m_ElementCollection = elementCollection;
		}

		#region IEnumerator implementation

		object IEnumerator.Current
		{
			get	
			{
				if ((m_Index < 0) || (m_Index >= m_ElementCollection.Count))
					throw new InvalidOperationException();

				return m_ElementCollection[m_Index];
			}
		}


		void IEnumerator.Reset()
		{
			m_Index = -1;
		}


		bool IEnumerator.MoveNext()
		{
			if (m_Index < m_ElementCollection.Count - 1)
			{
				m_Index++;
				return true;
			}
			else
			{
				return false;
			}
		}

		#endregion
	}
}
