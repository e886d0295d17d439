using System;
using Elrevia.Eco.DataRepresentation;


namespace Elrevia.Eco.Persistence
{
	/// <summary>
	/// Used when a <see cref="PersistenceLayer"/> gets queried for changes to do that
	/// have occured between two versions in order to continue an unfinished
	/// update or transaction conflict resolution.
	/// </summary>
	[Serializable]
	public sealed class ChangePointCondition : AbstractCondition
	{
		/// <summary>
		/// The references to the list and the array are stored as given, so later changes by the
		/// caller show through this condition.
		/// </summary>
		readonly ObjectIdList m_ObjectIds;
		readonly int m_StartVersion;
		readonly int m_EndVersion;
		readonly int[] m_MemberIds;
		
		/// <summary>
		/// Constructs a new instance of ChangePointCondition.
		/// </summary>
		/// <param name="classId">
		/// The persistent class to read changes from.
		/// </param>
		/// <param name="objectIds">
		/// The objects to read changes from.
		/// </param>
		/// <param name="startVersion">
		/// The start version of the version range.
		/// </param>
		/// <param name="endVersion">
		/// The end version of the version range.
		/// </param>
		/// <param name="memberIds">
		/// The id's of the members.
		/// </param>
		public ChangePointCondition(int classId, ObjectIdList objectIds, int startVersion, int endVersion, int[] memberIds) : base(classId)
		{
			// No check that startVersion is not after endVersion; the order is left to the caller.
			m_ObjectIds = objectIds;
			m_StartVersion = startVersion;
			m_EndVersion = endVersion;
			// Version stays at the latest version, because the base is called with classId only;
			// the range lies in Start and End.
			m_MemberIds = memberIds;
		}

		/// <summary>
		/// The objects to read changes from.
		/// </summary>
		/// <value>The objects to read changes from.</value>
		public ObjectIdList ObjectIds
		{
			get {return m_ObjectIds;}
		}

		/// <summary>
		/// The start version of the range of versions to query for changes.
		/// </summary>
		/// <value>The start version of the range of versions to query for changes.</value>
		public int StartVersion
		{
			get {return m_StartVersion;}
		}

		/// <summary>
		/// The end version of the range of versions to query for changes.
		/// </summary>
		/// <value>The end version of the range of versions to query for changes.</value>
		public int EndVersion
		{
			get {return m_EndVersion;}
		}

		/// <summary>
		/// The members to query the changes to.
		/// </summary>
		/// <value>The members to query the changes to.</value>
		public int[] MemberIds
		{
			get {return m_MemberIds;}
		}
	}
}
