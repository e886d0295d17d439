using System;
using System.Collections;



namespace Elrevia.Eco.DataRepresentation
{
	/// <summary>
	/// Represents the data for a persistent object.
	/// </summary>
	[Serializable]
	public sealed class ObjectContents
	{
		/// <summary>
		/// Members are indexed by persistent member id; null means unassigned, and
		/// internalNullValue stands for an assigned null.
		/// </summary>
		private ObjectId objectId;
		private ExistenceState existenceState;
		private ArrayList members;
		private bool isReadOnly = false;
		/// <summary>
		/// -1 until a timestamp is set.
		/// </summary>
		private int timestamp = -1;
		static private readonly object internalNullValue = new NullValue();

		/// <summary>
		/// The constructor to use when a disconnected object is created.
		/// </summary>
		/// <param name="objectId">
		/// ObjectId for the new instance.
		/// </param>
		public ObjectContents(ObjectId objectId)
		{
			this.objectId = objectId;
			this.existenceState = Elrevia.Eco.DataRepresentation.ExistenceState.Existing;
			this.members = new ArrayList();
		}

		/// <summary>
		/// The existence state of the persistent representation of the object, i.e.
		/// if the object exists in the PL, is new, or marked as deleted.
		/// </summary>
		/// <value>Existence state.</value>
		public ExistenceState ExistenceState
		{
			get
			{
				return existenceState;
			}

			set
			{
				existenceState = value;
			}
		}

		/// <summary>
		/// Retrieve a member value.
		/// </summary>
		/// <param name="index">
		/// The persistent member id of the member to retrieve.
		/// </param>
		/// <returns>The object contained in the specified member.</returns>
		public object GetMember(int index)
		{
			object result = null;
			// An index past the end counts as unassigned and throws, just like a null slot.
			if (index < members.Count)
			{
				result = members[index];
			}
			
			// Not having this one throwing an exception causes infinite loops
			// in subsystems doing stuff like ApplyTranslationList and the like
			// where we hardly can afford to do loads of checks for nulls.
			if (result == null)
				throw new MemberNotAssignedException();
		
			// The marker is turned back into null, so callers never see it.
			if (result.Equals(internalNullValue))
			{
				return null;
			}

			return result;
		}

		/// <summary>
		/// Set a member value.
		/// </summary>
		/// <param name="index">
		/// The persistent member id of the member to set.
		/// </param>
		/// <param name="value">The value to be set.</param>
		public void SetMember(int index, object value)
		{
			// Pads with unassigned slots, for example index 5 on an empty list gives six slots,
			// five of them unassigned.
			while (members.Count <= index)
			{
				members.Add(null);
			}
			
			// A null value is stored as the marker so it stays different from unassigned.
			if (value == null)
			{
				members[index] = internalNullValue;
			}
			else
			{
				members[index] = value;
			}
		}


		/// <summary>
		/// Query for whether or not a member has been set.
		/// </summary>
		/// <param name="index">
		/// The persistent member id of the member to query.
		/// </param>
		public bool IsMemberAssigned(int index)
		{
			return ((index < members.Count) && (members[index] != null));
		}

		/// <summary>
		/// Remove a member, it will be not be assigned afterwards.
		/// </summary>
		/// <param name="index">
		/// The persistent member id of the member to remove.
		/// </param>
		public void RemoveMember(int index)
		{
			// Past the end nothing changes; MemberCount does not shrink.
			if (index < members.Count)
			{
				members[index] = null;
			}
		}

		/// <summary>
		/// The number of assigned members in the instance.
		/// </summary>
		/// <value>Number of assigned members.</value>
		public int MemberCount
		{
			// Counts slots up to the highest index ever set, including unassigned ones, not only
			// assigned members.
			get
			{
				return members.Count;
			}
		}

		/// <summary>
		/// Set/Query if the persistent object represented by the instance
		/// is read-only.
		/// </summary>
		/// <value>Whether or not the object is read-only..</value>
		public bool IsReadOnly
		{
			get
			{
				return isReadOnly;
			}

			set
			{
				isReadOnly = value;
			}
		}

		/// <summary>
		/// Set/Query the timestamp of the persistent object represented by the instance.
		/// </summary>
		/// <value>Object timestamp.</value>
		public int Timestamp
		{
			get
			{
				return timestamp;
			}

			set
			{
				timestamp = value;
			}
		}

		/// <summary>
		/// Set the ObjectId of the instance. Do not let any change done by
		/// doing this operation go in any checked-out-ness record.
		/// </summary>
		/// <value>The ObjectId of the instance.</value>
		public ObjectId ObjectId
		{
			get
			{
				return objectId;
			}

			set
			{
				// Only changes the field; a Datablock holding this object keeps the old key unless
				// it moves it itself.
				objectId = value;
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
			foreach (object obj in members)
            {
                // Only association ends hold ObjectIds; plain values are skipped.
                if (obj != null && obj is AssociationEnd)
                {
                    ((AssociationEnd)obj).ApplyTranslationList(translationList);
                }
            }
        }

		/// <summary>
		/// One class of the objects stored in the objected contents. This class is
		/// forced to be created because of that nulls can not be stored in the
		/// members.
		/// </summary>
		[Serializable]
		private class NullValue
		{
			public NullValue()
			{
			}

			/// <summary>
			/// Any NullValue equals any other, which keeps the comparison true when the marker
			/// comes back as a different instance after deserialization.
			/// </summary>
			public override bool Equals(object value)
			{
				return value.GetType() == typeof(NullValue);
			}


			public override int GetHashCode()
			{
				// Constant hash, matching the rule that all NullValue instances are equal.
				return 1;
			}
		}
	}
}
