/*
 * Wraps an IList and forwards every IList, ICollection and IEnumerable member to it unchanged.
 * Clear, RemoveAt, Count, SyncRoot and IsSynchronized are public. The rest are explicit interface
 * implementations, so callers reach them only through an IList or ICollection reference.
 * Subclasses reach the wrapped list through Adaptee.
 */
using System;
using System.Collections;

namespace Elrevia.Eco.ObjectImplementation
{
	public class ObjectListAdapter : IList
	{
		/// <summary>
		/// Set once in the constructor. The adapter holds the same list object it was given, so
		/// changes made through the adapter or through the original list are seen by both.
		/// </summary>
		readonly IList fAdaptee;

		protected IList Adaptee
		{
			get
			{
				return this.fAdaptee;
			}
		}

		public ObjectListAdapter(IList list)
		{
			this.fAdaptee = list;
		}

		public void Clear()
		{
			this.Adaptee.Clear();
		}

		// Explicit IEnumerable Members

		IEnumerator IEnumerable.GetEnumerator()
		{
			return ((IEnumerable) Adaptee).GetEnumerator();
		}

		// Explicit IList Members

		bool IList.Contains(object value)
		{
			return Adaptee.Contains(value);
		}

		int IList.IndexOf(object value)
		{
			return Adaptee.IndexOf(value);
		}

		void IList.Insert(int index, object value)
		{
			Adaptee.Insert(index, value);
		}

		void IList.Remove(object value)
		{
			Adaptee.Remove(value);
		}

		// Explicit ICollection Members

		void ICollection.CopyTo(Array array, int index)
		{
			((ICollection) Adaptee).CopyTo(array, index);
		}

		public object SyncRoot
		{
			get
			{
				return ((ICollection) Adaptee).SyncRoot;
			}
		}
		
		public bool IsSynchronized
		{
			get
			{
				return ((ICollection) Adaptee).IsSynchronized;
			}
		}

		// Own members

		public void RemoveAt(int index)
		{
			Adaptee.RemoveAt(index);
		}

		object IList.this[int index]
		{
			get
			{
				return Adaptee[index];
			}
			set
			{
				Adaptee[index] = value;
			}
		}

		bool IList.IsReadOnly
		{
			get
			{
				return Adaptee.IsReadOnly;
			}
		}

		int IList.Add(object value)
		{
			return Adaptee.Add(value);
		}

		public int Count
		{
			get
			{
				return ((ICollection) Adaptee).Count;
			}
		}

		bool IList.IsFixedSize
		{
			get
			{
				return Adaptee.IsFixedSize;
			}
		}

	}
}
