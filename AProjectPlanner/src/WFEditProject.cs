/*
 * A form for editing one project in a Gantt control. The grid shows the project's task tree, and
 * the time area shows each task's time spans as bars. EditThisProject must be called first: it
 * points the handles at the project, and the root-task expression handle then feeds nested lists
 * that gantt1_OnNodeInserted gives each row as child nodes and bars. Plain tasks show their
 * TaskTime objects with resource and percent texts, while a task collection shows a single bar for
 * itself, and dragging that bar moves the whole collection. Context menus and mouse handlers
 * create and delete tasks, time spans and resource links directly on the model objects.
 */
namespace AProjectPlanner
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	public class WFEditProject : Form
	{
		private IContainer components;
		private Panel panel1;
		private Elrevia.Eco.Handles.ReferenceHandle refHandleProject;
		/// <summary>
		/// Evaluates RootTasks on the referenced project. Its nested columns SubTasks, TaskTimes
		/// and CollectionTaskTimes are looked up by those exact names in gantt1_OnNodeInserted, so
		/// renaming one breaks that lookup.
		/// </summary>
		private Elrevia.Eco.Handles.ExpressionHandle exprHandleRootTasks;
		private TextBox textBox_ProjectName;
		private Label label1;
		private ContextMenu contextMenuTimeItemArea;
		private PlexityHide.GTP.Gantt gantt1;
		private MenuItem menuItemPickResource;
		private Elrevia.Eco.WinForm.EcoListActionExtender ecoListActionExtender1;
		/// <summary>
		/// Lists every resource ordered by name. menuItemPickResource_Click turns a submenu index
		/// into an index in this list, so the submenu must be built in the same order.
		/// </summary>
		private Elrevia.Eco.Handles.ExpressionHandle ehResources;
		private MenuItem menuItem1;
		private MenuItem miDeleteTimeItem;
		private Panel panel2;
		private ContextMenu contextMenuGrid;
		private MenuItem miAddRootTask;
		private MenuItem miAddSubTask;
		private MenuItem menuItem4;
		private MenuItem miAddRootTaskCollector;
		private MenuItem miAddSubTaskCollector;
		private MenuItem menuItem7;
		private MenuItem miDeleteTask;
		private Label label2;
		private Panel panel3;
		private Panel panel4;
		/// <summary>
		/// Set only by EditThisProject. It supplies the EcoSpace that every new object is created
		/// in, so the create handlers need that call to have happened.
		/// </summary>
		private ProjPlannerMain projPlannerMain;

		public WFEditProject()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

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
			PlexityHide.GTP.CellLayout cellLayout1 = new PlexityHide.GTP.CellLayout();
			PlexityHide.GTP.LineOption lineOption1 = new PlexityHide.GTP.LineOption();
			PlexityHide.GTP.LineOption lineOption2 = new PlexityHide.GTP.LineOption();
			PlexityHide.GTP.LineOption lineOption3 = new PlexityHide.GTP.LineOption();
			PlexityHide.GTP.LineOption lineOption4 = new PlexityHide.GTP.LineOption();
			PlexityHide.GTP.CellLayout cellLayout2 = new PlexityHide.GTP.CellLayout();
			PlexityHide.GTP.LineOption lineOption5 = new PlexityHide.GTP.LineOption();
			PlexityHide.GTP.LineOption lineOption6 = new PlexityHide.GTP.LineOption();
			PlexityHide.GTP.LineOption lineOption7 = new PlexityHide.GTP.LineOption();
			PlexityHide.GTP.LineOption lineOption8 = new PlexityHide.GTP.LineOption();
			PlexityHide.GTP.GridColumn gridColumn1 = new PlexityHide.GTP.GridColumn();
			PlexityHide.GTP.GridColumn gridColumn2 = new PlexityHide.GTP.GridColumn();
			PlexityHide.GTP.TimeItemLayout timeItemLayout1 = new PlexityHide.GTP.TimeItemLayout();
			PlexityHide.GTP.TimeItemLayout timeItemLayout2 = new PlexityHide.GTP.TimeItemLayout();
			PlexityHide.GTP.TimeItemTextLayout timeItemTextLayout1 = new PlexityHide.GTP.TimeItemTextLayout();
			PlexityHide.GTP.TimeItemTextLayout timeItemTextLayout2 = new PlexityHide.GTP.TimeItemTextLayout();
			Elrevia.Eco.Handles.OclColumn oclColumn1 = new Elrevia.Eco.Handles.OclColumn();
			Elrevia.Eco.Handles.OclColumn oclColumn6 = new Elrevia.Eco.Handles.OclColumn();
			Elrevia.Eco.Handles.OclColumn oclColumn2 = new Elrevia.Eco.Handles.OclColumn();
			Elrevia.Eco.Handles.Nesting nesting1 = new Elrevia.Eco.Handles.Nesting();
			Elrevia.Eco.Handles.OclColumn oclColumn3 = new Elrevia.Eco.Handles.OclColumn();
			Elrevia.Eco.Handles.OclColumn oclColumn4 = new Elrevia.Eco.Handles.OclColumn();
			Elrevia.Eco.Handles.OclColumn oclColumn5 = new Elrevia.Eco.Handles.OclColumn();
			Elrevia.Eco.Handles.Nesting nesting2 = new Elrevia.Eco.Handles.Nesting();
			Elrevia.Eco.Handles.OclColumn oclColumn7 = new Elrevia.Eco.Handles.OclColumn();
			Elrevia.Eco.Handles.Nesting nesting3 = new Elrevia.Eco.Handles.Nesting();
			this.panel1 = new Panel();
			this.label2 = new Label();
			this.panel3 = new Panel();
			this.gantt1 = new PlexityHide.GTP.Gantt(this.components);
			this.contextMenuTimeItemArea = new ContextMenu();
			this.menuItemPickResource = new MenuItem();
			this.menuItem1 = new MenuItem();
			this.miDeleteTimeItem = new MenuItem();
			this.refHandleProject = new Elrevia.Eco.Handles.ReferenceHandle();
			this.exprHandleRootTasks = new Elrevia.Eco.Handles.ExpressionHandle();
			this.ecoListActionExtender1 = new Elrevia.Eco.WinForm.EcoListActionExtender();
			this.ehResources = new Elrevia.Eco.Handles.ExpressionHandle();
			this.panel2 = new Panel();
			this.panel4 = new Panel();
			this.label1 = new Label();
			this.textBox_ProjectName = new TextBox();
			this.contextMenuGrid = new ContextMenu();
			this.miAddRootTaskCollector = new MenuItem();
			this.miAddSubTaskCollector = new MenuItem();
			this.menuItem4 = new MenuItem();
			this.miAddRootTask = new MenuItem();
			this.miAddSubTask = new MenuItem();
			this.menuItem7 = new MenuItem();
			this.miDeleteTask = new MenuItem();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left) 
				| AnchorStyles.Right)));
			this.panel1.Controls.Add(this.label2);
			this.panel1.Location = new System.Drawing.Point(0, 416);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(832, 80);
			this.panel1.TabIndex = 0;
			// 
			// label2
			// 
			this.label2.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
			this.label2.Font = new System.Drawing.Font("Comic Sans MS", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			this.label2.ForeColor = System.Drawing.Color.White;
			this.label2.Location = new System.Drawing.Point(648, 32);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(200, 56);
			this.label2.TabIndex = 0;
			this.label2.Text = "plexityHide";
			this.label2.Click += new System.EventHandler(this.label2_Click);
			// 
			// panel3
			// 
			this.panel3.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left) 
				| AnchorStyles.Right)));
			this.panel3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
			this.panel3.Location = new System.Drawing.Point(0, 409);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(832, 8);
			this.panel3.TabIndex = 1;
			// 
			// gantt1
			// 
			this.gantt1.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) 
				| AnchorStyles.Left) 
				| AnchorStyles.Right)));
			this.gantt1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(232)))));
			this.gantt1.CollisionDetectionSyncron = false;
			this.gantt1.DateScalerHeight = 46;
			this.gantt1.DateScalerProperties.FishEyeColor = System.Drawing.Color.AliceBlue;
			this.gantt1.DateScalerProperties.FishEyeenabled = false;
			this.gantt1.DateScalerProperties.FishEyeMagnification = PlexityHide.GTP.FishEyeMagnification.Small;
			this.gantt1.DateScalerProperties.LowerBound = new System.DateTime(1000, 1, 1, 0, 0, 0, 0);
			this.gantt1.DateScalerProperties.MarkerTextColor = System.Drawing.Color.Black;
			this.gantt1.DateScalerProperties.ResizeType = PlexityHide.GTP.ResizingType.XAxis;
			this.gantt1.DateScalerProperties.ScaleMarkerColor = System.Drawing.Color.Black;
			this.gantt1.DateScalerProperties.ShowWeekNumbers = false;
			this.gantt1.DateScalerProperties.SpanTextColor = System.Drawing.Color.SlateGray;
			this.gantt1.DateScalerProperties.StartOfWeek = System.DayOfWeek.Sunday;
			this.gantt1.DateScalerProperties.StartTime = new System.DateTime(2003, 8, 5, 4, 40, 33, 773);
			this.gantt1.DateScalerProperties.StopTime = new System.DateTime(2003, 9, 5, 7, 13, 44, 862);
			this.gantt1.DateScalerProperties.UpperBound = new System.DateTime(8000, 1, 1, 0, 0, 0, 0);
			this.gantt1.DateScalerProperties.UseDayNumbersNotWeeks = true;
			this.gantt1.DrawPyjamas = true;
			this.gantt1.FocusedTimeItem = null;
			this.gantt1.Font = new System.Drawing.Font("Lucida Console", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.gantt1.GridProperties.AutoCreateColumnsFromDataset = false;
			this.gantt1.GridProperties.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(232)))));
			this.gantt1.GridProperties.BorderStyle = BorderStyle.None;
			this.gantt1.GridProperties.BottomColor = System.Drawing.Color.White;
			cellLayout1.BackgroundColor = System.Drawing.Color.White;
			cellLayout1.BackgroundUse = false;
			cellLayout1.DeSelectedColor = System.Drawing.SystemColors.Highlight;
			cellLayout1.EndEllipsis = false;
			cellLayout1.Font = new System.Drawing.Font("Lucida Console", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			cellLayout1.FontColor = System.Drawing.SystemColors.ControlText;
			cellLayout1.HeaderBackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(235)))), ((int)(((byte)(226)))));
			cellLayout1.HeaderBackgroundGradiantColor = System.Drawing.SystemColors.ControlLight;
			cellLayout1.HorzAlign = System.Drawing.StringAlignment.Near;
			cellLayout1.ImageIndex_Select = -1;
			cellLayout1.ImageIndex_UnSelect = -1;
			lineOption1.Color = System.Drawing.Color.LightGray;
			lineOption1.Use = true;
			lineOption1.Width = 1;
			cellLayout1.LineBottom = lineOption1;
			lineOption2.Color = System.Drawing.Color.LightGray;
			lineOption2.Use = false;
			lineOption2.Width = 1;
			cellLayout1.LineLeft = lineOption2;
			lineOption3.Color = System.Drawing.Color.LightGray;
			lineOption3.Use = true;
			lineOption3.Width = 1;
			cellLayout1.LineRight = lineOption3;
			lineOption4.Color = System.Drawing.Color.LightGray;
			lineOption4.Use = false;
			lineOption4.Width = 1;
			cellLayout1.LineTop = lineOption4;
			cellLayout1.MinHeight = 19;
			cellLayout1.Name = "Default";
			cellLayout1.Padding = new System.Drawing.Rectangle(0, 0, 0, 0);
			cellLayout1.SelectedColor = System.Drawing.SystemColors.Highlight;
			cellLayout1.Spacing = new System.Drawing.Rectangle(0, 0, 0, 0);
			cellLayout1.VertAlign = System.Drawing.StringAlignment.Near;
			cellLayout2.BackgroundColor = System.Drawing.Color.White;
			cellLayout2.BackgroundUse = false;
			cellLayout2.DeSelectedColor = System.Drawing.SystemColors.Highlight;
			cellLayout2.EndEllipsis = false;
			cellLayout2.Font = new System.Drawing.Font("Lucida Console", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			cellLayout2.FontColor = System.Drawing.SystemColors.ControlText;
			cellLayout2.HeaderBackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(235)))), ((int)(((byte)(226)))));
			cellLayout2.HeaderBackgroundGradiantColor = System.Drawing.SystemColors.ControlLight;
			cellLayout2.HorzAlign = System.Drawing.StringAlignment.Far;
			cellLayout2.ImageIndex_Select = -1;
			cellLayout2.ImageIndex_UnSelect = -1;
			lineOption5.Color = System.Drawing.Color.LightGray;
			lineOption5.Use = true;
			lineOption5.Width = 1;
			cellLayout2.LineBottom = lineOption5;
			lineOption6.Color = System.Drawing.Color.LightGray;
			lineOption6.Use = false;
			lineOption6.Width = 1;
			cellLayout2.LineLeft = lineOption6;
			lineOption7.Color = System.Drawing.Color.LightGray;
			lineOption7.Use = true;
			lineOption7.Width = 1;
			cellLayout2.LineRight = lineOption7;
			lineOption8.Color = System.Drawing.Color.LightGray;
			lineOption8.Use = false;
			lineOption8.Width = 1;
			cellLayout2.LineTop = lineOption8;
			cellLayout2.MinHeight = 19;
			cellLayout2.Name = "Identity";
			cellLayout2.Padding = new System.Drawing.Rectangle(0, 0, 0, 0);
			cellLayout2.SelectedColor = System.Drawing.SystemColors.Highlight;
			cellLayout2.Spacing = new System.Drawing.Rectangle(0, 0, 0, 0);
			cellLayout2.VertAlign = System.Drawing.StringAlignment.Near;
			this.gantt1.GridProperties.CellLayouts.Add(cellLayout1);
			this.gantt1.GridProperties.CellLayouts.Add(cellLayout2);
			gridColumn1.AllowMove = true;
			gridColumn1.AllowResize = true;
			gridColumn1.ColumnDerivedFromDS = false;
			gridColumn1.DataSourceColumn = "Identity";
			gridColumn1.DataSourceColumnType = null;
			gridColumn1.Hide = false;
			gridColumn1.LayoutName = "Identity";
			gridColumn1.ReadOnly = true;
			gridColumn1.SortEnable = false;
			gridColumn1.Title = "Identity";
			gridColumn1.Tree = false;
			gridColumn1.Type = PlexityHide.GTP.CellType.Normal;
			gridColumn1.Width = 75;
			gridColumn2.AllowMove = true;
			gridColumn2.AllowResize = true;
			gridColumn2.ColumnDerivedFromDS = false;
			gridColumn2.DataSourceColumn = "ShortDescription";
			gridColumn2.DataSourceColumnType = null;
			gridColumn2.Hide = false;
			gridColumn2.LayoutName = "Default";
			gridColumn2.ReadOnly = false;
			gridColumn2.SortEnable = false;
			gridColumn2.Title = "Short description";
			gridColumn2.Tree = true;
			gridColumn2.Type = PlexityHide.GTP.CellType.Tree;
			gridColumn2.Width = 200;
			this.gantt1.GridProperties.Columns.Add(gridColumn1);
			this.gantt1.GridProperties.Columns.Add(gridColumn2);
			this.gantt1.GridProperties.DrawPyjamas = true;
			this.gantt1.GridProperties.HasHeader = true;
			this.gantt1.GridProperties.ImageList = null;
			this.gantt1.GridProperties.PyjamasColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(232)))));
			this.gantt1.GridProperties.PyjamasGradientColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(221)))), ((int)(((byte)(206)))));
			this.gantt1.GridProperties.RootNodes_DataMember = null;
			this.gantt1.GridProperties.RootNodes_DataSource = null;
			this.gantt1.GridProperties.RootNodes_DataSourceList = null;
			this.gantt1.GridWidth = 275;
			this.gantt1.ImageList = null;
			this.gantt1.Location = new System.Drawing.Point(0, 81);
			this.gantt1.Name = "gantt1";
			this.gantt1.PyjamasColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(221)))), ((int)(((byte)(206)))));
			this.gantt1.PyjamasGradientColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(232)))));
			this.gantt1.ScheduleMode = false;
			this.gantt1.Size = new System.Drawing.Size(832, 328);
			this.gantt1.TabIndex = 1;
			this.gantt1.Text = "gantt1";
			timeItemLayout1.AllowChangeRow = false;
			timeItemLayout1.AllowLinkReAssignStart = true;
			timeItemLayout1.AllowLinkReAssignTarget = true;
			timeItemLayout1.AllowLinkSelectionStart = true;
			timeItemLayout1.AllowLinkSelectionTarget = true;
			timeItemLayout1.AllowMove = true;
			timeItemLayout1.AllowResizeEast = true;
			timeItemLayout1.AllowResizeWest = true;
			timeItemLayout1.BottomInset = 10;
			timeItemLayout1.BrushKind = PlexityHide.GTP.BrushKind.Hatch;
			timeItemLayout1.Color = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(255)))));
			timeItemLayout1.FixedSize = 16;
			timeItemLayout1.FixedSizeUse = false;
			timeItemLayout1.FrameColor = System.Drawing.Color.Black;
			timeItemLayout1.GradientColor = System.Drawing.Color.Blue;
			timeItemLayout1.HatchStyle = System.Drawing.Drawing2D.HatchStyle.DiagonalCross;
			timeItemLayout1.ImageIndex = 0;
			timeItemLayout1.Name = "MyTimeItemLayout";
			timeItemLayout1.SelectHandles = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
			timeItemLayout1.Shadow = false;
			timeItemLayout1.ShadowColor = System.Drawing.Color.Gray;
			timeItemLayout1.SnapStartTime = System.TimeSpan.Parse("00:30:00");
			timeItemLayout1.SnapStopTime = System.TimeSpan.Parse("00:30:00");
			timeItemLayout1.TimeItemStyle = PlexityHide.GTP.TimeItemStyle.UseColor;
			timeItemLayout1.TopInset = 10;
			timeItemLayout2.AllowChangeRow = false;
			timeItemLayout2.AllowLinkReAssignStart = false;
			timeItemLayout2.AllowLinkReAssignTarget = false;
			timeItemLayout2.AllowLinkSelectionStart = false;
			timeItemLayout2.AllowLinkSelectionTarget = false;
			timeItemLayout2.AllowMove = true;
			timeItemLayout2.AllowResizeEast = false;
			timeItemLayout2.AllowResizeWest = false;
			timeItemLayout2.BottomInset = 20;
			timeItemLayout2.BrushKind = PlexityHide.GTP.BrushKind.UseColorNoHatch;
			timeItemLayout2.Color = System.Drawing.Color.IndianRed;
			timeItemLayout2.FixedSize = 16;
			timeItemLayout2.FixedSizeUse = false;
			timeItemLayout2.FrameColor = System.Drawing.Color.Black;
			timeItemLayout2.GradientColor = System.Drawing.Color.Firebrick;
			timeItemLayout2.HatchStyle = System.Drawing.Drawing2D.HatchStyle.Horizontal;
			timeItemLayout2.ImageIndex = 0;
			timeItemLayout2.Name = "MyTimeItemLayoutForCollectionTasks";
			timeItemLayout2.SelectHandles = System.Drawing.Color.Empty;
			timeItemLayout2.Shadow = false;
			timeItemLayout2.ShadowColor = System.Drawing.Color.Gray;
			timeItemLayout2.SnapStartTime = System.TimeSpan.Parse("00:00:00");
			timeItemLayout2.SnapStopTime = System.TimeSpan.Parse("00:00:00");
			timeItemLayout2.TimeItemStyle = PlexityHide.GTP.TimeItemStyle.GradientColorWide;
			timeItemLayout2.TopInset = 20;
			this.gantt1.TimeItemLayouts.Add(timeItemLayout1);
			this.gantt1.TimeItemLayouts.Add(timeItemLayout2);
			timeItemTextLayout1.Color = System.Drawing.Color.White;
			timeItemTextLayout1.EndEllipsis = true;
			timeItemTextLayout1.Font = new System.Drawing.Font("Lucida Console", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			timeItemTextLayout1.HorzAlign = System.Drawing.StringAlignment.Near;
			timeItemTextLayout1.ImageIndex = 0;
			timeItemTextLayout1.Name = "Resource";
			timeItemTextLayout1.NoWrap = false;
			timeItemTextLayout1.OutsideText = false;
			timeItemTextLayout1.Padding = new System.Drawing.Rectangle(0, 0, 0, 0);
			timeItemTextLayout1.SkipDrawIfNoFit = false;
			timeItemTextLayout1.VertAlign = System.Drawing.StringAlignment.Center;
			timeItemTextLayout2.Color = System.Drawing.Color.DarkBlue;
			timeItemTextLayout2.EndEllipsis = false;
			timeItemTextLayout2.Font = new System.Drawing.Font("Lucida Console", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			timeItemTextLayout2.HorzAlign = System.Drawing.StringAlignment.Far;
			timeItemTextLayout2.ImageIndex = 0;
			timeItemTextLayout2.Name = "Percent";
			timeItemTextLayout2.NoWrap = false;
			timeItemTextLayout2.OutsideText = true;
			timeItemTextLayout2.Padding = new System.Drawing.Rectangle(10, 0, 0, 0);
			timeItemTextLayout2.SkipDrawIfNoFit = false;
			timeItemTextLayout2.VertAlign = System.Drawing.StringAlignment.Center;
			this.gantt1.TimeItemTextLayouts.Add(timeItemTextLayout1);
			this.gantt1.TimeItemTextLayouts.Add(timeItemTextLayout2);
			this.gantt1.TodayLine = true;
			this.gantt1.VerticalDayStripes = false;
			this.gantt1.VerticalDayStripes_Days = new bool[] {
																true,
																false,
																false,
																false,
																false,
																false,
																true};
			this.gantt1.VerticalLines = true;
			this.gantt1.OnTimeItem_AfterCreateByMouse += new PlexityHide.GTP.TimeItemEvent(this.gantt1_OnTimeItem_AfterCreateByMouse);
			this.gantt1.OnNodeInserted += new PlexityHide.GTP.NodeEventHandler(this.gantt1_OnNodeInserted);
			this.gantt1.OnTimeItem_OnBeforeMouseModeUse += new PlexityHide.GTP.TimeItemEvent(this.gantt1_OnTimeItem_OnBeforeMouseModeUse);
			// 
			// contextMenuTimeItemArea
			// 
			this.contextMenuTimeItemArea.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																									this.menuItemPickResource,
																									this.menuItem1,
																									this.miDeleteTimeItem});
			this.contextMenuTimeItemArea.Popup += new System.EventHandler(this.contextMenu1_Popup);
			// 
			// menuItemPickResource
			// 
			this.menuItemPickResource.Index = 0;
			this.menuItemPickResource.Text = "Pick resource";
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 1;
			this.menuItem1.Text = "-";
			// 
			// miDeleteTimeItem
			// 
			this.miDeleteTimeItem.Index = 2;
			this.miDeleteTimeItem.Text = "Delete time item";
			this.miDeleteTimeItem.Click += new System.EventHandler(this.miDeleteTimeItem_Click);
			// 
			// refHandleProject
			// 
			this.refHandleProject.EcoSpaceType = typeof(AProjectPlannerEcoSpace);
			this.refHandleProject.StaticValueTypeName = "Project";
			// 
			// exprHandleRootTasks
			// 
			oclColumn1.Expression = "self.SubTasks";
			oclColumn1.Name = "SubTasks";
			oclColumn1.Nested = true;
			oclColumn1.NestingName = "SubTasks";
			oclColumn6.Expression = "self.safeCast(Task).TaskTimes";
			oclColumn6.Name = "TaskTimes";
			oclColumn6.Nested = true;
			oclColumn6.NestingName = "TaskTimes";
			oclColumn2.Expression = "self.safeCast(TaskCollection)->asSequence";
			oclColumn2.Name = "CollectionTaskTimes";
			oclColumn2.Nested = true;
			oclColumn2.NestingName = "CollectionTaskTimes";
			this.exprHandleRootTasks.Columns.AddRange(new Elrevia.Eco.Handles.AbstractColumn[] {
																								   oclColumn1,
																								   oclColumn6,
																								   oclColumn2});
			this.exprHandleRootTasks.Expression = "RootTasks";
			oclColumn3.Expression = "self.SubTasks";
			oclColumn3.Name = "SubTasks";
			oclColumn3.Nested = true;
			oclColumn3.NestingName = "SubTasks";
			oclColumn4.Expression = "self.safeCast(Task).TaskTimes";
			oclColumn4.Name = "TaskTimes";
			oclColumn4.Nested = true;
			oclColumn4.NestingName = "TaskTimes";
			oclColumn5.Expression = "self.safeCast(TaskCollection)->asSequence";
			oclColumn5.Name = "CollectionTaskTimes";
			oclColumn5.Nested = true;
			oclColumn5.NestingName = "CollectionTaskTimes";
			nesting1.Columns.AddRange(new Elrevia.Eco.Handles.AbstractColumn[] {
																				   oclColumn3,
																				   oclColumn4,
																				   oclColumn5});
			nesting1.Name = "SubTasks";
			nesting1.TypeName = "Task";
			oclColumn7.Expression = "self.Resource.Name";
			oclColumn7.Name = "Resource";
			nesting2.Columns.AddRange(new Elrevia.Eco.Handles.AbstractColumn[] {
																				   oclColumn7});
			nesting2.Name = "TaskTimes";
			nesting2.TypeName = "TaskTime";
			nesting3.Name = "CollectionTaskTimes";
			nesting3.TypeName = "CollectionTask";
			this.exprHandleRootTasks.Nestings.AddRange(new Elrevia.Eco.Handles.Nesting[] {
																						nesting1,
																						nesting2,
																						nesting3});
			this.exprHandleRootTasks.RootHandle = this.refHandleProject;
			// 
			// ehResources
			// 
			this.ehResources.Expression = "Resource.allInstances->orderby(Name)";
			// 
			// panel2
			// 
			this.panel2.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
				| AnchorStyles.Right)));
			this.panel2.Controls.Add(this.panel4);
			this.panel2.Controls.Add(this.label1);
			this.panel2.Controls.Add(this.textBox_ProjectName);
			this.panel2.Location = new System.Drawing.Point(0, 0);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(832, 80);
			this.panel2.TabIndex = 2;
			// 
			// panel4
			// 
			this.panel4.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
				| AnchorStyles.Right)));
			this.panel4.BackColor = System.Drawing.Color.White;
			this.panel4.Location = new System.Drawing.Point(0, 72);
			this.panel4.Name = "panel4";
			this.panel4.Size = new System.Drawing.Size(832, 12);
			this.panel4.TabIndex = 7;
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Lucida Console", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.label1.ForeColor = System.Drawing.Color.Gray;
			this.label1.Location = new System.Drawing.Point(8, 26);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(216, 23);
			this.label1.TabIndex = 6;
			this.label1.Text = "Name of project:";
			// 
			// textBox_ProjectName
			// 
			this.textBox_ProjectName.BackColor = System.Drawing.Color.Black;
			this.textBox_ProjectName.BorderStyle = BorderStyle.None;
			this.textBox_ProjectName.Font = new System.Drawing.Font("Lucida Console", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			this.textBox_ProjectName.ForeColor = System.Drawing.Color.Silver;
			this.textBox_ProjectName.Location = new System.Drawing.Point(232, 25);
			this.textBox_ProjectName.Name = "textBox_ProjectName";
			this.textBox_ProjectName.Size = new System.Drawing.Size(320, 21);
			this.textBox_ProjectName.TabIndex = 5;
			this.textBox_ProjectName.Text = "textBox_ProjectName";
			// 
			// contextMenuGrid
			// 
			this.contextMenuGrid.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							 this.miAddRootTaskCollector,
																							 this.miAddSubTaskCollector,
																							 this.menuItem4,
																							 this.miAddRootTask,
																							 this.miAddSubTask,
																							 this.menuItem7,
																							 this.miDeleteTask});
			this.contextMenuGrid.Popup += new System.EventHandler(this.contextMenuGrid_Popup);
			// 
			// miAddRootTaskCollector
			// 
			this.miAddRootTaskCollector.Index = 0;
			this.miAddRootTaskCollector.Text = "Add root task collector";
			this.miAddRootTaskCollector.Click += new System.EventHandler(this.miAddRootTaskCollector_Click);
			// 
			// miAddSubTaskCollector
			// 
			this.miAddSubTaskCollector.Index = 1;
			this.miAddSubTaskCollector.Text = "Add sub task collector";
			this.miAddSubTaskCollector.Visible = false;
			this.miAddSubTaskCollector.Click += new System.EventHandler(this.miAddSubTaskCollector_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 2;
			this.menuItem4.Text = "-";
			// 
			// miAddRootTask
			// 
			this.miAddRootTask.Index = 3;
			this.miAddRootTask.Shortcut = System.Windows.Forms.Shortcut.Ins;
			this.miAddRootTask.Text = "Add root task";
			this.miAddRootTask.Visible = false;
			this.miAddRootTask.Click += new System.EventHandler(this.miAddRootTask_Click);
			// 
			// miAddSubTask
			// 
			this.miAddSubTask.Index = 4;
			this.miAddSubTask.Shortcut = System.Windows.Forms.Shortcut.CtrlIns;
			this.miAddSubTask.Text = "Add sub task to selected";
			this.miAddSubTask.Click += new System.EventHandler(this.miAddSubTask_Click);
			// 
			// menuItem7
			// 
			this.menuItem7.Index = 5;
			this.menuItem7.Text = "-";
			// 
			// miDeleteTask
			// 
			this.miDeleteTask.Index = 6;
			this.miDeleteTask.Shortcut = System.Windows.Forms.Shortcut.CtrlDel;
			this.miDeleteTask.Text = "Delete task";
			this.miDeleteTask.Click += new System.EventHandler(this.miDeleteTask_Click);
			// 
			// WFEditProject
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.Black;
			this.ClientSize = new System.Drawing.Size(832, 494);
			this.Controls.Add(this.panel3);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.gantt1);
			this.Controls.Add(this.panel1);
			this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
			this.Name = "WFEditProject";
			this.Text = "Project view";
			this.Load += new System.EventHandler(this.WFEditProject_Load);
			this.panel1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void WFEditProject_Load(object sender, System.EventArgs e)
		{
		}


		/// <summary>
		/// Sets the EcoSpace before SetElement so the reference handle can resolve the project. The
		/// grid's data source is assigned last because assigning it creates nodes and fires
		/// gantt1_OnNodeInserted, which reads the nested columns of these handles.
		/// </summary>
		public void EditThisProject(Project proj, ProjPlannerMain aProjPlannerMain)
		{
			projPlannerMain = aProjPlannerMain;

			refHandleProject.EcoSpace = projPlannerMain.EcoSpace;
			refHandleProject.SetElement(proj.AsIObject());
			ehResources.RootHandle = projPlannerMain.rhRoot;

			//databinding for name
			Binding binding = new Binding("Text", proj, "Name");
			// Binds the text box straight to the Project object's Name property rather than going
			// through a handle.
			textBox_ProjectName.DataBindings.Add(binding);


			gantt1.Grid.ContextMenu = this.contextMenuGrid;
			gantt1.TimeItemArea.ContextMenu = this.contextMenuTimeItemArea;
			gantt1.DateScaler.Font = new System.Drawing.Font("Lucida Console", 8.25f);
			gantt1.Grid.RootNodes_DataSourceList = exprHandleRootTasks.GetList();
		}

		/// <summary>
		/// Runs for each grid node as it is created. Giving the node its tuple's SubTasks list as
		/// child data makes the grid insert those children in turn, which builds the tree
		/// recursively. The rest sets layer 0 of the matching Gantt row to read the Start and Stop
		/// columns and picks the layout, list and handler by element type.
		/// </summary>
		private void gantt1_OnNodeInserted(PlexityHide.GTP.Grid aGrid, PlexityHide.GTP.NodeEventArgs e)
		{
			System.Windows.Forms.CurrencyManager cm;
			object objItem;
			System.ComponentModel.PropertyDescriptor pd;
			Elrevia.Eco.Handles.RenderedList renderedList;
			//
			cm = e.GridNode.OwningCollection.NodeDataConnect.CurrencyManager;
			objItem = e.GridNode.ListItemWhenDataBound();

			pd = cm.GetItemProperties()["SubTasks"];
			renderedList = pd.GetValue(objItem) as Elrevia.Eco.Handles.RenderedList;
			e.GridNode.SubNodes_DataSourceList = renderedList;
			//
			PlexityHide.GTP.GanttRow gr;
			gr = PlexityHide.GTP.Gantt.GanttRowFromGridNode(e.GridNode);
			gr.Layers[0].NameInDS_Start = "Start";
			gr.Layers[0].NameInDS_Stop = "Stop";
			// Assumes every node is bound to a RenderedTuple; a null cast here would throw.
			if ((objItem as Elrevia.Eco.Handles.RenderedTuple).Element.AsObject is TaskCollection)
			{
				gr.Layers[0].TimeItemLayout = "MyTimeItemLayoutForCollectionTasks";
				pd = cm.GetItemProperties()["CollectionTaskTimes"];
				renderedList = pd.GetValue(objItem) as Elrevia.Eco.Handles.RenderedList;
				gr.Layers[0].DataSourceList = renderedList;

				// Attached only for collections, so only collection bars intercept edits written
				// back from the chart.
				gr.Layers[0].TimeItemDataConnect().OnBeforeTimeItemToDS += new PlexityHide.GTP.TimeItemToDSEventHandler(OnBeforeTimeItemToDS);
			}
			else
			{
				gr.Layers[0].TimeItemLayout = "MyTimeItemLayout";
				// Attached only for plain tasks, so only their bars get resource and percent
				// texts.
				gr.Layers[0].TimeItemDataConnect().OnBeforeDSToTimeItem += new PlexityHide.GTP.TimeItemToDSEventHandler(OnBeforeDSToTimeItem);
				pd = cm.GetItemProperties()["TaskTimes"];
				renderedList = pd.GetValue(objItem) as Elrevia.Eco.Handles.RenderedList;
				gr.Layers[0].DataSourceList = renderedList;
			}
		}


		/// <summary>
		/// Cancels every direct write from a collection bar into the data source by setting
		/// GoOnSetValue to false. When the Start value is being written, it instead shifts the
		/// whole collection by the difference. For example, a bar dragged three days later gives a
		/// ts of three days, which is passed to MoveThisMuch. The Stop write is dropped.
		/// </summary>
		private void OnBeforeTimeItemToDS(PlexityHide.GTP.TimeItemDataConnect aTimeItemDataConnect, PlexityHide.GTP.TimeItemAndDSArgs args)
		{
			if (args.PropertyDescriptorInDS.Name == "Start" &&
				(args.CurrencyManagerListItem as Elrevia.Eco.Handles.RenderedTuple).Element.AsObject is TaskCollection)
			{
				TaskCollection tc = (args.CurrencyManagerListItem as Elrevia.Eco.Handles.RenderedTuple).Element.AsObject as TaskCollection;
				TimeSpan ts = args.TimeItem.Start - tc.Start;
				tc.MoveThisMuch(ts);
			}
			args.GoOnSetValue = false;

		}

		/// <summary>
		/// Runs as a task bar reads from its TaskTime tuple, and acts only on the Start column so
		/// the texts are set once per read. The resource name comes from the nested Resource
		/// column; it is null when no resource is set.
		/// </summary>
		private void OnBeforeDSToTimeItem(PlexityHide.GTP.TimeItemDataConnect aTimeItemDataConnect, PlexityHide.GTP.TimeItemAndDSArgs args)
		{
			if (args.PropertyDescriptorInDS.Name == "Start")
			{
				System.Windows.Forms.CurrencyManager cm;
				object objItem;
				System.ComponentModel.PropertyDescriptor pd;
				//

				cm = args.TimeItem.Layer.EnsuredTimeItemDataConnect().CurrencyManager;
				objItem = args.CurrencyManagerListItem;

				pd = cm.GetItemProperties()["Resource"];
				string resourceName = pd.GetValue(objItem) as string;
				
				TaskTime tt = (args.CurrencyManagerListItem as Elrevia.Eco.Handles.RenderedTuple).Element.AsObject as TaskTime;

				// Makes sure indexes 0 and 1 exist. Existing texts are reused, so repeated reads
				// overwrite them instead of adding more.
				while (args.TimeItem.TimeItemTexts.Count<2)
					args.TimeItem.TimeItemTexts.Add(new PlexityHide.GTP.TimeItemText());
			
				args.TimeItem.TimeItemTexts[0].Text = resourceName;
				args.TimeItem.TimeItemTexts[0].TimeItemTextLayoutName = "Resource";
				//
				args.TimeItem.TimeItemTexts[1].Text = tt.PercentPerformed.ToString() +"%";
				args.TimeItem.TimeItemTexts[1].TimeItemTextLayoutName = "Percent";
			}
		}

		/// <summary>
		/// Returns the model object behind the focused grid cell, or null when no cell has focus.
		/// </summary>
		private object GetFocusedEcoObject(PlexityHide.GTP.Grid grid)
		{
			object retObj = null;
			if (grid.GridStructure.FocusedCell != null)
				retObj = (grid.GridStructure.FocusedCell.Node.ListItemWhenDataBound() as Elrevia.Eco.Handles.RenderedTuple).Element.AsObject;
			return retObj;
		}
		/// <summary>
		/// Finds the focused bar's model object by using the bar's Index as a position in its
		/// layer's data list.
		/// </summary>
		private object GetFocusedEcoObject(PlexityHide.GTP.Gantt gantt)
		{
			object retObj = null;
			if (gantt.FocusedTimeItem != null)
				retObj = (gantt.FocusedTimeItem.Layer.DataSourceList[gantt.FocusedTimeItem.Index] as Elrevia.Eco.Handles.RenderedTuple).Element.AsObject;
			return retObj;
		}

		/// <summary>
		/// A press on empty time area of a row bound to a Task, and not a collection, turns on
		/// create mode so that a drag draws a new bar.
		/// </summary>
		private void gantt1_OnTimeItem_OnBeforeMouseModeUse(PlexityHide.GTP.Gantt aGantt, PlexityHide.GTP.TimeItemEventArgs e)
		{
			if (e.TimeItem == null)
			{
				PlexityHide.GTP.GanttRow selectedGanttRow = gantt1.GanttRowFromPoint(new Point(e.x, e.y));
				if (selectedGanttRow != null)
					if ((selectedGanttRow.GridNode.ListItemWhenDataBound() as Elrevia.Eco.Handles.RenderedTuple).Element.AsObject is Task)
						gantt1.EnterTimeItemCreateMode(true, null, 0);
			}
		}

		/// <summary>
		/// The drawn bar is only a template. It is always removed and create mode is turned off; a
		/// new TaskTime is made only when the span exceeds 8 hours. For example, 09:00 to 16:00 is
		/// 7 hours, so nothing is created. The visible bar then comes from the TaskTimes list.
		/// </summary>
		private void gantt1_OnTimeItem_AfterCreateByMouse(PlexityHide.GTP.Gantt aGantt, PlexityHide.GTP.TimeItemEventArgs e)
		{
			if (e.TimeItem.Stop > e.TimeItem.Start.AddHours(8))
			{  //let´s make sure it isn´t to small
				TaskTime newTaskTime;
				object obj;
				newTaskTime = new TaskTime(projPlannerMain.EcoSpace);
				obj = (e.TimeItem.GanttRow.GridNode.ListItemWhenDataBound() as Elrevia.Eco.Handles.RenderedTuple).Element.AsObject;
				newTaskTime.OwningTask = obj as Task;
				newTaskTime.Start = e.TimeItem.Start;
				newTaskTime.Stop = e.TimeItem.Stop;
			}
			e.TimeItem.Layer.Remove(e.TimeItem);
			gantt1.EnterTimeItemCreateMode(false, null, 0);
		}

		

		private void contextMenu1_Popup(object sender, System.EventArgs e)
		{
			Elrevia.Eco.Handles.RenderedTuple renderedTuple;
			System.Windows.Forms.MenuItem mie;

			// Rebuilds the submenu only when the menu opens over the time area with a bar focused.
			// It lists each resource, then a separator, then "No resource".
			if (contextMenuTimeItemArea.SourceControl == gantt1.TimeItemArea && gantt1.FocusedTimeItem != null)
			{
				menuItemPickResource.MenuItems.Clear();
				
				for (int i = 0 ; i < ehResources.GetList().Count ; i++)
				{
					renderedTuple = ehResources.GetList()[i] as Elrevia.Eco.Handles.RenderedTuple;
					mie = menuItemPickResource.MenuItems.Add((renderedTuple.Element.AsObject as Resource).Name);
					mie.Click += new EventHandler(menuItemPickResource_Click);
				}
				mie = menuItemPickResource.MenuItems.Add("-");
				mie = menuItemPickResource.MenuItems.Add("No resource");
				mie.Click += new EventHandler(menuItemPickResource_Click);
			}
		}

		private void menuItemPickResource_Click(object sender, System.EventArgs e)
		{
			System.Windows.Forms.MenuItem menuItem = sender as System.Windows.Forms.MenuItem;
			
			Resource resource = null;
			Elrevia.Eco.Handles.RenderedTuple renderedTuple;
			// With 3 resources, the separator sits at index 3 and "No resource" at index 4. Both
			// are at or above Count, so resource stays null and the link is cleared.
			if (menuItem.Index < ehResources.GetList().Count)
			{
				renderedTuple = ehResources.GetList()[menuItem.Index] as Elrevia.Eco.Handles.RenderedTuple;
				resource = renderedTuple.Element.AsObject as Resource;
			}

			TaskTime tt = GetFocusedEcoObject(gantt1) as TaskTime;
			if (tt != null)
				tt.Resource = resource;
		}

		private void miDeleteTimeItem_Click(object sender, System.EventArgs e)
		{
			TaskTime tt = GetFocusedEcoObject(gantt1) as TaskTime;
			if (tt != null)
				tt.AsIObject().Delete();
		}

		private void contextMenuGrid_Popup(object sender, System.EventArgs e)
		{
		// Adding a sub task needs a focused cell to serve as the parent.
		miAddSubTask.Enabled =  GetFocusedEcoObject(gantt1.Grid) != null;
		}

		private void miAddRootTask_Click(object sender, System.EventArgs e)
		{
			Task newTask = new Task(projPlannerMain.EcoSpace);
			// Sets Project rather than ParentTask, unlike miAddSubTask_Click.
			newTask.Project = (refHandleProject.Element.AsObject as Project);
			newTask.ShortDescription = "<Add description>";

		}

		private void miAddSubTask_Click(object sender, System.EventArgs e)
		{
			Task newTask;
			object obj;
			obj = GetFocusedEcoObject(gantt1.Grid);
			if (obj is AbstractTask)
			{
				newTask = new Task(projPlannerMain.EcoSpace);
				newTask.ParentTask = obj as AbstractTask;
				newTask.ShortDescription = "<Add description>";
			}	
		}

		private void miAddRootTaskCollector_Click(object sender, System.EventArgs e)
		{
			TaskCollection newTask = new TaskCollection(projPlannerMain.EcoSpace);
			newTask.Project = (refHandleProject.Element.AsObject as Project);
			newTask.ShortDescription = "<Add description>";
		}

		private void miAddSubTaskCollector_Click(object sender, System.EventArgs e)
		{
			TaskCollection newTask;
			object obj;
			obj = GetFocusedEcoObject(gantt1.Grid);
			if (obj is AbstractTask)
			{
				newTask = new TaskCollection(projPlannerMain.EcoSpace);
				newTask.ParentTask = obj as AbstractTask;
				newTask.ShortDescription = "<Add description>";
			}
		}

		private void miDeleteTask_Click(object sender, System.EventArgs e)
		{
			object obj = GetFocusedEcoObject(gantt1.Grid);
			// Deletes the model object behind the focused row; the row itself is not removed here.
			if (obj is AbstractTask)
				(obj as AbstractTask).AsIObject().Delete();

		}

		private void label2_Click(object sender, System.EventArgs e)
		{
			System.Diagnostics.Process.Start("http://www.plexityhide.com/GTP.NET.htm");
		}


	}
}
