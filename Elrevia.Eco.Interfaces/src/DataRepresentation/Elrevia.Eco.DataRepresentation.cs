/*
 * Defines object identities and the containers that hold them. An ObjectId pairs a key with a
 * class id; InternalObjectId reports itself as not storable and DefaultId as storable, and
 * TimestampedDefaultId adds a timestamp, with int.MaxValue meaning no timestamp.
 * ObjectIdCollection is a hash-backed set with no duplicates and no fixed order, while
 * ObjectIdList keeps order and allows duplicates. IdTranslationList maps old ids to new ones, and
 * ObjectIdList.ApplyTranslationList rewrites its entries through it.
 */
using System;
using System.Collections;
using System.Text;
using Elrevia.Eco.Cache;

namespace Elrevia.Eco.DataRepresentation
{
	#region ObjectId

	/// <summary>
	/// Two ids are equal only when their runtime types match and both key and class id are equal.
	/// </summary>
	[Serializable]
	public abstract class ObjectId
	{
		public ObjectId(object key, int classId)
		{
			this.key = key;
			this.classId = classId;
		}

		public object Key
		{
			get { return key; }
		}
		public int ClassId
		{
			get { return classId; }
		}

		public abstract bool IsStorable
		{
			get;
		}
		public abstract ObjectId CloneWithClassId(int topSortedIndex);

		object key;
		int classId;

		public override int GetHashCode()
		{
			// The key must be non-null; calling GetHashCode on a null key throws
			// NullReferenceException.
			return key.GetHashCode() ^ ClassId.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			ObjectId id = obj as ObjectId;
			// The exact type check makes an InternalObjectId and a DefaultId with the same key and
			// class id unequal.
			return (id!=null) && (obj.GetType() == this.GetType()) && Key.Equals(id.Key) && ClassId==id.ClassId;
		}

		public virtual int Timestamp
		{
			// int.MaxValue marks an id without a timestamp; CloneWithTimestamp turns that value
			// back into a plain DefaultId.
			get { return int.MaxValue; }
		}

		public int Compare(ObjectId id)
		{
			// Orders by the key's string form alone and ignores class id, so the keys 10 and 9
			// compare as "10" and "9", and 10 sorts first.
			return String.Compare(key.ToString(), id.Key.ToString());

		}

	}
	
	#endregion
	
	#region InternalObjectId

	[Serializable]
	public sealed class InternalObjectId: ObjectId
	{
		public override bool IsStorable
		{
			get { return false; }
		}

		/// <summary>
		/// Keeps the key and replaces the class id with the given index.
		/// </summary>
		public override ObjectId CloneWithClassId(int topSortedIndex)
		{
			return new InternalObjectId(Key, topSortedIndex);
		}

		public InternalObjectId(object key, int classId) : base(key, classId)
		{
		}

	}
	#endregion
	
	#region DefaultId

	[Serializable]
	public class DefaultId: ObjectId
	{
		public override bool IsStorable
		{
			get { return true; }
		}

		public override ObjectId CloneWithClassId(int topSortedIndex)
		{
			return new DefaultId(Key, topSortedIndex);
		}

		public DefaultId(object key, int classId) : base(key, classId)
		{
		}

		public override bool Equals(object obj)
		{
			// Accepts both DefaultId and TimestampedDefaultId, so a plain DefaultId equals a
			// TimestampedDefaultId with the same key and class id only when that timestamp is
			// int.MaxValue.
			if (obj != null && (obj.GetType() == typeof(DefaultId) || obj.GetType() == typeof(TimestampedDefaultId)))
			{
				DefaultId id = (DefaultId)obj;
				return Key.Equals(id.Key) && ClassId==id.ClassId && Timestamp==id.Timestamp;
			}
			return false;
		}

		public override int GetHashCode()
		{
			// Mixes in the timestamp, so ids that differ only in timestamp usually land in
			// different hash buckets.
			return base.GetHashCode() ^ Timestamp;
		}

		public DefaultId CloneWithTimestamp(int timestamp)
		{
			// For example, CloneWithTimestamp(5) returns a TimestampedDefaultId with timestamp 5,
			// while int.MaxValue returns a plain DefaultId.
			if (timestamp==int.MaxValue)
				return new DefaultId(this.Key, ClassId);
			return new TimestampedDefaultId(Key, ClassId, timestamp);
		}
	}
	#endregion
	
	#region TimestampedDefaultId

	[Serializable]
	public sealed class TimestampedDefaultId: DefaultId
	{
		public TimestampedDefaultId(object key, int classId, int timestamp) : base(key, classId)
		{
			this.timestamp = timestamp;
		}
		public override int Timestamp
		{
			get { return timestamp; }
		}

		public override ObjectId CloneWithClassId(int topSortedIndex)
		{
			// Carries the timestamp over, so changing the class id doesn't drop it.
			return new TimestampedDefaultId(Key, topSortedIndex, Timestamp);
		}

		int timestamp;
	}

	#endregion
	
	#region ObjectIdCollection

	/// <summary>
	/// A set keyed on the ids themselves; enumeration follows Hashtable order, not insertion order.
	/// </summary>
	public sealed class ObjectIdCollection: IEnumerable
	{
		public ObjectIdCollection()
		{
		}

		public ObjectIdCollection(ObjectIdList list)
		{
			foreach (ObjectId id in list)
				this.Add(id);
		}
		
		public ObjectIdCollection(ObjectIdCollection list)
		{
			foreach (ObjectId id in list)
				this.Add(id);
		}

		public bool IsEmpty
		{
			get { return m_Hashtable.Count == 0;	}
		}

		/// <summary>
		/// Returns a new IdCollection containing N ids.
		/// </summary>
		public ObjectIdCollection ExtractIds(int numberOfIds)
		{
			// Takes ids in enumeration order until numberOfIds is reached and removes them from
			// this collection. For example, with 5 ids and a request for 2, the result holds 2 ids
			// and 3 remain here.
			ObjectIdCollection result = new ObjectIdCollection();
			foreach (ObjectId id in this)
			{
				result.Add(id);
				if (result.Count == numberOfIds)
					break;
			}
			
			// When the request covers every id, clearing the table replaces removing them one at a
			// time.
			if (numberOfIds>=Count) 
			{
				this.m_Hashtable.Clear();
				return result;
			}
			else
			{
				// Removal happens after the first loop because changing a Hashtable while
				// enumerating it throws InvalidOperationException.
				foreach (ObjectId id in result)
					this.Remove(id);
			}

			return result;
		}

		public int Count
		{
			get	{ return m_Hashtable.Count;	}
		}

		public void Add(ObjectId value)
		{
			// Assigning through the indexer, rather than calling Hashtable.Add, replaces an equal
			// id instead of throwing ArgumentException.
			m_Hashtable[value] = value;
		}

		public void Add(ObjectIdCollection list)
		{
			foreach(ObjectId id in list)
				Add(id);
		}

		public ObjectId Any
		{
			get
			{
				// Returns the first id in enumeration order, or null when the collection is empty.
				foreach (ObjectId Id in this)
					return Id;
				return null;
			}

		}


		public IEnumerator GetEnumerator()
		{
			return m_Hashtable.Keys.GetEnumerator();
		}
		
		public ObjectIdCollection Clone()
		{
			ObjectIdCollection retList = new ObjectIdCollection();
			foreach (ObjectId id in this)
				retList.Add(id);
			return retList;
		}
		
		public ObjectId IdById(ObjectId id)
		{
			// Returns the stored instance that equals id, which may be a different object from the
			// argument, or null if none is stored.
			return m_Hashtable[id] as ObjectId;
		}

		public bool Contains(ObjectId id)
		{
			return m_Hashtable.ContainsKey(id);
		}

		public void Remove(ObjectId value)
		{
			m_Hashtable.Remove(value);
		}
		
		public string CommaSeparatedIdList()
		{
			StringBuilder sb = new StringBuilder();
			foreach (ObjectId id in this)
			{
				if (sb.Length!=0) 
					sb.Append(", ");
				// Only the keys are written; class ids and timestamps are left out.
				sb.Append(id.Key.ToString());
			}
			return sb.ToString();
		}	
		
		private Hashtable m_Hashtable = new Hashtable();
		
	}

	#endregion
	
	#region ObjectIdList

	/// <summary>
	/// An ordered list of ids; IndexOf, Contains and Remove match through ObjectId.Equals.
	/// </summary>
	[Serializable]
	public sealed class ObjectIdList: CollectionBase
	{
		public ObjectIdList()
		{
		}

		public ObjectId this[int index]  
		{
			get { return ((ObjectId)(List[index])); }
			set { List[index] = value; }
		}

		public int Add(ObjectId value) 
		{
			return List.Add(value);
		}

		public int IndexOf(ObjectId value) 
		{
			return List.IndexOf(value);
		}

		public void Insert(int index, ObjectId value) 
		{
			List.Insert(index, value);
		}

		public void Remove(ObjectId value) 
		{
			List.Remove(value);
		}

		public bool Contains(ObjectId value) 
		{
			return List.Contains(value);
		}

		public void ApplyTranslationList(IdTranslationList translationList)
		{
			for (int index = 0; index < List.Count; index++)
			{
				ObjectId oldId = this[index];
				ObjectId newId = translationList.TranslateToNewId(oldId);
				// TranslateToNewId returns unmapped ids unchanged, so an entry is replaced only
				// when a real translation differs from it.
				if (newId != null  &&  !newId.Equals(oldId))
					this[index] = newId;
			}
		}
		
		public ObjectIdList Clone()
		{
			ObjectIdList retList = new ObjectIdList();
			foreach (ObjectId id in List)
				retList.Add(id);
			return retList;
		}
		
		public ObjectId[] GetAsArray()
		{
			// Copies into a typed ObjectId array with the same count and order as the list.
			ObjectId[] theArray = Array.CreateInstance(typeof(ObjectId), this.Count) as ObjectId[];
			((ICollection)this).CopyTo(theArray, 0);
			return theArray;
		}

		public ObjectId IdById(ObjectId id)
		{
			// Returns the first stored element equal to id, or null.
			int i = IndexOf(id);
			if (i != -1)
				return this[i];
			return null;
		}
		
		public void AddList(ObjectIdList list)
		{
			foreach(ObjectId id in list)
				Add(id);
		}

		public string CommaSeparatedIdList()
		{
			string sb = "";
			foreach (ObjectId id in List)
			{
				if (sb!="") 
					sb+=", ";
				sb+=id.Key.ToString();
			}
			// Produces the same format as ObjectIdCollection's version, but in list order.
			return sb.ToString();
		}	


	}
	
	#endregion
	
	#region IdTranslationList
	
	/// <summary>
	/// Maps old ids to new ids in a Hashtable; adding a second translation for the same old id
	/// overwrites the first.
	/// </summary>
	[Serializable]
	public sealed class IdTranslationList
	{
		public IdTranslationList()
		{
			innerHashtable = new Hashtable();
		}

		/// <summary>
		/// OldIds and NewIds enumerate the same Hashtable, whose Keys and Values come back in
		/// matching order.
		/// </summary>
		public IEnumerable OldIds
		{
			get { return innerHashtable.Keys; }
		}

		public IEnumerable NewIds
		{
			get { return innerHashtable.Values; }
		}

		public ObjectId TranslateToNewId(ObjectId oldId)
		{
			// A null id maps to null instead of being used as a Hashtable key.
			if (oldId == null)
				return null;
			ObjectId result = (ObjectId)innerHashtable[oldId];
			if (result != null)
				return result;
			// An unmapped id, or one mapped to null, comes back unchanged, so callers can
			// translate every id without checking first.
			return oldId;
		}

		public void AddTranslation(ObjectId oldId, ObjectId newId)
		{
			innerHashtable[oldId] = newId;
		}

		public int Count
		{
			get { return innerHashtable.Count; }
		}
		
		private Hashtable innerHashtable;
	}
	#endregion
		
}
