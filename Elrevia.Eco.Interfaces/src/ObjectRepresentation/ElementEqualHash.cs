/*
 * Shares one comparer and one hash-code provider, the pair a non-generic Hashtable accepts. They
 * key IElements by IsEqual and GetIsEqualHashCode instead of reference identity, and both throw on
 * null arguments.
 */
using System;
using System.Collections;

namespace Elrevia.Eco.ObjectRepresentation
{
	public abstract class ElementEqualHash
	{
		public static IComparer Comparer
		{
			get
			{
				return m_Comparer;
			}
		}

		public static IHashCodeProvider HashCodeProvider
		{
			get
			{
				return m_HashCodePrivider;
			}
		}

		#region Private members

		static readonly IComparer m_Comparer = new ComparerImpl();
		static readonly IHashCodeProvider m_HashCodePrivider = new HashCodeProviderImpl();

		private sealed class HashCodeProviderImpl : IHashCodeProvider
		{
			int IHashCodeProvider.GetHashCode(object obj) 
			{
				if (obj == null) {
					throw new ArgumentNullException();
				} 
				return ((IElement) obj).GetIsEqualHashCode();
			}
		}

		private sealed class ComparerImpl : IComparer
		{
			/// <summary>
			/// Returns 0 when the elements are equal and 1 otherwise, never a negative value, so it
			/// answers equality only and cannot order elements.
			/// </summary>
			int IComparer.Compare(object x, object y) 
			{
				IElement elem1 = x as IElement;
				IElement elem2 = y as IElement;

				if (x == null || y == null) {
					throw new ArgumentException();
				} else {
					// 0 is equality.
					if (!elem1.IsEqual(elem2)) {
						return 1;
					} else {
						return 0;
					}
				} 
			}
		}
		
		#endregion
		
	}
}
