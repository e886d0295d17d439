namespace AProjectPlanner
{
	using System;
	using System.IO;
	using Elrevia.Eco.Handles;
	using Elrevia.Eco.Persistence;
	using Elrevia.Eco.Services;
	using Elrevia.Eco.UmlCodeAttributes;

	/// <summary>
	/// The space of the planner's model, the classes of CoreClassesPackage. Its objects are kept
	/// in the XML file AProjectPlanner.xml beside the program.
	/// </summary>
	[EcoSpacePackage(typeof(CoreClassesPackage))]
	public class AProjectPlannerEcoSpace : DefaultEcoSpace
	{
		public AProjectPlannerEcoSpace()
		{
			PersistenceMapperXml persistenceMapperXml = new PersistenceMapperXml();
			persistenceMapperXml.FileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AProjectPlanner.xml");
			PersistenceMapper = persistenceMapperXml;
		}

		/// <summary>
		/// The type service of this space type, the same instance the spaces of this type use.
		/// Handles and persistence mapper providers that know only the space type find it by
		/// reflection on this class.
		/// </summary>
		public static ITypeSystemService GetTypeSystemService()
		{
			return MakeTypeService(typeof(AProjectPlannerEcoSpace));
		}
	}
}
