using System;
using System.Collections;
using Elrevia.Eco.DataRepresentation;

namespace Elrevia.Eco.Persistence
{
    /// <summary>
	/// Holds changes of objects to be written back to a persistence layer
	/// at a transaction commit or changes to apply during the update phase
	/// after conflict resolution.
	/// The enumerator implemented returns <see cref="Persistence.DBChange"/>
	/// instances. At most one change per <see cref="ObjectId"/> in the
	/// collection are allowed.
	/// </summary>
	[Serializable]
	public sealed class DBChangeCollection : IEnumerable
	{
		/// <summary>
		/// Exactly one of m_List and m_Hashtable is in use: the list after Strip, the table
		/// otherwise.
		/// </summary>
		ArrayList m_List = null ;
		Hashtable m_Hashtable = null ;
		/// <summary>
		/// All is not included in Count or in the enumeration.
		/// </summary>
		bool m_All;

		/// <summary>
		/// Called before a collection is serialized.
		/// </summary>
		public void Strip()
		{
			// Keeps only the values in a list before serializing; the next access rebuilds the
			// table keyed by ObjectId.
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
						foreach(DBChange change in m_List)
						{
							// Add throws when two changes in the list share an ObjectId, which
							// enforces one change per object.
							m_Hashtable.Add(change.ObjectId, change);
						}
					}
					
					m_List = null;
				}

				return m_Hashtable;
			}
		}
		
		/// <summary>
		/// Returns the change for a particular <see cref="ObjectId"/>. The change
		/// is created and added if no such change exists.
		/// </summary>
		/// <value>The change for the <see cref="ObjectId"/> in question.</value>
		public DBChange this[ObjectId id]
		{
			get
			{
				// The indexer never returns null; a missing entry is created and stored, so even
				// reads grow the collection.
				DBChange dbc = (DBChange) EnsuredHashTable[id];

				if (dbc == null) 
				{
					dbc = new DBChange(id);
					this.Add(dbc);
				}

				return dbc;
			}
		}

		/// <summary>
		/// Always returns a change instance for a particular <see cref="ObjectId"/>.
		/// The instance may be created, with no changes recorded in it, if it does
		/// not exist.
		/// </summary>
		/// <param name="id">
		/// The <see cref="ObjectId"/> of the change to return.
		/// </param>
		/// <returns>
		/// An instance of <see cref="DBChange"/>.
		/// </returns>
		public DBChange GetEnsured(ObjectId id)
		{
			DBChange dbc = (DBChange) this[id] ;

			// Since the indexer already creates missing entries, this branch is never taken.
			if (dbc == null) 
			{
				dbc = new DBChange(id);
				EnsuredHashTable[id] = dbc;
			}

			return dbc;
		}

		/// <summary>
		/// Adds a change to the list securing the non-duplications of objectId's
		/// contained in the instances.
		/// </summary>
		/// <param name="change">The <see cref="DBChange"/> to add.</param>
		public void Add(DBChange change)
		{
			// Adding a second change for an ObjectId already present throws ArgumentException.
			EnsuredHashTable.Add(change.ObjectId, change);
		}

		#region IEnumerable implementation

		/// <summary>
		/// Returns an enumerator for the contained objects.
		/// </summary>
		public System.Collections.IEnumerator GetEnumerator()
		{
			// Hashtable order, not insertion order.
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
		/// True when changes are retrieved for all instances of a class, may be used in
		/// <see cref="IWritableWriteBackCapability.ApplyWriteBack(DBChangeCollection)"/>
		/// to indicate that the list is complete, indicating to the PL being written to
		/// that objects not present in the DBChange collection may be deleted.
		/// </summary>
		/// <value>If the list is complete.</value>
		public bool All
		{
			get
			{
				return m_All;
			}

			set
			{
				m_All = value;
			}
		}
	}

}
