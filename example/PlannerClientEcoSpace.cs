using System;
using AProjectPlanner;
using Elrevia.Eco.Handles;
using Elrevia.Eco.Persistence.Remoting;
using Elrevia.Eco.UmlCodeAttributes;

namespace Example
{
	/// <summary>
	/// A space with the planner's model, the classes of CoreClassesPackage, whose persistence is
	/// served by another process: a PersistenceMapperClient to the provider at the given url.
	/// </summary>
	[EcoSpacePackage(typeof(CoreClassesPackage))]
	public class PlannerClientEcoSpace : DefaultEcoSpace
	{
		public PlannerClientEcoSpace(string url)
		{
			PersistenceMapperClient client = new PersistenceMapperClient();
			client.Url = url;
			PersistenceMapper = client;
		}
	}
}
