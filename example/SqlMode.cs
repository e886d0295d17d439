using System;
using System.Collections;
using System.Globalization;
using AProjectPlanner;
using Elrevia.Eco.Handles;
using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.Persistence;

namespace Example
{
	/// <summary>
	/// The sql mode: the planner's objects kept in a database. It creates the schema when the
	/// database has none, adds a project when given a name, and lists the projects with their task
	/// trees, and the resources, as the database finds them for OCL expressions.
	/// </summary>
	public static class SqlMode
	{
		public static int Run(string connectionString, string newProjectName)
		{
			PlannerSqlEcoSpace space = new PlannerSqlEcoSpace(connectionString);
			PersistenceMapperDb mapper = (PersistenceMapperDb)space.PersistenceMapper;
			if (!mapper.DatabaseHasTable("ECO_TABLES"))
				mapper.CreateDataBaseSchema(PlannerSqlEcoSpace.GetTypeSystemService());
			return Run(space, newProjectName);
		}

		/// <summary>
		/// Activates the space, adds and saves a project when given a name, writes the lists and
		/// deactivates the space again.
		/// </summary>
		public static int Run(EcoSpace space, string newProjectName)
		{
			space.Active = true;
			try
			{
				if (newProjectName != null)
				{
					new Project(space).Name = newProjectName;
					space.PersistenceService.UpdateDatabaseWithList(space.DirtyListService.AllDirtyObjects());
				}
				ReferenceHandle root = new ReferenceHandle();
				root.EcoSpace = space;
				foreach (Project project in Retrieve(root, "Project.allInstances->orderby(Name)"))
				{
					Console.WriteLine("Project " + project.Name);
					foreach (AbstractTask task in project.RootTasks)
						WriteTask(task, "  ");
				}
				foreach (Resource resource in Retrieve(root, "Resource.allInstances->orderby(Name)"))
					Console.WriteLine("Resource " + resource.Name);
			}
			finally
			{
				space.Active = false;
			}
			return 0;
		}

		/// <summary>
		/// The objects the expression gives, fetched by a query the database answers.
		/// </summary>
		private static IEnumerable Retrieve(ElementHandle root, string expression)
		{
			OclPSHandle handle = new OclPSHandle();
			handle.RootHandle = root;
			handle.Expression = expression;
			handle.Execute();
			foreach (IElement element in (IElementCollection)handle.Element)
				yield return element.AsObject;
		}

		/// <summary>
		/// The task's line, a line for each of its task times, e.g. "Ann 2024-01-02 08:00 -
		/// 2024-01-02 18:00, 50 %", and its sub tasks, each level indented further.
		/// </summary>
		private static void WriteTask(AbstractTask task, string indent)
		{
			Console.WriteLine(indent + task.ShortDescription);
			if (task is Task)
				foreach (TaskTime time in ((Task)task).TaskTimes)
					Console.WriteLine(indent + "  " + (time.Resource == null ? "-" : time.Resource.Name) + " " + time.Start.ToString("yyyy-MM-dd HH:mm") +
						" - " + time.Stop.ToString("yyyy-MM-dd HH:mm") + ", " + time.PercentPerformed.ToString(CultureInfo.InvariantCulture) + " %");
			foreach (AbstractTask subTask in task.SubTasks)
				WriteTask(subTask, indent + "  ");
		}
	}
}
