using System;
using Elrevia.Eco.Persistence;

namespace Example
{
	/// <summary>
	/// The example's provider of the planner's persistence to other processes: spaces of the
	/// planner's model (PlannerSqlEcoSpace). PersistenceMapperProvider.GetInstance creates it; the
	/// caller sets its PersistenceMapper before handing it out.
	/// </summary>
	public class PlannerMapperProvider : PersistenceMapperProvider
	{
		public PlannerMapperProvider()
		{
			EcoSpaceType = typeof(PlannerSqlEcoSpace);
		}

		/// <summary>
		/// Published on a channel, the provider serves as long as the process runs, not only for
		/// the lease of a remoted object.
		/// </summary>
		public override object InitializeLifetimeService()
		{
			return null;
		}
	}
}
