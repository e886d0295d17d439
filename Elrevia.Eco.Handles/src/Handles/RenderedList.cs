/*
 * Exposes the elements behind a rendering context as a bindable list, with column descriptors from
 * the context's RenderedTupleDescriptor. Row storage lives in a RenderedListContents created on
 * first use, and every read goes through it. Clear and removal act on the element collection
 * behind the context, and removal also updates the contents. Change signals arrive through
 * SignalListChanged and reach listeners via the IBindingList.ListChanged event.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Runtime.CompilerServices;

using Elrevia.Eco.ObjectRepresentation;

namespace Elrevia.Eco.Handles
{
	/// <summary>
	/// Provides an observable ordered collection, just as a DataView.
	/// Participates with the EcoView transaction support through the
	/// ITupleListRenderingContext.
	/// </summary>
	public sealed class RenderedList: ITypedList, IBindingList
	    {
		private readonly ITupleListRenderingContext m_Context;
		/// <summary>
		/// Null until first access; GetEnsuredList creates it.
		/// </summary>
		private	RenderedListContents m_List = null;
		private PropertyDescriptor m_SortProperty = null;
		private ListSortDirection m_SortDirection = ListSortDirection.Ascending;

		public RenderedList(ITupleListRenderingContext context) 
		    {
			m_Context = context;
		}
		
		public ITupleListRenderingContext Context 
		    {
			get 
			{
				return m_Context;
			}
		}
		
		public void MakeListsCurrent()
		    {
			GetEnsuredList().MakeListsCurrent();
		}

		public void TupleDescriptorChanged() 
		    {
			GetEnsuredList().TupleDescriptorChanged();
		}

		private ListChangedEventHandler m_ListChangedHandler;

		/// <summary>
		/// Raises ListChanged to subscribers; with none attached, the signal is dropped.
		/// </summary>
		internal void SignalListChanged(ListChangedEventArgs args) 
		    {
			if (m_ListChangedHandler != null) 
			{
				m_ListChangedHandler(this, args);
			}
		}

		/// <summary>
		/// Creates the contents on the first call and makes them current at once, so every caller
		/// sees populated rows.
		/// </summary>
		private RenderedListContents GetEnsuredList() 
		    {
			if (m_List == null) 
			{
				m_List = new RenderedListContents(this);
				m_List.EnsureCurrent();
			}
			return m_List;
		}

		private RenderedListContents GetList() 
		    {
			return GetEnsuredList();
		}
		/// <summary>
		/// Null when the context has no element; otherwise it is the element viewed as a
		/// collection, which Clear and removal modify and AllowRemove consults.
		/// </summary>
		private IElementCollection ElementCollection 
		    {
			get 
			{
				
				if (((IElementProvider) m_Context).Element == null) return null;
				return ((IElementProvider) m_Context).Element.GetAsCollection();
			}
		}
		private int Count 
		    {
			get 
			{
				return GetList().List.Count;
			}
		}
		#region IEnumerable Members

		IEnumerator IEnumerable.GetEnumerator()
		    {
			return GetList().List.GetEnumerator();
		}

		#endregion

		#region ICollection Members

		int ICollection.Count 
		    {
			get 
			{
				return Count;
			}
		}

		bool ICollection.IsSynchronized 
		    {
			get 
			{
				return false;
			}
		}

		object ICollection.SyncRoot 
		    {
			get 
			{
				return this;
			}
		}

		void ICollection.CopyTo(Array anArray, int index)
		    {
			GetList().List.CopyTo(anArray, index);
		}

		#endregion

		#region IList Members

		bool IList.IsFixedSize 
		    {
			get 
			{
				return true;
			}
		}

		bool IList.IsReadOnly 
		    {
			get 
			{
				return true;
			}
		}

		public object this[int index] 
		    {
			get 
			{
				return GetList().List[index];
			}
			set 
			{
				GetList().List[index] = value;
			}
		}

		int IList.Add(object value)
		    {
			throw new NotSupportedException();
		}

		/// <summary>
		/// Clears the model collection itself; the rendered contents are not changed here.
		/// </summary>
		void IList.Clear()
		    {
			if (ElementCollection == null || ElementCollection.ReadOnly)
				throw new NotSupportedException();
			ElementCollection.Clear();
		}

		bool IList.Contains(object value)
		    {
			return GetList().List.Contains(value);
		}

		int IList.IndexOf(object value)
		    {
			return GetList().List.IndexOf(value);;
		}

		void IList.Insert(int index, object value)
		    {
			throw new NotSupportedException();
		}
		/// <summary>
		/// Removes from the model collection first, then from the rendered contents at the same
		/// index, keeping the two aligned. It throws when there is no collection or it cannot
		/// remove by index, even if the index is -1.
		/// </summary>
		private void RemoveAt(int index) 
		    {
			if (ElementCollection == null || ! ElementCollection.SupportsRemoveAt)
				throw new NotSupportedException();
			// An index of -1 comes from Remove when the value is not in the list, and then nothing
			// is removed.
			if (index != -1) 
			{
				ElementCollection.RemoveAt(index);
				GetList().RemoveAt(index);
			}
		}

		void IList.Remove(object value)
		    {
			int index = GetList().List.IndexOf(value);
			RemoveAt(index);
		}

		void IList.RemoveAt(int index)
		    {
			RemoveAt(index);
		}

		#endregion

		#region ITypedList Members

		/// <summary>
		/// With no accessors, the top-level columns are returned. For a nested path, the first
		/// accessor, if it is a rendered tuple descriptor, resolves the remaining accessors
		/// starting at position 1; any other accessor yields an empty collection.
		/// </summary>
		PropertyDescriptorCollection ITypedList.GetItemProperties(
			PropertyDescriptor[] listAccessors)
		    {
			if (listAccessors == null || listAccessors.Length == 0) 
			{
				return m_Context.TupleDescriptor;
			}
			if (listAccessors[0] is RenderedTuplePropertyDescriptor) 
			{
				return ((RenderedTuplePropertyDescriptor) listAccessors[0]).GetItemProperties(
					listAccessors, 1);
			}
			return PropertyDescriptorCollection.Empty;
		}

		string ITypedList.GetListName(PropertyDescriptor[] listAccessors)
		    {
			if (listAccessors == null || listAccessors.Length == 0) 
			{
				return "";
			}
			// The list takes the name of the last accessor in the path; the top level and foreign
			// descriptors give an empty name.
			RenderedTuplePropertyDescriptor aPropertyDescriptor = 
				listAccessors[listAccessors.Length - 1] as RenderedTuplePropertyDescriptor;
			if (aPropertyDescriptor != null) 
			{
				return aPropertyDescriptor.Name;
			}
			return "";
		}

		#endregion
		#region IBindingList Members

		bool IBindingList.AllowEdit 
		    {
			get 
			{
				// Editing is allowed when at least one column descriptor is editable.
				return m_Context.TupleDescriptor.HasEditableProperty;
			}
		}

		bool IBindingList.AllowNew 
		    {
			get 
			{
				return false;
			}
		}

		bool IBindingList.AllowRemove 
		    {
			get 
			{
				// Removal follows the model collection: a missing or read-only collection
				// disallows it.
				if (ElementCollection == null) return false;
				return ! ElementCollection.ReadOnly;
			}
		}

		public bool IsSorted 
		    {
			get 
			{
				return m_SortProperty != null;
			}
		}

		public ListSortDirection SortDirection 
		    {
			get 
			{
				return m_SortDirection;
			}
		}

		public PropertyDescriptor SortProperty 
		    {
			get 
			{
				return m_SortProperty;
			}
		}

		bool IBindingList.SupportsChangeNotification 
		    {
			get 
			{
				return true;
			}
		}

		bool IBindingList.SupportsSearching 
		    {
			get 
			{
				return true;
			}
		}

		bool IBindingList.SupportsSorting 
		    {
			get 
			{
				return false;
			}
		}

		void IBindingList.AddIndex(PropertyDescriptor prop)
		    {
			// do nothing
		}

		object IBindingList.AddNew()
		    {
			throw new System.InvalidOperationException();
		}

		/// <summary>
		/// Only records the property and direction; no code here reorders rows.
		/// </summary>
		void IBindingList.ApplySort(PropertyDescriptor property, ListSortDirection direction)
		    {
			m_SortProperty = property;

			m_SortDirection = direction;
		}

		/// <summary>
		/// Linear scan comparing each row's value for the property with the key via object.Equals,
		/// returning the first matching index or -1. For rows with values 3, 5, 5, a key of 5
		/// returns 1.
		/// </summary>
		int IBindingList.Find(PropertyDescriptor prop, object key)
		    {
			for (int i = 0; i < Count; i ++) 
			{
				if (object.Equals(prop.GetValue(this[i]), key)) 
				{
					return i;
				}
			}
			return -1;
		}

		void IBindingList.RemoveIndex(PropertyDescriptor prop)
		    {
			// do nothing
		}

		void IBindingList.RemoveSort()
		    {
			m_SortProperty = null;
		}

		/// <summary>
		/// Private event with synchronized add and remove over the handler field;
		/// IBindingList.ListChanged forwards to it, and SignalListChanged invokes the field.
		/// </summary>
		private event ListChangedEventHandler m_ListChanged
		    {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add 
			{
				m_ListChangedHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove 
			{
				m_ListChangedHandler -= value;
			}
		}
		event ListChangedEventHandler IBindingList.ListChanged 
		    {
			add 
			{
				this.m_ListChanged += value;
			}
			remove 
			{
				this.m_ListChanged -= value;
			}
		}

		#endregion
	}
}
