/*
 * Main window of a project planner that keeps projects and resources in one object space created
 * by the constructor and reached through the root handle rhRoot. Two expression handles, one over
 * all Project instances and one over all Resource instances, each show the Name column and are
 * bound to the two grids when the form loads. Buttons create objects with placeholder names,
 * delete or edit the object under the focused grid cell, or open a resource follow-up window.
 * Closing the form writes every dirty object to the database.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Elrevia.Eco.WinForm;
using Elrevia.Eco.Windows.Forms;
using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.Handles;
using PlexityHide.GTP;

namespace AProjectPlanner
{
	public class ProjPlannerMain : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		public Elrevia.Eco.Handles.ReferenceHandle rhRoot;
		private Elrevia.Eco.WinForm.EcoActionExtender EcoGlobalActions;
		private Elrevia.Eco.WinForm.EcoDragDropExtender EcoDragDrop;
		private Elrevia.Eco.WinForm.EcoAutoFormExtender EcoAutoForms;
		private Elrevia.Eco.WinForm.EcoListActionExtender EcoListActions;
    private AProjectPlannerEcoSpace m_EcoSpace;
    public AProjectPlannerEcoSpace EcoSpace{get{return m_EcoSpace;}}

		public ProjPlannerMain()
		{
			//
			// Required for Windows Form Designer support.
			//
			InitializeComponent();

      // rhRoot is only created inside InitializeComponent, so the space can be attached only after
      // that call; the space is then activated before Load binds the grids.
      m_EcoSpace = new AProjectPlannerEcoSpace();
      rhRoot.EcoSpace = m_EcoSpace;
      m_EcoSpace.Active = true;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{

			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			Elrevia.Eco.Handles.OclColumn oclColumn1 = new Elrevia.Eco.Handles.OclColumn();
			Elrevia.Eco.Handles.OclColumn oclColumn2 = new Elrevia.Eco.Handles.OclColumn();
			this.rhRoot = new Elrevia.Eco.Handles.ReferenceHandle();
			this.EcoListActions = new Elrevia.Eco.WinForm.EcoListActionExtender();
			this.EcoDragDrop = new Elrevia.Eco.WinForm.EcoDragDropExtender();
			this.EcoGlobalActions = new Elrevia.Eco.WinForm.EcoActionExtender();
			this.EcoAutoForms = new Elrevia.Eco.WinForm.EcoAutoFormExtender();
			this.expHProjects = new Elrevia.Eco.Handles.ExpressionHandle();
			this.gridProjects = new PlexityHide.GTP.Grid(this.components);
			this.gridResources = new PlexityHide.GTP.Grid(this.components);
			this.expHResources = new Elrevia.Eco.Handles.ExpressionHandle();
			this.buttonAddProject = new System.Windows.Forms.Button();
			this.buttonDeleteProject = new System.Windows.Forms.Button();
			this.buttonAddResource = new System.Windows.Forms.Button();
			this.buttonDeleteResource = new System.Windows.Forms.Button();
			this.buttonEditProject = new System.Windows.Forms.Button();
			this.buttonFollowUpResourceUse = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// rhRoot
			// 
			((Elrevia.Eco.Handles.RootHandle)(this.rhRoot)).EcoSpaceType = typeof(AProjectPlannerEcoSpace);
			// 
			// EcoGlobalActions
			// 
			this.EcoGlobalActions.RootHandle = this.rhRoot;
			// 
			// expHProjects
			// 
			((Elrevia.Eco.Handles.ElementHandle)(this.expHProjects)).AddDefaultProperties = false;
			oclColumn1.Expression = "self.Name";
			oclColumn1.Name = "Projectnames";
			((Elrevia.Eco.Handles.ElementHandle)(this.expHProjects)).Columns.AddRange(new Elrevia.Eco.Handles.AbstractColumn[] {
																													   oclColumn1});
			this.expHProjects.Expression = "Project.allInstances";
			((Elrevia.Eco.Handles.RootedHandle)(this.expHProjects)).RootHandle = this.rhRoot;
			// 
			// gridProjects
			// 
			this.gridProjects.AllowRowResize = true;
			this.gridProjects.AutoCreateColumnsFromDataset = true;
			this.gridProjects.BackColor = System.Drawing.SystemColors.Window;
			this.gridProjects.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.gridProjects.BottomColor = System.Drawing.Color.White;
			this.gridProjects.CurrentEditor = null;
			this.gridProjects.DrawPyjamas = true;
			this.gridProjects.FlipView = false;
			this.gridProjects.HasHeader = true;
			this.gridProjects.ImageList = null;
			this.gridProjects.Location = new System.Drawing.Point(8, 8);
			this.gridProjects.MinWidthOfFlipViewColumns = 20;
			this.gridProjects.Name = "gridProjects";
			this.gridProjects.PyjamasColor = System.Drawing.SystemColors.ControlLight;
			this.gridProjects.PyjamasGradientColor = System.Drawing.SystemColors.ControlLightLight;
			this.gridProjects.RootNodes_DataMember = null;
			this.gridProjects.RootNodes_DataSource = null;
			this.gridProjects.RootNodes_DataSourceList = null;
			this.gridProjects.Size = new System.Drawing.Size(224, 320);
			this.gridProjects.TabIndex = 0;
			this.gridProjects.Text = "grid1";
			// 
			// gridResources
			// 
			this.gridResources.AllowRowResize = true;
			this.gridResources.AutoCreateColumnsFromDataset = true;
			this.gridResources.BackColor = System.Drawing.SystemColors.Window;
			this.gridResources.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.gridResources.BottomColor = System.Drawing.Color.White;
			this.gridResources.CurrentEditor = null;
			this.gridResources.DrawPyjamas = true;
			this.gridResources.FlipView = false;
			this.gridResources.HasHeader = true;
			this.gridResources.ImageList = null;
			this.gridResources.Location = new System.Drawing.Point(264, 8);
			this.gridResources.MinWidthOfFlipViewColumns = 20;
			this.gridResources.Name = "gridResources";
			this.gridResources.PyjamasColor = System.Drawing.SystemColors.ControlLight;
			this.gridResources.PyjamasGradientColor = System.Drawing.SystemColors.ControlLightLight;
			this.gridResources.RootNodes_DataMember = null;
			this.gridResources.RootNodes_DataSource = null;
			this.gridResources.RootNodes_DataSourceList = null;
			this.gridResources.Size = new System.Drawing.Size(232, 320);
			this.gridResources.TabIndex = 1;
			this.gridResources.Text = "grid1";
			// 
			// expHResources
			// 
			((Elrevia.Eco.Handles.ElementHandle)(this.expHResources)).AddDefaultProperties = false;
			oclColumn2.Expression = "self.Name";
			oclColumn2.Name = "Resources";
			((Elrevia.Eco.Handles.ElementHandle)(this.expHResources)).Columns.AddRange(new Elrevia.Eco.Handles.AbstractColumn[] {
																														oclColumn2});
			this.expHResources.Expression = "Resource.allInstances";
			((Elrevia.Eco.Handles.RootedHandle)(this.expHResources)).RootHandle = this.rhRoot;
			// 
			// buttonAddProject
			// 
			this.buttonAddProject.Location = new System.Drawing.Point(16, 344);
			this.buttonAddProject.Name = "buttonAddProject";
			this.buttonAddProject.Size = new System.Drawing.Size(104, 24);
			this.buttonAddProject.TabIndex = 2;
			this.buttonAddProject.Text = "Add Project";
			this.buttonAddProject.Click += new System.EventHandler(this.buttonAddProject_Click);
			// 
			// buttonDeleteProject
			// 
			this.buttonDeleteProject.Location = new System.Drawing.Point(128, 344);
			this.buttonDeleteProject.Name = "buttonDeleteProject";
			this.buttonDeleteProject.Size = new System.Drawing.Size(104, 24);
			this.buttonDeleteProject.TabIndex = 3;
			this.buttonDeleteProject.Text = "Delete project";
			this.buttonDeleteProject.Click += new System.EventHandler(this.buttonDeleteProject_Click);
			// 
			// buttonAddResource
			// 
			this.buttonAddResource.Location = new System.Drawing.Point(272, 344);
			this.buttonAddResource.Name = "buttonAddResource";
			this.buttonAddResource.Size = new System.Drawing.Size(104, 24);
			this.buttonAddResource.TabIndex = 4;
			this.buttonAddResource.Text = "Add Resource";
			this.buttonAddResource.Click += new System.EventHandler(this.buttonAddResource_Click);
			// 
			// buttonDeleteResource
			// 
			this.buttonDeleteResource.Location = new System.Drawing.Point(384, 344);
			this.buttonDeleteResource.Name = "buttonDeleteResource";
			this.buttonDeleteResource.Size = new System.Drawing.Size(104, 24);
			this.buttonDeleteResource.TabIndex = 5;
			this.buttonDeleteResource.Text = "Delete Resource";
			this.buttonDeleteResource.Click += new System.EventHandler(this.buttonDeleteResource_Click);
			// 
			// buttonEditProject
			// 
			this.buttonEditProject.Location = new System.Drawing.Point(72, 384);
			this.buttonEditProject.Name = "buttonEditProject";
			this.buttonEditProject.Size = new System.Drawing.Size(104, 24);
			this.buttonEditProject.TabIndex = 6;
			this.buttonEditProject.Text = "Edit Project";
			this.buttonEditProject.Click += new System.EventHandler(this.buttonEditProject_Click);
			// 
			// buttonFollowUpResourceUse
			// 
			this.buttonFollowUpResourceUse.Location = new System.Drawing.Point(296, 384);
			this.buttonFollowUpResourceUse.Name = "buttonFollowUpResourceUse";
			this.buttonFollowUpResourceUse.Size = new System.Drawing.Size(168, 24);
			this.buttonFollowUpResourceUse.TabIndex = 7;
			this.buttonFollowUpResourceUse.Text = "Follow Up Resource Use";
			this.buttonFollowUpResourceUse.Click += new System.EventHandler(this.buttonFollowUpResourceUse_Click);
			// 
			// ProjPlannerMain
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(544, 430);
			this.Controls.Add(this.buttonFollowUpResourceUse);
			this.Controls.Add(this.buttonEditProject);
			this.Controls.Add(this.buttonDeleteResource);
			this.Controls.Add(this.buttonAddResource);
			this.Controls.Add(this.buttonDeleteProject);
			this.Controls.Add(this.buttonAddProject);
			this.Controls.Add(this.gridResources);
			this.Controls.Add(this.gridProjects);
			this.Name = "ProjPlannerMain";
			this.Text = "WinForm";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.ProjPlannerMain_Closing);
			this.Load += new System.EventHandler(this.WinForm_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private Elrevia.Eco.Handles.ExpressionHandle expHProjects;
		private PlexityHide.GTP.Grid gridProjects;
		private PlexityHide.GTP.Grid gridResources;
		private Elrevia.Eco.Handles.ExpressionHandle expHResources;
		private System.Windows.Forms.Button buttonAddProject;
		private System.Windows.Forms.Button buttonDeleteProject;
		private System.Windows.Forms.Button buttonAddResource;
		private System.Windows.Forms.Button buttonDeleteResource;
		private System.Windows.Forms.Button buttonEditProject;
		private System.Windows.Forms.Button buttonFollowUpResourceUse;

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
            // Activate the queued message dequeue
            WinFormDequeuer.Active = true;
			Application.Run(new ProjPlannerMain());	
		}

		/// <summary>
		/// Both handles are rooted at rhRoot, so their lists read from the space the constructor
		/// activated.
		/// </summary>
		private void WinForm_Load(object sender, System.EventArgs e)
		{
			gridProjects.RootNodes_DataSourceList = expHProjects.GetList();
			gridResources.RootNodes_DataSourceList = expHResources.GetList();
		}

		private void buttonAddProject_Click(object sender, System.EventArgs e)
		{
			// The project grid's list comes from Project.allInstances, and the placeholder name
			// fills its Name column.
			Project p = new Project(rhRoot.EcoSpace);
			p.Name = "<not named yet>";
		}

		private void buttonDeleteProject_Click(object sender, System.EventArgs e)
		{
			// o stays null when no cell has focus, so the type test below fails and nothing is
			// deleted.
			object o = null;
			if (gridProjects.GridStructure.FocusedCell != null)
			{
				RenderedTuple rt = gridProjects.GridStructure.FocusedCell.Node.ListItemWhenDataBound() as RenderedTuple;
				o = rt.Element.AsObject;
			}
			// Only a Project is deleted; any other focused object is ignored.
			if (o is Project) (o as Project).AsIObject().Delete();
		}

		private void buttonAddResource_Click(object sender, System.EventArgs e)
		{
			Resource r = new Resource(rhRoot.EcoSpace);
			r.Name = "<resource not named yet>";
		}

		private void buttonDeleteResource_Click(object sender, System.EventArgs e)
		{
			object o = null;
			if (gridResources.GridStructure.FocusedCell != null)
			{
				RenderedTuple rt = gridResources.GridStructure.FocusedCell.Node.ListItemWhenDataBound() as RenderedTuple;
				o = rt.Element.AsObject;
			}
			// Only a Resource is deleted; any other focused object is ignored.
			if (o is Resource) (o as Resource).AsIObject().Delete();
		}

		private void buttonEditProject_Click(object sender, System.EventArgs e)
		{
			object o = null;
			if (gridProjects.GridStructure.FocusedCell != null)
			{
				RenderedTuple rt = gridProjects.GridStructure.FocusedCell.Node.ListItemWhenDataBound() as RenderedTuple;
				o = rt.Element.AsObject;
			}
			if (o is Project) 
			{
				// The edit window gets the selected project and this form, and is shown modeless,
				// so several can be open at once.
				WFEditProject wfedit_p = new WFEditProject();
				wfedit_p.EditThisProject(o as Project, this);
				wfedit_p.Show();
			}
		}

		private void buttonFollowUpResourceUse_Click(object sender, System.EventArgs e)
		{
			WFFollowUpResources wffollowupresources = new WFFollowUpResources();
			// The follow-up window gets this form before it is shown.
			wffollowupresources.Init(this);
			wffollowupresources.Show();
		}

		private void ProjPlannerMain_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Pending changes are applied first, then all dirty objects in the space are written
			// to the database in a single update.
			EcoSpace.PersistenceService.ApplyAllChanges();
			EcoSpace.PersistenceService.UpdateDatabaseWithList(EcoSpace.DirtyListService.AllDirtyObjects());

		}
	}
}
