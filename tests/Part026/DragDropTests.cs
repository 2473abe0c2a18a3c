/*
 * Tests for a calendar form where palette icons are dragged onto cells to create appointments.
 * DragAt builds the drag arguments a palette drag would carry, using the form's private nested
 * CalendarDragData type and screen coordinates. The tests show the form, then call its private
 * drag-over, drag-drop and drag-leave handlers in the order Windows Forms raises them. They check
 * the created item, the cell highlight and the exact-time tip.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using MindFusion.Scheduling;
using MindFusion.Scheduling.WinForms;
using MindFusion.Scheduling.WinForms.Samples.CS.DragDrop;
using Xunit;
using static Tests.Support;

namespace Tests.Part026
{
	public class DragDropTests
	{
		// The drag data a palette icon hands to DoDragDrop, at a point of the calendar.
		private static DragEventArgs DragAt(MainForm form, Calendar calendar, string eventType, Point point)
		{
			// The drag payload type is private and nested in the form, so it is found and built by
			// reflection from the event type string.
			Type dataType = typeof(MainForm).GetNestedType("CalendarDragData", BindingFlags.NonPublic);
			var data = new DataObject(Activator.CreateInstance(dataType, eventType));
			// DragEventArgs carries screen coordinates, so the client point is converted.
			Point screen = calendar.PointToScreen(point);
			return new DragEventArgs(data, 0, screen.X, screen.Y, DragDropEffects.Copy, DragDropEffects.None);
		}

		/// <summary>
		/// Renders the control to a bitmap and counts pixels whose ARGB exactly equals the colour,
		/// scanning every pixel.
		/// </summary>
		private static int CountPixels(Control control, Color color)
		{
			using (var bitmap = new Bitmap(control.Width, control.Height))
			{
				control.DrawToBitmap(bitmap, new Rectangle(0, 0, control.Width, control.Height));
				int count = 0;
				for (int x = 0; x < bitmap.Width; x++)
					for (int y = 0; y < bitmap.Height; y++)
						if (bitmap.GetPixel(x, y).ToArgb() == color.ToArgb())
							count++;
				return count;
			}
		}

		[Fact]
		public void DropOnCellCreatesItemAtCellTimeWithTypeTextsAndStyle()
		{
			using (var form = new MainForm())
			{
				form.Show();
				var calendar = Field<Calendar>(form, "_schedule");
				var point = new Point(calendar.ClientSize.Width / 3, calendar.ClientSize.Height / 2);
				// The test relies on the shown calendar having today under this point.
				DateTime cell = calendar.GetDateAt(point);
				Assert.Equal(DateTime.Today, cell.Date);

				DragEventArgs args = DragAt(form, calendar, "task", point);
				Call(form, "_schedule_DragOver", calendar, args);
				Assert.Equal(DragDropEffects.Copy, args.Effect);
				Call(form, "_schedule_DragDrop", calendar, args);

				Appointment item = Assert.Single(calendar.Schedule.Items);
				Assert.Equal(cell, item.StartTime);
				// The created item spans ten hours from the cell's start.
				Assert.Equal(cell.AddHours(10), item.EndTime);
				Assert.Equal("Task", item.HeaderText);
				Assert.Equal("This is a task.", item.DescriptionText);
				Assert.Same(Field<Style>(form, "_taskStyle"), item.Style);
			}
		}

		[Fact]
		public void DragOverHighlightsCellsAndLeavingClearsThem()
		{
			using (var form = new MainForm())
			{
				form.Show();
				var calendar = Field<Calendar>(form, "_schedule");
				var point = new Point(calendar.ClientSize.Width / 2, calendar.ClientSize.Height / 2);

				Call(form, "_schedule_DragOver", calendar, DragAt(form, calendar, "app", point));
				Assert.True(CountPixels(calendar, Color.LightSteelBlue) > 0);

				Call(form, "_schedule_DragLeave", calendar, EventArgs.Empty);
				// Leaving resets the pointed date to DateTime.MinValue, and the redrawn calendar
				// has no highlight pixels.
				Assert.Equal(DateTime.MinValue, Field<DateTime>(form, "_pointedDate"));
				Assert.Equal(0, CountPixels(calendar, Color.LightSteelBlue));
			}
		}

		[Fact]
		public void MethodTwoPointsAtExactTimeWithinTheCell()
		{
			using (var form = new MainForm())
			{
				form.Show();
				// Selects the second method, where the drop point maps to an exact time instead of
				// a cell's start.
				Field<RadioButton>(form, "_rbMethod2").Checked = true;
				var calendar = Field<Calendar>(form, "_schedule");
				var point = new Point(calendar.ClientSize.Width / 2, calendar.ClientSize.Height / 2 + 7);
				DateTime cell = calendar.GetDateAt(point);

				Call(form, "_schedule_DragOver", calendar, DragAt(form, calendar, "event", point));

				DateTime exact = Field<DateTime>(form, "_pointedDate");
				// The exact time lies within the pointed cell, from its start up to one tick
				// before the next cell.
				Assert.InRange(exact, cell, cell + calendar.TimetableSettings.CellTime - TimeSpan.FromTicks(1));
				// The tip shows that time in H:mm format in a visible panel.
				Assert.Equal(exact.ToString("H:mm"), Field<Label>(form, "_lbTip").Text);
				Assert.True(Field<Panel>(form, "_pnlTip").Visible);
			}
		}
	}
}
