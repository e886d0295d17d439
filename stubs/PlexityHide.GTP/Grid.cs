// Stands in for the commercial grid and Gantt control library (namespace PlexityHide.GTP) that the
// program's forms use: a grid whose nodes follow bound lists, with plain drawing of rows and cells
// and a TextBox to edit a cell in place.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PlexityHide.GTP
{
	public delegate void NodeEventHandler(Grid aGrid, NodeEventArgs e);

	public class NodeEventArgs : EventArgs
	{
		internal NodeEventArgs(GridNode gridNode) { GridNode = gridNode; }
		public GridNode GridNode { get; }
	}

	/// <summary>The binding of one node collection: the CurrencyManager of its list.</summary>
	public class NodeDataConnect
	{
		internal NodeDataConnect(CurrencyManager currencyManager) { CurrencyManager = currencyManager; }
		public CurrencyManager CurrencyManager { get; }
	}

	public class Cell
	{
		public Cell(GridNode node) { Node = node; }
		public GridNode Node { get; }
	}

	public class GridStructure
	{
		private readonly Grid grid;
		private Cell focusedCell;

		internal GridStructure(Grid grid) { this.grid = grid; }

		/// <summary>The focused cell, null when no node has focus. A click on a row sets it.</summary>
		public Cell FocusedCell
		{
			get { return focusedCell; }
			set { focusedCell = value; grid.Changed(); }
		}
	}

	/// <summary>
	/// The nodes of one bound list, one per item in the list's order. An IBindingList is followed:
	/// added items get new nodes (each raising OnNodeInserted), deleted ones lose theirs.
	/// </summary>
	public class GridNodes
	{
		internal readonly Grid grid;
		internal readonly GridNode parent;
		internal IList list;
		private readonly List<GridNode> nodes = new List<GridNode>();
		private NodeDataConnect nodeDataConnect;

		internal GridNodes(Grid grid, GridNode parent)
		{
			this.grid = grid;
			this.parent = parent;
		}

		public int Count { get { return nodes.Count; } }

		public GridNode this[int index] { get { return nodes[index]; } }

		public NodeDataConnect NodeDataConnect { get { return nodeDataConnect; } }

		internal void Bind(IList newList)
		{
			if (list is IBindingList)
				((IBindingList)list).ListChanged -= ListChanged;
			Clear();
			list = newList;
			// The CurrencyManager is held here: the BindingContext keeps only a weak reference to it.
			nodeDataConnect = list == null ? null : new NodeDataConnect((CurrencyManager)grid.bindingContext[list]);
			if (list == null)
				return;
			Fill();
			if (list is IBindingList)
				((IBindingList)list).ListChanged += ListChanged;
		}

		private void Clear()
		{
			foreach (GridNode n in nodes)
				n.Detach();
			nodes.Clear();
		}

		private void Fill()
		{
			for (int i = 0; i < list.Count; i++)
				Insert(i);
		}

		private void Insert(int index)
		{
			GridNode node = new GridNode(this, list[index]);
			nodes.Insert(index, node);
			grid.NodeInserted(node);
		}

		private void ListChanged(object sender, ListChangedEventArgs e)
		{
			int i = e.NewIndex;
			if (e.ListChangedType == ListChangedType.ItemAdded && i >= 0 && i <= nodes.Count)
				Insert(i);
			else if (e.ListChangedType == ListChangedType.ItemDeleted && i >= 0 && i < nodes.Count)
			{
				nodes[i].Detach();
				nodes.RemoveAt(i);
			}
			else if (e.ListChangedType == ListChangedType.ItemChanged && i >= 0 && i < nodes.Count)
				nodes[i].listItem = list[i];
			else
			{
				// Anything else rebuilds the nodes; focus stays on the node of the same item.
				Cell focused = grid.GridStructure.FocusedCell;
				Clear();
				Fill();
				if (focused != null && grid.GridStructure.FocusedCell == null)
					foreach (GridNode n in nodes)
						if (n.listItem == focused.Node.listItem)
							grid.GridStructure.FocusedCell = new Cell(n);
			}
			grid.Changed();
		}
	}

	/// <summary>One row of the grid, standing for one item of a bound list.</summary>
	public class GridNode
	{
		private readonly GridNodes owningCollection;
		private readonly GridNodes subNodes;
		internal object listItem;
		internal GanttRow ganttRow;

		internal GridNode(GridNodes owningCollection, object listItem)
		{
			this.owningCollection = owningCollection;
			this.listItem = listItem;
			subNodes = new GridNodes(owningCollection.grid, this);
		}

		public GridNodes OwningCollection { get { return owningCollection; } }

		public GridNodes SubNodes { get { return subNodes; } }

		/// <summary>Binds the child nodes to a list, one node per item.</summary>
		public IList SubNodes_DataSourceList
		{
			get { return subNodes.list; }
			set { subNodes.Bind(value); Grid.Changed(); }
		}

		public object ListItemWhenDataBound() { return listItem; }

		internal Grid Grid { get { return owningCollection.grid; } }

		internal int Level { get { return owningCollection.parent == null ? 0 : owningCollection.parent.Level + 1; } }

		/// <summary>The text the column at columnIndex shows for this node: its DataSourceColumn property of the item.</summary>
		public string GetCellText(int columnIndex)
		{
			PropertyDescriptor pd = PropertyOf(columnIndex);
			object value = pd == null ? null : pd.GetValue(listItem);
			return value == null ? "" : value.ToString();
		}

		/// <summary>
		/// Writes text to the column's DataSourceColumn property of the item, converted to the property's
		/// type; the cell editor commits through here. False, with nothing written, when the cell is read-only.
		/// </summary>
		public bool SetCellText(int columnIndex, string text)
		{
			if (!CanEdit(columnIndex))
				return false;
			PropertyDescriptor pd = PropertyOf(columnIndex);
			pd.SetValue(listItem, pd.PropertyType.IsAssignableFrom(typeof(string)) ? text : pd.Converter.ConvertFromString(text));
			Grid.Changed();
			return true;
		}

		/// <summary>A cell can be edited when its column is not ReadOnly and its property is writable.</summary>
		internal bool CanEdit(int columnIndex)
		{
			PropertyDescriptor pd = PropertyOf(columnIndex);
			return pd != null && !pd.IsReadOnly && !Grid.Columns[columnIndex].ReadOnly;
		}

		private PropertyDescriptor PropertyOf(int columnIndex)
		{
			string name = Grid.Columns[columnIndex].DataSourceColumn;
			if (name == null || owningCollection.NodeDataConnect == null)
				return null;
			return owningCollection.NodeDataConnect.CurrencyManager.GetItemProperties()[name];
		}

		internal void Detach()
		{
			if (Grid.GridStructure.FocusedCell != null && Grid.GridStructure.FocusedCell.Node == this)
				Grid.GridStructure.FocusedCell = null;
			subNodes.Bind(null);
			if (ganttRow != null)
				ganttRow.Detach();
		}
	}

	/// <summary>A grid showing bound lists as a tree of nodes, one row per node, all expanded.</summary>
	public class Grid : Control
	{
		internal readonly BindingContext bindingContext = new BindingContext();
		internal Gantt gantt;
		internal int topRow;
		private readonly GridNodes rootNodes;
		private object rootNodesDataSource;
		private TextBox editor;
		private GridNode editNode;
		private int editColumn;

		public Grid(IContainer container)
		{
			if (container != null)
				container.Add(this);
			rootNodes = new GridNodes(this, null);
			GridStructure = new GridStructure(this);
			CellLayouts = new CellLayouts();
			Columns = new GridColumns();
			DoubleBuffered = true;
			SetStyle(ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
		}

		/// <summary>Raised for every node made from a list item, before its own sub nodes.</summary>
		public event NodeEventHandler OnNodeInserted;

		public bool AllowRowResize { get; set; }
		/// <summary>With no columns given, binding the root list makes one column per item property.</summary>
		public bool AutoCreateColumnsFromDataset { get; set; }
		public Color BottomColor { get; set; } = Color.White;
		public BorderStyle BorderStyle { get; set; }
		public object CurrentEditor { get; set; }
		public bool DrawPyjamas { get; set; }
		public bool FlipView { get; set; }
		public bool HasHeader { get; set; } = true;
		public ImageList ImageList { get; set; }
		public int MinWidthOfFlipViewColumns { get; set; }
		public Color PyjamasColor { get; set; } = SystemColors.ControlLight;
		public Color PyjamasGradientColor { get; set; } = SystemColors.ControlLightLight;
		public string RootNodes_DataMember { get; set; }
		public GridStructure GridStructure { get; }
		public CellLayouts CellLayouts { get; }
		public GridColumns Columns { get; }
		public GridNodes RootNodes { get { return rootNodes; } }

		public object RootNodes_DataSource
		{
			get { return rootNodesDataSource; }
			set
			{
				rootNodesDataSource = value;
				if (value != null)
					RootNodes_DataSourceList = ListBindingHelper.GetList(value, RootNodes_DataMember) as IList;
			}
		}

		/// <summary>Binds the root nodes to a list, one node per item.</summary>
		public IList RootNodes_DataSourceList
		{
			get { return rootNodes.list; }
			set
			{
				if (value != null && AutoCreateColumnsFromDataset && Columns.Count == 0)
					foreach (PropertyDescriptor pd in ListBindingHelper.GetListItemProperties(value))
						if (pd.PropertyType == null || !typeof(IList).IsAssignableFrom(pd.PropertyType))
							Columns.Add(new GridColumn { DataSourceColumn = pd.Name, Title = pd.Name, Width = Math.Max(100, ClientSize.Width - 4) });
				topRow = 0;
				rootNodes.Bind(value);
				Changed();
			}
		}

		internal void NodeInserted(GridNode node)
		{
			if (OnNodeInserted != null)
				OnNodeInserted(this, new NodeEventArgs(node));
		}

		internal void Changed()
		{
			Invalidate();
			if (gantt != null)
				gantt.TimeItemArea.Invalidate();
		}

		/// <summary>All nodes in display order: each node followed by its sub nodes.</summary>
		internal List<GridNode> Rows()
		{
			List<GridNode> rows = new List<GridNode>();
			AddRows(rootNodes, rows);
			return rows;
		}

		private static void AddRows(GridNodes nodes, List<GridNode> rows)
		{
			for (int i = 0; i < nodes.Count; i++)
			{
				rows.Add(nodes[i]);
				AddRows(nodes[i].SubNodes, rows);
			}
		}

		internal int RowHeight
		{
			get
			{
				int h = Font.Height + 6;
				foreach (CellLayout l in CellLayouts)
					h = Math.Max(h, Math.Max(l.MinHeight, (l.Font ?? Font).Height + 4));
				return h;
			}
		}

		/// <summary>In a Gantt the header is as high as the date scale, so rows line up with the bars.</summary>
		internal int HeaderHeight
		{
			get
			{
				if (gantt != null)
					return gantt.DateScalerHeight;
				return HasHeader ? Font.Height + 8 : 0;
			}
		}

		internal void ScrollRows(int count)
		{
			topRow = Math.Max(0, Math.Min(Rows().Count - 1, topRow + count));
			Changed();
		}

		private CellLayout LayoutOf(GridColumn c)
		{
			return CellLayouts.Find(c.LayoutName) ?? (CellLayouts.Count > 0 ? CellLayouts[0] : new CellLayout());
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			Focus();
			List<GridNode> rows = Rows();
			int i = e.Y < HeaderHeight ? -1 : (e.Y - HeaderHeight) / RowHeight + topRow;
			if (i >= 0 && i < rows.Count)
				GridStructure.FocusedCell = new Cell(rows[i]);
		}

		/// <summary>A double-click on a cell that can be edited opens a TextBox over it.</summary>
		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			base.OnMouseDoubleClick(e);
			List<GridNode> rows = Rows();
			int i = e.Y < HeaderHeight ? -1 : (e.Y - HeaderHeight) / RowHeight + topRow, x = 0;
			for (int c = 0; c < Columns.Count && i >= 0 && i < rows.Count; c++)
			{
				if (Columns[c].Hide)
					continue;
				if (e.X >= x && e.X < x + Columns[c].Width)
					BeginEdit(rows[i], c);
				x += Columns[c].Width;
			}
		}

		/// <summary>F2 edits the first editable cell of the focused node.</summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (e.KeyCode == Keys.F2 && GridStructure.FocusedCell != null)
				for (int c = 0; c < Columns.Count; c++)
					if (!Columns[c].Hide && GridStructure.FocusedCell.Node.CanEdit(c))
					{
						BeginEdit(GridStructure.FocusedCell.Node, c);
						break;
					}
		}

		/// <summary>Enter or leaving the TextBox commits its text to the cell, Escape drops it.</summary>
		private void BeginEdit(GridNode node, int columnIndex)
		{
			int row = Rows().IndexOf(node) - topRow;
			if (row < 0 || !node.CanEdit(columnIndex))
				return;
			EndEdit(true);
			int x = 0;
			for (int c = 0; c < columnIndex; c++)
				if (!Columns[c].Hide)
					x += Columns[c].Width;
			editNode = node;
			editColumn = columnIndex;
			editor = new TextBox();
			editor.Font = LayoutOf(Columns[columnIndex]).Font ?? Font;
			editor.Text = node.GetCellText(columnIndex);
			editor.Bounds = new Rectangle(x, HeaderHeight + row * RowHeight, Columns[columnIndex].Width, RowHeight);
			editor.PreviewKeyDown += delegate(object sender, PreviewKeyDownEventArgs e) { e.IsInputKey |= e.KeyCode == Keys.Enter || e.KeyCode == Keys.Escape; };
			editor.KeyDown += delegate(object sender, KeyEventArgs e)
			{
				if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Escape)
				{
					e.Handled = e.SuppressKeyPress = true;
					EndEdit(e.KeyCode == Keys.Enter);
				}
			};
			editor.Leave += delegate { EndEdit(true); };
			Controls.Add(editor);
			editor.SelectAll();
			editor.Focus();
		}

		private void EndEdit(bool commit)
		{
			TextBox box = editor;
			if (box == null)
				return;
			editor = null;
			string text = box.Text;
			Focus();
			Controls.Remove(box);
			box.Dispose();
			if (commit)
				editNode.SetCellText(editColumn, text);
			editNode = null;
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			ScrollRows(-e.Delta / 120);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			g.Clear(BackColor);
			List<GridNode> rows = Rows();
			int rh = RowHeight, y = HeaderHeight;
			for (int i = topRow; i < rows.Count && y < Height; i++, y += rh)
			{
				GridNode node = rows[i];
				bool focused = GridStructure.FocusedCell != null && GridStructure.FocusedCell.Node == node;
				if (DrawPyjamas && i % 2 == 1)
					using (Brush b = new SolidBrush(PyjamasColor))
						g.FillRectangle(b, 0, y, Width, rh);
				int x = 0;
				for (int c = 0; c < Columns.Count; c++)
				{
					GridColumn column = Columns[c];
					if (column.Hide)
						continue;
					CellLayout l = LayoutOf(column);
					Rectangle r = new Rectangle(x, y, column.Width, rh);
					if (focused || l.BackgroundUse)
						using (Brush b = new SolidBrush(focused ? l.SelectedColor : l.BackgroundColor))
							g.FillRectangle(b, r);
					int indent = column.Tree ? node.Level * 12 : 0;
					Rectangle tr = new Rectangle(r.X + indent + l.Padding.X + 2, r.Y + l.Padding.Y + 2, r.Width - indent - l.Padding.X - l.Padding.Width - 4, r.Height - l.Padding.Y - l.Padding.Height - 2);
					using (Brush b = new SolidBrush(focused ? SystemColors.HighlightText : l.FontColor))
					using (StringFormat f = Draw.Format(l.HorzAlign, l.VertAlign, l.EndEllipsis, true))
						g.DrawString(node.GetCellText(c), l.Font ?? Font, b, tr, f);
					Draw.Line(g, l.LineTop, r.Left, r.Top, r.Right, r.Top);
					Draw.Line(g, l.LineBottom, r.Left, r.Bottom - 1, r.Right, r.Bottom - 1);
					Draw.Line(g, l.LineLeft, r.Left, r.Top, r.Left, r.Bottom);
					Draw.Line(g, l.LineRight, r.Right - 1, r.Top, r.Right - 1, r.Bottom);
					x += column.Width;
				}
			}
			if (y < Height)
				using (Brush b = new SolidBrush(BottomColor))
					g.FillRectangle(b, 0, y, Width, Height - y);
			if (HasHeader && HeaderHeight > 0)
			{
				int x = 0;
				foreach (GridColumn column in Columns)
				{
					if (column.Hide)
						continue;
					CellLayout l = LayoutOf(column);
					Rectangle r = new Rectangle(x, 0, column.Width, HeaderHeight);
					using (Brush b = new SolidBrush(l.HeaderBackgroundColor))
						g.FillRectangle(b, r);
					g.DrawRectangle(SystemPens.ControlDark, r.X, r.Y, r.Width - 1, r.Height - 1);
					using (StringFormat f = Draw.Format(StringAlignment.Near, StringAlignment.Far, true, true))
						g.DrawString(column.Title ?? "", Font, SystemBrushes.ControlText, new Rectangle(r.X + 3, r.Y, r.Width - 6, r.Height - 3), f);
					x += column.Width;
				}
			}
			if (BorderStyle != BorderStyle.None)
				g.DrawRectangle(SystemPens.WindowFrame, 0, 0, Width - 1, Height - 1);
		}
	}
}
