/*
 * A debugger panel for an Eco space. It lists the model's classes either as a flat list or as a
 * subclass tree, and double-clicking a class shows all of its instances in a grid. It also checks
 * and runs OCL expressions typed into a text box, showing the result in a second grid through one
 * of two handles. The host must call Init with an EcoSpace before anything else, because the class
 * lists, the root handle and every service property read from it. OclEditorPlugin passes the
 * panel's expression box and chosen class to the external OCL editor, and activeClassName links
 * the class chosen by double-click to the OCL context.
 */
namespace Elrevia.Eco.Diagnostics
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	using Elrevia.Eco.Handles;
	using Elrevia.Eco.WinForm;
	using Elrevia.Eco.Services;
	using Elrevia.Eco.UmlRt;

	/// <summary>
	/// Adapter given to OclEditor.ShowEditor. Expression reads and writes the panel's text box
	/// directly, so text edited in the editor lands in the panel and triggers its validation.
	/// </summary>
	class OclEditorPlugin : IHasEditableExpression, IStaticContext
	{
		/// <summary>
		/// The panel whose protected internal controls and service properties the adapter reads
		/// each time it is asked.
		/// </summary>
		ClassAndOclDebuggerPanel d;

		public OclEditorPlugin(ClassAndOclDebuggerPanel d)
		{
			this.d = d;
		}

		#region IEditableExpression Members

		public string Expression
		{
			get
			{
				return d.tbOclExpression.Text;
			}
			set
			{
				d.tbOclExpression.Text = value;
			}
		}

		IStaticContext IHasEditableExpression.StaticContext
		{
			get
			{
				return this;
			}
		}

		IEcoTypeSystem IStaticContext.TypeSystem
		{
			get
			{
				return d.TypeSystemService.TypeSystem;
			}
		}
		IOclTypeService IStaticContext.OclTypeService
		{
			get
			{
				return d.OclService;
			}
		}
		IExternalVariableList IStaticContext.VariableList
		{
			get
			{
				return null; // Not needed, just use plain variables in the bindings in expressions
			}
		}
		/// <summary>
		/// Gives a class only while "Use Context" is ticked, matching the context that ValidateOcl
		/// passes to the OCL service.
		/// </summary>
		IClassifier IStaticContext.StaticUmlType
		{
			get
			{
				if (d.cbUseContext.Checked)
					return d.ActiveClass();
				else
					return null;
			}
		}

		#endregion
	}

	public class ClassAndOclDebuggerPanel : System.Windows.Forms.Form, IEcoSpaceDebuggerPanel
	{
		private System.Windows.Forms.Panel panel1;
		private Elrevia.Eco.Handles.ReferenceHandle rhRoot;
		private Elrevia.Eco.Handles.ExpressionHandle ehAllInstances;
		private Elrevia.Eco.WinForm.EcoActionExtender EcoGlobalActions;
		private Elrevia.Eco.WinForm.EcoDragDropExtender EcoDragDrop;
		private Elrevia.Eco.WinForm.EcoAutoFormExtender EcoAutoForms;
		private Elrevia.Eco.WinForm.EcoListActionExtender EcoListActions;
		private System.Windows.Forms.TreeView tvClassTree;
		private System.Windows.Forms.ListBox lbClassList;
		private System.Windows.Forms.DataGrid dgAllInstances;
		private System.Windows.Forms.Timer HookupExpressionHandle;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Button button2;
		private System.Windows.Forms.Button button4;
		private System.Windows.Forms.ContextMenu cmToggleClassList;
		private System.Windows.Forms.MenuItem mnuShowListView;
		private System.Windows.Forms.MenuItem mnuShowTreeView;
		protected internal System.Windows.Forms.TextBox tbOclExpression;
		private System.Windows.Forms.Button btnOclEditor;
		private System.Windows.Forms.CheckBox cbOclInPS;
		private System.Windows.Forms.Button btnExecuteOcl;
		private Elrevia.Eco.Handles.ExpressionHandle ehOcl;
		private Elrevia.Eco.Handles.OclPSHandle pshOcl;
		private System.Windows.Forms.DataGrid dgOcl;
		protected internal System.Windows.Forms.CheckBox cbUseContext;
		private Elrevia.Eco.Handles.CurrencyManagerHandle cmhAllInstances;
		private System.Windows.Forms.TextBox tbOclMessages;
		/// <summary>
		/// Set by the first double-click on a class and never cleared afterwards; until then
		/// ActiveClass returns null.
		/// </summary>
		private String activeClassName = null;
		private string newExpression = "";
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		public ClassAndOclDebuggerPanel()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}


		/// <summary>
		/// Adds every class name to the list in type-system order. The tree starts only from the
		/// first class, so it holds just the classes reachable from it through SubTypes.
		/// </summary>
		private void InitializeClasses()
		{
			IClass cm;
			for(int loop = 0; loop < EcoSpace.TypeSystem.AllClasses.Count; loop++)
			{
				cm = EcoSpace.TypeSystem.AllClasses[loop] as IClass;
				lbClassList.Items.Add(cm.Name);
			}
			cm = EcoSpace.TypeSystem.AllClasses[0] as IClass;
			RecurseSubClasses(cm, tvClassTree.Nodes);
		}

		/// <summary>
		/// Depth-first: each class gets a node under its parent's node. For example, if A has
		/// subtypes B and C, the tree becomes A with children B and C.
		/// </summary>
		private void RecurseSubClasses(IClass c, TreeNodeCollection nodelist)
		{
			TreeNode newNode = new TreeNode(c.Name);
			nodelist.Add(newNode);
			for(int loop = 0; loop < c.SubTypes.Count; loop++)
			{
				RecurseSubClasses(c.SubTypes[loop] as IClass, newNode.Nodes);
			}
		}

		#region Helper properties for services
		/// <summary>
		/// Each property asks EcoSpace for the service anew on every call, so none of them works
		/// before EcoSpace is set.
		/// </summary>
		public Elrevia.Eco.Services.IPersistenceService PersistenceService
		{
			get { return (Elrevia.Eco.Services.IPersistenceService)EcoSpace.GetEcoService(typeof(Elrevia.Eco.Services.IPersistenceService)); }
		}
		public Elrevia.Eco.Services.IDirtyListService DirtyListService
		{
			get { return (Elrevia.Eco.Services.IDirtyListService)EcoSpace.GetEcoService(typeof(Elrevia.Eco.Services.IDirtyListService)); }
		}
		public Elrevia.Eco.Services.IUndoService UndoService
		{
			get { return (Elrevia.Eco.Services.IUndoService)EcoSpace.GetEcoService(typeof(Elrevia.Eco.Services.IUndoService)); }
		}
		public Elrevia.Eco.Services.ITypeSystemService TypeSystemService
		{
			get { return (Elrevia.Eco.Services.ITypeSystemService)EcoSpace.GetEcoService(typeof(Elrevia.Eco.Services.ITypeSystemService)); }
		}
		public Elrevia.Eco.Services.IOclService OclService
		{
			get{ return (Elrevia.Eco.Services.IOclService)EcoSpace.GetEcoService(typeof(Elrevia.Eco.Services.IOclService)); }
		}
		public Elrevia.Eco.Services.IObjectFactoryService ObjectFactoryService
		{
			get{ return (Elrevia.Eco.Services.IObjectFactoryService)EcoSpace.GetEcoService(typeof(Elrevia.Eco.Services.IObjectFactoryService)); }
		}
		public Elrevia.Eco.Services.IVariableFactoryService VariableFactoryService
		{
			get{ return (Elrevia.Eco.Services.IVariableFactoryService)EcoSpace.GetEcoService(typeof(Elrevia.Eco.Services.IVariableFactoryService)); }
		}
		public Elrevia.Eco.Services.IExtentService ExtentService
		{
			get{ return (Elrevia.Eco.Services.IExtentService)EcoSpace.GetEcoService(typeof(Elrevia.Eco.Services.IExtentService)); }
		}
		#endregion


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
			this.panel1 = new System.Windows.Forms.Panel();
			this.button1 = new System.Windows.Forms.Button();
			this.tvClassTree = new System.Windows.Forms.TreeView();
			this.cmToggleClassList = new System.Windows.Forms.ContextMenu();
			this.mnuShowListView = new System.Windows.Forms.MenuItem();
			this.mnuShowTreeView = new System.Windows.Forms.MenuItem();
			this.tbOclMessages = new System.Windows.Forms.TextBox();
			this.dgOcl = new System.Windows.Forms.DataGrid();
			this.btnExecuteOcl = new System.Windows.Forms.Button();
			this.dgAllInstances = new System.Windows.Forms.DataGrid();
			this.ehAllInstances = new Elrevia.Eco.Handles.ExpressionHandle();
			this.rhRoot = new Elrevia.Eco.Handles.ReferenceHandle();
			this.cbUseContext = new System.Windows.Forms.CheckBox();
			this.cbOclInPS = new System.Windows.Forms.CheckBox();
			this.btnOclEditor = new System.Windows.Forms.Button();
			this.tbOclExpression = new System.Windows.Forms.TextBox();
			this.button4 = new System.Windows.Forms.Button();
			this.button2 = new System.Windows.Forms.Button();
			this.lbClassList = new System.Windows.Forms.ListBox();
			this.EcoAutoForms = new Elrevia.Eco.WinForm.EcoAutoFormExtender();
			this.EcoDragDrop = new Elrevia.Eco.WinForm.EcoDragDropExtender();
			this.EcoGlobalActions = new Elrevia.Eco.WinForm.EcoActionExtender();
			this.pshOcl = new Elrevia.Eco.Handles.OclPSHandle();
			this.cmhAllInstances = new Elrevia.Eco.Handles.CurrencyManagerHandle();
			this.EcoListActions = new Elrevia.Eco.WinForm.EcoListActionExtender();
			this.ehOcl = new Elrevia.Eco.Handles.ExpressionHandle();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgOcl)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dgAllInstances)).BeginInit();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.panel1.Controls.Add(this.button1);
			this.panel1.Controls.Add(this.tvClassTree);
			this.panel1.Controls.Add(this.tbOclMessages);
			this.panel1.Controls.Add(this.dgOcl);
			this.panel1.Controls.Add(this.btnExecuteOcl);
			this.panel1.Controls.Add(this.dgAllInstances);
			this.panel1.Controls.Add(this.cbUseContext);
			this.panel1.Controls.Add(this.cbOclInPS);
			this.panel1.Controls.Add(this.btnOclEditor);
			this.panel1.Controls.Add(this.tbOclExpression);
			this.panel1.Controls.Add(this.button4);
			this.panel1.Controls.Add(this.button2);
			this.panel1.Controls.Add(this.lbClassList);
			this.panel1.Location = new System.Drawing.Point(8, 8);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(512, 464);
			this.panel1.TabIndex = 0;
			// 
			// button1
			// 
			this.EcoListActions.SetBindingContext(this.button1, this.dgAllInstances);
			this.EcoListActions.SetEcoListAction(this.button1, Elrevia.Eco.WinForm.ListAction.Add);
			this.button1.ImageIndex = 1;
			this.button1.Location = new System.Drawing.Point(152, 200);
			this.button1.Name = "button1";
			this.EcoListActions.SetRootHandle(this.button1, this.ehAllInstances);
			this.button1.TabIndex = 17;
			this.button1.Text = "Add";
			// 
			// tvClassTree
			// 
			this.tvClassTree.ContextMenu = this.cmToggleClassList;
			this.tvClassTree.ImageIndex = -1;
			this.tvClassTree.Location = new System.Drawing.Point(8, 104);
			this.tvClassTree.Name = "tvClassTree";
			this.tvClassTree.SelectedImageIndex = -1;
			this.tvClassTree.Size = new System.Drawing.Size(136, 128);
			this.tvClassTree.TabIndex = 14;
			this.tvClassTree.DoubleClick += new System.EventHandler(this.classSelector_DoubleClick);
			// 
			// cmToggleClassList
			// 
			this.cmToggleClassList.MenuItems.AddRange(
				new System.Windows.Forms.MenuItem[] {
														this.mnuShowListView,
														this.mnuShowTreeView});
			// 
			// mnuShowListView
			// 
			this.mnuShowListView.Index = 0;
			this.mnuShowListView.Text = "List";
			this.mnuShowListView.Click += new System.EventHandler(this.menuItem1_Click);
			// 
			// mnuShowTreeView
			// 
			this.mnuShowTreeView.Index = 1;
			this.mnuShowTreeView.Text = "Tree";
			this.mnuShowTreeView.Click += new System.EventHandler(this.mnuShowTreeView_Click);
			// 
			// tbOclMessages
			// 
			this.tbOclMessages.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.tbOclMessages.Location = new System.Drawing.Point(280, 272);
			this.tbOclMessages.Multiline = true;
			this.tbOclMessages.Name = "tbOclMessages";
			this.tbOclMessages.Size = new System.Drawing.Size(224, 184);
			this.tbOclMessages.TabIndex = 26;
			this.tbOclMessages.Text = "textBox1";
			// 
			// dgOcl
			// 
			this.dgOcl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.dgOcl.CaptionText = "Enter an OCL expresssion above and press Exec";
			this.dgOcl.DataMember = "";
			this.EcoAutoForms.SetEcoAutoForm(this.dgOcl, true);
			this.EcoDragDrop.SetEcoDragSource(this.dgOcl, true);
			this.dgOcl.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dgOcl.Location = new System.Drawing.Point(0, 272);
			this.dgOcl.Name = "dgOcl";
			this.dgOcl.Size = new System.Drawing.Size(272, 184);
			this.dgOcl.TabIndex = 24;
			// 
			// btnExecuteOcl
			// 
			this.btnExecuteOcl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnExecuteOcl.Location = new System.Drawing.Point(464, 240);
			this.btnExecuteOcl.Name = "btnExecuteOcl";
			this.btnExecuteOcl.Size = new System.Drawing.Size(40, 23);
			this.btnExecuteOcl.TabIndex = 23;
			this.btnExecuteOcl.Text = "Exec";
			this.btnExecuteOcl.Click += new System.EventHandler(this.btnExecuteOcl_Click);
			// 
			// dgAllInstances
			// 
			this.dgAllInstances.AllowDrop = true;
			this.dgAllInstances.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.dgAllInstances.CaptionText = "Double click in the list of classes to see all instances of a class";
			this.dgAllInstances.DataMember = "";
			this.dgAllInstances.DataSource = this.ehAllInstances;
			this.EcoAutoForms.SetEcoAutoForm(this.dgAllInstances, true);
			this.EcoDragDrop.SetEcoDragSource(this.dgAllInstances, true);
			this.dgAllInstances.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dgAllInstances.Location = new System.Drawing.Point(148, 0);
			this.dgAllInstances.Name = "dgAllInstances";
			this.dgAllInstances.Size = new System.Drawing.Size(360, 192);
			this.dgAllInstances.TabIndex = 16;
			// 
			// ehAllInstances
			// 
			this.ehAllInstances.Enabled = false;
			this.ehAllInstances.RootHandle = this.rhRoot;
			// 
			// cbUseContext
			// 
			this.cbUseContext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cbUseContext.Enabled = false;
			this.cbUseContext.Location = new System.Drawing.Point(312, 240);
			this.cbUseContext.Name = "cbUseContext";
			this.cbUseContext.Size = new System.Drawing.Size(88, 24);
			this.cbUseContext.TabIndex = 25;
			this.cbUseContext.Text = "Use Context";
			// 
			// cbOclInPS
			// 
			this.cbOclInPS.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cbOclInPS.Location = new System.Drawing.Point(408, 240);
			this.cbOclInPS.Name = "cbOclInPS";
			this.cbOclInPS.Size = new System.Drawing.Size(56, 24);
			this.cbOclInPS.TabIndex = 22;
			this.cbOclInPS.Text = "In PS";
			// 
			// btnOclEditor
			// 
			this.btnOclEditor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOclEditor.Location = new System.Drawing.Point(280, 240);
			this.btnOclEditor.Name = "btnOclEditor";
			this.btnOclEditor.Size = new System.Drawing.Size(24, 20);
			this.btnOclEditor.TabIndex = 21;
			this.btnOclEditor.Text = "...";
			this.btnOclEditor.Click += new System.EventHandler(this.btnOclEditor_Click);
			// 
			// tbOclExpression
			// 
			this.tbOclExpression.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.tbOclExpression.Location = new System.Drawing.Point(0, 240);
			this.tbOclExpression.Name = "tbOclExpression";
			this.tbOclExpression.Size = new System.Drawing.Size(280, 20);
			this.tbOclExpression.TabIndex = 20;
			this.tbOclExpression.Text = "";
			this.tbOclExpression.TextChanged += new System.EventHandler(this.tbOclExpression_TextChanged);
			// 
			// button4
			// 
			this.button4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.EcoListActions.SetBindingContext(this.button4, this.dgAllInstances);
			this.EcoListActions.SetEcoListAction(this.button4, Elrevia.Eco.WinForm.ListAction.Reload);
			this.button4.ImageIndex = 8;
			this.button4.Location = new System.Drawing.Point(424, 200);
			this.button4.Name = "button4";
			this.EcoListActions.SetRootHandle(this.button4, this.ehAllInstances);
			this.button4.TabIndex = 19;
			this.button4.Text = "Reload";
			// 
			// button2
			// 
			this.EcoListActions.SetBindingContext(this.button2, this.dgAllInstances);
			this.EcoListActions.SetEcoListAction(this.button2, Elrevia.Eco.WinForm.ListAction.Delete);
			this.button2.ImageIndex = 2;
			this.button2.Location = new System.Drawing.Point(232, 200);
			this.button2.Name = "button2";
			this.EcoListActions.SetRootHandle(this.button2, this.ehAllInstances);
			this.button2.TabIndex = 18;
			this.button2.Text = "Delete";
			// 
			// lbClassList
			// 
			this.lbClassList.ContextMenu = this.cmToggleClassList;
			this.lbClassList.Location = new System.Drawing.Point(8, 0);
			this.lbClassList.Name = "lbClassList";
			this.lbClassList.Size = new System.Drawing.Size(136, 95);
			this.lbClassList.TabIndex = 15;
			this.lbClassList.DoubleClick += new System.EventHandler(this.classSelector_DoubleClick);
			// 
			// EcoAutoForms
			// 
			this.EcoAutoForms.ContainerReusage = Elrevia.Eco.AutoContainers.ContainerReusage.ReuseForElement;
			// 
			// EcoGlobalActions
			// 
			this.EcoGlobalActions.RootHandle = this.rhRoot;
			// 
			// cmhAllInstances
			// 
			this.cmhAllInstances.BindingContext = this.dgAllInstances;
			this.cmhAllInstances.RootHandle = this.ehAllInstances;
			// 
			// ehOcl
			// 
			this.ehOcl.RootHandle = this.rhRoot;
			// 
			// ClassAndOclDebuggerPanel
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(528, 478);
			this.Controls.Add(this.panel1);
			this.Name = "ClassAndOclDebuggerPanel";
			this.Text = "EcoSpaceDebugger";
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dgOcl)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dgAllInstances)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion


		/// <summary>
		/// Stored on rhRoot, which is the root of ehAllInstances, ehOcl and EcoGlobalActions;
		/// setting it points all of them at the new space.
		/// </summary>
		public EcoSpace EcoSpace
		{
			get
			{
				return rhRoot.EcoSpace;
			}
			set
			{
				rhRoot.EcoSpace = value;
			}
		}


		private void AutoFormForClass(string name)
		{
			// The instance handle is detached and then reattached to the root, and only then gets
			// its expression, e.g. "Person" gives "Person.allInstances". The grid is bound again only
			// once the handle's rows are current: a grid that shows no rows cannot follow its list
			// to a first row.
			dgAllInstances.DataSource = null;
			ehAllInstances.RootHandle = null;
			
			newExpression = name + ".allInstances";
			dgAllInstances.CaptionText = newExpression; 
			
			ehAllInstances.RootHandle = rhRoot;
			ehAllInstances.Expression = newExpression;	
			
			// Columns are added only to a handle that has none, so later class switches keep the
			// first Type and AsString columns.
			SetupDefaultColumns(ehAllInstances);
			
			ehAllInstances.Enabled = true;
			ElementHandle.EnsureAllBindingLists();
			dgAllInstances.DataSource = ehAllInstances;
		}


		private string CurrentSelectedClassName()
		{
			// Returns null when the visible view has no selection.
			if (tvClassTree.Visible == true)
				return tvClassTree.SelectedNode == null ? null : tvClassTree.SelectedNode.Text;
			else
				return lbClassList.SelectedIndex < 0 ? null : lbClassList.Items[lbClassList.SelectedIndex].ToString();
		}


		/// <summary>
		/// The name is looked up on each call, so the result is null when no class has that name or
		/// the item found is not an IClass.
		/// </summary>
		internal IClass ActiveClass()
		{
			IClass cls = null;

			if (activeClassName != null)
				cls = TypeSystemService.TypeSystem.AllClasses.GetItemByName(activeClassName) as IClass; // NOTE: It may be a stereotyped class! - the cast is to make sure

			return cls;
		}


		private void classSelector_DoubleClick(object sender, System.EventArgs e)
		{
			string selectedName = CurrentSelectedClassName();
			if (selectedName == null)
				return;
			activeClassName = selectedName;
			// "Use Context" becomes available only after a class has been chosen, so whenever it
			// can be ticked activeClassName already holds a name.
			cbUseContext.Enabled = true;
			if (cbUseContext.Checked)
				ehOcl.RootHandle = null; // Invalidate cached expression

			AutoFormForClass(activeClassName);
		}


		/// <summary>
		/// Adds two OCL columns, "Type" and "AsString", that fit any object. This gives the grids
		/// something to show for classes of any shape.
		/// </summary>
		private void SetupDefaultColumns(Elrevia.Eco.Handles.ElementHandle handle)
		{
			if (handle.Columns.Count == 0)
			{
				Elrevia.Eco.Handles.OclColumn c1 = new Elrevia.Eco.Handles.OclColumn();
				c1.Expression = "self.oclType.asString";
				c1.Name = "Type";
				Elrevia.Eco.Handles.OclColumn c2 = new Elrevia.Eco.Handles.OclColumn();
				c2.Expression = "self.asString";
				c2.Name = "AsString";
				handle.Columns.AddRange(new Elrevia.Eco.Handles.AbstractColumn[] { c1, c2 });
			}
		}


		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			lbClassList.Visible = true;
			tvClassTree.Visible = false;
		}

		private void mnuShowTreeView_Click(object sender, System.EventArgs e)
		{
			lbClassList.Visible = false;
			tvClassTree.Visible = true;
		}

		/// <summary>
		/// Shows the message box in place of the result grid. Since it runs on every text change,
		/// results stay hidden while typing until Exec is pressed. Any exception from
		/// ExpressionType is shown as its message, and the method then returns false.
		/// </summary>
		bool ValidateOcl()
		{
			IClassifier context = null;
			if (cbUseContext.Checked)
				context = ActiveClass();

			tbOclMessages.Visible = true;
			dgOcl.Visible = false;

			IClassifier type = null;
			try
			{
				type = OclService.ExpressionType(tbOclExpression.Text, context, true);
			}
			catch (System.Exception ex)
			{
				tbOclMessages.Text = ex.Message;
				return false;
			}

			tbOclMessages.Text = "OclExpression is OK";
			// The result type line is added only when the service returns a type.
			if (type != null)
				tbOclMessages.Text += "\n\r\n\rResult Type is: " + type.Name;

			return true;
		}

		private void btnExecuteOcl_Click(object sender, System.EventArgs e)
		{
			// A failed check leaves its error message visible and the old result grid hidden.
			if (!ValidateOcl())
				return;

			tbOclMessages.Visible = false;
			dgOcl.Visible = true;

			// Both result handles and the grid are cleared first, so the grid never shows the
			// previous result and the handle not picked below stays with no root. The grid is bound
			// once the picked handle's rows are current, as in AutoFormForClass.
			dgOcl.CaptionVisible = false;
			dgOcl.DataSource = null;
			pshOcl.RootHandle = null;
			pshOcl.Expression = "";
			ehOcl.RootHandle = null;
			ehOcl.Expression = "";

			// With "Use Context" ticked, the root becomes cmhAllInstances, whose binding context
			// is dgAllInstances, so self follows that grid's current row. Otherwise the whole
			// space root rhRoot is used.
			ElementHandle root = rhRoot;
			if (cbUseContext.Checked)
				root = cmhAllInstances;

			// "In PS" routes the expression through pshOcl, which needs the explicit Execute call.
			// The ehOcl path binds without one.
			if (cbOclInPS.Checked)
			{
				SetupDefaultColumns(pshOcl);
				pshOcl.Expression = tbOclExpression.Text;
				pshOcl.RootHandle = root;
				pshOcl.Execute(); // <- only to update grid
				ElementHandle.EnsureAllBindingLists();
				dgOcl.DataSource = pshOcl;
			}
			else
			{
				SetupDefaultColumns(ehOcl);
				ehOcl.Expression = tbOclExpression.Text;
				ehOcl.RootHandle = root;
				ElementHandle.EnsureAllBindingLists();
				dgOcl.DataSource = ehOcl;
			}
		}


		private void btnOclEditor_Click(object sender, System.EventArgs e)
		{
			// A new adapter is built for each click; it holds no copy of the text, only the panel.
			OclEditorPlugin p = new OclEditorPlugin(this);
			Elrevia.Eco.Handles.OclEditor.ShowEditor(p);			
		}

		private void tbOclExpression_TextChanged(object sender, System.EventArgs e)
		{
			// Only checks the text; nothing is run until Exec is pressed.
			ValidateOcl();
		}


		#region IEcoSpaceDebuggerPanel Members

		/// <summary>
		/// The debugger interface exposes panel1, which holds every control, rather than the form
		/// itself.
		/// </summary>
		Panel IEcoSpaceDebuggerPanel.Panel
		{
			get
			{
				return panel1;
			}
		}

		string IEcoSpaceDebuggerPanel.Caption
		{
			get
			{
				return "Classes and Ocl";
			}
		}

		/// <summary>
		/// This panel adds no menu of its own.
		/// </summary>
		MainMenu IEcoSpaceDebuggerPanel.MainMenu
		{
			get
			{
				return null;
			}
		}
    
		void IEcoSpaceDebuggerPanel.Init(EcoSpace es)
		{
			// Must come first, because InitializeClasses and TypeSystemService both read through
			// EcoSpace.
			EcoSpace = es;
    
			InitializeClasses();

			IClassifier cls = TypeSystemService.TypeSystem.AllClasses[0];
			// Gives rhRoot the collection type of the first class in AllClasses as its static
			// type.
			rhRoot.StaticValueTypeName = cls.CollectionType.Name;

			// The list is stretched to cover both its own area and the tree's area. The tree is
			// then moved onto the same spot at the same height and hidden, so the List/Tree menu
			// swaps two views of equal size.
			lbClassList.Height = tvClassTree.Bottom - lbClassList.Top;
			tvClassTree.Top = lbClassList.Top;
			tvClassTree.Height = lbClassList.Height;
			tvClassTree.Visible = false;

			// Likewise, dgOcl is widened to span both its own area and the message box's area, and
			// the box is laid over it. The box stays hidden until ValidateOcl shows it.
			dgOcl.Width = tbOclMessages.Right - dgOcl.Left;
			tbOclMessages.Left = dgOcl.Left;
			tbOclMessages.Width = dgOcl.Width;
			tbOclMessages.Visible = false;
		}    

		#endregion

	}
}
