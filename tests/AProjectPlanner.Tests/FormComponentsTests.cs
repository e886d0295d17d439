using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Elrevia.Eco.AutoContainers;
using Elrevia.Eco.Diagnostics;
using Elrevia.Eco.Handles;
using Elrevia.Eco.Windows.Forms;
using Elrevia.Eco.WinForm;
using Example;
using Xunit;
using static AProjectPlanner.Tests.MainFormTests;

namespace AProjectPlanner.Tests
{
	// Elrevia.Eco.Windows.Forms's extenders, auto forms and debugger panel on a program's own form: the example's
	// form, which hosts them on the planner's space and lists its resources in a list box.
	public class FormComponentsTests
	{
		[Fact]
		public void ShowAutoFormReusesPerClassOpensListMembersAndLetsGoWhenClosed()
		{
			ResourceForm form = Open("Ada", "Bo");
			Press(form, "btnAutoForm");
			Field<ListBox>(form, "lbResources").SelectedIndex = 1;
			Press(form, "btnAutoForm");
			DefaultAutoForm autoForm = Application.OpenForms.OfType<DefaultAutoForm>().Single();
			DataGrid grid = Field<DataGrid>(autoForm, "dgElement");
			Assert.Equal(Names(form)[1], grid[0, 0]);

			// The list member TaskTimes opens in a form of its own, one row per item.
			TaskTime booking = new TaskTime(Field<AProjectPlannerEcoSpace>(form, "ecoSpace"));
			booking.Resource = Resource(form, 1);
			booking.PercentPerformed = 50;
			Rectangle cell = grid.GetCellBounds(0, 1);
			Raise(grid, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, cell.X + 4, cell.Y + 4, 0));
			Application.RaiseIdle(EventArgs.Empty);
			DefaultAutoForm listForm = Application.OpenForms.OfType<DefaultAutoForm>().Single(f => f != autoForm);
			Assert.Equal(50.0, Field<DataGrid>(listForm, "dgElement")[0, 2]);
			listForm.Close();

			autoForm.Close();
			Field<EcoListActionExtender>(form, "EcoListActions").DeleteQuestion = "";
			Press(form, "btnDelete");
			Assert.Single(Names(form));
			form.Dispose();
		}

		[Fact]
		public void ReloadRightAfterASave()
		{
			ResourceForm form = Open("Ada");
			// Saved by the program's own code, as the planner does on close, with the form's and the
			// debugger's global actions let go: then nothing reads the dirty list after the save.
			Field<EcoActionExtender>(form, "EcoGlobalActions").RootHandle = null;
			Field<EcoActionExtender>(Field<ClassAndOclDebuggerPanel>(form, "debugger"), "EcoGlobalActions").RootHandle = null;
			AProjectPlannerEcoSpace space = Field<AProjectPlannerEcoSpace>(form, "ecoSpace");
			space.PersistenceService.UpdateDatabaseWithList(space.DirtyListService.AllDirtyObjects());
			Press(form, "btnReload");
			Assert.Equal(new[] { "Ada" }, Names(form));
			form.Dispose();
		}

		[Fact]
		public void GlobalActionsUndoAndRedoSinceTheCheckPointAndSave()
		{
			ResourceForm form = Open("Ada");
			Press(form, "btnSetCheckPoint");
			Resource(form, 0).Name = "Alice";
			// Set again, the action still runs once a click.
			Field<EcoActionExtender>(form, "EcoGlobalActions").SetEcoAction(form.Controls.Find("btnUndo", true)[0], EcoAction.Undo);
			Press(form, "btnUndo");
			Assert.Equal("Ada", Resource(form, 0).Name);
			Press(form, "btnRedo");
			Assert.Equal("Alice", Resource(form, 0).Name);
			Press(form, "btnUpdateDatabase");
			Assert.Empty(Field<AProjectPlannerEcoSpace>(form, "ecoSpace").DirtyListService.AllDirtyObjects());
			form.Dispose();
		}

		[Fact]
		public void DragFromTheListCarriesTheRowPressed()
		{
			ResourceForm form = Open("Ada", "Bo");
			ListBox list = Field<ListBox>(form, "lbResources");
			list.SelectedIndex = 0;
			Rectangle row = list.GetItemRectangle(1);
			Raise(list, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, row.X + 4, row.Y + 2, 0));
			// Mono's drag loop ends on a button release waiting in the queue, and keeps what it carried.
			Assembly forms = typeof(Control).Assembly;
			MethodInfo post = forms.GetType("System.Windows.Forms.XplatUI").GetMethod("PostMessage", BindingFlags.Static | BindingFlags.NonPublic,
				null, new[] { typeof(IntPtr), forms.GetType("System.Windows.Forms.Msg"), typeof(IntPtr), typeof(IntPtr) }, null);
			post.Invoke(null, new object[] { list.Handle, Enum.ToObject(forms.GetType("System.Windows.Forms.Msg"), 0x202), IntPtr.Zero, IntPtr.Zero });
			Raise(list, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, row.X + 4, row.Y + 40, 0));
			object drag = Internal(Internal(Internal(null, forms.GetType("System.Windows.Forms.XplatUI"), "driver"), null, "Dnd"), null, "drag_data");
			Assert.Equal(Names(form)[1], ((Resource)((DraggedElement)Internal(drag, null, "Data")).Element.AsObject).Name);
			form.Dispose();
		}

		[Fact]
		public void DebuggerPanelListsInstancesAndEvaluatesOcl()
		{
			ResourceForm form = Open("Ada", "Bo");
			Field<TabControl>(form, "tabs").SelectedIndex = 1;
			ClassAndOclDebuggerPanel debugger = Field<ClassAndOclDebuggerPanel>(form, "debugger");
			ListBox classes = Field<ListBox>(debugger, "lbClassList");
			classes.SelectedIndex = classes.Items.IndexOf("Resource");
			Raise(classes, "OnDoubleClick", EventArgs.Empty);
			Application.RaiseIdle(EventArgs.Empty);
			DataGrid instances = Field<DataGrid>(debugger, "dgAllInstances");
			Assert.Equal("Resource", instances[1, 0]);

			// An empty result first: the grid then has no rows to move to when the next one fills it.
			foreach (string ocl in new[] { "Project.allInstances", "Resource.allInstances->orderby(Name)" })
			{
				Field<TextBox>(debugger, "tbOclExpression").Text = ocl;
				Field<Button>(debugger, "btnExecuteOcl").PerformClick();
				Application.RaiseIdle(EventArgs.Empty);
			}
			DataGrid result = Field<DataGrid>(debugger, "dgOcl");
			// The columns are Type, AsString and the class's own Name.
			Assert.Equal(new object[] { "Ada", "Bo" }, new[] { result[0, 2], result[1, 2] });
			form.Dispose();
		}

		private static object Internal(object owner, Type type, string field)
		{
			return (type ?? owner.GetType()).GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance).GetValue(owner);
		}

		private static ResourceForm Open(params string[] names)
		{
			File.Delete(Store);
			WinFormDequeuer.Active = true;
			ResourceForm form = new ResourceForm();
			form.Show();
			foreach (string name in names)
			{
				Press(form, "btnAdd");
				Resource(form, Names(form).Count - 1).Name = name;
			}
			Application.RaiseIdle(EventArgs.Empty);
			return form;
		}

		private static void Press(Form form, string button)
		{
			((Button)form.Controls.Find(button, true)[0]).PerformClick();
			Application.RaiseIdle(EventArgs.Empty);
		}

		private static void Raise(Control control, string method, EventArgs args)
		{
			typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { args });
		}

		private static Resource Resource(Form form, int row)
		{
			return (Resource)((RenderedTuple)Field<ListBox>(form, "lbResources").Items[row]).Element.AsObject;
		}

		private static System.Collections.Generic.List<string> Names(Form form)
		{
			ListBox list = Field<ListBox>(form, "lbResources");
			return Enumerable.Range(0, list.Items.Count).Select(i => Resource(form, i).Name).ToList();
		}
	}
}
