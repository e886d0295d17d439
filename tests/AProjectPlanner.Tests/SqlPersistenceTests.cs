/*
 * DatabaseTest gives each test its own PostgreSQL database. It creates the database from the
 * server connection string in APROJECTPLANNER_PG and drops it in Dispose. The tests build the
 * schema with PlannerSqlEcoSpace.MakePersistenceMapper, fill a space, Save its dirty objects,
 * deactivate it, and read everything back in a new space over the same database. Each space is
 * deactivated before the next one opens. Together the tests check values, order, deletions, id
 * allocation after a failure, OCL evaluated by the database, evolution of renamed columns, and the
 * console output of SqlMode.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using AProjectPlanner;
using Elrevia.Data.Provider;
using Elrevia.Eco.Handles;
using Elrevia.Eco.Internal.DefaultImpl;
using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.Persistence;
using Elrevia.Eco.Persistence.ORMapping;
using Elrevia.Eco.Services;
using Example;
using Xunit;

namespace AProjectPlanner.Tests
{
	// A database of each test's own on PostgreSQL: the environment variable APROJECTPLANNER_PG
	// holds the connection string of a database from which it is created (.ci/run starts a server
	// and sets it).
	public abstract class DatabaseTest : IDisposable
	{
		/// <summary>
		/// Read once per instance. It is null when the variable is unset, which the constructor
		/// turns into a failed assertion.
		/// </summary>
		private readonly string server = Environment.GetEnvironmentVariable("APROJECTPLANNER_PG");
		/// <summary>
		/// The N format gives 32 hex digits without hyphens, so the name works as an unquoted
		/// identifier in CREATE DATABASE and DROP DATABASE.
		/// </summary>
		private readonly string databaseName = "planner_" + Guid.NewGuid().ToString("N");
		protected readonly string connectionString;

		protected DatabaseTest()
		{
			Assert.False(string.IsNullOrEmpty(server), "APROJECTPLANNER_PG names no PostgreSQL database");
			Execute(server, "CREATE DATABASE " + databaseName);
			// The builder replaces only the Database key and keeps every other setting of the
			// server string.
			DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
			builder.ConnectionString = server;
			builder["Database"] = databaseName;
			connectionString = builder.ConnectionString;
		}

		public void Dispose()
		{
			// FORCE ends connections still open to the database, which would otherwise make the
			// drop fail.
			Execute(server, "DROP DATABASE " + databaseName + " WITH (FORCE)");
		}

		/// <summary>
		/// Opens and disposes a connection for each statement. It serves both the server database
		/// and the test's own database.
		/// </summary>
		internal static void Execute(string connectionString, string sql)
		{
			using (RenverelConnection connection = new RenverelConnection(connectionString))
			{
				connection.Open();
				using (RenverelCommand command = new RenverelCommand())
				{
					command.Connection = connection;
					command.CommandText = sql;
					command.ExecuteNonQuery();
				}
			}
		}
	}

	// The planner's space kept in PostgreSQL through PersistenceMapperRenverel, as the example's
	// space class sets it up.
	public class SqlPersistenceTests : DatabaseTest
	{

		private PlannerSqlEcoSpace Space()
		{
			// Each call opens a new space over the same database. The caller deactivates it.
			PlannerSqlEcoSpace space = new PlannerSqlEcoSpace(connectionString);
			space.Active = true;
			return space;
		}

		private static void Save(EcoSpace space)
		{
			// Writes every dirty object in one call, so new objects and their links are stored
			// together.
			space.PersistenceService.UpdateDatabaseWithList(space.DirtyListService.AllDirtyObjects());
		}

		private static List<T> All<T>(EcoSpace space)
		{
			// Reads the extent of T's class through IExtentService and unwraps each element to T.
			IObjectList objects = ((IExtentService)space.GetEcoService(typeof(IExtentService))).AllInstances((Elrevia.Eco.UmlRt.IClass)space.TypeSystem.GetClassifierByType(typeof(T)));
			List<T> result = new List<T>();
			foreach (IElement element in objects)
				result.Add((T)element.AsObject);
			return result;
		}

		// A task tree written as "Design(Draft,Review),Build".
		private static string Tree(IAbstractTaskList tasks)
		{
			// Recurses into SubTasks and adds parentheses only when there are subtasks. After the
			// reordering test this gives "Design(Review,Draft)".
			List<string> result = new List<string>();
			foreach (AbstractTask task in tasks)
				result.Add(task.ShortDescription + (task.SubTasks.Count > 0 ? "(" + Tree(task.SubTasks) + ")" : ""));
			return string.Join(",", result);
		}

		[Fact]
		public void PlanStoredInTheDatabaseReadsBackInAFreshSpaceWithItsChangesAndDeletions()
		{
			PersistenceMapperDb mapper = PlannerSqlEcoSpace.MakePersistenceMapper(connectionString);
			// Checked before and after schema creation. PostgreSQL folds unquoted table names to
			// lower case.
			Assert.False(mapper.DatabaseHasTable("Project"));
			mapper.CreateDataBaseSchema(PlannerSqlEcoSpace.GetTypeSystemService());
			Assert.True(mapper.DatabaseHasTable("project"));

			PlannerSqlEcoSpace space = Space();
			Project project = new Project(space) { Name = "Apollo" };
			TaskCollection design = new TaskCollection(space) { ShortDescription = "Design" };
			Task draft = new Task(space) { ShortDescription = "Draft" };
			Task review = new Task(space) { ShortDescription = "Review" };
			Task build = new Task(space) { ShortDescription = "Build" };
			// Add followed by Insert(0, ...) makes the stored order differ from the creation
			// order, so the tree read back proves the order was persisted.
			project.RootTasks.Add(build);
			project.RootTasks.Insert(0, design);
			design.SubTasks.Add(review);
			design.SubTasks.Insert(0, draft);
			Resource ann = new Resource(space) { Name = "Ann" };
			new Resource(space) { Name = "Bo" };
			DateTime start = new DateTime(2024, 1, 2, 8, 30, 0);
			new TaskTime(space) { Start = start, Stop = start.AddHours(10), PercentPerformed = 50, Resource = ann, OwningTask = draft };
			Save(space);
			// Deactivated so the next space must read from the database rather than reuse objects
			// in memory.
			space.Active = false;

			space = Space();
			project = All<Project>(space)[0];
			Assert.Equal("Apollo", project.Name);
			Assert.Equal("Design(Draft,Review),Build", Tree(project.RootTasks));
			TaskTime time = ((Task)project.RootTasks[0].SubTasks[0]).TaskTimes[0];
			// PercentPerformed comes back as a double, hence 50.0.
			Assert.Equal(new object[] { start, start.AddHours(10), 50.0, "Ann" }, new object[] { time.Start, time.Stop, time.PercentPerformed, time.Resource.Name });
			Assert.Equal(2, All<Resource>(space).Count);

			project.Name = "Gemini";
			time.PercentPerformed = 75;
			// Deleting the resource leaves the TaskTime with a null Resource, which is checked
			// after the next reload.
			time.Resource.AsIObject().Delete();
			// Deletes the second root, Build, so only Design remains.
			project.RootTasks[1].AsIObject().Delete();
			draft = (Task)project.RootTasks[0].SubTasks[0];
			// Removing and re-adding moves Draft to the end, so Draft,Review becomes Review,Draft.
			// The time is then found at SubTasks[1].
			project.RootTasks[0].SubTasks.Remove(draft);
			project.RootTasks[0].SubTasks.Add(draft);
			Save(space);
			space.Active = false;

			space = Space();
			project = All<Project>(space)[0];
			Assert.Equal("Gemini", project.Name);
			Assert.Equal("Design(Review,Draft)", Tree(project.RootTasks));
			time = ((Task)project.RootTasks[0].SubTasks[1]).TaskTimes[0];
			Assert.Equal(75.0, time.PercentPerformed);
			Assert.Null(time.Resource);
			Assert.Equal(new[] { "Bo" }, All<Resource>(space).ConvertAll(r => r.Name).ToArray());
			space.Active = false;
		}

		// Ids reserved by a save whose id fetch failed go into a later block, and no id is handed
		// out twice: each project saved after the failure reads back.
		[Fact]
		public void SavesAfterAFailedIdFetchGiveEachNewObjectAnIdOfItsOwn()
		{
			PlannerSqlEcoSpace.MakePersistenceMapper(connectionString).CreateDataBaseSchema(PlannerSqlEcoSpace.GetTypeSystemService());
			PlannerSqlEcoSpace space = Space();
			// Three projects await ids when the id table disappears.
			for (int i = 0; i < 3; i++)
				new Project(space) { Name = "A" + i };
			// Renaming the id table makes the id fetch fail with EcoCantGetNewObjectId. The name
			// is restored before the retry.
			Execute(connectionString, "ALTER TABLE eco_id RENAME TO eco_id_away");
			Assert.Throws<EcoCantGetNewObjectId>(() => Save(space));
			Execute(connectionString, "ALTER TABLE eco_id_away RENAME TO eco_id");
			// The saves store three, then four, then one project. All eight reading back shows
			// that no id was given twice.
			Save(space);
			for (int i = 0; i < 4; i++)
				new Project(space) { Name = "B" + i };
			Save(space);
			new Project(space) { Name = "C" };
			Save(space);
			space.Active = false;
			space = Space();
			Assert.Equal(8, All<Project>(space).Count);
			space.Active = false;
		}

		// The condition goes to the database as a query: a fresh space gets only the objects that
		// meet it.
		[Fact]
		public void OclConditionOfAnOclPSHandleIsEvaluatedInTheDatabase()
		{
			PlannerSqlEcoSpace.MakePersistenceMapper(connectionString).CreateDataBaseSchema(PlannerSqlEcoSpace.GetTypeSystemService());
			PlannerSqlEcoSpace space = Space();
			// reject(Name < 'B') removes the names that sort before B (Apollo, Artemis), leaving
			// Gemini and Mercury in name order.
			foreach (string name in new[] { "Mercury", "Apollo", "Gemini", "Artemis" })
				new Project(space) { Name = name };
			Save(space);
			space.Active = false;

			space = Space();
			ReferenceHandle root = new ReferenceHandle();
			root.EcoSpace = space;
			OclPSHandle handle = new OclPSHandle();
			handle.RootHandle = root;
			handle.Expression = "Project.allInstances->reject(Name < 'B')->orderby(Name)";
			// Runs the query. Element then holds the resulting list.
			handle.Execute();
			List<string> names = new List<string>();
			foreach (IElement element in (IElementCollection)handle.Element)
				names.Add(((Project)element.AsObject).Name);
			Assert.Equal(new[] { "Gemini", "Mercury" }, names.ToArray());
			space.Active = false;
		}

		// The database is made to look as an older model left it, with the columns of TaskTime's
		// Resource and OwningTask named Booked and Owner and that mapping stored in the database;
		// evolution to the model's mapping moves the values into the Resource and OwningTask
		// columns and drops the old columns with their indexes.
		[Fact]
		public void EvolutionOfRenamedColumnsKeepsTheirValues()
		{
			ITypeSystemService typeSystem = PlannerSqlEcoSpace.GetTypeSystemService();
			PersistenceMapperDb mapper = PlannerSqlEcoSpace.MakePersistenceMapper(connectionString);
			mapper.OldMappingProvider = new DbMappingProvider();
			mapper.CreateDataBaseSchema(typeSystem);
			PlannerSqlEcoSpace space = Space();
			Resource ann = new Resource(space) { Name = "Ann" };
			new TaskTime(space) { Start = DateTime.Today, Stop = DateTime.Today.AddHours(9), Resource = ann, OwningTask = new Task(space) { ShortDescription = "Draft" } };
			Save(space);
			space.Active = false;

			// The database columns take the old names that the altered mapping file below
			// describes.
			Execute(connectionString, "ALTER TABLE TaskTime RENAME COLUMN Resource TO Booked");
			Execute(connectionString, "ALTER TABLE TaskTime RENAME COLUMN OwningTask TO Owner");
			DefaultORMappingBuilder builder = new DefaultORMappingBuilder();
			builder.Initialize(typeSystem.TypeSystem, null, mapper.SqlDatabaseConfig);
			string file = Path.GetTempFileName();
			try
			{
				// Serializes the mapping the current model yields and replaces the two column
				// names, so the file matches the renamed columns.
				File.WriteAllText(file, new ORMappingXmlGenerator().GenerateMappingXmlString(builder.Mapping).Replace("Columns=\"Resource\"", "Columns=\"Booked\"").Replace("Columns=\"OwningTask\"", "Columns=\"Owner\""));
				FileMappingProvider oldMapping = new FileMappingProvider();
				oldMapping.FileName = file;
				mapper = PlannerSqlEcoSpace.MakePersistenceMapper(connectionString);
				mapper.RunTimeMappingProvider = oldMapping;
				mapper.OldMappingProvider = new DbMappingProvider();
				mapper.SaveMappingInfo(typeSystem);
			}
			finally
			{
				// The file is needed only while the altered mapping is saved.
				File.Delete(file);
			}

			// A new mapper without the file provider, so the evolutor moves from the stored
			// mapping to the model's own mapping.
			mapper = PlannerSqlEcoSpace.MakePersistenceMapper(connectionString);
			mapper.OldMappingProvider = new DbMappingProvider();
			IDBEvolutor evolutor = mapper.GetEvolutor(typeSystem);
			// The script must be calculated before it is generated or executed. Subset allows
			// further statements besides the two index drops.
			evolutor.CalculateScript();
			Assert.Subset(new HashSet<string>(evolutor.GenerateDbScript()), new HashSet<string> { "DROP INDEX ix_tasktime_2;", "DROP INDEX ix_tasktime_4;" });
			evolutor.ExecuteScript();
			mapper.ReturnEvolutor(evolutor);

			space = Space();
			Assert.Equal("Ann", All<TaskTime>(space)[0].Resource.Name);
			Assert.Equal("Draft", All<TaskTime>(space)[0].OwningTask.ShortDescription);
			space.Active = false;
		}

		// The example run twice: the first creates the schema and adds a project, the second
		// lists it, with a task tree and a resource stored in between.
		[Fact]
		public void ExampleListsWhatItsFirstRunAdded()
		{
			StringWriter output = new StringWriter();
			TextWriter console = Console.Out;
			// Console output is captured, and the finally block restores the console even when an
			// assertion fails.
			Console.SetOut(output);
			try
			{
				// The first run, given a project name, must return 0. The second run, given null,
				// only lists.
				Assert.Equal(0, SqlMode.Run(connectionString, "Apollo"));
				PlannerSqlEcoSpace space = Space();
				Task draft = new Task(space) { ShortDescription = "Draft" };
				TaskCollection design = new TaskCollection(space) { ShortDescription = "Design" };
				design.SubTasks.Add(draft);
				All<Project>(space)[0].RootTasks.Add(design);
				Resource ann = new Resource(space) { Name = "Ann" };
				new TaskTime(space) { Start = new DateTime(2024, 1, 2, 8, 0, 0), Stop = new DateTime(2024, 1, 2, 18, 0, 0), PercentPerformed = 50, Resource = ann, OwningTask = draft };
				Save(space);
				space.Active = false;
				// Clears the first run's output so that only the listing is compared.
				output.GetStringBuilder().Clear();
				Assert.Equal(0, SqlMode.Run(connectionString, null));
			}
			finally
			{
				Console.SetOut(console);
			}
			// Nesting is shown by two more spaces per level, with the time line under its task.
			// The trailing empty entry comes from the final newline.
			Assert.Equal(new[] { "Project Apollo", "  Design", "    Draft", "      Ann 2024-01-02 08:00 - 2024-01-02 18:00, 50 %", "Resource Ann", "" },
				output.ToString().Replace("\r", "").Split('\n'));
		}
	}
}
