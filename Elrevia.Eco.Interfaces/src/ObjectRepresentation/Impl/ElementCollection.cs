/*
 * Stores the elements of a modeled collection (ordered or not, with or without duplicates) and
 * keeps change notification in step with its contents. BagImpl counts how often each element
 * occurs, using a Hashtable whose hashing and comparison are supplied by the caller.
 * ElementCollectionContentImpl keeps the elements in a list. It builds a bag lazily once the list
 * is large enough, to speed up Contains and unordered equality. On large lists it defers physical
 * removals until the list is next read. ElementCollectionImpl wraps one content object that clones
 * can share copy-on-write, checks read-only state and element types, and reports changes through
 * virtual hooks that the variable and object subclasses route to a Publisher.
 */
using System;
using System.Collections;
using Elrevia.Eco.Globalization;
using Elrevia.Eco.UmlRt;
using Elrevia.Eco.Services;
using Elrevia.Eco.Subscription;

namespace Elrevia.Eco.ObjectRepresentation.Impl
{
	public sealed class BagImpl
	{
		/// <summary>
		/// One shared boxed 1 is stored for every key's first occurrence, so Add does not box a new
		/// integer in that case.
		/// </summary>
		private static readonly object BoxedOne = 1;
		
		/// <summary>
		/// Total occurrences across all keys, not distinct keys; after Add(a), Add(a), Add(b) this
		/// is 3 while m_Hashtable.Count is 2.
		/// </summary>
		private int m_Count;
		private readonly Hashtable m_Hashtable;

		public BagImpl( int capacity, IHashCodeProvider hcp, IComparer comparer )
		{
			m_Hashtable = new Hashtable( capacity, hcp, comparer );
		}

		public BagImpl( IHashCodeProvider hcp, IComparer comparer )
		{
			m_Hashtable = new Hashtable( hcp, comparer );
		}

		public int Count
		{
			get
			{
				return m_Count;
			}
		}

		public int Occurrence( object value )
		{
			// The Hashtable indexer yields null for a missing key, which is read as zero
			// occurrences.
			object occurrence = m_Hashtable[value];
			if ( occurrence != null )
				return (int)occurrence;
			return 0;
		}

		public bool Contains( object value )
		{
			return m_Hashtable.Contains( value );
		}

		/// <summary>
		/// Distinct-key counts and totals must match, then every key here must have the same count
		/// in bi; a key absent from bi gives Occurrence 0, which never equals a stored count of at
		/// least 1.
		/// </summary>
		public bool Equals( BagImpl bi )
		{
			if ( m_Hashtable.Count != bi.m_Hashtable.Count )
				return false;
			if ( Count != bi.Count )
				return false;
			foreach ( DictionaryEntry entry in m_Hashtable )
				if ( !entry.Value.Equals( bi.Occurrence( entry.Key ) ) )
					return false;
			return true;
		}

		public void Add( object value )
		{
			object count = m_Hashtable[value];
			if ( count == null )
				count = BoxedOne;
			else
				count = (int)count + 1;
			m_Hashtable[value] = count;
			m_Count++;
		}

		public void Remove( object value )
		{
			object count = m_Hashtable[value];
			if ( count == null )
				// Value does not exist, hence there's nothing to do
				return;
			int intCount = (int)count;
			// The key is dropped at its last occurrence so that Contains turns false and
			// m_Hashtable.Count stays the number of distinct keys.
			if ( intCount == 1 )
				m_Hashtable.Remove( value );
			else
				m_Hashtable[value] = intCount - 1;
			m_Count--;
		}
	}

	public sealed class ElementCollectionContentImpl
	{
		/// <summary>
		/// Contains and Remove switch to the bag at 12 or more elements, and RemoveFromHash
		/// discards the bag at 8 or fewer, so a collection whose size moves between 9 and 11 keeps
		/// whichever state it is in.
		/// </summary>
		private const int CreateHashCount = 12;
		private const int RemoveHashCount = 8;

		private readonly bool m_NoDuplicates;
		private readonly IList m_List;
		/// <summary>
		/// Null until first needed; once built it mirrors the logical contents, which exclude
		/// values waiting in m_delayedRemove.
		/// </summary>
		private BagImpl m_BagImpl;
		/// <summary>
		/// Every read except Count goes through here, so pending removals are compacted away first.
		/// Each element matched in m_delayedRemove opens a hole and uses up one pending count;
		/// later elements shift left by the number of holes, and the tail is trimmed. Example:
		/// [a,b,c,a] with one pending a becomes [b,c,a], so the first equal occurrence is the one
		/// removed.
		/// </summary>
		private System.Collections.IList List
		{
			get 
			{ 
				if (m_delayedRemove != null)
				{
					int j = 0;
					for (int i = 0, listCount = m_List.Count; i < listCount; i++)
					{
						object key = m_List[i];
						if (m_delayedRemove.Contains(key))
						{
							j++;
							m_delayedRemove.Remove(key);
						}
						else if (j>0)
						{
							m_List[i-j] = key;
						}
					}
					while (j-->0)
						m_List.RemoveAt(m_List.Count-1);
					m_delayedRemove = null;
				}
				return m_List;
			}
		}
		/// <summary>
		/// Bag of values already counted as removed but still physically in m_List; null when none
		/// are pending.
		/// </summary>
		private BagImpl m_delayedRemove = null; 

		/// <summary>
		/// Reading original.List compacts the original first; a non-mutable copy is a fixed-size
		/// object array, and the bag is rebuilt lazily rather than copied.
		/// </summary>
		public ElementCollectionContentImpl( ElementCollectionContentImpl original, bool mutable )
		{
			m_NoDuplicates = original.m_NoDuplicates;
			if ( mutable )
				m_List = new ArrayList( original.List );
			else
			{
				object[] list = new object[original.Count];
				original.List.CopyTo( list, 0 );
				m_List = list;
			}
		}

		/// <summary>
		/// IElement values are type-checked and cloned read-only; when the element type is a data
		/// type, other values are wrapped as primitive constants; IObjectProvider values are
		/// resolved to their IObject; any other value is skipped. Going through Add applies the
		/// no-duplicates rule, so repeated inputs collapse.
		/// </summary>
		public ElementCollectionContentImpl( bool NoDuplicates, System.Collections.IEnumerable collection, bool readOnly, IClassifier elementType )
		{
			m_NoDuplicates = NoDuplicates;
			IDataType elementDataType = elementType as IDataType;
			m_List = new ArrayList(); 
			foreach ( object element in collection )
			{
				IElement elementAsIElement = element as IElement;
				if ( elementAsIElement != null )
				{
					if ( !elementAsIElement.UmlType.EcoClassifier.IsA( elementType ) )
						throw new ArgumentNonConformException( elementAsIElement.UmlType.Name, elementType.Name );
					Add( ( (IElement)element ).CloneValue( true ) );
				}
				else if ( elementDataType != null )
				{
					Add( new PrimitiveConstantImpl( elementDataType, element ) );
				}
				else if ( element is IObjectProvider )
				{
					IObject elementAsIObject = ( (IObjectProvider)element ).AsIObject();
					if ( !elementAsIObject.UmlType.EcoClassifier.IsA( elementType ) )
						throw new ArgumentTypeException( elementAsIObject.UmlType.ObjectType, elementType.ObjectType );
					Add( elementAsIObject );
				}
			}
		}

		/// <summary>
		/// XOR makes the hash independent of order, matching unordered equality; equal elements in
		/// pairs cancel, so [a,a] hashes like an empty collection.
		/// </summary>
		public int GetIsEqualHashCode()
		{
			int ret = 0;
			for (int i = Count; i-->0; )
				ret ^= ((IElement)this.List[i]).GetIsEqualHashCode();
			return ret;
		}

		/// <summary>
		/// For a no-duplicates collection with n distinct elements, bi holding exactly n
		/// occurrences with each of them once proves the two match, without building the full bag
		/// comparison.
		/// </summary>
		private bool IsEqual( BagImpl bi )
		{
			if ( System.Object.ReferenceEquals( bi, this.BagImpl ) )
				return true;
			if ( bi.Count != this.BagImpl.Count )
				return false;
			if ( m_NoDuplicates )
			{
				foreach ( object obj in this.List )
					if ( bi.Occurrence( obj ) != 1 )
						return false;
				return true;
			}
			else
				return this.BagImpl.Equals( bi );
		}

		public bool IsEqual( ElementCollectionContentImpl ec, bool ordered )
		{
			if ( ordered )
			{
				if ( Count != ec.Count )
					return false;
				// Compares position by position; reading ec's bag in the unordered branch makes ec
				// build one if it has none.
				for ( int i = Count; i-- > 0; )
					if ( !ec[i].IsEqual( this[i] ) )
						return false;
				return true;
			}
			else
				return IsEqual( ec.BagImpl );
		}

		public bool IsEqual( IElementCollection coll, bool ordered )
		{
			if ( Count != coll.Count )
				return false;
			if ( ordered )
			{
				for ( int i = Count; i-- > 0; )
					if ( !coll[i].IsEqual( this[i] ) )
						return false;
				return true;
			}
			else
			{
				// Collections that expose their content reuse its bag; otherwise a temporary bag
				// is filled through the indexer.
				if ( coll is ICollectionContentImplProvider )
					return IsEqual( ( (ICollectionContentImplProvider)(object)coll ).GetContent(), ordered );
				BagImpl bi = new BagImpl( coll.Count, ElementEqualHash.HashCodeProvider, ElementEqualHash.Comparer );
				for ( int i = coll.Count; i-- > 0; )
					bi.Add( coll[i] );
				return IsEqual( bi );
			}
		}

		public IEnumerator GetEnumerator()
		{
			return this.List.GetEnumerator();
		}
		public void CopyTo( Array array, int index )
		{
			this.List.CopyTo( array, index );
		}

		private BagImpl BagImpl
		{
			get
			{
				if ( m_BagImpl == null )
				{
					// The ElementEqualHash provider and comparer make elements that are IsEqual
					// land on the same key, not only identical references.
					m_BagImpl = new BagImpl( List.Count, ElementEqualHash.HashCodeProvider, ElementEqualHash.Comparer );
					for ( int i = Count; i-- > 0; )
						m_BagImpl.Add( List[i] );
				}
				return m_BagImpl;
			}
		}

		private void RemoveFromHash( object value )
		{
			// Callers run this before removing from the list, so Count is the size before removal:
			// at 9 the bag is updated, at 8 it is discarded and small collections fall back to
			// linear search.
			if ( Count <= RemoveHashCount )
				m_BagImpl = null;
			if ( m_BagImpl != null )
				m_BagImpl.Remove( value );
		}

		public void Add( IElement value )
		{
			// The bag is only kept in step if it already exists; otherwise it will be built from
			// the list when next needed.
			if ( m_NoDuplicates && Contains( value ) )
				return;
			List.Add( value );
			if ( m_BagImpl != null )
				m_BagImpl.Add( value );
		}

		public void Clear()
		{
			// Going through List also applies pending removals, and the bag is discarded because
			// it would still hold the old elements.
			List.Clear();
			m_BagImpl = null;
		}
		public bool Contains( IElement value )
		{
			if ( Count >= CreateHashCount )
				return BagImpl.Contains( value );
			// Linear search using IsEqual, the same equality the bag's comparer is built on.
			return IndexOf( value ) != -1;
		}
		public int IndexOf( IElement value )
		{
			int count = Count;
			for ( int i = 0; i < count; i++ )
			{
				if ( this[i].IsEqual( value ) )
					return i;
			}
			return -1;
		}
		public void Insert( int index, IElement value )
		{
			// An equal element is moved rather than duplicated, and the index shifts left if the
			// old copy sat before it: with [a,b,c], Insert(3, a) removes a and inserts at 2,
			// giving [b,c,a].
			if ( m_NoDuplicates && Contains( value ) )
			{
				if ( IndexOf( value ) < index )
					index--;
				Remove( value );
			}
			List.Insert( index, value );
			if ( m_BagImpl != null )
				m_BagImpl.Add( value );
		}
		public void Remove( IElement value )
		{
			// Large lists only record the removal; the bag is updated at once and Count subtracts
			// the pending removals, so many removals share one compaction pass on the next List
			// access. Either path removes a single equal occurrence.
			if ( Count >= CreateHashCount )
			{
				if ( BagImpl.Contains( value ) )
				{
					if (m_delayedRemove == null) 
						m_delayedRemove = new BagImpl(ElementEqualHash.HashCodeProvider, ElementEqualHash.Comparer);
					RemoveFromHash( value );
					m_delayedRemove.Add( value );
				}
			}
			else
			{
				int index = IndexOf( value );
				if ( index != -1 )
				{
					RemoveFromHash( value );
					List.RemoveAt( index );
				}
			}
		}
		public void RemoveAt( int index )
		{
			// The bag is updated first, while List[index] still holds the element being removed.
			RemoveFromHash( List[index] );
			List.RemoveAt( index );
		}
		public IElement this[ int index ]
		{
			get
			{
				return (IElement)List[index];
			}
			set
			{
				RemoveFromHash( List[ index ] );
				List[index] = value;
				if ( m_BagImpl != null )
					m_BagImpl.Add( value );
			}
		}
		public int Count
		{
			get
			{
				// Subtracts pending removals instead of reading List, so asking for Count never
				// triggers compaction: 20 stored with 3 pending gives 17.
				if (m_delayedRemove == null)
					return List.Count;
				else
					return m_List.Count - m_delayedRemove.Count;
			}
		}
	}

	public abstract class ElementCollectionImpl : IElementCollection, ICollectionContentImplProvider
	{
		private ICollectionType m_UmlCollectionType;
		/// <summary>
		/// May be the same object held by other collections; while m_ContentShared is true it must
		/// be copied by EnsureListPrivate before any change.
		/// </summary>
		private ElementCollectionContentImpl m_Content;
		private bool m_ContentShared = false;

		/// <summary>
		/// SetValue runs virtual members before the derived constructor bodies run, so derived
		/// checks such as the element class test in ObjectCollectionImpl come after the content is
		/// built.
		/// </summary>
		protected ElementCollectionImpl( ICollectionType umlCollectionType, object value )
		{
			m_UmlCollectionType = umlCollectionType;
			SetValue(value);
		}

		protected ElementCollectionImpl( ElementCollectionImpl value )
		{
			m_UmlCollectionType = value.UmlCollectionType;
			// Both sides are marked shared, so whichever changes first makes its own copy.
			m_Content = ((ICollectionContentImplProvider)value).ShareContent();
			m_ContentShared = true;
		}

		public virtual ContentType ContentType 
		{
			get
			{
				return ContentType.Collection;
			}
		}

		public IElementCollection GetAsCollection()
		{
			return this;
		}

		public virtual bool Mutable
		{
			get
			{
				return !ReadOnly;
			}
		}

		#region IElement Members

		public bool IsProperty
		{
			get
			{
				return false;
			}
		}

		public IClassifier UmlType
		{
			get
			{
				return m_UmlCollectionType;
			}
		}

		public object AsObject
		{
			get
			{
				object[] res = new object[Count];
				for ( int i = Count; i-- > 0; )
					res[i] = m_Content[i].AsObject;
				return res;
			}
			set
			{
				if ( value == null )
					throw new ArgumentNullException();
				if ( ReadOnly )
					throw new InvalidOperationException( ResManager.GetString( this, "sElementIsReadOnly" ) );
				SetValue( value );
			}
		}

		#endregion

		#region IElementCollection Members

		public ICollectionType UmlCollectionType
		{
			get
			{
				return m_UmlCollectionType;
			}
		}

		/// <summary>
		/// Null becomes an empty collection. During construction m_Content is first set to the new
		/// content, so the comparison succeeds and no notifications fire. Afterwards, content is
		/// replaced and notified only when it differs, order counting only for Sequence and
		/// OrderedSet.
		/// </summary>
		private void SetValue( object value )
		{
			ICollection collection;
			if ( value == null )
				collection = new object[] {};
			else
				collection = ( value as ICollection );
			if ( collection == null )
				throw new ArgumentTypeException(typeof(ICollection)); 
			ElementCollectionContentImpl newContent = new ElementCollectionContentImpl( NoDuplicates, collection, ReadOnly, this.UmlCollectionType.ElementType );
			if ( m_Content == null )
				m_Content = newContent;
			if ( !m_Content.IsEqual( newContent, Ordered ) )
			{
				m_Content = newContent;
				MajorChange();
				ValueChanged();
				m_ContentShared = false;
			}
		}

		#endregion

		#region IElement Members

		public IElement CloneValue( bool readOnly )
		{
			// A read-only clone of a read-only collection is the collection itself; the other
			// cases build a new wrapper that shares this content.
			if ( readOnly )
			{
				if ( ReadOnly )
					return this;
				else
					return CloneToConstantImpl();
			}
			else
				return CloneToVariableImpl();
		}

		protected abstract IElement CloneToConstantImpl();
		protected abstract IElement CloneToVariableImpl();
		public abstract bool ReadOnly { get; }
		public bool Ordered
		{
			get
			{
				// Without a collection type, both Ordered and NoDuplicates are false. Sequence is
				// ordered with duplicates, OrderedSet is ordered and unique, Set is unique only,
				// and any other kind is neither.
				if ( UmlCollectionType != null )
				{
					CollectionTypeKind kind = this.UmlCollectionType.Kind;
					return kind == CollectionTypeKind.Sequence || kind == CollectionTypeKind.OrderedSet;
				}
				else
					return false;
			}
		}

		public bool NoDuplicates
		{
			get
			{
				if ( UmlCollectionType != null )
				{
					CollectionTypeKind kind = this.UmlCollectionType.Kind;
					return kind == CollectionTypeKind.OrderedSet || kind == CollectionTypeKind.Set;
				}
				else
					return false;
			}
		}


		public bool IsEqual( IElement element )
		{
			IElementCollection coll = (element as IElementCollection);
			if ( coll == null )
				return false;
			else
			{
				// Both must belong to the same collection family by reference and agree on
				// ordering before their contents are compared.
				if ( !Object.ReferenceEquals( coll.UmlCollectionType.CollectionKinds.CollectionType, this.UmlCollectionType.CollectionKinds.CollectionType ) )
					return false;
				CollectionTypeKind kind = coll.UmlCollectionType.Kind;
				bool ordered = kind == CollectionTypeKind.Sequence || kind == CollectionTypeKind.OrderedSet;
				if ( ordered != Ordered )
					return false;
				return m_Content.IsEqual( coll, Ordered );
			}
		}

		public int GetIsEqualHashCode()
		{
			return m_Content.GetIsEqualHashCode();
		}

		public void Assign( IElement element )
		{
			if ( element == null )
				throw new ArgumentNullException();
			if ( ReadOnly )
				throw new InvalidOperationException( ResManager.GetString( this, "sElementIsReadOnly" ) );
			IElementCollection coll = ( element as IElementCollection );
			if ( coll == null )
				throw new ArgumentTypeException(typeof(IElementCollection));
			// An element type that IsA the target is taken directly, one that only conforms is
			// converted first, and anything else is rejected; SetValue notifies only if the result
			// differs.
			if ( coll.UmlCollectionType.ElementType.EcoClassifier.IsA( this.UmlCollectionType.ElementType ) )
				SetValue( coll );
			else if ( coll.UmlCollectionType.ElementType.EcoClassifier.ConformsTo( this.UmlCollectionType.ElementType ) )
				SetValue( coll.UmlCollectionType.EcoClassifier.ConvertAsObject( element.AsObject, this.UmlCollectionType.ElementType ) );
			else
				throw new ArgumentNonConformException( element.UmlType.Name, this.UmlCollectionType.Name );
		}

		///<exclude />
		///<summary>
		///Shares content of collection (read only purpose only) and returns collection content.
		///</summary>
		ElementCollectionContentImpl ICollectionContentImplProvider.ShareContent()
		{
			// This side is also marked shared, so it copies before its own next change.
			m_ContentShared = true;
			return m_Content;
		}

		ElementCollectionContentImpl ICollectionContentImplProvider.GetContent()
		{
			return m_Content;
		}

		#endregion

		#region System.Collections.ICollection
		public void CopyTo(Array array, int index)
		{
			m_Content.CopyTo(array, index);
		}

		object System.Collections.ICollection.SyncRoot
		{
			get
			{
				// A private copy is made first, so the returned object is not content shared with
				// other collections.
				EnsureListPrivate();
				return m_Content;
			}
		}
 
		bool System.Collections.ICollection.IsSynchronized
		{
			get
			{
				return false;
			}
		}
		#endregion System.Collections.ICollection

		#region System.Collections.IEnumerable

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return m_Content.GetEnumerator();
		}
		#endregion System.Collections.IEnumerable

		#region IElementCollection Members

		public virtual void SubscribeToValue(ISubscriber subscriber)
		{
		}

		protected virtual void ValueChanged()
		{
		}

		protected virtual void ElementAdded(IElement element)
		{
		}

		protected virtual void MajorChange()
		{
		}

		#endregion

		#region IElementCollection Members

		private void EnsureListPrivate()
		{
			if ( m_ContentShared )
			{
				// The copy keeps this collection's mutability, so a read-only collection gets a
				// fixed-size array.
				m_Content = new ElementCollectionContentImpl( m_Content, Mutable );
				m_ContentShared = false;
			}
		}

		public abstract bool SupportsAddNew { get; }

		public virtual IElement AddNew()
		{
			throw new NotSupportedException();
		}

		private void CheckValue( IElement value )
		{
			if ( value == null )
				throw new ArgumentNullException();
			// When the element type is null, only the null check applies.
			if ( UmlCollectionType.ElementType != null && !value.UmlType.EcoClassifier.IsA( UmlCollectionType.ElementType ) )
				throw new ArgumentNonConformException( value.UmlType.Name, UmlCollectionType.ElementType.Name );
		}

		public void Add( IElement value )
		{
			if ( ReadOnly )
				throw new InvalidOperationException( ResManager.GetString( this, "sElementIsReadOnly" ) );
			InternalAdd( value, true );
		}

		protected void InternalAdd( IElement value, bool sendValueChanged )
		{
			// Count is read before the add so that a no-duplicates collection rejecting an equal
			// element does not notify; ElementAdded is still called in that case.
			int oldCount = Count;
			EnsureListPrivate();
			CheckValue( value );
			m_Content.Add( value );
			this.ElementAdded( value );
			if ( sendValueChanged && Count != oldCount )
				ValueChanged();
		}

		public void Clear()
		{
			if ( ReadOnly )
				throw new InvalidOperationException( ResManager.GetString( this, "sElementIsReadOnly" ) );
			EnsureListPrivate();
			// Notifies only when something was actually removed; the private copy made above
			// leaves other sharers untouched.
			if ( Count != 0 )
			{
				m_Content.Clear();
				this.MajorChange();
				this.ValueChanged();
			}
		}

		public bool Contains( IElement value )
		{
			return m_Content.Contains( value );
		}

		public int IndexOf( IElement value )
		{
			return m_Content.IndexOf( value );
		}

		public void Insert( int index, IElement value )
		{
			if ( ReadOnly )
				throw new InvalidOperationException( ResManager.GetString( this, "sElementIsReadOnly" ) );
			EnsureListPrivate();
			this.CheckValue( value );
			this.m_Content.Insert( index, value );
			this.ElementAdded( value );
			// Notifies even when a no-duplicates insert only moved an existing element.
			this.ValueChanged();
		}

		public void Remove( IElement value )
		{
			if ( ReadOnly )
				throw new InvalidOperationException( ResManager.GetString( this, "sElementIsReadOnly" ) );
			InternalRemove( value, true );
		}

		protected void InternalRemove( IElement value, bool sendValueChanged )
		{
			int oldCount = Count;
			EnsureListPrivate();
			m_Content.Remove( value );
			// Notifies only if the count dropped, that is, when an equal element was present.
			if ( sendValueChanged && Count != oldCount )
				this.ValueChanged();
		}

		public void RemoveAt( int index )
		{
			// Checked through SupportsRemoveAt rather than ReadOnly, so a subclass can change this
			// rule on its own.
			if ( !SupportsRemoveAt )
				throw new InvalidOperationException( ResManager.GetString( this, "sElementIsReadOnly" ) );
			InternalRemoveAt( index, true );
		}

		public virtual void InternalRemoveAt( int index, bool sendValueChanged )
		{
			EnsureListPrivate();
			m_Content.RemoveAt( index );
			if ( sendValueChanged )
				ValueChanged();
		}

		public virtual void EnsureRange( int fromIndex, int toIndex )
		{
		}

		public IElement this[ int index ]
		{
			get
			{
				return m_Content[index];
			}
			set
			{
				if ( ReadOnly )
					throw new InvalidOperationException( ResManager.GetString( this, "sElementIsReadOnly" ) );
				// The value is validated before the copy-on-write step, so a rejected value causes
				// no copy.
				CheckValue( value );
				EnsureListPrivate();
				m_Content[index] = value;
				ElementAdded( value );
				ValueChanged();
			}
		}

		public int Count
		{
			get
			{
				return m_Content.Count;
			}
		}

		public virtual bool SupportsRemoveAt
		{
			get
			{
				return ! ReadOnly;
			}
		}
		#endregion
	}

	/// <summary>
	/// Always read-only; both clone kinds share this content copy-on-write.
	/// </summary>
	public sealed class ElementCollectionConstantImpl : ElementCollectionImpl
	{
		public ElementCollectionConstantImpl(ICollectionType umlCollectionType, object initialValue) : base(umlCollectionType, initialValue)
		{}
		public ElementCollectionConstantImpl(ElementCollectionImpl value) : base(value)
		{}

		public override bool ReadOnly
		{
			get
			{
				return true;
			}
		}

		public override bool SupportsAddNew
		{
			get
			{
				return false;
			}
		}

		protected override IElement CloneToConstantImpl()
		{
			return new ElementCollectionConstantImpl( this );
		}

		protected override IElement CloneToVariableImpl()
		{
			return new ElementCollectionVariableImpl( this );
		}
	}
	
	public sealed class ElementCollectionVariableImpl : ElementCollectionImpl
	{
		public ElementCollectionVariableImpl(ICollectionType umlCollectionType, object initialValue) : base(umlCollectionType, initialValue)
		{}
		public ElementCollectionVariableImpl(ICollectionType umlCollectionType) : base(umlCollectionType, null)
		{}
		public ElementCollectionVariableImpl(ElementCollectionImpl value) : base(value)
		{}

		public override bool ReadOnly
		{
			get
			{
				return false;
			}
		}

		public override bool SupportsAddNew
		{
			get
			{
				return false;
			}
		}

		protected override IElement CloneToConstantImpl()
		{
			return new ElementCollectionConstantImpl( this );
		}

		protected override IElement CloneToVariableImpl()
		{
			return new ElementCollectionVariableImpl( this );
		}

		Publisher m_Publisher;
		/// <summary>
		/// The Publisher is created on first subscription, so ValueChanged sends nothing until
		/// someone subscribes.
		/// </summary>
		public override void SubscribeToValue(ISubscriber subscriber)
		{
			if ( m_Publisher == null )
				m_Publisher = new Publisher();
			m_Publisher.AddSubscription( subscriber );
		}

		protected override void ValueChanged()
		{
			if ( m_Publisher != null )
				m_Publisher.Send( this, new ElementChangedEventArgs( this ) );
		}
	}

	public abstract class ObjectCollectionImpl : ElementCollectionImpl, IObjectList
	{
		/// <summary>
		/// Element type must be a class; a null collection type skips the check.
		/// </summary>
		public ObjectCollectionImpl(ICollectionType umlCollectionType, object initialValue) : base(umlCollectionType, initialValue)
		{
			if ( umlCollectionType != null && umlCollectionType.ElementType.ClassifierType != ClassifierType.Class )
				throw new ArgumentException( ResManager.GetString( this, "sMustBeACollectionType" ) );
		}

		public ObjectCollectionImpl(ObjectCollectionImpl value) : base(value)
		{}

		Publisher m_Publisher;
		public override void SubscribeToValue(ISubscriber subscriber)
		{
			if ( m_Publisher == null )
				m_Publisher = new Publisher();
			m_Publisher.AddSubscription( subscriber );
		}

		protected override void ValueChanged()
		{
			if ( m_Publisher != null )
				m_Publisher.Send( this, new ElementChangedEventArgs( this ) );
		}

		protected override IElement CloneToConstantImpl()
		{
			return new ObjectCollectionConstantImpl( this );
		}

		protected override IElement CloneToVariableImpl()
		{
			return new ObjectCollectionVariableImpl( this );
		}

		public IClass UmlClass
		{
			get
			{
				if ( UmlCollectionType == null )
					return null; 
				return UmlCollectionType.ElementType as IClass;
			}
		}

		public abstract bool RemoveDeletedObjects { get; set; }

		#region IObjectList Members

		public override ContentType ContentType
		{
			get
			{
				return ContentType.ObjectList;
			}
		}

		void IObjectList.Add(IObject value)
		{
			Add( value );
		}

		bool IObjectList.Contains(IObject value)
		{
			return Contains( value );
		}

		int IObjectList.IndexOf(IObject value)
		{
			return IndexOf( value );
		}

		void IObjectList.Insert(int index, IObject value)
		{
			Insert( index, value );
		}

		void IObjectList.Remove(IObject value)
		{
			Remove( value );
		}

		/// <summary>
		/// The persistence service is found through the first element's service provider, so an
		/// empty list does nothing and every element is assumed to be an IObject.
		/// </summary>
		void IObjectList.EnsureRelatedObjects( string memberName )
		{
			if ( Count > 0 )
			{
				IObject element = (IObject)this[0];
				IPersistenceService persistenceService = element.ServiceProvider.GetEcoService( typeof( IPersistenceService ) ) as IPersistenceService;
				persistenceService.EnsureRelatedObjects( this, memberName );
			}
		}

		/// <summary>
		/// Looked up the same way as EnsureRelatedObjects; the range is passed to the persistence
		/// service unchanged.
		/// </summary>
		public override void EnsureRange(int fromIndex, int toIndex)
		{
			if ( Count > 0 )
			{
				IObject firstObject = (IObject)this[0];
				IPersistenceService persistenceService = firstObject.ServiceProvider.GetEcoService( typeof( IPersistenceService ) ) as IPersistenceService;
				persistenceService.EnsureRange( this, fromIndex, toIndex );
			}
		}

		IObject IObjectList.this[int index]
		{
			get
			{
				return (IObject)this[index];
			}
			set
			{
				this[ index ] = value;
			}
		}
		#endregion
	}
}
