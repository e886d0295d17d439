/*
 * Shows the resources of an AProjectPlannerEcoSpace. InitializeComponent wires the handles,
 * extenders, list box, buttons and drop label. The constructor then creates the space, ties the
 * root handle to it, activates it and adds the debugger tab. ehResources evaluates
 * Resource.allInstances under rhRoot, and the list box, list buttons and drag source all read that
 * list. Run shows the form as the application's main window.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using AProjectPlanner;
using Elrevia.Eco.Diagnostics;
using Elrevia.Eco.Handles;
using Elrevia.Eco.WinForm;
using Elrevia.Eco.Windows.Forms;

namespace Example
{
	/// <summary>
	/// A form of the example's own that hosts Elrevia.Eco.Windows.Forms's components on the planner's space (its XML
	/// store beside the program): the resources in a list box with list action, auto form and drag
	/// extenders, the space's global actions, a drop target, and the class and OCL debugger panel
	/// on a second tab.
	/// </summary>
	public class ResourceForm : Form
	{
		private System.ComponentModel.IContainer components;
		private AProjectPlannerEcoSpace ecoSpace;
		private ReferenceHandle rhRoot;
		private ExpressionHandle ehResources;
		private EcoActionExtender EcoGlobalActions;
		private EcoListActionExtender EcoListActions;
		private EcoAutoFormExtender EcoAutoForms;
		private EcoDragDropExtender EcoDragDrop;
		private TabControl tabs;
		private TabPage tabResources;
		private ListBox lbResources;
		private Label lblDrop;
		private IEcoSpaceDebuggerPanel debugger;

		public ResourceForm()
		{
			InitializeComponent();
			ecoSpace = new AProjectPlannerEcoSpace();
			// The space joins the form's container, so disposing the form disposes the space as
			// well.
			components.Add(ecoSpace);
			rhRoot.EcoSpace = ecoSpace;
			ecoSpace.Active = true;

			// The debugger panel is handed over to a tab of this form, as its interface asks of a host.
			ClassAndOclDebuggerPanel debuggerForm = new ClassAndOclDebuggerPanel();
			components.Add(debuggerForm);
			debugger = debuggerForm;
			TabPage tabDebugger = new TabPage(debugger.Caption);
			tabDebugger.Name = "tabDebugger";
			debugger.Panel.Dock = DockStyle.Fill;
			tabDebugger.Controls.Add(debugger.Panel);
			tabs.TabPages.Add(tabDebugger);
			debugger.Init(ecoSpace);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		private Button AddButton(string name, int row, int column)
		{
			Button button = new Button();
			button.Name = name;
			button.Text = name;
			// Column 0 holds the list buttons and column 1 the space's actions; for example row 2,
			// column 1 lands at (232 + 328, 16 + 64) = (560, 80).
			button.Location = new Point(232 + column * 328, 16 + row * 32);
			button.Size = new Size(320, 24);
			tabResources.Controls.Add(button);
			return button;
		}

		private void AddListButton(string name, ListAction action, int row)
		{
			Button button = AddButton(name, row, 0);
			EcoListActions.SetRootHandle(button, ehResources);
			EcoListActions.SetBindingContext(button, lbResources);
			EcoListActions.SetEcoListAction(button, action);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.rhRoot = new ReferenceHandle();
			this.ehResources = new ExpressionHandle();
			this.EcoGlobalActions = new EcoActionExtender();
			this.EcoListActions = new EcoListActionExtender();
			this.EcoAutoForms = new EcoAutoFormExtender();
			this.EcoDragDrop = new EcoDragDropExtender();
			this.tabs = new TabControl();
			this.tabResources = new TabPage("Resources");
			this.lbResources = new ListBox();
			this.lblDrop = new Label();
			this.components.Add(this.rhRoot);
			this.components.Add(this.ehResources);
			this.components.Add(this.EcoGlobalActions);
			this.components.Add(this.EcoListActions);
			this.components.Add(this.EcoAutoForms);
			this.components.Add(this.EcoDragDrop);
			this.SuspendLayout();
			//
			// rhRoot, ehResources
			//
			this.rhRoot.EcoSpaceType = typeof(AProjectPlannerEcoSpace);
			this.ehResources.Expression = "Resource.allInstances";
			this.ehResources.RootHandle = this.rhRoot;
			//
			// lbResources
			//
			this.lbResources.Name = "lbResources";
			this.lbResources.Location = new Point(8, 16);
			this.lbResources.Size = new Size(208, 264);
			this.lbResources.DataSource = this.ehResources;
			this.lbResources.DisplayMember = "Name";
			this.EcoAutoForms.SetEcoAutoForm(this.lbResources, true);
			this.EcoDragDrop.SetEcoDragSource(this.lbResources, true);
			this.tabResources.Controls.Add(this.lbResources);
			//
			// the list's buttons and the space's
			//
			AddListButton("btnAdd", ListAction.Add, 0);
			AddListButton("btnDelete", ListAction.Delete, 1);
			AddListButton("btnFirst", ListAction.MoveFirst, 2);
			AddListButton("btnPrev", ListAction.MovePrev, 3);
			AddListButton("btnNext", ListAction.MoveNext, 4);
			AddListButton("btnLast", ListAction.MoveLast, 5);
			AddListButton("btnReload", ListAction.Reload, 6);
			AddListButton("btnAutoForm", ListAction.ShowAutoForm, 7);
			this.EcoGlobalActions.RootHandle = this.rhRoot;
			this.EcoGlobalActions.SetEcoAction(AddButton("btnUpdateDatabase", 0, 1), EcoAction.UpdateDatabase);
			this.EcoGlobalActions.SetEcoAction(AddButton("btnUndo", 1, 1), EcoAction.Undo);
			this.EcoGlobalActions.SetEcoAction(AddButton("btnRedo", 2, 1), EcoAction.Redo);
			this.EcoGlobalActions.SetEcoAction(AddButton("btnToggleActive", 3, 1), EcoAction.ToggleActive);
			this.EcoGlobalActions.SetEcoAction(AddButton("btnSetCheckPoint", 4, 1), EcoAction.SetCheckPoint);
			//
			// lblDrop: shows the name of a resource dragged from the list
			//
			this.lblDrop.Name = "lblDrop";
			this.lblDrop.Text = "Drop a resource here";
			this.lblDrop.BorderStyle = BorderStyle.FixedSingle;
			this.lblDrop.Location = new Point(8, 296);
			this.lblDrop.Size = new Size(208, 48);
			this.lblDrop.AllowDrop = true;
			this.lblDrop.DragEnter += new DragEventHandler(this.lblDrop_DragEnter);
			this.lblDrop.DragDrop += new DragEventHandler(this.lblDrop_DragDrop);
			this.tabResources.Controls.Add(this.lblDrop);
			//
			// tabs
			//
			this.tabResources.Name = "tabResources";
			this.tabs.Name = "tabs";
			this.tabs.Dock = DockStyle.Fill;
			this.tabs.TabPages.Add(this.tabResources);
			//
			// ResourceForm
			//
			this.ClientSize = new Size(896, 510);
			this.Controls.Add(this.tabs);
			this.Name = "ResourceForm";
			this.Text = "Resources";
			this.ResumeLayout(false);
		}

		private void lblDrop_DragEnter(object sender, DragEventArgs e)
		{
			// Only data that holds a droppable element is accepted, as a copy; anything else shows
			// no drop effect.
			e.Effect = EcoWinFormHelper.ContainsDroppable(e) ? DragDropEffects.Copy : DragDropEffects.None;
		}

		private void lblDrop_DragDrop(object sender, DragEventArgs e)
		{
			// The dropped element is cast to Resource because the list box is the form's only drag
			// source, and it lists Resource.allInstances.
			lblDrop.Text = ((Resource)EcoWinFormHelper.GetDroppedElement(e).AsObject).Name;
		}

		public static int Run()
		{
			WinFormDequeuer.Active = true;
			Application.Run(new ResourceForm());
			return 0;
		}
	}
}
