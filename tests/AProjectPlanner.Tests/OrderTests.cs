/*
 * Checks that the task tree keeps its order, and so its Identity numbers, through edits and a
 * restart. Each test starts on an empty store, adds a project in the main window and opens its
 * view with Edit. The tree is built through the grid's menu, or by changing RootTasks directly,
 * then compared with Rows. Closing the main window writes the store, and a second Open and Edit
 * must show the same rows.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Elrevia.Eco.Handles;
using Elrevia.Eco.WinForm;
using PlexityHide.GTP;
using Xunit;
using static AProjectPlanner.Tests.MainFormTests;
using static AProjectPlanner.Tests.ProjectViewTests;

namespace AProjectPlanner.Tests
{
	// RootTasks and SubTasks are ordered: the order of the tree, and so each task's Identity, is
	// kept in memory, written to the store on close and read back at the next start.
	public class OrderTests
	{
		[Fact]
		public void TreeKeepsItsOrderAndIdentityAcrossARestart()
		{
			File.Delete(Store);
			ProjPlannerMain main = Open();
			Click(main, "buttonAddProject");
			WFEditProject view = Edit(main);
			Grid grid = Field<Gantt>(view, "gantt1").Grid;
			// The first root is a collection; it is focused so the two sub tasks go under it, and
			// then a second root is added after it.
			Menu(view, "miAddRootTaskCollector");
			grid.GridStructure.FocusedCell = new Cell(grid.RootNodes[0]);
			Menu(view, "miAddSubTask");
			Menu(view, "miAddSubTask");
			Menu(view, "miAddRootTaskCollector");
			// Column 1 is ShortDescription; column 0 is Identity and is not set here.
			grid.RootNodes[0].SetCellText(1, "Frame");
			grid.RootNodes[0].SubNodes[0].SetCellText(1, "Beams");
			grid.RootNodes[0].SubNodes[1].SetCellText(1, "Tiles");
			grid.RootNodes[1].SetCellText(1, "Roof");
			Application.RaiseIdle(EventArgs.Empty);
			// Identity follows position: "1.2" is the second sub task of the first root.
			string[] tree = { "1 Frame", "  1.1 Beams", "  1.2 Tiles", "2 Roof" };
			Assert.Equal(tree, Rows(view));
			main.Close();
			// The view is disposed, not closed, so only the main window's Close writes the store.
			view.Dispose();

			main = Open();
			Assert.Equal(tree, Rows(Edit(main)));
			main.Dispose();
		}

		[Fact]
		public void InsertAndMoveUpOrDownReorderTheListAndTheStore()
		{
			File.Delete(Store);
			ProjPlannerMain main = Open();
			Click(main, "buttonAddProject");
			WFEditProject view = Edit(main);
			Project project = (Project)Field<ReferenceHandle>(view, "refHandleProject").Element.AsObject;
			foreach (string name in new[] { "A", "B", "C", "D" })
			{
				Task task = new Task(main.EcoSpace);
				task.ShortDescription = name;
				// A, B and C are appended by setting Project, and D goes in at index 1, giving A,
				// D, B, C.
				if (name == "D")
					project.RootTasks.Insert(1, task);
				else
					task.Project = project;
			}
			Application.RaiseIdle(EventArgs.Empty);
			Assert.Equal(new[] { "1 A", "2 D", "3 B", "4 C" }, Rows(view));

			ExpressionHandle roots = Field<ExpressionHandle>(view, "exprHandleRootTasks");
			Button up = ListButton(view, ListAction.MoveUp, roots);
			Button down = ListButton(view, ListAction.MoveDown, roots);
			// The list actions work on the row that this CurrencyManager's Position marks.
			CurrencyManager cursor = (CurrencyManager)view.BindingContext[roots];
			// Position 3 is C; MoveUp swaps it with B, giving A, D, C, B, and the position follows
			// C to 2.
			cursor.Position = 3;
			up.PerformClick();
			Application.RaiseIdle(EventArgs.Empty);
			Assert.Equal(2, cursor.Position);
			Assert.Equal(new[] { "1 A", "2 D", "3 C", "4 B" }, Rows(view));
			// Position 0 is A; MoveDown swaps it with D, giving D, A, C, B, and the position
			// follows A to 1.
			cursor.Position = 0;
			down.PerformClick();
			Application.RaiseIdle(EventArgs.Empty);
			Assert.Equal(1, cursor.Position);
			Assert.Equal(new[] { "1 D", "2 A", "3 C", "4 B" }, Rows(view));
			main.Close();
			view.Dispose();

			main = Open();
			Assert.Equal(new[] { "1 D", "2 A", "3 C", "4 B" }, Rows(Edit(main)));
			main.Dispose();
		}

		// "Edit Project" on the first project of the main window.
		private static WFEditProject Edit(ProjPlannerMain main)
		{
			Grid projects = Field<Grid>(main, "gridProjects");
			projects.GridStructure.FocusedCell = new Cell(projects.RootNodes[0]);
			Click(main, "buttonEditProject");
			// The view that was just opened is the last WFEditProject among the open forms.
			return Application.OpenForms.OfType<WFEditProject>().Last();
		}

		// A button on the view that the view's own list action extender runs on the handle's list.
		private static Button ListButton(WFEditProject view, ListAction action, ElementHandle handle)
		{
			// The button is placed on the view and given an action and a root handle through the
			// view's extender, so PerformClick runs that action on the handle's list.
			Button button = new Button();
			view.Controls.Add(button);
			EcoListActionExtender extender = Field<EcoListActionExtender>(view, "ecoListActionExtender1");
			extender.SetEcoListAction(button, action);
			extender.SetRootHandle(button, handle);
			return button;
		}
	}
}
