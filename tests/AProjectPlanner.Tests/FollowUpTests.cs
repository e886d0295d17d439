/*
 * Drives the planner's main window into its follow-up view and checks the Gantt it opens against
 * resources, tasks and bookings made in code. Helpers build named resources and booked task times,
 * take the Gantt from the form opened last, and turn rows into first-cell texts and bars into
 * "text start stop" strings, so whole rows compare as string lists. The one test checks a fresh
 * store, then live renames, then a reopened main window reading what the close wrote.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using PlexityHide.GTP;
using Xunit;
using static AProjectPlanner.Tests.MainFormTests;

namespace AProjectPlanner.Tests
{
	// The follow-up view as the main window opens it: one row per resource, ordered by name, with
	// its booked task times as bars labelled with the owning task's ShortDescription.
	public class FollowUpTests
	{
		[Fact]
		public void RowsFollowResourcesByNameAndBarsFollowTheirTaskTimes()
		{
			// With the store deleted, the only resources and bookings are the ones made below.
			File.Delete(Store);
			ProjPlannerMain main = Open();
			AProjectPlannerEcoSpace space = main.EcoSpace;
			Task design = new Task(space);
			design.ShortDescription = "Design";
			Task build = new Task(space);
			build.ShortDescription = "Build";
			Resource bo = Named(space, "Bo");
			Resource cy = Named(space, "Cy");
			Resource ada = Named(space, "Ada");
			DateTime day = new DateTime(2024, 3, 4, 8, 0, 0);
			Booked(design, bo, day, day.AddHours(10));
			Booked(build, bo, day.AddDays(2), day.AddDays(3));
			// Cy gets no booking, so its row must be there with no bars.
			Booked(build, ada, day.AddDays(1), day.AddDays(1).AddHours(9));

			Gantt gantt = OpenFollowUp(main);
			// Rows sort by name, so Ada leads though made last; rows 0, 1 and 2 below are Ada, Bo
			// and Cy.
			Assert.Equal(new[] { "Ada", "Bo", "Cy" }, Rows(gantt));
			Assert.Equal(new[] { Bar("Build", day.AddDays(1), day.AddDays(1).AddHours(9)) }, Bars(gantt, 0));
			Assert.Equal(new[] { Bar("Design", day, day.AddHours(10)), Bar("Build", day.AddDays(2), day.AddDays(3)) }, Bars(gantt, 1));
			Assert.Empty(Bars(gantt, 2));
			Assert.True(gantt.ScheduleMode);
			// Unchecking the flip box is expected to take the same Gantt out of schedule mode.
			Field<CheckBox>(gantt.FindForm(), "checkBoxFlipView").Checked = false;
			Assert.False(gantt.ScheduleMode);

			// The open view follows a renamed resource and task.
			cy.Name = "Al";
			design.ShortDescription = "Plan";
			// The renames are read only after an Idle event has been raised.
			Application.RaiseIdle(EventArgs.Empty);
			// Cy renamed Al now sorts between Ada and Bo, which moves Bo's bars to row 2.
			Assert.Equal(new[] { "Ada", "Al", "Bo" }, Rows(gantt));
			Assert.Equal(Bar("Plan", day, day.AddHours(10)), Bars(gantt, 2)[0]);

			// And after a new start, on what the close wrote.
			gantt.FindForm().Dispose();
			main.Close();
			main = Open();
			gantt = OpenFollowUp(main);
			Assert.Equal(new[] { "Ada", "Al", "Bo" }, Rows(gantt));
			// Bookings is not ordered: the store gives back the set, not the order of booking.
			List<string> bars = Bars(gantt, 2);
			bars.Sort();
			Assert.Equal(new[] { Bar("Build", day.AddDays(2), day.AddDays(3)), Bar("Plan", day, day.AddHours(10)) }, bars);
			gantt.FindForm().Dispose();
			main.Dispose();
		}

		private static Resource Named(AProjectPlannerEcoSpace space, string name)
		{
			Resource resource = new Resource(space);
			resource.Name = name;
			return resource;
		}

		private static void Booked(Task task, Resource resource, DateTime start, DateTime stop)
		{
			TaskTime time = new TaskTime(task.AsIObject().ServiceProvider);
			time.OwningTask = task;
			time.Resource = resource;
			time.Start = start;
			time.Stop = stop;
		}

		private static Gantt OpenFollowUp(ProjPlannerMain main)
		{
			Click(main, "buttonFollowUpResourceUse");
			// The follow-up form is taken as the last entry of OpenForms, the one the click just
			// opened.
			return Field<Gantt>(Application.OpenForms[Application.OpenForms.Count - 1], "gantt1");
		}

		private static string Bar(string text, DateTime start, DateTime stop)
		{
			// The "s" format gives times such as 2024-03-04T08:00:00, so a bar is one plain string
			// and sorted bars order by text first.
			return text + " " + start.ToString("s") + " " + stop.ToString("s");
		}

		private static List<string> Rows(Gantt gantt)
		{
			List<string> names = new List<string>();
			for (int i = 0; i < gantt.Grid.RootNodes.Count; i++)
				names.Add(gantt.Grid.RootNodes[i].GetCellText(0));
			return names;
		}

		private static List<string> Bars(Gantt gantt, int row)
		{
			List<string> bars = new List<string>();
			// Only the first layer of a row and the first text of each bar are read.
			foreach (TimeItem item in Gantt.GanttRowFromGridNode(gantt.Grid.RootNodes[row]).Layers[0].TimeItems)
				bars.Add(Bar(item.TimeItemTexts[0].Text, item.Start, item.Stop));
			return bars;
		}
	}
}
