/*
 * A WinForms window where the user drags one of four pictures onto a Calendar timetable to create
 * an item there. Pressing the mouse on a picture starts a drag that carries a CalendarDragData
 * holding a type string. While the drag moves over the calendar, DragOver stores the date under
 * the cursor in _pointedDate and forces a repaint. The Draw handler reads _pointedDate to paint a
 * cell highlight or a time line, and DragDrop or DragLeave resets it to DateTime.MinValue. An HTML
 * info pane opens "help:" links as topics of a .chm file, which is searched for upward from the
 * executable's folder.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.IO;
using System.Reflection;
using MindFusion.Scheduling.WinForms.Samples.CS.DragDrop.Properties;
using MindFusion.Scheduling.WinForms;
using MindFusion.Scheduling;

namespace MindFusion.Scheduling.WinForms.Samples.CS.DragDrop
{
	/// <summary>
	/// Summary description for MainForm.
	/// </summary>
	public class MainForm : System.Windows.Forms.Form
	{
		private string _appPath;
		/// <summary>
		/// Date under the cursor during a drag, with DateTime.MinValue meaning none; written by
		/// DragOver, read by Draw and DragDrop, and reset by DragDrop and DragLeave.
		/// </summary>
		private DateTime _pointedDate;
		/// <summary>
		/// Styles given to dropped "task", "event" and "free" items; "app" items keep the
		/// calendar's default style.
		/// </summary>
		private Style _taskStyle;
		private Style _eventStyle;
		private Style _freeStyle;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel _pnlInfo;
		private System.Windows.Forms.Panel _pnlMain;
		private System.Windows.Forms.Panel _pnlSeparator;
		private System.Windows.Forms.WebBrowser _lbInfo;
		private System.Windows.Forms.StatusStrip _statusBar;
		private System.Windows.Forms.MenuStrip _mainMenu;
		private System.Windows.Forms.ToolStripMenuItem _menuFile;
		private System.Windows.Forms.ToolStripMenuItem _menuExit;
		private System.Windows.Forms.ToolStripMenuItem _menuHelp;
		private System.Windows.Forms.ToolStripMenuItem _menuAbout;
		private MindFusion.Scheduling.WinForms.Calendar _schedule;
		private System.Windows.Forms.PictureBox _picAppointment;
		private System.Windows.Forms.Label _lbAppointment;
		/// <summary>
		/// Invisible picture box whose Image is drawn in the second highlighted cell under method
		/// #1.
		/// </summary>
		private System.Windows.Forms.PictureBox _hidden;
		private System.Windows.Forms.PictureBox _picTask;
		private System.Windows.Forms.Label _lbTask;
		private System.Windows.Forms.Label _lbEvent;
		private System.Windows.Forms.PictureBox _picEvent;
		private System.Windows.Forms.PictureBox _picFree;
		private System.Windows.Forms.Label _lbFree;
		private System.Windows.Forms.Panel _pnlTip;
		private System.Windows.Forms.GroupBox _grpMethod;
		private System.Windows.Forms.RadioButton _rbMethod1;
		private System.Windows.Forms.RadioButton _rbMethod2;
		private System.Windows.Forms.Panel _optionsPanel;
		private System.Windows.Forms.Label line;
		private System.Windows.Forms.Label _lbTip;

		public MainForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Starting folder for ResolveHelpPath's upward search for the help file.
			_appPath = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);

			_lbInfo.DocumentText = Resources.Info;
			// Hooking the document's Click event and styling its body have to wait for
			// DocumentCompleted, once the HTML has loaded.
			_lbInfo.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(OnDocumentCompleted);

			// initializing Calendar control
			DateTime today = DateTime.Now.Date;

			// Replaces the timetable's days with five dates ten days apart: today, +10, +20, +30
			// and +40 days, of which three columns show at once.
			_schedule.TimetableSettings.Dates.Clear();
			for (int k = 0; k < 5; k++)
				_schedule.TimetableSettings.Dates.Add(today + new TimeSpan(k * 10 * TimeSpan.TicksPerDay));
			_schedule.TimetableSettings.VisibleColumns = 3;
			_schedule.AllowDrop = true;
			// Makes the calendar raise Draw for timetable elements, so _schedule_Draw can paint
			// the drop indicator over the cells.
			_schedule.CustomDraw = CustomDrawElements.DrawTimetable;
			_schedule.Draw += new EventHandler<DrawEventArgs>(_schedule_Draw);

			// initializing data members
			this._pointedDate = DateTime.MinValue;

			// The three styles share a grey text colour and differ only in border, line, fill,
			// gradient and header colours.
			this._taskStyle = new Style();
			_taskStyle.TextColor = Color.FromArgb(255, 128, 128, 128);
			_taskStyle.BorderTopColor = Color.DarkOrchid;
			_taskStyle.BorderLeftColor = Color.DarkOrchid;
			_taskStyle.BorderBottomColor = Color.DarkOrchid;
			_taskStyle.BorderRightColor = Color.DarkOrchid;
			_taskStyle.LineColor = Color.DarkOrchid;
			_taskStyle.FillColor = Color.MediumOrchid;
			_taskStyle.Brush = new MindFusion.Drawing.LinearGradientBrush(Color.White, Color.Plum, 90.0f);
			_taskStyle.HeaderTextColor = Color.DarkViolet;

			this._eventStyle = new Style();
			_eventStyle.TextColor = Color.FromArgb(255, 128, 128, 128);
			_eventStyle.BorderTopColor = Color.Goldenrod;
			_eventStyle.BorderLeftColor = Color.Goldenrod;
			_eventStyle.BorderBottomColor = Color.Goldenrod;
			_eventStyle.BorderRightColor = Color.Goldenrod;
			_eventStyle.LineColor = Color.Goldenrod;
			_eventStyle.FillColor = Color.FromArgb(250, 200, 100);
			_eventStyle.Brush = new MindFusion.Drawing.LinearGradientBrush(Color.White, Color.PaleGoldenrod, 90.0f);
			_eventStyle.HeaderTextColor = Color.DarkGoldenrod;

			this._freeStyle = new Style();
			_freeStyle.TextColor = Color.FromArgb(255, 128, 128, 128);
			_freeStyle.BorderTopColor = Color.LimeGreen;
			_freeStyle.BorderLeftColor = Color.LimeGreen;
			_freeStyle.BorderBottomColor = Color.LimeGreen;
			_freeStyle.BorderRightColor = Color.LimeGreen;
			_freeStyle.LineColor = Color.LimeGreen;
			_freeStyle.FillColor = Color.PaleGreen;
			_freeStyle.Brush = new MindFusion.Drawing.LinearGradientBrush(Color.White, Color.LightGreen, 90.0f);
			_freeStyle.HeaderTextColor = Color.DarkGreen;
		}

		private void OnDocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
		{
			if (_lbInfo.Document != null)
			{
				_lbInfo.Document.Click += new HtmlElementEventHandler(Document_Click);
				_lbInfo.Document.Body.Style 
					= "font-family: Verdana, Arial, Helvetica, sans-serif; font-size: 7.5pt; margin: 2pt; padding: 0pt; background-color: #ffffee; cursor: default;";
			}
		}

		private void Document_Click(object sender, HtmlElementEventArgs e)
		{
			// True keeps the browser's default click handling; it is set to false only when a help
			// topic is actually opened.
			e.ReturnValue = true;

			HtmlElement element = _lbInfo.Document.GetElementFromPoint(e.ClientMousePosition);
			if (element == null)
				return;

			if (element.TagName.ToLower() == "a")
			{
				// The href is lowercased, so the prefix test matches any case, and the topic
				// passed on is lowercase too.
				string href = element.GetAttribute("href").ToLower();

				if (href.StartsWith("help:"))
				{
					// Strips the five-character "help:" prefix, so "help:intro.htm" gives
					// "intro.htm".
					string topic = href.Substring(5);
					string helpFile = ResolveHelpPath(_appPath);

					// ResolveHelpPath returns an empty string when nothing is found; File.Exists
					// is then false and the click falls through to default handling.
					if (File.Exists(helpFile))
					{
						Help.ShowHelp(this, helpFile, HelpNavigator.Topic, topic);
						e.ReturnValue = false;
					}
				}
			}
		}

		/// <summary>
		/// Tries every file name in a folder before moving to its parent, and climbs until
		/// DirectoryInfo.Parent is null past the root. From C:\a\b it checks both names in C:\a\b,
		/// then in C:\a, then in C:\, then returns empty.
		/// </summary>
		private static string ResolveHelpPath(string baseDir)
		{
			string[] helpFileNames = { "MindFusion.Scheduling.chm", "MindFusion WinForms.chm" };

			DirectoryInfo dir = new DirectoryInfo(baseDir);
			int index = 0;
			while (dir != null)
			{
				string path = Path.Combine(dir.FullName, helpFileNames[index]);
				if (File.Exists(path))
					return path;

				index++;
				if (index == helpFileNames.Length)
				{
					index = 0;
					dir = dir.Parent;
				}
			}

			return string.Empty;

		}

		private void OnAbout(object sender, EventArgs e)
		{
			// The about form is looked up by its full type name in the Calendar's assembly; if it
			// is absent, the menu item does nothing.
			Assembly ass = Assembly.GetAssembly(typeof(Calendar));
			if (ass == null)
				return;

			Type type = ass.GetType("MindFusion.Scheduling.WinForms.AboutForm");
			if (type == null)
				return;

			// A modal form isn't disposed when it closes, so it is disposed explicitly after
			// ShowDialog returns.
			object aboutForm = Activator.CreateInstance(type);
			((Form)aboutForm).ShowDialog(this);
			((Form)aboutForm).Dispose();
		}

		private void OnExit(object sender, EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Drag payload whose type string picks which item DragDrop builds; DragOver and DragDrop
		/// test for this type, so any other dragged data is refused.
		/// </summary>
		private class CalendarDragData
		{
			private string _eventType;

			public CalendarDragData(string eventType)
			{
				this._eventType = eventType;
			}

			public string EventType
			{ get { return _eventType; } }
		}

		/// <summary>
		/// The four MouseDown handlers differ only in the type string, which must match a case in
		/// _schedule_DragDrop.
		/// </summary>
		private void _picAppointment_MouseDown(object sender, MouseEventArgs e)
		{
			// start the drag and drop, passing the Calendar item type
			DoDragDrop(new CalendarDragData("app"), DragDropEffects.Copy);
		}

		private void _picTask_MouseDown(object sender, MouseEventArgs e)
		{
			// start the drag and drop, passing the Calendar item type
			DoDragDrop(new CalendarDragData("task"), DragDropEffects.Copy);
		}

		private void _picEvent_MouseDown(object sender, MouseEventArgs e)
		{
			// start the drag and drop, passing the Calendar item type
			DoDragDrop(new CalendarDragData("event"), DragDropEffects.Copy);
		}

		private void _picFree_MouseDown(object sender, MouseEventArgs e)
		{
			// start the drag and drop, passing the Calendar item type
			DoDragDrop(new CalendarDragData("free"), DragDropEffects.Copy);
		}

		private void _schedule_DragOver(object sender, DragEventArgs e)
		{
			// check if the data being dragged is a Calendar item type
			if (e.Data.GetDataPresent(typeof(CalendarDragData)))
			{
				// DragEventArgs gives screen coordinates, and the calendar's lookups need client
				// coordinates.
				Point cp = _schedule.PointToClient(new Point(e.X, e.Y));
				if (this._rbMethod1.Checked)
				{
					// get exact coordinates of the drop location
					_pointedDate = _schedule.GetDateAt(cp);
				}
				else if (this._rbMethod2.Checked)
				{
					// get exact date/time of the drop location
					_pointedDate = _schedule.GetExactDateAt(cp);
					// GetExactDateAt returns MinValue off the time cells; the tip is hidden then,
					// and otherwise shows 24-hour time such as "14:05".
					if (_pointedDate == DateTime.MinValue)
					{
						e.Effect = DragDropEffects.None;
						this._pnlTip.Visible = false;
					}
					else
					{
						_lbTip.Text = _pointedDate.ToString("H:mm");
						this._pnlTip.Visible = true;
					}

				}

				// Under either method, any found date allows a copy and repaints, so the Draw
				// handler can move the indicator.
				if (_pointedDate != DateTime.MinValue)
				{
					e.Effect = DragDropEffects.Copy;
					_schedule.Invalidate();
				}
				else
					e.Effect = DragDropEffects.None;
			}
			else
				e.Effect = DragDropEffects.None;
		}

		private void _schedule_DragDrop(object sender, DragEventArgs e)
		{
			// make sure that dragged data is a Calendar item type
			if (!e.Data.GetDataPresent(typeof(CalendarDragData)))
				return;

			CalendarDragData cd = e.Data.GetData(typeof(CalendarDragData)) as CalendarDragData;

			// Each item lasts ten hours from _pointedDate; a drop at 09:00 gives 09:00–19:00.
			switch (cd.EventType)
			{
					// create appointment
				case "app":
				{
					Appointment item = new Appointment();
					item.HeaderText = "Appointment";
					item.DescriptionText = "This is an appointment.";
					item.StartTime = _pointedDate;
					item.EndTime = _pointedDate + new TimeSpan(10 * TimeSpan.TicksPerHour);
					_schedule.Schedule.Items.Add(item);
					break;
				}
					
					// create task
				case "task":
				{
					Appointment item = new Appointment();
					item.HeaderText = "Task";
					item.DescriptionText = "This is a task.";
					item.StartTime = _pointedDate;
					item.EndTime = _pointedDate + new TimeSpan(10 * TimeSpan.TicksPerHour);
					item.Style = _taskStyle;
					_schedule.Schedule.Items.Add(item);
					break;
				}

				case "event":
				{
					Appointment item = new Appointment();
					item.HeaderText = "Event";
					item.DescriptionText = "This is a general event.";
					item.StartTime = _pointedDate;
					item.EndTime = _pointedDate + new TimeSpan(10 * TimeSpan.TicksPerHour);
					item.Style = _eventStyle;
					_schedule.Schedule.Items.Add(item);
					break;
				}

				case "free":
				{
					Appointment item = new Appointment();
					item.HeaderText = "Leisure";
					item.DescriptionText = "Take a cup of coffee.";
					item.StartTime = _pointedDate;
					item.EndTime = _pointedDate + new TimeSpan(10 * TimeSpan.TicksPerHour);
					item.Style = _freeStyle;
					_schedule.Schedule.Items.Add(item);
					break;
				}

				// An unknown type returns at once, leaving _pointedDate and the tip as they were.
				default:
					return;
			}

			// Clearing the date before the repaint removes the drop indicator.
			_pointedDate = DateTime.MinValue;
			if (this._rbMethod2.Checked)
				_pnlTip.Visible = false;
			_schedule.Invalidate();
		}

		private void _schedule_DragLeave(object sender, EventArgs e)
		{
			// Leaving the control clears the pointed date so the next repaint removes the
			// highlight, and hides the time tip of method #2.
			_pointedDate = DateTime.MinValue;
			// The time tip is shown only under method #2, so it only needs hiding then.
			if (this._rbMethod2.Checked)
				_pnlTip.Visible = false;
			_schedule.Invalidate();
		}

		private void _schedule_Draw(object sender, DrawEventArgs e)
		{
			// Only timetable elements are decorated; the handler ignores every other drawn
			// element.
			if (e.Element != CustomDrawElements.DrawTimetable)
				return;

			if (_rbMethod1.Checked)
			{
				if (_pointedDate != DateTime.MinValue)
				{
					// Each cell covers [startTime, endTime), and the previous range is the same
					// cell shifted back one CellTime. With 30-minute cells and a pointed time of
					// 10:10, the 10:00 cell contains it, and the 10:30 cell matches by its
					// previous range. Together they form a two-cell box.
					TimeSpan cellTime = _schedule.TimetableSettings.CellTime;
					DateTime startTime = e.Date + e.StartTime;
					DateTime endTime = e.Date + e.EndTime;
					DateTime previousStart = startTime - cellTime;
					DateTime previousEnd = endTime - cellTime;

					Rectangle r = e.Bounds;
					// Shrinking by one pixel keeps the right and bottom outline inside the cell
					// bounds.
					r.Width -= 1;
					r.Height -= 1;

					// First cell of the box: open bottom, outline on the left, top and right, plus
					// its start time in 12-hour form such as "10:00 AM".
					if (startTime <= _pointedDate && _pointedDate < endTime)
					{
						e.Graphics.FillRectangle(System.Drawing.Brushes.LightSteelBlue, r);
						r.Y += 1;
						r.Height -= 1;
						e.Graphics.DrawLines(System.Drawing.Pens.SteelBlue,
							new Point[]{
								new Point(r.Left, r.Bottom),
								new Point(r.Left, r.Top),
								new Point(r.Right, r.Top),
								new Point(r.Right, r.Bottom)});
						string text = startTime.ToString("hh:mm tt");
						e.Graphics.DrawString(text, this.Font, System.Drawing.Brushes.Black, r.Left + 2, r.Top + 2);
					}

					// Second cell of the box: open top, outline on the left, bottom and right,
					// plus the _hidden image.
					if (previousStart <= _pointedDate && _pointedDate < previousEnd)
					{
						e.Graphics.FillRectangle(System.Drawing.Brushes.LightSteelBlue, r);
						r.Height -= 1;
						e.Graphics.DrawLines(System.Drawing.Pens.SteelBlue,
							new Point[]{
								new Point(r.Left, r.Top),
								new Point(r.Left, r.Bottom),
								new Point(r.Right, r.Bottom),
								new Point(r.Right, r.Top)});
						Image image = _hidden.Image;
						// The image sits 4 pixels from the right edge and is centred vertically.
						e.Graphics.DrawImage(image, r.X + r.Width - image.Width - 4, 
							r.Y + r.Height / 2 - image.Height / 2);
					}
				}
			}
			else
			{
				if (_rbMethod2.Checked)
				{
					// Method #2 draws a horizontal line at the pointed time's share of the cell
					// height. With a cell starting at 10:00, a CellTime of 30 minutes, a CellSize
					// of 20 and a pointed time of 10:15, y = 15/30 × 20 = 10 pixels below the cell
					// top.
					if (_pointedDate.Date == e.Date 
						&& e.StartTime <= _pointedDate.TimeOfDay 
						&& _pointedDate.TimeOfDay <= e.EndTime)
					{
						TimetableSettings settings = _schedule.TimetableSettings;
						int y = (int)((_pointedDate.TimeOfDay.Ticks - e.StartTime.Ticks)
							/ (double)settings.CellTime.Ticks * settings.CellSize);

						e.Graphics.DrawLine(System.Drawing.Pens.Black, e.Bounds.Left + 1, e.Bounds.Y + y,
							e.Bounds.Right - 1, e.Bounds.Y + y);
					}
				}
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer components are released only on an explicit Dispose, not when called from a
			// finalizer.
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this._pnlInfo = new System.Windows.Forms.Panel();
			this._lbInfo = new System.Windows.Forms.WebBrowser();
			this._pnlMain = new System.Windows.Forms.Panel();
			this._pnlTip = new System.Windows.Forms.Panel();
			this._lbTip = new System.Windows.Forms.Label();
			this._schedule = new MindFusion.Scheduling.WinForms.Calendar();
			this.line = new System.Windows.Forms.Label();
			this._optionsPanel = new System.Windows.Forms.Panel();
			this._grpMethod = new System.Windows.Forms.GroupBox();
			this._rbMethod1 = new System.Windows.Forms.RadioButton();
			this._rbMethod2 = new System.Windows.Forms.RadioButton();
			this._lbFree = new System.Windows.Forms.Label();
			this._hidden = new System.Windows.Forms.PictureBox();
			this._picFree = new System.Windows.Forms.PictureBox();
			this._picEvent = new System.Windows.Forms.PictureBox();
			this._lbAppointment = new System.Windows.Forms.Label();
			this._lbEvent = new System.Windows.Forms.Label();
			this._picAppointment = new System.Windows.Forms.PictureBox();
			this._lbTask = new System.Windows.Forms.Label();
			this._picTask = new System.Windows.Forms.PictureBox();
			this._statusBar = new System.Windows.Forms.StatusStrip();
			this._pnlSeparator = new System.Windows.Forms.Panel();
			this._mainMenu = new System.Windows.Forms.MenuStrip();
			this._menuFile = new System.Windows.Forms.ToolStripMenuItem();
			this._menuExit = new System.Windows.Forms.ToolStripMenuItem();
			this._menuHelp = new System.Windows.Forms.ToolStripMenuItem();
			this._menuAbout = new System.Windows.Forms.ToolStripMenuItem();
			this._pnlInfo.SuspendLayout();
			this._pnlMain.SuspendLayout();
			this._pnlTip.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._schedule)).BeginInit();
			this._optionsPanel.SuspendLayout();
			this._grpMethod.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._hidden)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._picFree)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._picEvent)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._picAppointment)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._picTask)).BeginInit();
			this._mainMenu.SuspendLayout();
			this.SuspendLayout();
			// 
			// _pnlInfo
			// 
			this._pnlInfo.BackColor = System.Drawing.Color.Goldenrod;
			this._pnlInfo.Controls.Add(this._lbInfo);
			this._pnlInfo.Dock = System.Windows.Forms.DockStyle.Top;
			this._pnlInfo.Location = new System.Drawing.Point(0, 24);
			this._pnlInfo.Name = "_pnlInfo";
			this._pnlInfo.Padding = new System.Windows.Forms.Padding(1);
			this._pnlInfo.Size = new System.Drawing.Size(488, 64);
			this._pnlInfo.TabIndex = 2;
			// 
			// _lbInfo
			// 
			this._lbInfo.AllowNavigation = false;
			this._lbInfo.Dock = System.Windows.Forms.DockStyle.Fill;
			this._lbInfo.IsWebBrowserContextMenuEnabled = false;
			this._lbInfo.Location = new System.Drawing.Point(1, 1);
			this._lbInfo.MinimumSize = new System.Drawing.Size(20, 20);
			this._lbInfo.Name = "_lbInfo";
			this._lbInfo.ScriptErrorsSuppressed = true;
			this._lbInfo.Size = new System.Drawing.Size(486, 62);
			this._lbInfo.TabIndex = 1;
			// 
			// _pnlMain
			// 
			this._pnlMain.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this._pnlMain.Controls.Add(this._pnlTip);
			this._pnlMain.Controls.Add(this._schedule);
			this._pnlMain.Controls.Add(this.line);
			this._pnlMain.Controls.Add(this._optionsPanel);
			this._pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this._pnlMain.Location = new System.Drawing.Point(0, 92);
			this._pnlMain.Name = "_pnlMain";
			this._pnlMain.Size = new System.Drawing.Size(488, 498);
			this._pnlMain.TabIndex = 7;
			// 
			// _pnlTip
			// 
			this._pnlTip.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this._pnlTip.BackColor = System.Drawing.SystemColors.AppWorkspace;
			this._pnlTip.Controls.Add(this._lbTip);
			this._pnlTip.Location = new System.Drawing.Point(291, 452);
			this._pnlTip.Name = "_pnlTip";
			this._pnlTip.Size = new System.Drawing.Size(40, 16);
			this._pnlTip.TabIndex = 2;
			this._pnlTip.Visible = false;
			// 
			// _lbTip
			// 
			this._lbTip.BackColor = System.Drawing.SystemColors.Info;
			this._lbTip.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._lbTip.Location = new System.Drawing.Point(1, 1);
			this._lbTip.Name = "_lbTip";
			this._lbTip.Size = new System.Drawing.Size(38, 14);
			this._lbTip.TabIndex = 0;
			this._lbTip.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// _schedule
			// 
			this._schedule.CurrentTime = new System.DateTime(2008, 2, 29, 17, 48, 55, 297);
			this._schedule.CurrentView = MindFusion.Scheduling.WinForms.CalendarView.TimeTable;
			this._schedule.Date = new System.DateTime(2005, 9, 1, 0, 0, 0, 0);
			this._schedule.DateTimeFormat = ((System.Globalization.DateTimeFormatInfo)(resources.GetObject("_schedule.DateTimeFormat")));
			this._schedule.Dock = System.Windows.Forms.DockStyle.Fill;
			this._schedule.EndDate = new System.DateTime(2005, 10, 1, 0, 0, 0, 0);
			this._schedule.Location = new System.Drawing.Point(0, 0);
			this._schedule.MinItemLength = 5;
			this._schedule.Name = "_schedule";
			this._schedule.Size = new System.Drawing.Size(352, 494);
			this._schedule.TabIndex = 0;
			this._schedule.Theme = MindFusion.Scheduling.WinForms.ThemeType.Office2007;
			this._schedule.TimetableSettings.ShowPadding = MindFusion.Scheduling.State.False;
			this._schedule.DragDrop += new System.Windows.Forms.DragEventHandler(this._schedule_DragDrop);
			this._schedule.DragLeave += new System.EventHandler(this._schedule_DragLeave);
			this._schedule.DragOver += new System.Windows.Forms.DragEventHandler(this._schedule_DragOver);
			// 
			// line
			// 
			this.line.BackColor = System.Drawing.SystemColors.ControlDark;
			this.line.Dock = System.Windows.Forms.DockStyle.Right;
			this.line.Location = new System.Drawing.Point(352, 0);
			this.line.Name = "line";
			this.line.Size = new System.Drawing.Size(1, 494);
			this.line.TabIndex = 7;
			// 
			// _optionsPanel
			// 
			this._optionsPanel.Controls.Add(this._grpMethod);
			this._optionsPanel.Controls.Add(this._lbFree);
			this._optionsPanel.Controls.Add(this._hidden);
			this._optionsPanel.Controls.Add(this._picFree);
			this._optionsPanel.Controls.Add(this._picEvent);
			this._optionsPanel.Controls.Add(this._lbAppointment);
			this._optionsPanel.Controls.Add(this._lbEvent);
			this._optionsPanel.Controls.Add(this._picAppointment);
			this._optionsPanel.Controls.Add(this._lbTask);
			this._optionsPanel.Controls.Add(this._picTask);
			this._optionsPanel.Dock = System.Windows.Forms.DockStyle.Right;
			this._optionsPanel.Location = new System.Drawing.Point(353, 0);
			this._optionsPanel.Name = "_optionsPanel";
			this._optionsPanel.Size = new System.Drawing.Size(131, 494);
			this._optionsPanel.TabIndex = 6;
			// 
			// _grpMethod
			// 
			this._grpMethod.Controls.Add(this._rbMethod1);
			this._grpMethod.Controls.Add(this._rbMethod2);
			this._grpMethod.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._grpMethod.Location = new System.Drawing.Point(9, 9);
			this._grpMethod.Name = "_grpMethod";
			this._grpMethod.Size = new System.Drawing.Size(112, 72);
			this._grpMethod.TabIndex = 5;
			this._grpMethod.TabStop = false;
			this._grpMethod.Text = "Drag Method";
			// 
			// _rbMethod1
			// 
			this._rbMethod1.Checked = true;
			this._rbMethod1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._rbMethod1.Location = new System.Drawing.Point(8, 24);
			this._rbMethod1.Name = "_rbMethod1";
			this._rbMethod1.Size = new System.Drawing.Size(88, 16);
			this._rbMethod1.TabIndex = 0;
			this._rbMethod1.TabStop = true;
			this._rbMethod1.Text = "Method #1";
			// 
			// _rbMethod2
			// 
			this._rbMethod2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._rbMethod2.Location = new System.Drawing.Point(8, 48);
			this._rbMethod2.Name = "_rbMethod2";
			this._rbMethod2.Size = new System.Drawing.Size(88, 16);
			this._rbMethod2.TabIndex = 0;
			this._rbMethod2.Text = "Method #2";
			// 
			// _lbFree
			// 
			this._lbFree.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._lbFree.Location = new System.Drawing.Point(9, 388);
			this._lbFree.Name = "_lbFree";
			this._lbFree.Size = new System.Drawing.Size(112, 16);
			this._lbFree.TabIndex = 3;
			this._lbFree.Text = "Free";
			this._lbFree.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// _hidden
			// 
			this._hidden.Image = ((System.Drawing.Image)(resources.GetObject("_hidden.Image")));
			this._hidden.Location = new System.Drawing.Point(97, 483);
			this._hidden.Name = "_hidden";
			this._hidden.Size = new System.Drawing.Size(24, 24);
			this._hidden.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this._hidden.TabIndex = 4;
			this._hidden.TabStop = false;
			this._hidden.Visible = false;
			// 
			// _picFree
			// 
			this._picFree.Image = ((System.Drawing.Image)(resources.GetObject("_picFree.Image")));
			this._picFree.Location = new System.Drawing.Point(41, 337);
			this._picFree.Name = "_picFree";
			this._picFree.Size = new System.Drawing.Size(48, 48);
			this._picFree.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this._picFree.TabIndex = 2;
			this._picFree.TabStop = false;
			this._picFree.MouseDown += new System.Windows.Forms.MouseEventHandler(this._picFree_MouseDown);
			// 
			// _picEvent
			// 
			this._picEvent.Image = ((System.Drawing.Image)(resources.GetObject("_picEvent.Image")));
			this._picEvent.Location = new System.Drawing.Point(41, 257);
			this._picEvent.Name = "_picEvent";
			this._picEvent.Size = new System.Drawing.Size(48, 48);
			this._picEvent.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this._picEvent.TabIndex = 2;
			this._picEvent.TabStop = false;
			this._picEvent.MouseDown += new System.Windows.Forms.MouseEventHandler(this._picEvent_MouseDown);
			// 
			// _lbAppointment
			// 
			this._lbAppointment.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._lbAppointment.Location = new System.Drawing.Point(9, 148);
			this._lbAppointment.Name = "_lbAppointment";
			this._lbAppointment.Size = new System.Drawing.Size(112, 16);
			this._lbAppointment.TabIndex = 3;
			this._lbAppointment.Text = "Appointment";
			this._lbAppointment.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// _lbEvent
			// 
			this._lbEvent.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._lbEvent.Location = new System.Drawing.Point(9, 308);
			this._lbEvent.Name = "_lbEvent";
			this._lbEvent.Size = new System.Drawing.Size(112, 16);
			this._lbEvent.TabIndex = 3;
			this._lbEvent.Text = "Event";
			this._lbEvent.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// _picAppointment
			// 
			this._picAppointment.Image = ((System.Drawing.Image)(resources.GetObject("_picAppointment.Image")));
			this._picAppointment.Location = new System.Drawing.Point(41, 97);
			this._picAppointment.Name = "_picAppointment";
			this._picAppointment.Size = new System.Drawing.Size(48, 48);
			this._picAppointment.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this._picAppointment.TabIndex = 2;
			this._picAppointment.TabStop = false;
			this._picAppointment.MouseDown += new System.Windows.Forms.MouseEventHandler(this._picAppointment_MouseDown);
			// 
			// _lbTask
			// 
			this._lbTask.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._lbTask.Location = new System.Drawing.Point(9, 228);
			this._lbTask.Name = "_lbTask";
			this._lbTask.Size = new System.Drawing.Size(112, 16);
			this._lbTask.TabIndex = 3;
			this._lbTask.Text = "Task";
			this._lbTask.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// _picTask
			// 
			this._picTask.Image = ((System.Drawing.Image)(resources.GetObject("_picTask.Image")));
			this._picTask.Location = new System.Drawing.Point(41, 177);
			this._picTask.Name = "_picTask";
			this._picTask.Size = new System.Drawing.Size(48, 48);
			this._picTask.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this._picTask.TabIndex = 2;
			this._picTask.TabStop = false;
			this._picTask.MouseDown += new System.Windows.Forms.MouseEventHandler(this._picTask_MouseDown);
			// 
			// _statusBar
			// 
			this._statusBar.Location = new System.Drawing.Point(0, 590);
			this._statusBar.Name = "_statusBar";
			this._statusBar.Size = new System.Drawing.Size(488, 22);
			this._statusBar.TabIndex = 11;
			// 
			// _pnlSeparator
			// 
			this._pnlSeparator.Dock = System.Windows.Forms.DockStyle.Top;
			this._pnlSeparator.Location = new System.Drawing.Point(0, 88);
			this._pnlSeparator.Name = "_pnlSeparator";
			this._pnlSeparator.Size = new System.Drawing.Size(488, 4);
			this._pnlSeparator.TabIndex = 8;
			// 
			// _mainMenu
			// 
			this._mainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._menuFile,
            this._menuHelp});
			this._mainMenu.Location = new System.Drawing.Point(0, 0);
			this._mainMenu.Name = "_mainMenu";
			this._mainMenu.Size = new System.Drawing.Size(488, 24);
			this._mainMenu.TabIndex = 14;
			// 
			// _menuFile
			// 
			this._menuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._menuExit});
			this._menuFile.Name = "_menuFile";
			this._menuFile.Size = new System.Drawing.Size(37, 20);
			this._menuFile.Text = "&File";
			// 
			// _menuExit
			// 
			this._menuExit.Name = "_menuExit";
			this._menuExit.Size = new System.Drawing.Size(92, 22);
			this._menuExit.Text = "E&xit";
			this._menuExit.Click += new System.EventHandler(this.OnExit);
			// 
			// _menuHelp
			// 
			this._menuHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._menuAbout});
			this._menuHelp.Name = "_menuHelp";
			this._menuHelp.Size = new System.Drawing.Size(44, 20);
			this._menuHelp.Text = "&Help";
			// 
			// _menuAbout
			// 
			this._menuAbout.Name = "_menuAbout";
			this._menuAbout.Size = new System.Drawing.Size(116, 22);
			this._menuAbout.Text = "&About...";
			this._menuAbout.Click += new System.EventHandler(this.OnAbout);
			// 
			// MainForm
			// 
			this.ClientSize = new System.Drawing.Size(488, 612);
			this.Controls.Add(this._pnlMain);
			this.Controls.Add(this._pnlSeparator);
			this.Controls.Add(this._pnlInfo);
			this.Controls.Add(this._mainMenu);
			this.Controls.Add(this._statusBar);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "MainForm";
			this.Text = "MindFusion.Scheduling Sample: Drag & Drop";
			this._pnlInfo.ResumeLayout(false);
			this._pnlMain.ResumeLayout(false);
			this._pnlTip.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._schedule)).EndInit();
			this._optionsPanel.ResumeLayout(false);
			this._optionsPanel.PerformLayout();
			this._grpMethod.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._hidden)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._picFree)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._picEvent)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._picAppointment)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._picTask)).EndInit();
			this._mainMenu.ResumeLayout(false);
			this._mainMenu.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
