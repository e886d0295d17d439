/*
 * Shows every Resource, ordered by Name, as a row of a Gantt chart whose bars are that resource's
 * TaskTimes, each labelled with its owning task's short description. Init must run first: it
 * points rhRoot at the main form's EcoSpace and root element, then binds the grid's root nodes to
 * the ehResources list. As each grid node is inserted, gantt1_OnNodeInserted binds that row's
 * first layer to the resource's nested TaskTimes list and hooks OnBeforeDSToTimeItem, which writes
 * each bar's text.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using PlexityHide.GTP;

using Elrevia.Eco.Handles;
using Elrevia.Eco.Persistence;


namespace AProjectPlanner
{
	public class WFFollowUpResources : System.Windows.Forms.Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel panel2;
		private PlexityHide.GTP.Gantt gantt1;
		private Elrevia.Eco.Handles.ExpressionHandle ehResources;
		private Elrevia.Eco.Handles.ReferenceHandle rhRoot;
		private System.Windows.Forms.CheckBox checkBoxFlipView;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.Label label2;

		public WFFollowUpResources()
		{
			InitializeComponent();
		}
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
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
			PlexityHide.GTP.GridColumn gridColumn1 = new PlexityHide.GTP.GridColumn();
			PlexityHide.GTP.TimeItemLayout timeItemLayout1 = new PlexityHide.GTP.TimeItemLayout();
			PlexityHide.GTP.TimeItemTextLayout timeItemTextLayout1 = new PlexityHide.GTP.TimeItemTextLayout();
			Elrevia.Eco.Handles.OclColumn oclColumn1 = new Elrevia.Eco.Handles.OclColumn();
			Elrevia.Eco.Handles.OclColumn oclColumn2 = new Elrevia.Eco.Handles.OclColumn();
			Elrevia.Eco.Handles.Nesting nesting1 = new Elrevia.Eco.Handles.Nesting();
			this.panel1 = new System.Windows.Forms.Panel();
			this.label2 = new System.Windows.Forms.Label();
			this.panel2 = new System.Windows.Forms.Panel();
			this.panel3 = new System.Windows.Forms.Panel();
			this.checkBoxFlipView = new System.Windows.Forms.CheckBox();
			this.gantt1 = new PlexityHide.GTP.Gantt(this.components);
			this.rhRoot = new Elrevia.Eco.Handles.ReferenceHandle();
			this.ehResources = new Elrevia.Eco.Handles.ExpressionHandle();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.panel1.Controls.Add(this.label2);
			this.panel1.Location = new System.Drawing.Point(0, 352);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(696, 80);
			this.panel1.TabIndex = 0;
			// 
			// label2
			// 
			this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.label2.Font = new System.Drawing.Font("Comic Sans MS", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label2.ForeColor = System.Drawing.Color.Firebrick;
			this.label2.Location = new System.Drawing.Point(512, 32);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(200, 56);
			this.label2.TabIndex = 1;
			this.label2.Text = "plexityHide";
			this.label2.Click += new System.EventHandler(this.label2_Click);
			// 
			// panel2
			// 
			this.panel2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.panel2.Controls.Add(this.panel3);
			this.panel2.Controls.Add(this.checkBoxFlipView);
			this.panel2.Location = new System.Drawing.Point(0, 0);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(696, 80);
			this.panel2.TabIndex = 1;
			// 
			// panel3
			// 
			this.panel3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.panel3.BackColor = System.Drawing.Color.White;
			this.panel3.Location = new System.Drawing.Point(0, 74);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(696, 8);
			this.panel3.TabIndex = 1;
			// 
			// checkBoxFlipView
			// 
			this.checkBoxFlipView.Checked = true;
			this.checkBoxFlipView.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxFlipView.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.checkBoxFlipView.Font = new System.Drawing.Font("Lucida Console", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.checkBoxFlipView.Location = new System.Drawing.Point(8, 24);
			this.checkBoxFlipView.Name = "checkBoxFlipView";
			this.checkBoxFlipView.Size = new System.Drawing.Size(184, 24);
			this.checkBoxFlipView.TabIndex = 0;
			this.checkBoxFlipView.Text = "Schedule mode";
			this.checkBoxFlipView.CheckedChanged += new System.EventHandler(this.checkBoxFlipView_CheckedChanged);
			// 
			// gantt1
			// 
			this.gantt1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.gantt1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(160)), ((System.Byte)(220)), ((System.Byte)(164)));
			this.gantt1.CollisionDetectionSyncron = false;
			this.gantt1.DateScalerHeight = 100;
			this.gantt1.DateScalerProperties.FishEyeColor = System.Drawing.Color.AliceBlue;
			this.gantt1.DateScalerProperties.FishEyeenabled = false;
			this.gantt1.DateScalerProperties.FishEyeMagnification = PlexityHide.GTP.FishEyeMagnification.Regular;
			this.gantt1.DateScalerProperties.LowerBound = new System.DateTime(1000, 1, 1, 0, 0, 0, 0);
			this.gantt1.DateScalerProperties.MarkerTextColor = System.Drawing.Color.Black;
			this.gantt1.DateScalerProperties.ResizeType = PlexityHide.GTP.ResizingType.Off;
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
			this.gantt1.GridProperties.AutoCreateColumnsFromDataset = false;
			this.gantt1.GridProperties.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(160)), ((System.Byte)(220)), ((System.Byte)(164)));
			this.gantt1.GridProperties.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.gantt1.GridProperties.BottomColor = System.Drawing.Color.White;
			cellLayout1.BackgroundColor = System.Drawing.Color.White;
			cellLayout1.BackgroundUse = false;
			cellLayout1.DeSelectedColor = System.Drawing.SystemColors.Highlight;
			cellLayout1.EndEllipsis = false;
            cellLayout1.Font = new System.Drawing.Font("Lucida Console", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			cellLayout1.FontColor = System.Drawing.SystemColors.ControlText;
			cellLayout1.HeaderBackgroundColor = System.Drawing.Color.FromArgb(((System.Byte)(130)), ((System.Byte)(170)), ((System.Byte)(134)));
			cellLayout1.HeaderBackgroundGradiantColor = System.Drawing.Color.FromArgb(((System.Byte)(160)), ((System.Byte)(220)), ((System.Byte)(164)));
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
			this.gantt1.GridProperties.CellLayouts.Add(cellLayout1);
			gridColumn1.AllowMove = true;
			gridColumn1.AllowResize = true;
			gridColumn1.ColumnDerivedFromDS = false;
			gridColumn1.DataSourceColumn = "Name";
			gridColumn1.DataSourceColumnType = null;
			gridColumn1.Hide = false;
			gridColumn1.LayoutName = "Default";
			gridColumn1.ReadOnly = false;
			gridColumn1.SortEnable = false;
			gridColumn1.Title = "Resource";
			gridColumn1.Tree = false;
			gridColumn1.Type = PlexityHide.GTP.CellType.TextBox;
			gridColumn1.Width = 250;
			this.gantt1.GridProperties.Columns.Add(gridColumn1);
			this.gantt1.GridProperties.DrawPyjamas = true;
			this.gantt1.GridProperties.HasHeader = true;
			this.gantt1.GridProperties.ImageList = null;
			this.gantt1.GridProperties.PyjamasColor = System.Drawing.Color.FromArgb(((System.Byte)(210)), ((System.Byte)(250)), ((System.Byte)(214)));
			this.gantt1.GridProperties.PyjamasGradientColor = System.Drawing.Color.FromArgb(((System.Byte)(160)), ((System.Byte)(220)), ((System.Byte)(164)));
			this.gantt1.GridProperties.RootNodes_DataMember = null;
			this.gantt1.GridProperties.RootNodes_DataSource = null;
			this.gantt1.GridProperties.RootNodes_DataSourceList = null;
			this.gantt1.GridWidth = 25;
			this.gantt1.ImageList = null;
			this.gantt1.Location = new System.Drawing.Point(0, 80);
			this.gantt1.Name = "gantt1";
			this.gantt1.PyjamasColor = System.Drawing.Color.FromArgb(((System.Byte)(160)), ((System.Byte)(220)), ((System.Byte)(164)));
			this.gantt1.PyjamasGradientColor = System.Drawing.Color.FromArgb(((System.Byte)(210)), ((System.Byte)(250)), ((System.Byte)(214)));
			this.gantt1.ScheduleMode = true;
			this.gantt1.Size = new System.Drawing.Size(696, 272);
			this.gantt1.TabIndex = 2;
			this.gantt1.Text = "gantt1";
			timeItemLayout1.AllowChangeRow = false;
			timeItemLayout1.AllowLinkReAssignStart = false;
			timeItemLayout1.AllowLinkReAssignTarget = false;
			timeItemLayout1.AllowLinkSelectionStart = false;
			timeItemLayout1.AllowLinkSelectionTarget = false;
			timeItemLayout1.AllowMove = true;
			timeItemLayout1.AllowResizeEast = true;
			timeItemLayout1.AllowResizeWest = true;
			timeItemLayout1.BottomInset = 0;
			timeItemLayout1.BrushKind = PlexityHide.GTP.BrushKind.Solid;
			timeItemLayout1.Color = System.Drawing.Color.YellowGreen;
			timeItemLayout1.FixedSize = 16;
			timeItemLayout1.FixedSizeUse = false;
			timeItemLayout1.FrameColor = System.Drawing.Color.Black;
			timeItemLayout1.GradientColor = System.Drawing.Color.White;
			timeItemLayout1.HatchStyle = System.Drawing.Drawing2D.HatchStyle.Horizontal;
			timeItemLayout1.ImageIndex = 0;
			timeItemLayout1.Name = "ResourceTasks";
			timeItemLayout1.SelectHandles = System.Drawing.Color.Empty;
			timeItemLayout1.Shadow = false;
			timeItemLayout1.ShadowColor = System.Drawing.Color.GreenYellow;
			timeItemLayout1.SnapStartTime = System.TimeSpan.Parse("00:00:00");
			timeItemLayout1.SnapStopTime = System.TimeSpan.Parse("00:00:00");
			timeItemLayout1.TimeItemStyle = PlexityHide.GTP.TimeItemStyle.Tongue;
			timeItemLayout1.TopInset = 0;
			this.gantt1.TimeItemLayouts.Add(timeItemLayout1);
			timeItemTextLayout1.Color = System.Drawing.Color.Yellow;
			timeItemTextLayout1.EndEllipsis = true;
            timeItemTextLayout1.Font = new System.Drawing.Font("Lucida Sans Typewriter", 26.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			timeItemTextLayout1.HorzAlign = System.Drawing.StringAlignment.Near;
			timeItemTextLayout1.ImageIndex = 0;
			timeItemTextLayout1.Name = "TaskName";
			timeItemTextLayout1.OutsideText = false;
			timeItemTextLayout1.Padding = new System.Drawing.Rectangle(0, 0, 0, 0);
			timeItemTextLayout1.VertAlign = System.Drawing.StringAlignment.Near;
			this.gantt1.TimeItemTextLayouts.Add(timeItemTextLayout1);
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
			this.gantt1.OnNodeInserted += new PlexityHide.GTP.NodeEventHandler(this.gantt1_OnNodeInserted);
			// 
			// rhRoot
			// 
			this.rhRoot.EcoSpaceType = typeof(AProjectPlannerEcoSpace);
			// 
			// ehResources
			// 
			oclColumn1.Expression = "self.TaskTimes";
			oclColumn1.Name = "TaskTimes";
			oclColumn1.Nested = true;
			oclColumn1.NestingName = "TaskTimes";
			this.ehResources.Columns.AddRange(new Elrevia.Eco.Handles.AbstractColumn[] {
																							oclColumn1});
			this.ehResources.Expression = "Resource.allInstances->orderby(Name)";
			oclColumn2.Expression = "self.OwningTask.ShortDescription";
			oclColumn2.Name = "TaskName";
			nesting1.Columns.AddRange(new Elrevia.Eco.Handles.AbstractColumn[] {
																					oclColumn2});
			nesting1.Name = "TaskTimes";
			nesting1.TypeName = "TaskTime";
			this.ehResources.Nestings.AddRange(new Elrevia.Eco.Handles.Nesting[] {
																					 nesting1});
			this.ehResources.RootHandle = this.rhRoot;
			// 
			// WFFollowUpResources
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(241)), ((System.Byte)(250)), ((System.Byte)(177)));
			this.ClientSize = new System.Drawing.Size(696, 430);
			this.Controls.Add(this.gantt1);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.panel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Name = "WFFollowUpResources";
			this.Text = "Follow up on resource use";
			this.panel1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		public void Init(ProjPlannerMain aProjPlannerMain)
		{
			// The EcoSpace is assigned before the element, so the element is set on a handle
			// already bound to the main form's space.
			this.rhRoot.EcoSpace = aProjPlannerMain.rhRoot.EcoSpace;
			this.rhRoot.SetElement(aProjPlannerMain.rhRoot.Element);
			// Each resource in the evaluated list becomes a root grid node, and each insertion
			// fires gantt1_OnNodeInserted.
			this.gantt1.Grid.RootNodes_DataSourceList = ehResources.GetList();
		}

		/// <summary>
		/// Allows us to tune a second level of the gantt to show the tasktimes
		/// of the resources
		/// </summary>
		private void gantt1_OnNodeInserted(PlexityHide.GTP.Grid aGrid, PlexityHide.GTP.NodeEventArgs e)
		{
			CurrencyManager rootManager = e.GridNode.OwningCollection.NodeDataConnect.CurrencyManager;
			object rootListItem = e.GridNode.ListItemWhenDataBound();
			GanttRow row = PlexityHide.GTP.Gantt.GanttRowFromGridNode(e.GridNode);
            row.Layers[0].NameInDS_Start = "Start";
            row.Layers[0].NameInDS_Stop = "Stop";
            row.Layers[0].TimeItemLayout = "ResourceTasks";
			
			// TaskTimes is the nested column of ehResources; for this resource it yields a list of
			// TaskTime tuples carrying the TaskName column.
			PropertyDescriptor pdInDS = rootManager.GetItemProperties()["TaskTimes"];
			Elrevia.Eco.Handles.RenderedList rList 
				= pdInDS.GetValue(rootListItem) as Elrevia.Eco.Handles.RenderedList;
            // The handler is attached before the list is assigned, so it is in place when the
            // layer builds bars from that list.
            row.Layers[0].TimeItemDataConnect().OnBeforeDSToTimeItem
                +=new TimeItemToDSEventHandler(OnBeforeDSToTimeItem);
			row.Layers[0].DataSourceList = rList;
		}
		private void OnBeforeDSToTimeItem(TimeItemDataConnect aTimeItemDataConnect, TimeItemAndDSArgs args)
		{
			// Filtering on Start makes the text be set once per bar.
			if(args.PropertyDescriptorInDS.Name=="Start")
			{
				CurrencyManager manager = args.TimeItem.Layer.EnsuredTimeItemDataConnect().CurrencyManager;
				object ListItemInDS = args.CurrencyManagerListItem;
            
				PropertyDescriptor pd = manager.GetItemProperties()["TaskName"];
				string s = pd.GetValue(ListItemInDS) as string;
			
				TaskTime taskT = (args.CurrencyManagerListItem as Elrevia.Eco.Handles.RenderedTuple).Element.AsObject as TaskTime;
			
				// Adds a text only when none exists, so index 0 is safe and later passes reuse it.
				while(args.TimeItem.TimeItemTexts.Count<1)
					args.TimeItem.TimeItemTexts.Add(new PlexityHide.GTP.TimeItemText());
				
				args.TimeItem.TimeItemTexts[0].Text = s;
				args.TimeItem.TimeItemTexts[0].TimeItemTextLayoutName = "TaskName";
			}
		}

		private void checkBoxFlipView_CheckedChanged(object sender, System.EventArgs e)
		{
			// The checkbox starts checked, matching the chart's initial schedule mode.
			gantt1.ScheduleMode = checkBoxFlipView.Checked;
		}

		private void label2_Click(object sender, System.EventArgs e)
		{
			System.Diagnostics.Process.Start("http://www.plexityhide.com/GTP.NET.htm");
		}
	}
}
