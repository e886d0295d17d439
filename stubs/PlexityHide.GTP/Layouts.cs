// Stands in for the commercial grid and Gantt control library (namespace PlexityHide.GTP) that the
// program's forms use: the layout settings of cells, columns, bars and bar texts, kept for the plain
// drawing of Grid and Gantt.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

namespace PlexityHide.GTP
{
	public enum CellType { Normal, Tree, TextBox }

	public enum BrushKind { Solid, Hatch, UseColorNoHatch }

	public enum TimeItemStyle { UseColor, GradientColorWide, Tongue }

	public enum FishEyeMagnification { Small, Regular }

	public enum ResizingType { Off, XAxis }

	/// <summary>One border line of a cell; drawn only when Use is set.</summary>
	public class LineOption
	{
		public Color Color { get; set; } = Color.LightGray;
		public bool Use { get; set; }
		public int Width { get; set; } = 1;
	}

	/// <summary>How the cells of the columns naming it (GridColumn.LayoutName) are drawn.</summary>
	public class CellLayout
	{
		public string Name { get; set; }
		public Color BackgroundColor { get; set; } = Color.White;
		public bool BackgroundUse { get; set; }
		public Color DeSelectedColor { get; set; } = SystemColors.Highlight;
		public bool EndEllipsis { get; set; }
		public Font Font { get; set; }
		public Color FontColor { get; set; } = SystemColors.ControlText;
		public Color HeaderBackgroundColor { get; set; } = SystemColors.Control;
		public Color HeaderBackgroundGradiantColor { get; set; } = SystemColors.ControlLight;
		public StringAlignment HorzAlign { get; set; }
		public StringAlignment VertAlign { get; set; }
		public int ImageIndex_Select { get; set; } = -1;
		public int ImageIndex_UnSelect { get; set; } = -1;
		public LineOption LineBottom { get; set; } = new LineOption();
		public LineOption LineLeft { get; set; } = new LineOption();
		public LineOption LineRight { get; set; } = new LineOption();
		public LineOption LineTop { get; set; } = new LineOption();
		public int MinHeight { get; set; } = 19;
		public Rectangle Padding { get; set; }
		public Color SelectedColor { get; set; } = SystemColors.Highlight;
		public Rectangle Spacing { get; set; }
	}

	/// <summary>A grid column: shows the list item's property named DataSourceColumn.</summary>
	public class GridColumn
	{
		public bool AllowMove { get; set; }
		public bool AllowResize { get; set; }
		public bool ColumnDerivedFromDS { get; set; }
		public string DataSourceColumn { get; set; }
		public Type DataSourceColumnType { get; set; }
		public bool Hide { get; set; }
		public string LayoutName { get; set; }
		public bool ReadOnly { get; set; }
		public bool SortEnable { get; set; }
		public string Title { get; set; }
		/// <summary>A tree column indents each node by its depth.</summary>
		public bool Tree { get; set; }
		public CellType Type { get; set; }
		public int Width { get; set; } = 100;
	}

	/// <summary>How the bars of the layers naming it (Layer.TimeItemLayout) look and may be dragged.</summary>
	public class TimeItemLayout
	{
		public string Name { get; set; }
		public bool AllowChangeRow { get; set; }
		public bool AllowLinkReAssignStart { get; set; }
		public bool AllowLinkReAssignTarget { get; set; }
		public bool AllowLinkSelectionStart { get; set; }
		public bool AllowLinkSelectionTarget { get; set; }
		public bool AllowMove { get; set; } = true;
		public bool AllowResizeEast { get; set; } = true;
		public bool AllowResizeWest { get; set; } = true;
		/// <summary>Top and bottom insets are taken as percent of the row height.</summary>
		public int TopInset { get; set; }
		public int BottomInset { get; set; }
		public BrushKind BrushKind { get; set; }
		public Color Color { get; set; } = Color.SteelBlue;
		public int FixedSize { get; set; }
		public bool FixedSizeUse { get; set; }
		public Color FrameColor { get; set; } = Color.Black;
		public Color GradientColor { get; set; } = Color.White;
		public HatchStyle HatchStyle { get; set; }
		public int ImageIndex { get; set; }
		public Color SelectHandles { get; set; }
		public bool Shadow { get; set; }
		public Color ShadowColor { get; set; } = Color.Gray;
		/// <summary>Mouse drags round start and stop to these steps; zero leaves them as they are.</summary>
		public TimeSpan SnapStartTime { get; set; }
		public TimeSpan SnapStopTime { get; set; }
		public TimeItemStyle TimeItemStyle { get; set; }
	}

	/// <summary>How the bar texts naming it (TimeItemText.TimeItemTextLayoutName) are drawn.</summary>
	public class TimeItemTextLayout
	{
		public string Name { get; set; }
		public Color Color { get; set; } = Color.Black;
		public bool EndEllipsis { get; set; }
		public Font Font { get; set; }
		public StringAlignment HorzAlign { get; set; }
		public StringAlignment VertAlign { get; set; } = StringAlignment.Center;
		public int ImageIndex { get; set; }
		public bool NoWrap { get; set; }
		/// <summary>Drawn after the bar's end instead of inside it.</summary>
		public bool OutsideText { get; set; }
		/// <summary>X and Y move the text from the left and top; Width and Height take space off the right and bottom.</summary>
		public Rectangle Padding { get; set; }
		public bool SkipDrawIfNoFit { get; set; }
	}

	public class CellLayouts : Collection<CellLayout>
	{
		public new int Add(CellLayout l) { base.Add(l); return Count - 1; }
		internal CellLayout Find(string name) { return this.FirstOrDefault(l => l.Name == name); }
	}

	public class GridColumns : Collection<GridColumn>
	{
		public new int Add(GridColumn c) { base.Add(c); return Count - 1; }
	}

	public class TimeItemLayouts : Collection<TimeItemLayout>
	{
		public new int Add(TimeItemLayout l) { base.Add(l); return Count - 1; }
		internal TimeItemLayout Find(string name) { return this.FirstOrDefault(l => l.Name == name); }
	}

	public class TimeItemTextLayouts : Collection<TimeItemTextLayout>
	{
		public new int Add(TimeItemTextLayout l) { base.Add(l); return Count - 1; }
		internal TimeItemTextLayout Find(string name) { return this.FirstOrDefault(l => l.Name == name); }
	}

	internal static class Draw
	{
		internal static StringFormat Format(StringAlignment horz, StringAlignment vert, bool endEllipsis, bool noWrap)
		{
			StringFormat f = new StringFormat();
			f.Alignment = horz;
			f.LineAlignment = vert;
			f.Trimming = endEllipsis ? StringTrimming.EllipsisCharacter : StringTrimming.Character;
			if (noWrap)
				f.FormatFlags |= StringFormatFlags.NoWrap;
			return f;
		}

		internal static void Line(Graphics g, LineOption o, int x1, int y1, int x2, int y2)
		{
			if (o == null || !o.Use)
				return;
			using (Pen p = new Pen(o.Color, o.Width))
				g.DrawLine(p, x1, y1, x2, y2);
		}
	}
}
