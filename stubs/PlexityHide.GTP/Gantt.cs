// Stands in for the commercial grid and Gantt control library (namespace PlexityHide.GTP) that the
// program's forms use: a grid beside a time item area holding one row of bars per grid node, with
// plain drawing and mouse dragging of the bars.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace PlexityHide.GTP
{
	public delegate void TimeItemEvent(Gantt aGantt, TimeItemEventArgs e);

	public class TimeItemEventArgs : EventArgs
	{
		internal TimeItemEventArgs(TimeItem timeItem, int x, int y)
		{
			TimeItem = timeItem;
			this.x = x;
			this.y = y;
		}

		/// <summary>The bar under the mouse, null over an empty spot.</summary>
		public TimeItem TimeItem { get; }
		/// <summary>The mouse position in TimeItemArea coordinates.</summary>
		public int x { get; }
		public int y { get; }
	}

	/// <summary>The bars of one grid node.</summary>
	public class GanttRow
	{
		internal GanttRow(GridNode gridNode)
		{
			GridNode = gridNode;
			Layers = new Layers(this);
		}

		public GridNode GridNode { get; }
		public Layers Layers { get; }

		internal void Detach()
		{
			for (int i = 0; i < Layers.Count; i++)
				Layers[i].Detach();
		}
	}

	public class Layers
	{
		private readonly List<Layer> layers = new List<Layer>();

		internal Layers(GanttRow ganttRow) { layers.Add(new Layer(ganttRow)); }

		public Layer this[int index] { get { return layers[index]; } }
		public int Count { get { return layers.Count; } }
	}

	internal class TimeItemAreaControl : Control
	{
		private readonly Gantt gantt;

		internal TimeItemAreaControl(Gantt gantt)
		{
			this.gantt = gantt;
			DoubleBuffered = true;
			SetStyle(ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
		}

		protected override void OnPaint(PaintEventArgs e) { gantt.PaintArea(e.Graphics); }
		protected override void OnMouseDown(MouseEventArgs e) { base.OnMouseDown(e); Focus(); gantt.AreaMouseDown(e); }
		protected override void OnMouseMove(MouseEventArgs e) { base.OnMouseMove(e); gantt.AreaMouseMove(e); }
		protected override void OnMouseUp(MouseEventArgs e) { base.OnMouseUp(e); gantt.AreaMouseUp(e); }
		protected override void OnMouseWheel(MouseEventArgs e) { base.OnMouseWheel(e); gantt.Grid.ScrollRows(-e.Delta / 120); }
	}

	/// <summary>
	/// A Grid on the left, the DateScaler above the TimeItemArea on the right; row i of the area holds
	/// the bars of the grid's i-th node. In ScheduleMode the grid and scale are hidden and the area
	/// turns: each row becomes a column and time runs downwards.
	/// </summary>
	public class Gantt : Control
	{
		private const int ScheduleColumnWidth = 120, ScheduleHeaderHeight = 24;
		private enum DragKind { None, Create, Move, ResizeWest, ResizeEast }

		private readonly Grid grid;
		private readonly Splitter splitter;
		private readonly DateScaler dateScaler;
		private readonly TimeItemAreaControl timeItemArea;
		private TimeItem focusedTimeItem;
		private bool scheduleMode;
		private bool createMode;
		private object createLayerOrLayout;
		private int createLayerIndex;
		private DragKind drag;
		private TimeItem dragItem;
		private DateTime dragAnchor, dragStart, dragStop;

		public Gantt(IContainer container)
		{
			container.Add(this);
			grid = new Grid(null);
			grid.gantt = this;
			grid.Dock = DockStyle.Left;
			grid.Width = 200;
			splitter = new Splitter();
			splitter.Dock = DockStyle.Left;
			dateScaler = new DateScaler();
			dateScaler.gantt = this;
			dateScaler.Dock = DockStyle.Top;
			DateScalerHeight = 40;
			timeItemArea = new TimeItemAreaControl(this);
			timeItemArea.Dock = DockStyle.Fill;
			// Docking goes from the last control added to the first.
			Controls.Add(timeItemArea);
			Controls.Add(dateScaler);
			Controls.Add(splitter);
			Controls.Add(grid);
			TimeItemLayouts = new TimeItemLayouts();
			TimeItemTextLayouts = new TimeItemTextLayouts();
		}

		public event TimeItemEvent OnTimeItem_AfterCreateByMouse;
		public event TimeItemEvent OnTimeItem_OnBeforeMouseModeUse;

		public event NodeEventHandler OnNodeInserted
		{
			add { grid.OnNodeInserted += value; }
			remove { grid.OnNodeInserted -= value; }
		}

		public bool CollisionDetectionSyncron { get; set; }
		public bool DrawPyjamas { get; set; }
		public ImageList ImageList { get; set; }
		public Color PyjamasColor { get; set; } = SystemColors.ControlLight;
		public Color PyjamasGradientColor { get; set; } = SystemColors.ControlLightLight;
		public bool TodayLine { get; set; }
		public bool VerticalDayStripes { get; set; }
		/// <summary>Indexed by DayOfWeek: the days VerticalDayStripes shades.</summary>
		public bool[] VerticalDayStripes_Days { get; set; }
		public bool VerticalLines { get; set; }
		public TimeItemLayouts TimeItemLayouts { get; }
		public TimeItemTextLayouts TimeItemTextLayouts { get; }

		public Grid Grid { get { return grid; } }
		public Grid GridProperties { get { return grid; } }
		public DateScaler DateScaler { get { return dateScaler; } }
		public DateScaler DateScalerProperties { get { return dateScaler; } }
		public Control TimeItemArea { get { return timeItemArea; } }

		public int GridWidth
		{
			get { return grid.Width; }
			set { grid.Width = value; }
		}

		public int DateScalerHeight
		{
			get { return dateScaler.Height; }
			set { dateScaler.Height = value; grid.Invalidate(); }
		}

		public TimeItem FocusedTimeItem
		{
			get { return focusedTimeItem; }
			set { focusedTimeItem = value; timeItemArea.Invalidate(); }
		}

		public bool ScheduleMode
		{
			get { return scheduleMode; }
			set
			{
				scheduleMode = value;
				grid.Visible = splitter.Visible = dateScaler.Visible = !value;
				timeItemArea.Invalidate();
			}
		}

		public static GanttRow GanttRowFromGridNode(GridNode gridNode)
		{
			if (gridNode.ganttRow == null)
				gridNode.ganttRow = new GanttRow(gridNode);
			return gridNode.ganttRow;
		}

		/// <summary>The row at a point of the TimeItemArea, null past the last row.</summary>
		public GanttRow GanttRowFromPoint(Point p)
		{
			List<GridNode> rows = grid.Rows();
			int i = RowIndexAt(p);
			return i >= 0 && i < rows.Count ? GanttRowFromGridNode(rows[i]) : null;
		}

		/// <summary>
		/// While on, a mouse drag over an empty spot of a row draws a new bar in that row's layer
		/// (layerOrLayout when it is a Layer, else the row's layer at index).
		/// </summary>
		public void EnterTimeItemCreateMode(bool on, object layerOrLayout, int index)
		{
			createMode = on;
			createLayerOrLayout = layerOrLayout;
			createLayerIndex = index;
		}

		/// <summary>
		/// Does what a mouse drag from start to stop over an empty spot of row does (without the
		/// rounding to pixels and snaps): OnTimeItem_OnBeforeMouseModeUse, then, if that turned create
		/// mode on, a new bar and OnTimeItem_AfterCreateByMouse. Returns the new bar or null.
		/// </summary>
		public TimeItem CreateTimeItemByDrag(GanttRow row, DateTime start, DateTime stop)
		{
			BeforeMouseModeUse(null, PointOf(row, start));
			if (!createMode)
				return null;
			TimeItem timeItem = BeginCreate(row, start);
			timeItem.SetTimes(start, stop);
			EndCreate(timeItem, PointOf(row, stop));
			return timeItem;
		}

		/// <summary>
		/// Does what dragging a bar to start..stop does: OnTimeItem_OnBeforeMouseModeUse, focus, then
		/// the new times written back to the bar's list item.
		/// </summary>
		public void MoveTimeItemByDrag(TimeItem timeItem, DateTime start, DateTime stop)
		{
			BeforeMouseModeUse(timeItem, PointOf(timeItem.GanttRow, timeItem.Start));
			FocusedTimeItem = timeItem;
			Commit(timeItem, start, stop);
		}

		private void BeforeMouseModeUse(TimeItem timeItem, Point p)
		{
			if (OnTimeItem_OnBeforeMouseModeUse != null)
				OnTimeItem_OnBeforeMouseModeUse(this, new TimeItemEventArgs(timeItem, p.X, p.Y));
		}

		private TimeItem BeginCreate(GanttRow row, DateTime time)
		{
			Layer layer = createLayerOrLayout as Layer ?? row.Layers[createLayerIndex];
			return layer.Add(time, time);
		}

		private void EndCreate(TimeItem timeItem, Point p)
		{
			if (OnTimeItem_AfterCreateByMouse != null)
				OnTimeItem_AfterCreateByMouse(this, new TimeItemEventArgs(timeItem, p.X, p.Y));
			timeItemArea.Invalidate();
		}

		private void Commit(TimeItem timeItem, DateTime start, DateTime stop)
		{
			timeItem.SetTimes(start, stop);
			timeItem.Layer.WriteBack(timeItem);
			timeItemArea.Invalidate();
		}

		internal void Forget(TimeItem timeItem)
		{
			if (focusedTimeItem == timeItem)
				FocusedTimeItem = null;
			if (dragItem == timeItem)
			{
				drag = DragKind.None;
				dragItem = null;
			}
		}

		#region Geometry (TimeItemArea coordinates)

		private int TimeAxisStart { get { return scheduleMode ? ScheduleHeaderHeight : 0; } }

		private int TimeAxisLength
		{
			get { return Math.Max(1, scheduleMode ? timeItemArea.ClientSize.Height - ScheduleHeaderHeight : timeItemArea.ClientSize.Width); }
		}

		private int TimeToPos(DateTime t)
		{
			double f = (t - dateScaler.StartTime).Ticks / (double)Math.Max(1, (dateScaler.StopTime - dateScaler.StartTime).Ticks);
			return TimeAxisStart + (int)Math.Max(-100000, Math.Min(100000, f * TimeAxisLength));
		}

		private DateTime TimeAt(Point p)
		{
			double f = ((scheduleMode ? p.Y : p.X) - TimeAxisStart) / (double)TimeAxisLength;
			return dateScaler.StartTime.AddTicks((long)(f * (dateScaler.StopTime - dateScaler.StartTime).Ticks));
		}

		private Rectangle RowBand(int row)
		{
			Size s = timeItemArea.ClientSize;
			if (scheduleMode)
				return new Rectangle((row - grid.topRow) * ScheduleColumnWidth, ScheduleHeaderHeight, ScheduleColumnWidth, s.Height - ScheduleHeaderHeight);
			return new Rectangle(0, (row - grid.topRow) * grid.RowHeight, s.Width, grid.RowHeight);
		}

		private int RowIndexAt(Point p)
		{
			int size = scheduleMode ? ScheduleColumnWidth : grid.RowHeight;
			return (int)Math.Floor((scheduleMode ? p.X : p.Y) / (double)size) + grid.topRow;
		}

		private Point PointOf(GanttRow row, DateTime t)
		{
			Rectangle band = RowBand(grid.Rows().IndexOf(row.GridNode));
			return scheduleMode ? new Point(band.X + band.Width / 2, TimeToPos(t)) : new Point(TimeToPos(t), band.Y + band.Height / 2);
		}

		private Rectangle BarRect(int row, TimeItem timeItem)
		{
			TimeItemLayout l = LayoutOf(timeItem.Layer);
			Rectangle band = RowBand(row);
			int a = TimeToPos(timeItem.Start), b = Math.Max(a + 2, TimeToPos(timeItem.Stop));
			int across = scheduleMode ? band.Width : band.Height;
			int top = across * l.TopInset / 100, bottom = across * l.BottomInset / 100;
			int thick = Math.Max(2, across - top - bottom);
			return scheduleMode ? new Rectangle(band.X + top, a, thick, b - a) : new Rectangle(a, band.Y + top, b - a, thick);
		}

		private TimeItem TimeItemAt(Point p)
		{
			List<GridNode> rows = grid.Rows();
			int i = RowIndexAt(p);
			if (i < 0 || i >= rows.Count || rows[i].ganttRow == null)
				return null;
			Layers layers = rows[i].ganttRow.Layers;
			for (int l = layers.Count - 1; l >= 0; l--)
				for (int t = layers[l].items.Count - 1; t >= 0; t--)
					if (BarRect(i, layers[l].items[t]).Contains(p))
						return layers[l].items[t];
			return null;
		}

		private TimeItemLayout LayoutOf(Layer layer)
		{
			return TimeItemLayouts.Find(layer.TimeItemLayout) ?? new TimeItemLayout();
		}

		private static DateTime Snap(DateTime t, TimeSpan step)
		{
			return step.Ticks <= 0 ? t : new DateTime((t.Ticks + step.Ticks / 2) / step.Ticks * step.Ticks);
		}

		#endregion

		#region Mouse

		internal void AreaMouseDown(MouseEventArgs e)
		{
			TimeItem timeItem = TimeItemAt(e.Location);
			if (e.Button != MouseButtons.Left)
			{
				// A right click picks the bar the context menu acts on.
				if (timeItem != null)
					FocusedTimeItem = timeItem;
				return;
			}
			BeforeMouseModeUse(timeItem, e.Location);
			if (timeItem == null)
			{
				GanttRow row = GanttRowFromPoint(e.Location);
				if (createMode && row != null)
				{
					dragItem = BeginCreate(row, TimeAt(e.Location));
					dragAnchor = Snap(TimeAt(e.Location), LayoutOf(dragItem.Layer).SnapStartTime);
					dragItem.SetTimes(dragAnchor, dragAnchor);
					drag = DragKind.Create;
				}
				return;
			}
			FocusedTimeItem = timeItem;
			TimeItemLayout l = LayoutOf(timeItem.Layer);
			Rectangle r = BarRect(grid.Rows().IndexOf(timeItem.GanttRow.GridNode), timeItem);
			int pos = scheduleMode ? e.Y : e.X, a = scheduleMode ? r.Top : r.Left, b = scheduleMode ? r.Bottom : r.Right;
			drag = l.AllowResizeWest && pos - a < 4 ? DragKind.ResizeWest
				: l.AllowResizeEast && b - pos < 4 ? DragKind.ResizeEast
				: l.AllowMove ? DragKind.Move : DragKind.None;
			dragItem = timeItem;
			dragAnchor = TimeAt(e.Location);
			dragStart = timeItem.Start;
			dragStop = timeItem.Stop;
		}

		internal void AreaMouseMove(MouseEventArgs e)
		{
			if (drag == DragKind.None)
				return;
			DateTime t = TimeAt(e.Location);
			TimeItemLayout l = LayoutOf(dragItem.Layer);
			switch (drag)
			{
				case DragKind.Create:
					DateTime s = Snap(t, l.SnapStopTime);
					dragItem.SetTimes(s < dragAnchor ? s : dragAnchor, s < dragAnchor ? dragAnchor : s);
					break;
				case DragKind.Move:
					DateTime start = Snap(dragStart + (t - dragAnchor), l.SnapStartTime);
					dragItem.SetTimes(start, start + (dragStop - dragStart));
					break;
				case DragKind.ResizeWest:
					s = Snap(t, l.SnapStartTime);
					dragItem.SetTimes(s < dragStop ? s : dragStop, dragStop);
					break;
				case DragKind.ResizeEast:
					s = Snap(t, l.SnapStopTime);
					dragItem.SetTimes(dragStart, s > dragStart ? s : dragStart);
					break;
			}
			timeItemArea.Invalidate();
		}

		internal void AreaMouseUp(MouseEventArgs e)
		{
			DragKind kind = drag;
			TimeItem timeItem = dragItem;
			drag = DragKind.None;
			dragItem = null;
			if (kind == DragKind.Create)
				EndCreate(timeItem, e.Location);
			else if (kind != DragKind.None && (timeItem.Start != dragStart || timeItem.Stop != dragStop))
				Commit(timeItem, timeItem.Start, timeItem.Stop);
		}

		#endregion

		#region Painting

		internal void PaintArea(Graphics g)
		{
			Size size = timeItemArea.ClientSize;
			g.Clear(BackColor);
			List<GridNode> rows = grid.Rows();
			for (int i = grid.topRow; i < rows.Count; i++)
			{
				Rectangle band = RowBand(i);
				if (DrawPyjamas && i % 2 == 1)
					using (Brush b = new SolidBrush(PyjamasColor))
						g.FillRectangle(b, band);
				if (scheduleMode)
				{
					g.DrawLine(SystemPens.ControlDark, band.Right - 1, 0, band.Right - 1, size.Height);
					using (StringFormat f = Draw.Format(StringAlignment.Center, StringAlignment.Center, true, true))
						g.DrawString(grid.Columns.Count > 0 ? rows[i].GetCellText(0) : "", Font, SystemBrushes.ControlText, new Rectangle(band.X, 0, band.Width, ScheduleHeaderHeight), f);
				}
			}
			DateTime day = dateScaler.StartTime.Date;
			for (int n = 0; day < dateScaler.StopTime && n < 5000; day = day.AddDays(1), n++)
			{
				int a = TimeToPos(day), b = TimeToPos(day.AddDays(1));
				if (VerticalDayStripes && VerticalDayStripes_Days != null && VerticalDayStripes_Days[(int)day.DayOfWeek])
					using (Brush br = new SolidBrush(Color.FromArgb(40, Color.Gray)))
						g.FillRectangle(br, scheduleMode ? new Rectangle(0, a, size.Width, b - a) : new Rectangle(a, 0, b - a, size.Height));
				if (VerticalLines && b - a >= 4)
					TimeLine(g, SystemPens.ControlDark, a, size);
				if (scheduleMode && b - a >= Font.Height)
					g.DrawString(day.ToString("d MMM"), Font, SystemBrushes.ControlText, 0, a);
			}
			if (TodayLine)
				TimeLine(g, Pens.Red, TimeToPos(DateTime.Now), size);
			for (int i = grid.topRow; i < rows.Count; i++)
				if (rows[i].ganttRow != null)
					for (int l = 0; l < rows[i].ganttRow.Layers.Count; l++)
						foreach (TimeItem timeItem in rows[i].ganttRow.Layers[l].items)
							DrawTimeItem(g, BarRect(i, timeItem), timeItem);
		}

		private void TimeLine(Graphics g, Pen pen, int pos, Size size)
		{
			if (scheduleMode)
				g.DrawLine(pen, 0, pos, size.Width, pos);
			else
				g.DrawLine(pen, pos, 0, pos, size.Height);
		}

		private void DrawTimeItem(Graphics g, Rectangle r, TimeItem timeItem)
		{
			TimeItemLayout l = LayoutOf(timeItem.Layer);
			if (l.Shadow)
				using (Brush b = new SolidBrush(l.ShadowColor))
					g.FillRectangle(b, r.X + 2, r.Y + 2, r.Width, r.Height);
			Brush fill;
			if (l.BrushKind == BrushKind.Hatch)
				fill = new HatchBrush(l.HatchStyle, l.GradientColor, l.Color);
			else if (l.TimeItemStyle == TimeItemStyle.GradientColorWide)
				fill = new LinearGradientBrush(r, l.Color, l.GradientColor, scheduleMode ? 0f : 90f);
			else
				fill = new SolidBrush(l.Color);
			using (fill)
				g.FillRectangle(fill, r);
			using (Pen p = new Pen(l.FrameColor))
				g.DrawRectangle(p, r.X, r.Y, r.Width - 1, r.Height - 1);
			if (timeItem == focusedTimeItem)
				using (Pen p = new Pen(l.SelectHandles.IsEmpty ? SystemColors.Highlight : l.SelectHandles, 2))
					g.DrawRectangle(p, r.X - 1, r.Y - 1, r.Width + 1, r.Height + 1);
			foreach (TimeItemText text in timeItem.TimeItemTexts)
			{
				TimeItemTextLayout tl = TimeItemTextLayouts.Find(text.TimeItemTextLayoutName) ?? new TimeItemTextLayout();
				Font font = tl.Font ?? Font;
				Rectangle tr = !tl.OutsideText ? r : scheduleMode ? new Rectangle(r.X, r.Bottom, r.Width, font.Height * 2) : new Rectangle(r.Right, r.Y, 200, r.Height);
				tr = new Rectangle(tr.X + tl.Padding.X, tr.Y + tl.Padding.Y, tr.Width - tl.Padding.X - tl.Padding.Width, tr.Height - tl.Padding.Y - tl.Padding.Height);
				string s = text.Text ?? "";
				if (tr.Width <= 0 || tr.Height <= 0 || tl.SkipDrawIfNoFit && g.MeasureString(s, font).Width > tr.Width)
					continue;
				// Text outside a bar starts just past its end.
				using (Brush b = new SolidBrush(tl.Color))
				using (StringFormat f = Draw.Format(tl.OutsideText && !scheduleMode ? StringAlignment.Near : tl.HorzAlign, tl.VertAlign, tl.EndEllipsis, tl.NoWrap))
					g.DrawString(s, font, b, tr, f);
			}
		}

		#endregion
	}
}
