using System;

namespace Elrevia.Eco.Persistence
{
	/// <summary>
	/// Used when data for all instances of a class are requested in a call
	/// to <see cref="PersistenceLayer.GetDatablock(AbstractCondition)"/>
	/// </summary>
	[Serializable]
	public sealed class AllInstancesCondition : AbstractCondition
	{
		/// <summary>
		/// Constructs a new instance of AllInstancesCondition.
		/// </summary>
		/// <param name="classId">
		/// The <see cref="AbstractCondition.ClassId"/> specified in the new instance.
		/// </param>
		/// <param name="version">
		/// The <see cref="AbstractCondition.Version"/> specified in the new instance.
		/// </param>
		public AllInstancesCondition(int classId, int version) : base(classId, version)
		{}

		/// <summary>
		/// Constructs a new instance of AllInstancesCondition, using the latest version by default.
		/// </summary>
		/// <param name="classId">
		/// The <see cref="AbstractCondition.ClassId"/> specified in the new instance.
		/// </param>
		public AllInstancesCondition(int classId) : base(classId)
		{}
	}
}
