using System;
using System.Drawing;
using System.Windows.Forms;

namespace MindFusion.Diagramming.WinForms.Samples.VB.Genealogy
{
	/// <summary>Dialog for a person's name, birth date, sex and photo.</summary>
	public class PersonPropsForm : Form
	{
		private readonly TextBox nameBox = new TextBox { Name = "nameBox" };
		private readonly DateTimePicker birthDatePicker = new DateTimePicker { Name = "birthDatePicker", Format = DateTimePickerFormat.Short };
		private readonly RadioButton maleButton = new RadioButton { Name = "maleButton", Text = "Male" };
		private readonly RadioButton femaleButton = new RadioButton { Name = "femaleButton", Text = "Female" };
		private readonly PictureBox photoBox = new PictureBox { Name = "photoBox", BorderStyle = BorderStyle.FixedSingle, SizeMode = PictureBoxSizeMode.Zoom };

		/// <summary>
		/// Reads the person's values once; the edited values come back through PersonName,
		/// BirthDate, MaleOrFemale and Photo.
		/// </summary>
		public PersonPropsForm(Person person)
		{
			Text = "Person";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = MinimizeBox = ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(330, 190);

			var browse = new Button { Text = "Photo...", Location = new Point(230, 120), Size = new Size(90, 23) };
			var clear = new Button { Text = "No photo", Location = new Point(230, 150), Size = new Size(90, 23) };
			// OK closes the dialog without checking the fields, so an empty name is returned as
			// is.
			var ok = new Button { Name = "okButton", Text = "OK", DialogResult = DialogResult.OK, Location = new Point(10, 155), Size = new Size(75, 23) };
			var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(95, 155), Size = new Size(75, 23) };
			browse.Click += (s, e) => BrowsePhoto();
			clear.Click += (s, e) => photoBox.Image = null;

			nameBox.SetBounds(90, 10, 120, 20);
			birthDatePicker.SetBounds(90, 40, 120, 20);
			maleButton.SetBounds(90, 70, 60, 20);
			femaleButton.SetBounds(150, 70, 70, 20);
			photoBox.SetBounds(230, 10, 90, 100);
			Controls.AddRange(new Control[] {
				new Label { Text = "Name:", Location = new Point(10, 13), AutoSize = true }, nameBox,
				new Label { Text = "Birth date:", Location = new Point(10, 43), AutoSize = true }, birthDatePicker,
				new Label { Text = "Sex:", Location = new Point(10, 73), AutoSize = true }, maleButton, femaleButton,
				photoBox, browse, clear, ok, cancel });
			AcceptButton = ok;
			CancelButton = cancel;

			nameBox.Text = person.Name;
			// DateTimePicker throws ArgumentOutOfRangeException for a date outside its MinDate and
			// MaxDate.
			birthDatePicker.Value = person.BirthDate;
			maleButton.Checked = person.MaleOrFemale;
			// Both buttons are set so that exactly one is checked before the user clicks either.
			femaleButton.Checked = !person.MaleOrFemale;
			photoBox.Image = person.Photo;
		}

		public string PersonName => nameBox.Text;
		/// <summary>
		/// Drops any time of day the picker carries.
		/// </summary>
		public DateTime BirthDate => birthDatePicker.Value.Date;
		public bool MaleOrFemale => maleButton.Checked;
		/// <summary>
		/// Null after No photo, or when the person had no photo.
		/// </summary>
		public Image Photo => photoBox.Image;

		private void BrowsePhoto()
		{
			using (var dialog = new OpenFileDialog { Filter = "Images|*.jpg;*.jpeg;*.png;*.bmp;*.gif|All files|*.*" })
			{
				// Cancelling keeps the current photo.
				if (dialog.ShowDialog(this) != DialogResult.OK)
					return;
				// a copy, so that the file is not kept open
				using (Image image = Image.FromFile(dialog.FileName))
					photoBox.Image = new Bitmap(image);
			}
		}
	}
}
