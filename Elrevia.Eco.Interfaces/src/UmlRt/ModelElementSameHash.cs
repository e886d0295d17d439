/*
 * Shares one comparer and one hash-code provider, the pair a non-generic Hashtable accepts. They
 * key IModelElements by IsSame and GetIsSameHashCode rather than by reference, and both throw when
 * given null.
 */
using System;
using System.Collections;

namespace Elrevia.Eco.UmlRt
{
	public abstract class ModelElementSameHash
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
			int IHashCodeProvider.GetHashCode(object obj ) 
			{
				if (obj == null) 
				{
					throw new ArgumentNullException();
				} 
				return ((IModelElement) obj).GetIsSameHashCode( );
			}
		}

		private sealed class ComparerImpl : IComparer
		{
			/// <summary>
			/// Yields 0 for the same element and 1 otherwise, never a negative value, so the result
			/// only tells sameness and gives no ordering.
			/// </summary>
			int IComparer.Compare(object x, object y) 
			{
				IModelElement elem1 = x as IModelElement;
				IModelElement elem2 = y as IModelElement;

				if (x == null || y == null) 
				{
					throw new ArgumentException();
				} 
				else 
				{
					// 0 is equality.
					if (!elem1.IsSame(elem2)) 
					{
						return 1;
					} 
					else 
					{
						return 0;
					}
				} 
			}
		}
		
		#endregion
		
	}
}
