/*
 * Opens the project view the way the main window does and checks its task tree, in-place editing,
 * the project name box, the grid's context menu, and the Gantt bars with their menu. Open starts
 * each test on an empty store with one new project in view. Objects are made either through menu
 * clicks or directly in main.EcoSpace, and idle is raised so the view catches up. Rows then
 * flattens the tree grid into indented "Identity ShortDescription" strings for comparison, and the
 * Gantt rows and bars are read for times and texts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Elrevia.Eco.Handles;
using PlexityHide.GTP;
using Xunit;
using static AProjectPlanner.Tests.MainFormTests;

namespace AProjectPlanner.Tests
{
	// The project view as the main form opens it: a new project focused in the main window and
	// "Edit Project" pressed. The forms are disposed, not closed, so nothing is written to the store.
	public class ProjectViewTests
	{
		[Fact]
		public void TreeShowsRootAndSubTasksWithIdentity()
		{
			ProjPlannerMain main;
			WFEditProject view = Open(out main);
			Project project = ProjectOf(view);
			Task root = new Task(main.EcoSpace);
			root.Project = project;
			root.ShortDescription = "Build";
			// The second root is a collection with no ShortDescription, so its row reads "2 " with
			// a trailing space, because Rows always adds the separator.
			TaskCollection second = new TaskCollection(main.EcoSpace);
			second.Project = project;
			Task sub = new Task(main.EcoSpace);
			sub.ParentTask = second;
			sub.ShortDescription = "Walls";
			Application.RaiseIdle(EventArgs.Empty);

			Assert.Equal(new[] { "1 Build", "2 ", "  2.1 Walls" }, Rows(view));
			main.Dispose();
		}

		[Fact]
		public void EditingSetsShortDescriptionButNotIdentity()
		{
			ProjPlannerMain main;
			WFEditProject view = Open(out main);
			Task task = RootTask(view, main);
			GridNode node = Field<Gantt>(view, "gantt1").Grid.RootNodes[0];
			// SetCellText succeeds on column 1 and is refused on column 0, because the bound list
			// reports Identity as read-only.
			Assert.True(node.SetCellText(1, "Build"));
			Assert.False(node.SetCellText(0, "9"));
			Assert.True(node.OwningCollection.NodeDataConnect.CurrencyManager.GetItemProperties()["Identity"].IsReadOnly);
			Application.RaiseIdle(EventArgs.Empty);
			Assert.Equal("Build", task.ShortDescription);
			Assert.Equal(new[] { "1 Build" }, Rows(view));
			main.Dispose();
		}

		[Fact]
		public void NameBoxShowsAndRenamesTheProject()
		{
			ProjPlannerMain main;
			WFEditProject view = Open(out main);
			TextBox name = Field<TextBox>(view, "textBox_ProjectName");
			// A new project starts with this placeholder name.
			Assert.Equal("<not named yet>", name.Text);
			name.Text = "Apollo";
			// WriteValue pushes the text to the project immediately instead of waiting for
			// validation, and after the idle pass the main window's grid shows the new name.
			name.DataBindings[0].WriteValue();
			Application.RaiseIdle(EventArgs.Empty);
			Assert.Equal("Apollo", Field<Grid>(main, "gridProjects").RootNodes[0].GetCellText(0));
			main.Dispose();
		}

		[Fact]
		public void MenuAddsRootAndSubTasksAndDeletesTheFocusedOne()
		{
			ProjPlannerMain main;
			WFEditProject view = Open(out main);
			Grid grid = Field<Gantt>(view, "gantt1").Grid;
			// With no row focused, the popup leaves miAddSubTask disabled, since there is no task
			// to add under.
			Popup(Field<ContextMenu>(view, "contextMenuGrid"), grid);
			Assert.False(Field<MenuItem>(view, "miAddSubTask").Enabled);
			// Collection first, then task, so roots[0] is a TaskCollection and roots[1] a Task.
			Menu(view, "miAddRootTaskCollector");
			Menu(view, "miAddRootTask");
			grid.GridStructure.FocusedCell = new Cell(grid.RootNodes[0]);
			Popup(Field<ContextMenu>(view, "contextMenuGrid"), grid);
			Assert.True(Field<MenuItem>(view, "miAddSubTask").Enabled);
			// Both additions go under the focused first root, in order: a task at 1.1, then a
			// collection at 1.2.
			Menu(view, "miAddSubTask");
			Menu(view, "miAddSubTaskCollector");
			Assert.Equal(new[] { "1 <Add description>", "  1.1 <Add description>", "  1.2 <Add description>", "2 <Add description>" }, Rows(view));
			IList<AbstractTask> roots = ProjectOf(view).RootTasks.Cast<AbstractTask>().ToList();
			Assert.IsType<TaskCollection>(roots[0]);
			Assert.IsType<Task>(roots[1]);
			Assert.IsType<Task>(roots[0].SubTasks[0]);
			Assert.IsType<TaskCollection>(roots[0].SubTasks[1]);

			// Deleting the sub task at 1.1 moves the collection up, so it takes index 0 and
			// Identity 1.1.
			grid.GridStructure.FocusedCell = new Cell(grid.RootNodes[0].SubNodes[0]);
			Menu(view, "miDeleteTask");
			Assert.Equal(new[] { "1 <Add description>", "  1.1 <Add description>", "2 <Add description>" }, Rows(view));
			Assert.IsType<TaskCollection>(roots[0].SubTasks[0]);
			main.Dispose();
		}

		[Fact]
		public void DrawnBarOverEightHoursMakesATaskTime()
		{
			ProjPlannerMain main;
			WFEditProject view = Open(out main);
			Task task = RootTask(view, main);
			Gantt gantt = Field<Gantt>(view, "gantt1");
			GanttRow row = Gantt.GanttRowFromGridNode(gantt.Grid.RootNodes[0]);
			DateTime nine = new DateTime(2003, 8, 20, 9, 0, 0);
			// An eight-hour drag makes no TaskTime, while the nine-hour drag below makes one, so
			// the limit lies between the two.
			gantt.CreateTimeItemByDrag(row, nine, nine.AddHours(8));
			Assert.Empty(task.TaskTimes);
			gantt.CreateTimeItemByDrag(row, nine, nine.AddHours(9));
			Assert.Single(task.TaskTimes);
			Assert.Equal(nine, task.TaskTimes[0].Start);
			Assert.Equal(nine.AddHours(9), task.TaskTimes[0].Stop);
			Application.RaiseIdle(EventArgs.Empty);
			TimeItem bar = Assert.Single(row.Layers[0].TimeItems);
			Assert.Equal(nine.AddHours(9), bar.Stop);
			// The bar's second text is the TaskTime's PercentPerformed followed by "%".
			Assert.Equal(task.TaskTimes[0].PercentPerformed + "%", bar.TimeItemTexts[1].Text);
			main.Dispose();
		}

		[Fact]
		public void TimeItemMenuPicksAndClearsTheResourceAndDeletes()
		{
			ProjPlannerMain main;
			WFEditProject view = Open(out main);
			Task task = RootTask(view, main);
			Resource ada = new Resource(main.EcoSpace);
			ada.Name = "Ada";
			TaskTime time = new TaskTime(main.EcoSpace);
			time.Start = new DateTime(2003, 8, 20, 9, 0, 0);
			time.Stop = time.Start.AddDays(1);
			time.OwningTask = task;
			Application.RaiseIdle(EventArgs.Empty);
			Gantt gantt = Field<Gantt>(view, "gantt1");
			Layer layer = Gantt.GanttRowFromGridNode(gantt.Grid.RootNodes[0]).Layers[0];
			// The time item menu acts on the focused time item, so it is focused again before each
			// step.
			gantt.FocusedTimeItem = layer.TimeItems[0];

			MenuItem pick = Field<MenuItem>(view, "menuItemPickResource");
			Popup(Field<ContextMenu>(view, "contextMenuTimeItemArea"), gantt.TimeItemArea);
			// The pick submenu is filled on Popup with one item per resource, labelled with its
			// Name; choosing Ada sets the resource, and the bar's first text shows it.
			pick.MenuItems.Cast<MenuItem>().First(m => m.Text == ada.Name).PerformClick();
			Application.RaiseIdle(EventArgs.Empty);
			Assert.Same(ada, time.Resource);
			Assert.Equal(ada.Name, layer.TimeItems[0].TimeItemTexts[0].Text);

			gantt.FocusedTimeItem = layer.TimeItems[0];
			Popup(Field<ContextMenu>(view, "contextMenuTimeItemArea"), gantt.TimeItemArea);
			// The last item in the submenu is "No resource", and clicking it clears the resource.
			pick.MenuItems.Cast<MenuItem>().Last().PerformClick();
			Assert.Equal("No resource", pick.MenuItems.Cast<MenuItem>().Last().Text);
			Assert.Null(time.Resource);

			gantt.FocusedTimeItem = layer.TimeItems[0];
			// Deleting removes both the TaskTime and its bar.
			Menu(view, "miDeleteTimeItem");
			Assert.Empty(task.TaskTimes);
			Assert.Empty(layer.TimeItems);
			main.Dispose();
		}

		[Fact]
		public void MovingACollectionBarMovesItsTaskTimes()
		{
			ProjPlannerMain main;
			WFEditProject view = Open(out main);
			// The collection holds a task directly and a second task one level deeper, with times
			// from day 0 to day 1 and from day 2 to day 3, each starting at nine.
			TaskCollection collection = new TaskCollection(main.EcoSpace);
			collection.Project = ProjectOf(view);
			Task task = new Task(main.EcoSpace);
			task.ParentTask = collection;
			Task deeper = new Task(main.EcoSpace);
			deeper.ParentTask = new TaskCollection(main.EcoSpace);
			deeper.ParentTask.ParentTask = collection;
			DateTime nine = new DateTime(2003, 8, 20, 9, 0, 0);
			TaskTime first = Time(main, task, nine, nine.AddDays(1));
			TaskTime second = Time(main, deeper, nine.AddDays(2), nine.AddDays(3));
			Application.RaiseIdle(EventArgs.Empty);
			Gantt gantt = Field<Gantt>(view, "gantt1");
			// The collection's row has a single bar that spans all its descendants' times, from
			// nine on day 0 to nine on day 3.
			TimeItem bar = Assert.Single(Gantt.GanttRowFromGridNode(gantt.Grid.RootNodes[0]).Layers[0].TimeItems);
			Assert.Equal(nine, bar.Start);
			Assert.Equal(nine.AddDays(3), bar.Stop);

			// Moving the bar two hours later shifts every TaskTime under the collection by the
			// same two hours, including the nested one, and the collection's Start follows.
			gantt.MoveTimeItemByDrag(bar, nine.AddHours(2), nine.AddDays(3).AddHours(2));
			Assert.Equal(nine.AddHours(2), first.Start);
			Assert.Equal(nine.AddDays(1).AddHours(2), first.Stop);
			Assert.Equal(nine.AddDays(2).AddHours(2), second.Start);
			Assert.Equal(nine.AddHours(2), collection.Start);
			Application.RaiseIdle(EventArgs.Empty);
			bar = Assert.Single(Gantt.GanttRowFromGridNode(gantt.Grid.RootNodes[0]).Layers[0].TimeItems);
			Assert.Equal(nine.AddDays(3).AddHours(2), bar.Stop);
			main.Dispose();
		}

		private static WFEditProject Open(out ProjPlannerMain main)
		{
			File.Delete(Store);
			// The call is qualified because this class's own Open would otherwise hide the
			// imported one.
			main = MainFormTests.Open();
			Click(main, "buttonAddProject");
			Grid projects = Field<Grid>(main, "gridProjects");
			projects.GridStructure.FocusedCell = new Cell(projects.RootNodes[0]);
			Click(main, "buttonEditProject");
			return Application.OpenForms.OfType<WFEditProject>().Last();
		}

		private static Project ProjectOf(WFEditProject view)
		{
			// The view's reference handle holds the project being edited.
			return (Project)Field<ReferenceHandle>(view, "refHandleProject").Element.AsObject;
		}

		private static Task RootTask(WFEditProject view, ProjPlannerMain main)
		{
			Task task = new Task(main.EcoSpace);
			task.Project = ProjectOf(view);
			// Idle is raised so the grid has the new row before the caller looks it up.
			Application.RaiseIdle(EventArgs.Empty);
			return task;
		}

		/// <summary>
		/// No idle pass is raised here; the caller raises it once after making all the times.
		/// </summary>
		private static TaskTime Time(ProjPlannerMain main, Task task, DateTime start, DateTime stop)
		{
			TaskTime time = new TaskTime(main.EcoSpace);
			time.Start = start;
			time.Stop = stop;
			time.OwningTask = task;
			return time;
		}

		internal static void Menu(WFEditProject view, string item)
		{
			Field<MenuItem>(view, item).PerformClick();
			Application.RaiseIdle(EventArgs.Empty);
		}

		// What opening the menu over a control does before it is drawn: the source control is
		// set and Popup raised.
		private static void Popup(ContextMenu menu, Control source)
		{
			// The source field is found as the first non-public instance field of type Control,
			// and OnPopup, which is not public, is called by reflection.
			typeof(ContextMenu).GetFields(BindingFlags.NonPublic | BindingFlags.Instance).First(f => f.FieldType == typeof(Control)).SetValue(menu, source);
			typeof(ContextMenu).GetMethod("OnPopup", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(menu, new object[] { EventArgs.Empty });
		}

		// Each row as "Identity ShortDescription", indented two spaces a level.
		internal static List<string> Rows(WFEditProject view)
		{
			List<string> rows = new List<string>();
			AddRows(Field<Gantt>(view, "gantt1").Grid.RootNodes, "", rows);
			return rows;
		}

		private static void AddRows(GridNodes nodes, string indent, List<string> rows)
		{
			for (int i = 0; i < nodes.Count; i++)
			{
				// Depth first, so each row's sub rows follow it directly, with column 0 as
				// Identity and column 1 as ShortDescription.
				rows.Add(indent + nodes[i].GetCellText(0) + " " + nodes[i].GetCellText(1));
				AddRows(nodes[i].SubNodes, indent + "  ", rows);
			}
		}
	}
}
