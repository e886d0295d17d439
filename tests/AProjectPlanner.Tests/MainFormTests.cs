/*
 * Drives the main window the way a user would, through the designer's private fields. Each test
 * deletes the store beside the test binaries, opens the form, clicks buttons and reads the grids'
 * cell text. After each click, Application idle is raised so the work the program queues for idle
 * is done before any assertion runs. Dispose ends a form without writing anything, while Close
 * saves the space, which lets the next Open read the data back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Elrevia.Eco.DataRepresentation;
using Elrevia.Eco.Persistence;
using Elrevia.Eco.UmlRt;
using Elrevia.Eco.Windows.Forms;
using PlexityHide.GTP;
using Xunit;

namespace AProjectPlanner.Tests
{
	// The main window as the program starts it: its space on the XML store beside the program, the
	// grids of projects and resources, the add and delete buttons, and the save on close.
	public class MainFormTests
	{
		/// <summary>
		/// Shared with the other test classes through using static, so all of them work on the same
		/// file.
		/// </summary>
		internal static readonly string Store = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AProjectPlanner.xml");

		[Fact]
		public void StartListsTheStoredProjectsAndResources()
		{
			File.Delete(Store);
			// The store is filled straight through the XML mapper before the form opens, so the
			// grids can only show these objects if the form reads them at start.
			Datablock block = new Datablock();
			Stored(block, typeof(Project), "Apollo");
			Stored(block, typeof(Resource), "Ada");
			Stored(block, typeof(Resource), "Bo");
			PersistenceMapperXml mapper = new PersistenceMapperXml();
			mapper.FileName = Store;
			IdTranslationList translations;
			int version;
			SyncVersion syncVersion;
			UpdateResult result;
			// The out results are not used; only the write to the file matters here.
			mapper.GetPersistenceMapper(null).Update(block, null, out translations, out version, out syncVersion, out result);

			ProjPlannerMain form = Open();
			Assert.Equal(new[] { "Apollo" }, Names(form, "gridProjects"));
			// allInstances keeps the store's order, which is not the order of writing.
			Assert.Equal(new[] { "Ada", "Bo" }, Names(form, "gridResources").OrderBy(n => n));
			form.Dispose();
		}

		[Fact]
		public void AddThenDeleteProject()
		{
			AddThenDelete("buttonAddProject", "buttonDeleteProject", "gridProjects", "<not named yet>");
		}

		[Fact]
		public void AddThenDeleteResource()
		{
			AddThenDelete("buttonAddResource", "buttonDeleteResource", "gridResources", "<resource not named yet>");
		}

		/// <summary>
		/// After an add, no row is focused, so both delete buttons must leave their single rows in
		/// place.
		/// </summary>
		[Fact]
		public void DeleteWithNoFocusedRowDeletesNothing()
		{
			File.Delete(Store);
			ProjPlannerMain form = Open();
			Click(form, "buttonAddProject");
			Click(form, "buttonAddResource");
			Click(form, "buttonDeleteProject");
			Click(form, "buttonDeleteResource");
			Assert.Single(Names(form, "gridProjects"));
			Assert.Single(Names(form, "gridResources"));
			form.Dispose();
		}

		[Fact]
		public void CloseWritesAndANewSpaceReadsBack()
		{
			File.Delete(Store);
			ProjPlannerMain form = Open();
			Click(form, "buttonAddProject");
			Click(form, "buttonAddProject");
			Click(form, "buttonAddResource");
			// Closing saves two projects and one resource; the form opened next must list them.
			form.Close();

			form = Open();
			Assert.Equal(2, Names(form, "gridProjects").Count);
			// The first row is focused and deleted, and the second Close writes that deletion, so
			// one project is left.
			Focus(form, "gridProjects", 0);
			Click(form, "buttonDeleteProject");
			form.Close();

			form = Open();
			Assert.Equal(new[] { "<not named yet>" }, Names(form, "gridProjects"));
			Assert.Equal(new[] { "<resource not named yet>" }, Names(form, "gridResources"));
			form.Dispose();
		}

		private static void AddThenDelete(string add, string delete, string grid, string name)
		{
			File.Delete(Store);
			ProjPlannerMain form = Open();
			Click(form, add);
			Assert.Equal(new[] { name }, Names(form, grid));
			Focus(form, grid, 0);
			Click(form, delete);
			Assert.Empty(Names(form, grid));
			form.Dispose();
		}

		private static void Stored(Datablock block, Type type, string name)
		{
			// The class comes from the program's type system so that its InternalIndex matches
			// what the form's space expects.
			IClass umlClass = (IClass)AProjectPlannerEcoSpace.GetTypeSystemService().TypeSystem.GetClassifierByType(type);
			// The name doubles as the id key, so "Ada" gives an id made of "Ada" and Resource's
			// class index.
			ObjectContents contents = block.GetEnsuredObjectContents(new InternalObjectId(name, umlClass.EcoClass.InternalIndex));
			// Marking the contents New makes Update insert them; member 0 holds the name that the
			// grid's first column shows.
			contents.ExistenceState = ExistenceState.New;
			contents.SetMember(0, name);
		}

		internal static ProjPlannerMain Open()
		{
			// Set before the form exists, so the form's space starts with it already on.
			WinFormDequeuer.Active = true;
			ProjPlannerMain form = new ProjPlannerMain();
			form.Show();
			// Raising idle once lets the grids fill before the caller reads them.
			Application.RaiseIdle(EventArgs.Empty);
			return form;
		}

		internal static T Field<T>(Form form, string name)
		{
			// If no such private instance field exists, GetField returns null and GetValue throws
			// NullReferenceException.
			return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
		}

		internal static void Click(Form form, string button)
		{
			// PerformClick runs the Click handlers synchronously; the idle pass then lets any
			// queued updates finish.
			Field<Button>(form, button).PerformClick();
			Application.RaiseIdle(EventArgs.Empty);
		}

		private static void Focus(Form form, string grid, int row)
		{
			Grid g = Field<Grid>(form, grid);
			// The delete buttons act on the focused row, so the cell is set on that row's node.
			g.GridStructure.FocusedCell = new Cell(g.RootNodes[row]);
		}

		/// <summary>
		/// Reads column 0 of each top-level row, in grid order.
		/// </summary>
		private static List<string> Names(Form form, string grid)
		{
			Grid g = Field<Grid>(form, grid);
			List<string> names = new List<string>();
			for (int i = 0; i < g.RootNodes.Count; i++)
				names.Add(g.RootNodes[i].GetCellText(0));
			return names;
		}
	}
}
