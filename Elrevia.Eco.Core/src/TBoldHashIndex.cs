using System;
using System.Runtime.CompilerServices;
using Elrevia.Delphi;
using Elrevia.Eco.Internal.Units;

namespace Elrevia.Eco.Internal
{
	/// <summary>
	/// An index that keeps its items in hash buckets: buckets holds the chain of entries of each of the
	/// bucketCount buckets. Subclasses give the hash of an item and of a key; Match decides which item of a
	/// bucket a key finds. While traversers are out the buckets are not rebuilt, so a traverser
	/// never loses its place; a traverser reports its end through ReleaseTraverser.
	/// </summary>
	[TUnitName("Elrevia.Eco.Internal.BoldHashIndexes")]
	public abstract class TBoldHashIndex : TBoldIndex
	{
		private const int InitialBucketCount = 16;

		internal int bucketCount;
		internal TBoldHashIndexItemEntry[] buckets;
		private int count;
		private int activeTraversers;

		protected TBoldHashIndex()
		{
			bucketCount = InitialBucketCount;
			buckets = new TBoldHashIndexItemEntry[bucketCount];
		}

		/// <summary>
		/// Hash of the indexed value of an item.
		/// </summary>
		protected internal abstract int HashItem(object Item);

		/// <summary>
		/// Hash of a key; equal to HashItem of every item the key matches.
		/// </summary>
		protected internal abstract int HashKey(object Key);

		private int BucketOf(int Hash)
		{
			return (int)((uint)Hash % (uint)bucketCount);
		}

		/// <summary>
		/// Called when a traverser made by CreateTraverser is released.
		/// </summary>
		internal void ReleaseTraverser()
		{
			activeTraversers--;
		}

		protected internal override object GetAny()
		{
			for (int i = 0; i < bucketCount; i++)
			{
				if (buckets[i] != null)
					return buckets[i].Item;
			}
			return null;
		}

		protected internal override int GetCount()
		{
			return count;
		}

		protected internal override bool GetSupportsTraverser()
		{
			return true;
		}

		public override TBoldIndexTraverser CreateTraverser()
		{
			activeTraversers++;
			return new TBoldHashIndexTraverser(this);
		}

		public override void FillEmptyIndex(TBoldIndex BoldIndex)
		{
			for (int i = 0; i < bucketCount; i++)
			{
				for (TBoldHashIndexItemEntry entry = buckets[i]; entry != null; entry = entry.Next)
					BoldIndex.Add(entry.Item);
			}
		}

		/// <summary>
		/// Adds the item at the head of its bucket. When the index holds twice as many items as
		/// buckets and no traverser is out, the buckets are doubled first.
		/// </summary>
		public override void Add(object Item)
		{
			if (count >= 2 * bucketCount && activeTraversers == 0)
				Rehash(2 * bucketCount);
			int bucket = BucketOf(HashItem(Item));
			TBoldHashIndexItemEntry entry = new TBoldHashIndexItemEntry(Item);
			entry.Next = buckets[bucket];
			buckets[bucket] = entry;
			count++;
		}

		private void Rehash(int BucketCount)
		{
			TBoldHashIndexItemEntry[] oldBuckets = buckets;
			bucketCount = BucketCount;
			buckets = new TBoldHashIndexItemEntry[bucketCount];
			for (int i = 0; i < oldBuckets.Length; i++)
			{
				TBoldHashIndexItemEntry entry = oldBuckets[i];
				while (entry != null)
				{
					TBoldHashIndexItemEntry next = entry.Next;
					int bucket = BucketOf(HashItem(entry.Item));
					entry.Next = buckets[bucket];
					buckets[bucket] = entry;
					entry = next;
				}
			}
		}

		public override void Clear([System.Runtime.InteropServices.DefaultParameterValue(false)] bool DestroyObjects)
		{
			for (int i = 0; i < bucketCount; i++)
			{
				BoldIndex.ReturnItemEntry(buckets[i], DestroyObjects);
				buckets[i] = null;
			}
			count = 0;
		}

		public override object Find(object Key)
		{
			for (TBoldHashIndexItemEntry entry = buckets[BucketOf(HashKey(Key))]; entry != null; entry = entry.Next)
			{
				if (Match(Key, entry.Item))
					return entry.Item;
			}
			return null;
		}

		/// <summary>
		/// True when the item sits in the bucket its current value hashes to.
		/// </summary>
		public override bool IsCorrectlyIndexed(object Item)
		{
			for (TBoldHashIndexItemEntry entry = buckets[BucketOf(HashItem(Item))]; entry != null; entry = entry.Next)
			{
				if (entry.Item == Item)
					return true;
			}
			return false;
		}

		public override void Remove(object Item)
		{
			RemoveFromBucket(BucketOf(HashItem(Item)), Item);
		}

		/// <summary>
		/// The item's value no longer gives its bucket, so every bucket is searched.
		/// </summary>
		public override void RemoveChanged(object Item)
		{
			for (int i = 0; i < bucketCount; i++)
			{
				if (RemoveFromBucket(i, Item))
					return;
			}
		}

		private bool RemoveFromBucket(int Bucket, object Item)
		{
			TBoldHashIndexItemEntry previous = null;
			for (TBoldHashIndexItemEntry entry = buckets[Bucket]; entry != null; entry = entry.Next)
			{
				if (entry.Item == Item)
				{
					if (previous == null)
						buckets[Bucket] = entry.Next;
					else
						previous.Next = entry.Next;
					count--;
					return true;
				}
				previous = entry;
			}
			return false;
		}

		static TBoldHashIndex()
		{
			RuntimeHelpers.RunClassConstructor(typeof(BoldHashIndexes).TypeHandle);
		}
	}

	/// <summary>
	/// A hash index keyed by a string taken from each item (ItemAsKeyString); keys compare without
	/// regard to case.
	/// </summary>
	[TUnitName("Elrevia.Eco.Internal.BoldHashIndexes")]
	public abstract class TBoldStringHashIndex : TBoldHashIndex
	{
		protected internal abstract string ItemAsKeyString(object Item);

		protected internal override int HashItem(object Item)
		{
			return HashKey(ItemAsKeyString(Item));
		}

		protected internal override int HashKey(object Key)
		{
			string key = (string)Key;
			return key == null ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode(key);
		}

		protected internal override bool Match(object Key, object Item)
		{
			return string.Equals((string)Key, ItemAsKeyString(Item), StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// The item whose key string is Value, or null.
		/// </summary>
		public object FindByString(string Value)
		{
			return Find(Value);
		}
	}
}
