using System;
using System.Runtime.CompilerServices;
using Elrevia.Delphi;
using Elrevia.Eco.Internal.Units;

namespace Elrevia.Eco.Internal
{
	/// <summary>
	/// A list whose items are kept in every index added to it, so each index can look items up
	/// by its own key. AddIndex returns the slot of the new index, which the owner keeps and reads
	/// back through get_Indexes. The list keeps its items in insertion order (this[i], IndexOf);
	/// an unordered list (TBoldUnOrderedIndexableList) keeps them only in its indexes. Items
	/// removed from a list that owns its entries are freed.
	/// </summary>
	[TUnitName("Elrevia.Eco.Internal.BoldIndexableList")]
	public class TBoldIndexableList
	{
		private TBoldIndex[] indexes;
		private int indexCount;
		/// <summary>
		/// The items in insertion order; null in an unordered list.
		/// </summary>
		private TBoldIntegerIndex orderIndex;
		private bool ownsEntries;

		public TBoldIndexableList() : this(true)
		{
		}

		protected TBoldIndexableList(bool Ordered)
		{
			indexes = new TBoldIndex[0];
			ownsEntries = true;
			if (Ordered)
				orderIndex = new TBoldIntegerIndex();
		}

		/// <summary>
		/// Makes room for Capacity indexes; AddIndex also grows the room when it is full.
		/// </summary>
		public void SetIndexCapacity(int Capacity)
		{
			if (Capacity > indexes.Length)
				Array.Resize(ref indexes, Capacity);
		}

		/// <summary>
		/// Adds an index, fills it with the items already in the list and returns its slot.
		/// </summary>
		public int AddIndex(TBoldIndex Index)
		{
			if (indexCount == indexes.Length)
				SetIndexCapacity(indexCount + 1);
			TBoldIndex first = FirstIndex;
			if (first != null)
				first.FillEmptyIndex(Index);
			indexes[indexCount] = Index;
			indexCount++;
			return indexCount - 1;
		}

		/// <summary>
		/// The index in the slot AddIndex returned.
		/// </summary>
		[SpecialName]
		public TBoldIndex get_Indexes(int Index)
		{
			return indexes[Index];
		}

		/// <summary>
		/// The index that holds every item: the order index, else the first added index.
		/// </summary>
		private TBoldIndex FirstIndex
		{
			get
			{
				if (orderIndex != null)
					return orderIndex;
				return indexCount > 0 ? indexes[0] : null;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public bool OwnsEntries
		{
			get { return ownsEntries; }
			set { ownsEntries = value; }
		}

		[System.ComponentModel.Browsable(false)]
		public int Count
		{
			get
			{
				TBoldIndex first = FirstIndex;
				return first == null ? 0 : first.Count;
			}
		}

		/// <summary>
		/// Any one item, or null for an empty list.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public object Any
		{
			get
			{
				TBoldIndex first = FirstIndex;
				return first == null ? null : first.Any;
			}
		}

		/// <summary>
		/// The item at a position of the insertion order.
		/// </summary>
		[IndexerName("Items")]
		[System.ComponentModel.Browsable(false)]
		public object this[int Index]
		{
			get { return orderIndex[Index]; }
		}

		public int IndexOf(object Item)
		{
			return orderIndex.IndexOf(Item);
		}

		public void Add(object Item)
		{
			if (orderIndex != null)
				orderIndex.Add(Item);
			for (int i = 0; i < indexCount; i++)
				indexes[i].Add(Item);
		}

		public void Remove(object Item)
		{
			if (orderIndex != null)
				orderIndex.Remove(Item);
			for (int i = 0; i < indexCount; i++)
				indexes[i].Remove(Item);
			if (ownsEntries)
				TObjectHelper.Free(Item);
		}

		/// <summary>
		/// A traverser over all items (in insertion order where the list keeps one); release it
		/// with DisconnectTraverser.
		/// </summary>
		public TBoldIndexableListTraverser CreateTraverser()
		{
			if (orderIndex != null)
				return new TBoldIndexableListTraverser(this, null);
			return new TBoldIndexableListTraverser(this, indexes[0].CreateTraverser());
		}

		public void Free()
		{
			TObjectHelper.Free(this);
		}

		static TBoldIndexableList()
		{
			RuntimeHelpers.RunClassConstructor(typeof(BoldIndexableList).TypeHandle);
		}
	}

	/// <summary>
	/// An indexable list that keeps no insertion order; its items live only in its indexes, and
	/// it needs at least one index before items are added.
	/// </summary>
	[TUnitName("Elrevia.Eco.Internal.BoldIndexableList")]
	public class TBoldUnOrderedIndexableList : TBoldIndexableList
	{
		public TBoldUnOrderedIndexableList() : base(false)
		{
		}
	}

	/// <summary>
	/// Walks the items of an indexable list: Item is the current one, Next moves on, EndOfList
	/// tells when all are seen. After DisconnectTraverser it can no longer be used.
	/// </summary>
	[TUnitName("Elrevia.Eco.Internal.BoldIndexableList")]
	public class TBoldIndexableListTraverser
	{
		private TBoldIndexableList list;
		/// <summary>
		/// The traverser of the list's first index (unordered list), or null when walking the
		/// insertion order by position.
		/// </summary>
		private TBoldIndexTraverser indexTraverser;
		private int position;

		public TBoldIndexableListTraverser(TBoldIndexableList List, TBoldIndexTraverser IndexTraverser)
		{
			list = List;
			indexTraverser = IndexTraverser;
		}

		private void Check(string Key)
		{
			if (list == null)
				throw new InvalidOperationException(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldIndexableListConsts), Key));
		}

		[System.ComponentModel.Browsable(false)]
		public bool EndOfList
		{
			get
			{
				Check(BoldIndexableListConsts.sTraverserGetEolIllegal);
				if (indexTraverser != null)
					return indexTraverser.EndOfList;
				return position >= list.Count;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public object Item
		{
			get
			{
				Check(BoldIndexableListConsts.sTraverserGetItemIllegal);
				if (indexTraverser != null)
					return indexTraverser.Item;
				return list[position];
			}
		}

		public void Next()
		{
			Check(BoldIndexableListConsts.sTraverserNextIllegal);
			if (indexTraverser != null)
				indexTraverser.Next();
			else
				position++;
		}

		/// <summary>
		/// Releases the traverser from its list (and the index traverser from its index).
		/// </summary>
		public void DisconnectTraverser()
		{
			if (list != null)
			{
				TObjectHelper.Free(indexTraverser);
				indexTraverser = null;
				list = null;
			}
		}

		public void Free()
		{
			DisconnectTraverser();
		}

		static TBoldIndexableListTraverser()
		{
			RuntimeHelpers.RunClassConstructor(typeof(BoldIndexableList).TypeHandle);
		}
	}
}
