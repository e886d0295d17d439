using System;
using Elrevia.Eco.DataRepresentation;


namespace Elrevia.Eco.Persistence
{
	/// <summary>
	/// Represents a change done to the database during an update
	/// depicted by <see cref="DBChangeCollection"/>, for a particular object.
	/// </summary>
	[Serializable]
	public sealed class DBChange
	{
		/// <summary>
		/// Change record for one object; m_Kind moves None to EmbeddedMembersChanged or
		/// MembersChanged, and ObjectCreated or ObjectDeleted replace it.
		/// </summary>
		readonly ObjectId m_ObjectId;
		ChangeKind m_Kind = ChangeKind.None;
		/// <summary>
		/// Member id -1 is the marker for a change to embedded members inside the member list.
		/// </summary>
		int[] m_MemberIds = null;

		/// <summary>
		/// Constructs a new instance with no information recorded.
		/// </summary>
		/// <param name="objectId">
		/// The <see cref="ObjectId"/> of object to create the change record for.
		/// </param>
		public DBChange(ObjectId objectId)
		{
			m_ObjectId = objectId;
		}

		/// <summary>
		/// The kind of change recorded.
		/// </summary>
		public enum ChangeKind
		{
			None,
			EmbeddedMembersChanged,
			MembersChanged,
			ObjectCreated,
			ObjectDeleted,
		}
		
		/// <summary>
		/// Set to True to record changes to embedded objects in the
		/// instance at hand. Returns true if true have been set,
		/// either implictly or explicitly.
		/// </summary>
		/// <value>True if embedded members have been changed, false otherwise.</value>
		public bool EmbeddedMembersChanged
		{
			// True either for the pure embedded state or when the -1 marker appears in the list of
			// a member or create change.
			get 
			{
				return 	m_Kind == ChangeKind.EmbeddedMembersChanged || 
					((m_Kind == ChangeKind.MembersChanged || m_Kind == ChangeKind.ObjectCreated) && m_MemberIds != null && Array.IndexOf(m_MemberIds, -1) != -1);
			}

			// Setting false has no effect; the flag can only be raised.
			set
			{
				if (m_Kind == ChangeKind.None)
				{
					m_Kind = ChangeKind.EmbeddedMembersChanged;
				} 
				else if (m_Kind == ChangeKind.MembersChanged || m_Kind == ChangeKind.ObjectCreated)
				{
					// For a member or create change the marker -1 is added to the list, so Kind
					// does not lose that state.
					this.MemberChanged(-1);
				}
			}
		}


		/// <summary>
		/// Records that a particular member in the instance at hand has
		/// been changed. Duplicates of changes are discarded.
		/// </summary>
		/// <param name="memberId">The id of the changed member.</param>
		public void MemberChanged(int memberId)
		{
			// NOTE: This method is used while performing a write-back of a
			//       a transient commit to a PL. The handling of m_Kind when
			//       it is "EmbeddedMembersChanged" is the way it is in order
			//       to handle that case.

			if (m_Kind == ChangeKind.None)
			{
				m_Kind = ChangeKind.MembersChanged;
				m_MemberIds = new int[0];
			} 
			else if (m_Kind == ChangeKind.EmbeddedMembersChanged)
			{
				// Turns the pure embedded state into a member list starting with -1, so the
				// embedded change survives alongside the new member id.
				m_MemberIds = new int[1];
				m_MemberIds[0] = -1;
				m_Kind = ChangeKind.MembersChanged;
			}

			// A deleted object records no member changes.
			if (m_Kind == ChangeKind.ObjectDeleted)
			{
				return;
			}

			// An object created without any member set still has a null list.
			if (m_MemberIds == null)
			{
				m_MemberIds = new int[0];
			}

			// The array grows by one per new id, so n distinct ids cost n copies; duplicates leave
			// it unchanged.
			if (Array.IndexOf(m_MemberIds, memberId) == -1)
			{
				int[] mids = m_MemberIds;
				m_MemberIds = new int[mids.Length + 1];
				mids.CopyTo(m_MemberIds, 0);
				m_MemberIds[m_MemberIds.Length - 1] = memberId;
			}
		}

		/// <summary>
		/// Sets the state of this instance to reflect that the object it
		/// is meant for was deleted.
		/// </summary>
		public void ObjectDeleted() 
		{
			// Deletion replaces any earlier member changes.
			m_Kind = ChangeKind.ObjectDeleted;
			m_MemberIds = null;
		}

		/// <summary>
		/// Sets the state of this instance to reflect that the object it
		/// is meant for was created.
		/// </summary>
		public void ObjectCreated()
		{
			// Any member ids already recorded are kept, so later -1 checks still work.
			m_Kind = ChangeKind.ObjectCreated;
		}

		/// <summary>
		/// The kind of change recorded in this instance.
		/// </summary>
		/// <value>The kind of change.</value>
		public ChangeKind Kind
		{
			get { return m_Kind; }
		}

		/// <summary>
		/// Array of id's of changed members.
		/// </summary>
		/// <value>Id's of members changed in the instance referred to.</value>
		public int[] MemberIds
		{
			// Null for None, pure embedded and deleted states; otherwise the live array.
			get {return m_MemberIds;}
		}

		/// <summary>
		/// Id of the changed object.
		/// </summary>
		/// <value>Id of the changed object.</value>
		public ObjectId ObjectId
		{
			get {return m_ObjectId;}
		}
	}
}
