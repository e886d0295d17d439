using System;

namespace Elrevia.Eco.Persistence
{
	/// <summary>
	/// Base class for condition types used in calls to
	/// <see cref="PersistenceLayer.GetDatablock(AbstractCondition)"/>
	/// </summary>
	[Serializable]
	public abstract class AbstractCondition
	{
		/// <summary>
		/// Fixed once set by the constructor; conditions are immutable after creation.
		/// </summary>
		readonly int m_ClassId ;
		/// <summary>
		/// The id of the (persistent) class to retrieve instances from.
		/// </summary>
		/// <value>The id of the class to retrieve instances from.</value>
		public int ClassId
		{
			get {return m_ClassId;}
		}

		/// <summary>
		/// The version number of the result to fetch. Constants for this are
		/// supplied in <see cref="VersionConst"/>.
		/// </summary>
		/// <value>The version number of the result to fetch.</value>
		public int Version
		{
			get {return m_Version;}
		}

		/// <summary>
		/// This initializer is always overwritten by both constructors; the one-argument form also
		/// ends at Int32.MaxValue, which equals CurrentVersion.
		/// </summary>
		readonly int m_Version = VersionConst.CurrentVersion;

		/// <summary>
		/// Constructs a new instance of AbstractCondition.
		/// </summary>
		/// <param name="classId">
		/// The <see cref="ClassId"/> specified in the new instance.
		/// </param>
		/// <param name="version">
		/// The <see cref="Version"/> specified in the new instance.
		/// </param>
		protected AbstractCondition(int classId, int version)
		{
			// Version is not range-checked; VersionConst.NonVersioned (-1) is accepted here even
			// though it is marked not implemented.
			m_ClassId = classId;
			m_Version = version;
		}

		/// <summary>
		/// Constructs a new instance of AbstractCondition, using the latest version by default.
		/// </summary>
		/// <param name="classId">
		/// The <see cref="ClassId"/> specified in the new instance.
		/// </param>
		protected AbstractCondition(int classId)
		{
			m_ClassId = classId;
			m_Version = Int32.MaxValue;
		}
	}
}
