// Stands in for the commercial grid and Gantt control library (namespace PlexityHide.GTP) that the
// program's forms use: the date scale above a Gantt's time item area, which sets the shown time span.
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace PlexityHide.GTP
{
	/// <summary>
	/// Shows StartTime to StopTime across its width: day (or week) numbers and month names. Dragging
	/// it pans the span within LowerBound..UpperBound; with ResizeType XAxis the mouse wheel zooms.
	/// </summary>
	public class DateScaler : Control
	{
		internal Gantt gantt;
		private DateTime startTime = DateTime.Today, stopTime = DateTime.Today.AddDays(31);
		private int dragX = -1;

		public DateScaler()
		{
			DoubleBuffered = true;
			SetStyle(ControlStyles.ResizeRedraw, true);
		}

		public Color FishEyeColor { get; set; }
		public bool FishEyeenabled { get; set; }
		public FishEyeMagnification FishEyeMagnification { get; set; }
		public DateTime LowerBound { get; set; } = DateTime.MinValue;
		public DateTime UpperBound { get; set; } = DateTime.MaxValue;
		public Color MarkerTextColor { get; set; } = Color.Black;
		public ResizingType ResizeType { get; set; }
		public Color ScaleMarkerColor { get; set; } = Color.Black;
		public bool ShowWeekNumbers { get; set; }
		public Color SpanTextColor { get; set; } = Color.SlateGray;
		public DayOfWeek StartOfWeek { get; set; }
		public bool UseDayNumbersNotWeeks { get; set; }

		public DateTime StartTime
		{
			get { return startTime; }
			set { startTime = value; Changed(); }
		}

		public DateTime StopTime
		{
			get { return stopTime; }
			set { stopTime = value; Changed(); }
		}

		private void Changed()
		{
			Invalidate();
			if (gantt != null)
				gantt.TimeItemArea.Invalidate();
		}

		private long TicksPerPixel { get { return Math.Max(1, (stopTime - startTime).Ticks / Math.Max(1, Width)); } }

		private void SetSpan(DateTime start, DateTime stop)
		{
			if (start >= LowerBound && stop <= UpperBound && stop > start)
			{
				startTime = start;
				StopTime = stop;
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			Focus();
			dragX = e.X;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (dragX < 0 || e.Button != MouseButtons.Left)
				return;
			TimeSpan shift = TimeSpan.FromTicks(TicksPerPixel * (dragX - e.X));
			dragX = e.X;
			SetSpan(startTime + shift, stopTime + shift);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			dragX = -1;
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			if (ResizeType != ResizingType.XAxis)
				return;
			TimeSpan span = stopTime - startTime;
			TimeSpan change = TimeSpan.FromTicks((long)(span.Ticks * (e.Delta > 0 ? -0.1 : 0.125)));
			SetSpan(startTime - change, stopTime + change);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			g.Clear(BackColor);
			double pixelsPerDay = Width / Math.Max(1e-6, (stopTime - startTime).TotalDays);
			int step = Math.Max(1, (int)Math.Min(100000, Math.Ceiling(Font.Height * 1.6 / pixelsPerDay)));
			if (!UseDayNumbersNotWeeks)
				step = (step + 6) / 7 * 7;
			int lastMonth = -1;
			using (Pen marker = new Pen(ScaleMarkerColor))
			using (Brush markerText = new SolidBrush(MarkerTextColor))
			using (Brush spanText = new SolidBrush(SpanTextColor))
			{
				for (DateTime d = startTime.Date; d < stopTime && d < DateTime.MaxValue.AddDays(-step); d = d.AddDays(step))
				{
					int x = (int)((d - startTime).Ticks / TicksPerPixel);
					g.DrawLine(marker, x, Height - 6, x, Height);
					int number = UseDayNumbersNotWeeks ? d.Day : CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(d, CalendarWeekRule.FirstFourDayWeek, StartOfWeek);
					g.DrawString(number.ToString(), Font, markerText, x + 1, Height - 6 - Font.Height);
					if (d.Month != lastMonth)
					{
						g.DrawString(d.ToString("MMMM yyyy"), Font, spanText, Math.Max(0, x), 2);
						lastMonth = d.Month;
					}
				}
				g.DrawLine(marker, 0, Height - 1, Width, Height - 1);
			}
		}
	}
}
