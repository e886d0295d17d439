using System;
using AProjectPlanner;
using Elrevia.Data.Provider;
using Elrevia.Eco.Handles;
using Elrevia.Eco.Persistence;
using Elrevia.Eco.Persistence.Oracle;
using Elrevia.Eco.Services;
using Elrevia.Eco.UmlCodeAttributes;

namespace Example
{
	/// <summary>
	/// A space with the planner's model, the classes of CoreClassesPackage, kept in a database
	/// through PersistenceMapperRenverel. The caller gives the connection string.
	/// </summary>
	[EcoSpacePackage(typeof(CoreClassesPackage))]
	public class PlannerSqlEcoSpace : DefaultEcoSpace
	{
		public PlannerSqlEcoSpace(string connectionString)
		{
			PersistenceMapper = MakePersistenceMapper(connectionString);
		}

		/// <summary>
		/// A mapper on a new connection with the given string, with the Oracle set of attribute
		/// mappers for the types of the planner's model, its keys and a mapping kept in the database.
		/// </summary>
		public static PersistenceMapperRenverel MakePersistenceMapper(string connectionString)
		{
			PersistenceMapperRenverel mapper = new PersistenceMapperRenverel();
			mapper.Connection = new RenverelConnection(connectionString);
			mapper.SqlDatabaseConfig.SetPMapper("System.String", typeof(StringAsVarChar2));
			mapper.SqlDatabaseConfig.SetPMapper("System.Int32", typeof(Int32AsNumber));
			mapper.SqlDatabaseConfig.SetPMapper("System.Int16", typeof(Int16AsNumber));
			mapper.SqlDatabaseConfig.SetPMapper("System.Double", typeof(DoubleAsNumber));
			mapper.SqlDatabaseConfig.SetPMapper("System.DateTime", typeof(DateTimeAsTimeStamp));
			mapper.SqlDatabaseConfig.SetPMapper("System.Byte[]", typeof(ByteArrayAsBlob));
			return mapper;
		}

		/// <summary>
		/// The type service of this space type, the one its spaces use.
		/// </summary>
		public static ITypeSystemService GetTypeSystemService()
		{
			return MakeTypeService(typeof(PlannerSqlEcoSpace));
		}
	}
}
