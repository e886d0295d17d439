using System;
using System.Collections;

namespace Elrevia.Eco.DataRepresentation
{
	/// <summary>
	/// Factory object for holding a collection of ObjectContents.
	/// This is used throughout eco architecture, e.g. for storing changes made
	/// to the workspace and read DB data. Use <see cref="ObjectContents"/>
	/// to obtain the instances to hold the object data, and the methods of
	/// the instance for the cursor.
	/// </summary>
	[Serializable]
	public sealed class Datablock : IEnumerable
	{
		/// <summary>
		/// Same layout as DBChangeCollection: a list only after Strip, otherwise a table keyed by
		/// ObjectId.
		/// </summary>
		private ArrayList m_List = null ;
		private Hashtable m_Hashtable = null ;

		/// <summary>
		/// Called by a readback host before a collection is serialized.
		/// </summary>
		public void Strip()
		{
			// After deserializing, the table is rebuilt on first access; duplicate ids in the list
			// would throw then.
			m_List = new ArrayList(EnsuredHashTable.Values);
			m_Hashtable = null;
		}
				
		private Hashtable EnsuredHashTable
		{
			get
			{
				if (m_Hashtable == null)
				{
					m_Hashtable = new Hashtable();
					if (m_List != null)
					{
						foreach(ObjectContents oc in m_List)
						{
							m_Hashtable.Add(oc.ObjectId, oc);
						}
					}
					
					m_List = null;
				}

				return m_Hashtable;
			}
		}

		#region IEnumerable implementation

		/// <summary>
		/// Obtain an enumerator instance for the collection. The returned type must be down-casted
		/// to an instance of <see cref="ObjectContents"/>.
		/// </summary>
		/// <returns>An instance of <see cref="IEnumerator"/>.</returns>
		IEnumerator IEnumerable.GetEnumerator()
		{
			return EnsuredHashTable.Values.GetEnumerator();
		}

		#endregion

		/// <summary>
		/// The number of elements in this collection.
		/// </summary>
		/// <value>The number of elements in this collection.</value>
		public int Count
		{
			get
			{
				return EnsuredHashTable.Count;
			}
		}

		/// <summary>
		/// Removes all objects in the Datablock that are marked as deleted.
		/// </summary>
		public void RemoveDeletedObjects()
        {
            // Objects that are marked as deleted should not be updated, but to
            // make sure that any changes to referenced objects are marked
            // correctly the object must be included in the datablock.
            // This methods should be called before the objects are written to the
            // datasource.

			// Find the objects that are marked as deleted.
            ArrayList keysToRemove = new ArrayList();
			foreach (ObjectContents contents in EnsuredHashTable.Values)
            {
				// Deleted entries are collected first because a Hashtable cannot be changed while
				// its values are being enumerated.
				if (contents.ExistenceState == ExistenceState.Deleted)
                {
					keysToRemove.Add(contents);
                }
            }
			// Remove them from the Datablock.
			foreach (ObjectContents contents in keysToRemove)
            {
				EnsuredHashTable.Remove(contents.ObjectId);
            }
        }

        /// <summary>
		/// Replace the objects' Id with a new one from the translation list.
        /// </summary>
		/// <param name="translationList">
		/// Translation list to use.
		/// </param>
        public void ApplyTranslationList(IdTranslationList translationList)
        {
			// Picks the smaller side to scan: block keys when the translation list is larger,
			// otherwise the old ids.
			if (translationList.Count > EnsuredHashTable.Count)
			{
				ArrayList list = new ArrayList();
				foreach(ObjectId oldId in EnsuredHashTable.Keys)
				{
					// An id is moved only when translation gives a different id; an id with no
					// mapping maps to itself.
					if (!translationList.TranslateToNewId(oldId).Equals(oldId))
					{
						list.Add(oldId);
					}
				}

				foreach(ObjectId originalId in list)
				{
					ObjectContents contents = (ObjectContents) EnsuredHashTable[originalId];
					ObjectId newId = translationList.TranslateToNewId(originalId);
					// Remove before Add, and the ObjectId set between them, keep the key and
					// contents.ObjectId equal; a new id already present as a key makes Add throw.
					EnsuredHashTable.Remove(originalId);
					contents.ObjectId = newId;
					EnsuredHashTable.Add(newId, contents);
				}
			}
			else
			{
				foreach (ObjectId originalId in translationList.OldIds)
				{
					if (EnsuredHashTable.Contains(originalId))
					{
						ObjectContents contents = (ObjectContents) EnsuredHashTable[originalId];
						ObjectId newId = translationList.TranslateToNewId(originalId);
						EnsuredHashTable.Remove(originalId);
						contents.ObjectId = newId;
						EnsuredHashTable.Add(newId, contents);
					}
				}
			}

			// Runs after the keys are remapped so association ends inside every object are
			// translated as well, including objects whose own id stayed the same.
			foreach(ObjectContents oc in EnsuredHashTable.Values)
			{
				oc.ApplyTranslationList( translationList ) ;
			}
        }		
		/// <summary>
		/// Returns the object of an ObjectId or null if there is no such object in the datablock.
		/// </summary>
		/// <param name="objectId">
		///	The ObjectId of the objectContent to return.
		/// </param>
		/// <returns>
		/// An instance of <see cref="ObjectContents"/>.
		/// </returns>
		public ObjectContents GetObjectContents(ObjectId objectId)
		{
			// Null when the id is absent; the block is not changed.
			return EnsuredHashTable[objectId] as ObjectContents ;
		}


		/// <summary>
		/// Returns the object of an ObjectId. The object is created if it does not exist.
		/// </summary>
		/// <param name="objectId">
		///	The ObjectId of the objectContent to return.
		/// </param>
		/// <returns>
		/// An instance of <see cref="ObjectContents"/>.
		/// </returns>
		public ObjectContents GetEnsuredObjectContents(ObjectId objectId)
		{
			ObjectContents result = EnsuredHashTable[objectId] as ObjectContents ;
			if (result == null)
			{
				result = new ObjectContents( objectId ) ;
				// The new contents starts in the Existing state with no members assigned.
				EnsuredHashTable.Add( objectId, result ) ;
			}
			return result ;
		}
	}
}
