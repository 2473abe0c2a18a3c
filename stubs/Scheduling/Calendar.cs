// Stand-in for the scheduling library's Calendar control, written from part 026's calls: the
// timetable view only (one column per date, one row per cell of CellTime), with the schedule's
// appointments drawn in their columns and times, date lookup at a point, and custom cell drawing.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MindFusion.Scheduling.WinForms
{
	public enum CalendarView
	{
		/// <summary>
		/// The stub has only the timetable view, while the library's CalendarView also offers other
		/// layouts, such as single-month, week-range and list views.
		/// </summary>
		TimeTable
	}

	public enum ThemeType
	{
		Office2007
	}

	/// <summary>The calendar elements for which the Draw event is raised.</summary>
	[Flags]
	public enum CustomDrawElements
	{
		None = 0,
		DrawTimetable = 1
	}

	/// <summary>Arguments of the Draw event: the element, where it is drawn and the time it stands for.</summary>
	public class DrawEventArgs : EventArgs
	{
		internal DrawEventArgs(CustomDrawElements element, Graphics graphics, Rectangle bounds,
			DateTime date, TimeSpan startTime, TimeSpan endTime)
		{
			Element = element;
			Graphics = graphics;
			Bounds = bounds;
			Date = date;
			StartTime = startTime;
			EndTime = endTime;
		}

		public CustomDrawElements Element { get; private set; }
		public Graphics Graphics { get; private set; }
		public Rectangle Bounds { get; private set; }
		/// <summary>The date of the cell's column.</summary>
		public DateTime Date { get; private set; }
		/// <summary>The time of day at which the cell starts.</summary>
		public TimeSpan StartTime { get; private set; }
		/// <summary>The time of day at which the cell ends.</summary>
		public TimeSpan EndTime { get; private set; }
	}

	/// <summary>A calendar control showing a schedule as a timetable.</summary>
	public class Calendar : Control, ISupportInitialize
	{
		private const int HeaderHeight = 24;
		private const int RulerWidth = 66;
		private const int PaddingWidth = 10;

		private readonly Schedule schedule = new Schedule();
		private readonly TimetableSettings timetableSettings = new TimetableSettings();
		private readonly VScrollBar vScroll = new VScrollBar();
		private readonly HScrollBar hScroll = new HScrollBar();
		private System.Globalization.DateTimeFormatInfo dateTimeFormat;
		private CustomDrawElements customDraw;
		private DateTime currentTime = DateTime.Now;
		private ThemeType theme;
		private int minItemLength;
		private bool initializing;

		public event EventHandler<DrawEventArgs> Draw;

		public Calendar()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint
				| ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
			BackColor = Color.White;
			dateTimeFormat = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat;

			vScroll.Dock = DockStyle.Right;
			vScroll.ValueChanged += delegate { Invalidate(); };
			hScroll.Dock = DockStyle.Bottom;
			hScroll.ValueChanged += delegate { Invalidate(); };
			Controls.Add(vScroll);
			Controls.Add(hScroll);

			schedule.Items.Changed += delegate { Invalidate(); };
			timetableSettings.Changed += delegate { UpdateScrollBars(); Invalidate(); };
			UpdateScrollBars();
		}

		public Schedule Schedule
		{
			get { return schedule; }
		}

		public TimetableSettings TimetableSettings
		{
			get { return timetableSettings; }
		}

		/// <summary>The elements for which the Draw event is raised after their default drawing.</summary>
		public CustomDrawElements CustomDraw
		{
			get { return customDraw; }
			set { customDraw = value; Invalidate(); }
		}

		/// <summary>The time marked by a line when its date is shown.</summary>
		public DateTime CurrentTime
		{
			get { return currentTime; }
			set { currentTime = value; Invalidate(); }
		}

		/// <summary>The view shown; this control has the timetable view only.</summary>
		public CalendarView CurrentView { get; set; }

		/// <summary>The first date of the range of date-based views (the timetable uses its own Dates).</summary>
		public DateTime Date { get; set; }

		/// <summary>The last date of the range of date-based views.</summary>
		public DateTime EndDate { get; set; }

		/// <summary>The names and patterns used for the column headers and the time ruler.</summary>
		public System.Globalization.DateTimeFormatInfo DateTimeFormat
		{
			get { return dateTimeFormat; }
			set { dateTimeFormat = value ?? System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat; Invalidate(); }
		}

		/// <summary>The least height, in pixels, of a drawn item.</summary>
		public int MinItemLength
		{
			get { return minItemLength; }
			set { minItemLength = Math.Max(0, value); Invalidate(); }
		}

		public ThemeType Theme
		{
			get { return theme; }
			set { theme = value; Invalidate(); }
		}

		public void BeginInit()
		{
			initializing = true;
		}

		public void EndInit()
		{
			initializing = false;
			UpdateScrollBars();
			Invalidate();
		}

		/// <summary>The date and start time of the cell at the point, or DateTime.MinValue.</summary>
		public DateTime GetDateAt(Point point)
		{
			int column, offset;
			if (!HitTest(point, out column, out offset))
				return DateTime.MinValue;
			long cell = offset / timetableSettings.CellSize;
			return timetableSettings.Dates[column] + new TimeSpan(cell * timetableSettings.CellTime.Ticks);
		}

		/// <summary>The date and time at the point, to the pixel, or DateTime.MinValue.</summary>
		public DateTime GetExactDateAt(Point point)
		{
			int column, offset;
			if (!HitTest(point, out column, out offset))
				return DateTime.MinValue;
			long ticks = (long)((double)offset / timetableSettings.CellSize * timetableSettings.CellTime.Ticks);
			return timetableSettings.Dates[column] + new TimeSpan(ticks);
		}

		// Finds the date column under the point and the point's pixel offset from midnight.
		private bool HitTest(Point point, out int column, out int offset)
		{
			column = -1;
			offset = 0;
			Rectangle cells = CellsArea;
			if (!cells.Contains(point))
				return false;
			int visible = timetableSettings.VisibleColumns;
			int index = (point.X - cells.Left) * visible / cells.Width;
			column = FirstColumn + index;
			offset = point.Y - cells.Top + vScroll.Value;
			return index < visible && column < timetableSettings.Dates.Count && offset < DayHeight;
		}

		private int CellCount
		{
			get { return (int)(TimeSpan.FromDays(1).Ticks / timetableSettings.CellTime.Ticks); }
		}

		private int DayHeight
		{
			get { return CellCount * timetableSettings.CellSize; }
		}

		private int FirstColumn
		{
			get { return hScroll.Visible ? hScroll.Value : 0; }
		}

		// The area of the cells, between the header, the ruler and the scroll bars.
		private Rectangle CellsArea
		{
			get
			{
				int right = ClientSize.Width - (vScroll.Visible ? vScroll.Width : 0);
				int bottom = ClientSize.Height - (hScroll.Visible ? hScroll.Height : 0);
				return new Rectangle(RulerWidth, HeaderHeight,
					Math.Max(1, right - RulerWidth), Math.Max(1, bottom - HeaderHeight));
			}
		}

		private Rectangle ColumnBounds(int index)
		{
			Rectangle cells = CellsArea;
			int visible = timetableSettings.VisibleColumns;
			int left = cells.Left + index * cells.Width / visible;
			int right = cells.Left + (index + 1) * cells.Width / visible;
			return new Rectangle(left, cells.Top, right - left, cells.Height);
		}

		private void UpdateScrollBars()
		{
			if (initializing)
				return;
			int hidden = timetableSettings.Dates.Count - timetableSettings.VisibleColumns;
			hScroll.Visible = hidden > 0;
			hScroll.Minimum = 0;
			hScroll.Maximum = Math.Max(0, hidden);
			hScroll.LargeChange = 1;
			hScroll.SmallChange = 1;
			if (hScroll.Value > hScroll.Maximum)
				hScroll.Value = hScroll.Maximum;

			int view = CellsArea.Height;
			vScroll.Minimum = 0;
			vScroll.SmallChange = timetableSettings.CellSize;
			vScroll.LargeChange = Math.Max(1, view);
			vScroll.Maximum = Math.Max(0, DayHeight - 1);
			vScroll.Visible = DayHeight > view;
			if (vScroll.Value > Math.Max(0, DayHeight - view))
				vScroll.Value = Math.Max(0, DayHeight - view);
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			UpdateScrollBars();
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			if (!vScroll.Visible)
				return;
			int max = Math.Max(0, DayHeight - CellsArea.Height);
			int value = vScroll.Value - Math.Sign(e.Delta) * 3 * timetableSettings.CellSize;
			vScroll.Value = Math.Max(0, Math.Min(max, value));
		}

		/// <summary>
		/// This stub never reads CurrentView, Date or EndDate when drawing: it always lays out the
		/// timetable, one column per entry of TimetableSettings.Dates. The library's Calendar draws
		/// whichever view CurrentView selects.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Graphics g = e.Graphics;
			Palette palette = Palette.For(theme);
			Rectangle cells = CellsArea;
			int cellSize = timetableSettings.CellSize;
			TimeSpan cellTime = timetableSettings.CellTime;
			int scroll = vScroll.Value;
			int columns = Math.Min(timetableSettings.VisibleColumns, timetableSettings.Dates.Count - FirstColumn);

			g.Clear(palette.RulerBack);

			// Cells, with the Draw event after each cell's default look.
			g.SetClip(cells);
			g.FillRectangle(Brushes.White, cells);
			for (int c = 0; c < columns; c++)
			{
				DateTime date = timetableSettings.Dates[FirstColumn + c];
				Rectangle col = ColumnBounds(c);
				int first = scroll / cellSize;
				int last = Math.Min(CellCount - 1, (scroll + cells.Height) / cellSize);
				for (int row = first; row <= last; row++)
				{
					var bounds = new Rectangle(col.Left, cells.Top + row * cellSize - scroll, col.Width, cellSize);
					TimeSpan start = new TimeSpan(row * cellTime.Ticks);
					TimeSpan end = start + cellTime;
					using (var fill = new SolidBrush(start.Hours >= 8 && end.TotalHours <= 17 ? palette.WorkCellBack : palette.CellBack))
						g.FillRectangle(fill, bounds);
					using (var pen = new Pen(end.Ticks % TimeSpan.TicksPerHour == 0 ? palette.GridLine : palette.HalfGridLine))
						g.DrawLine(pen, bounds.Left, bounds.Bottom - 1, bounds.Right, bounds.Bottom - 1);
					using (var pen = new Pen(palette.GridLine))
						g.DrawLine(pen, bounds.Left, bounds.Top, bounds.Left, bounds.Bottom);

					// Only timetable cells raise Draw in this stub. The items, column headers and
					// time ruler drawn after this point never raise it, whereas the library's
					// Calendar also lets those elements be custom drawn.
					if ((customDraw & CustomDrawElements.DrawTimetable) != 0 && Draw != null)
						Draw(this, new DrawEventArgs(CustomDrawElements.DrawTimetable, g, bounds, date, start, end));
				}
				DrawItems(g, palette, date, col, scroll);
			}

			if (columns > 0)
				DrawCurrentTime(g, columns, scroll);
			g.ResetClip();

			// Column headers.
			for (int c = 0; c < columns; c++)
			{
				DateTime date = timetableSettings.Dates[FirstColumn + c];
				Rectangle col = ColumnBounds(c);
				var header = new Rectangle(col.Left, 0, col.Width, HeaderHeight);
				using (var fill = new SolidBrush(palette.HeaderBack))
					g.FillRectangle(fill, header);
				using (var pen = new Pen(palette.GridLine))
					g.DrawRectangle(pen, header.Left, header.Top, header.Width, header.Height - 1);
				TextRenderer.DrawText(g, date.ToString("ddd, MMM d", dateTimeFormat), Font, header, palette.HeaderText,
					TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
			}

			// Time ruler, one label per hour (or per cell when cells are longer).
			g.SetClip(new Rectangle(0, cells.Top, RulerWidth, cells.Height));
			using (var pen = new Pen(palette.GridLine))
			{
				long step = Math.Max(TimeSpan.TicksPerHour, cellTime.Ticks);
				for (long t = 0; t < TimeSpan.TicksPerDay; t += step)
				{
					int y = cells.Top + (int)(t / cellTime.Ticks * cellSize) - scroll;
					g.DrawLine(pen, 4, y, RulerWidth - 4, y);
					string label = new DateTime(t).ToString(dateTimeFormat.ShortTimePattern, dateTimeFormat);
					TextRenderer.DrawText(g, label, Font, new Rectangle(0, y + 1, RulerWidth - 4, cellSize),
						palette.HeaderText, TextFormatFlags.Right | TextFormatFlags.Top);
				}
			}
			g.ResetClip();
		}

		// Draws the items that fall on the date, side by side where they overlap.
		private void DrawItems(Graphics g, Palette palette, DateTime date, Rectangle col, int scroll)
		{
			DateTime dayStart = date.Date;
			DateTime dayEnd = dayStart.AddDays(1);
			var segments = new List<KeyValuePair<Appointment, DateTime[]>>();
			foreach (Appointment item in schedule.Items)
			{
				DateTime start = item.StartTime > dayStart ? item.StartTime : dayStart;
				DateTime end = item.EndTime < dayEnd ? item.EndTime : dayEnd;
				if (start < end || (start == end && item.StartTime >= dayStart && item.StartTime < dayEnd))
					segments.Add(new KeyValuePair<Appointment, DateTime[]>(item, new[] { start, end }));
			}
			segments.Sort((a, b) => a.Value[0] != b.Value[0] ? a.Value[0].CompareTo(b.Value[0]) : b.Value[1].CompareTo(a.Value[1]));

			// Each item takes the first lane that is free at its start.
			var laneEnds = new List<DateTime>();
			var lanes = new int[segments.Count];
			for (int i = 0; i < segments.Count; i++)
			{
				int lane = laneEnds.FindIndex(end => end <= segments[i].Value[0]);
				if (lane < 0)
				{
					lane = laneEnds.Count;
					laneEnds.Add(DateTime.MinValue);
				}
				laneEnds[lane] = segments[i].Value[1];
				lanes[i] = lane;
			}

			int padding = timetableSettings.ShowPadding == State.True ? PaddingWidth : 0;
			int usable = col.Width - padding - 3;
			for (int i = 0; i < segments.Count; i++)
			{
				int width = Math.Max(1, usable / Math.Max(1, laneEnds.Count));
				int top = col.Top + TimeToOffset(segments[i].Value[0] - dayStart) - scroll;
				int bottom = col.Top + TimeToOffset(segments[i].Value[1] - dayStart) - scroll;
				int height = Math.Max(Math.Max(1, minItemLength), bottom - top);
				var bounds = new Rectangle(col.Left + 2 + lanes[i] * width, top, width - 1, height);
				DrawItem(g, palette, segments[i].Key, bounds);
			}
		}

		private int TimeToOffset(TimeSpan time)
		{
			return (int)((double)time.Ticks / timetableSettings.CellTime.Ticks * timetableSettings.CellSize);
		}

		private void DrawItem(Graphics g, Palette palette, Appointment item, Rectangle bounds)
		{
			Style style = item.Style;
			if (style.Brush != null)
			{
				using (System.Drawing.Brush fill = style.Brush.CreateGdiBrush(bounds))
					g.FillRectangle(fill, bounds);
			}
			else if (!style.FillColor.IsEmpty)
			{
				using (var fill = new SolidBrush(style.FillColor))
					g.FillRectangle(fill, bounds);
			}
			else
			{
				using (System.Drawing.Brush fill = palette.ItemBrush.CreateGdiBrush(bounds))
					g.FillRectangle(fill, bounds);
			}

			DrawEdge(g, Pick(style.BorderTopColor, palette.ItemBorder), bounds.Left, bounds.Top, bounds.Right, bounds.Top);
			DrawEdge(g, Pick(style.BorderBottomColor, palette.ItemBorder), bounds.Left, bounds.Bottom, bounds.Right, bounds.Bottom);
			DrawEdge(g, Pick(style.BorderLeftColor, palette.ItemBorder), bounds.Left, bounds.Top, bounds.Left, bounds.Bottom);
			DrawEdge(g, Pick(style.BorderRightColor, palette.ItemBorder), bounds.Right, bounds.Top, bounds.Right, bounds.Bottom);

			string header = string.IsNullOrEmpty(item.HeaderText) ? item.Subject : item.HeaderText;
			string description = string.IsNullOrEmpty(item.DescriptionText) ? item.Details : item.DescriptionText;
			Rectangle text = Rectangle.Inflate(bounds, -3, -2);
			using (var bold = new Font(Font, FontStyle.Bold))
			{
				int headerHeight = Math.Min(text.Height, bold.Height);
				TextRenderer.DrawText(g, header ?? "", bold, new Rectangle(text.Left, text.Top, text.Width, headerHeight),
					Pick(style.HeaderTextColor, palette.ItemText), TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
				int lineY = text.Top + headerHeight + 1;
				if (lineY < bounds.Bottom)
					DrawEdge(g, Pick(style.LineColor, palette.ItemBorder), text.Left, lineY, text.Right, lineY);
				var body = new Rectangle(text.Left, lineY + 2, text.Width, text.Bottom - lineY - 2);
				if (body.Height > 0)
					TextRenderer.DrawText(g, description ?? "", Font, body, Pick(style.TextColor, palette.ItemText),
						TextFormatFlags.Left | TextFormatFlags.WordBreak | TextFormatFlags.EndEllipsis);
			}
		}

		private void DrawCurrentTime(Graphics g, int columns, int scroll)
		{
			for (int c = 0; c < columns; c++)
			{
				if (timetableSettings.Dates[FirstColumn + c] != currentTime.Date)
					continue;
				Rectangle col = ColumnBounds(c);
				int y = col.Top + TimeToOffset(currentTime.TimeOfDay) - scroll;
				using (var pen = new Pen(Color.FromArgb(235, 137, 0), 2))
					g.DrawLine(pen, col.Left, y, col.Right, y);
			}
		}

		private static void DrawEdge(Graphics g, Color color, int x1, int y1, int x2, int y2)
		{
			using (var pen = new Pen(color))
				g.DrawLine(pen, x1, y1, x2, y2);
		}

		private static Color Pick(Color color, Color fallback)
		{
			return color.IsEmpty ? fallback : color;
		}

		// The colours of a theme.
		private sealed class Palette
		{
			public Color HeaderBack, HeaderText, RulerBack, CellBack, WorkCellBack, GridLine, HalfGridLine;
			public Color ItemBorder, ItemText;
			public MindFusion.Drawing.Brush ItemBrush;

			/// <summary>
			/// This stub does not read the theme argument and always returns the same fixed
			/// colours. The library's Calendar changes its look with Theme.
			/// </summary>
			public static Palette For(ThemeType theme)
			{
				// Office2007, the only theme of this control.
				return new Palette
				{
					HeaderBack = Color.FromArgb(221, 233, 248),
					HeaderText = Color.FromArgb(21, 66, 139),
					RulerBack = Color.FromArgb(227, 235, 247),
					CellBack = Color.FromArgb(230, 237, 247),
					WorkCellBack = Color.White,
					GridLine = Color.FromArgb(165, 191, 225),
					HalfGridLine = Color.FromArgb(213, 225, 241),
					ItemBorder = Color.FromArgb(93, 140, 201),
					ItemText = Color.Black,
					ItemBrush = new MindFusion.Drawing.LinearGradientBrush(Color.White, Color.FromArgb(193, 216, 255), 90f),
				};
			}
		}
	}
}
