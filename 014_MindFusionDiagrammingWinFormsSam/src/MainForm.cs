/*
 * A WinForms editor for telephony call-flow diagrams. The user picks a node type in the list on
 * the right and left-clicks the diagram to place an icon node of that type, draws links between
 * nodes and is asked for link text, or right-clicks to add a note. Each node's Tag records its
 * kind: list index 0 to 11 for placed types, -1 for notes and 42 for the startup hint. The click
 * and double-click handlers read these tags to decide what to do. On load, the diagram saved next
 * to the executable is restored if it exists, and the hint node is added; the first placement
 * removes the hint.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using MindFusion.Diagramming;
using MindFusion.Common;
using System.IO;

namespace MindFusion.Diagramming.WinForms.Samples.CS.Telephony
{
	public class MainForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Document coordinates of the mouse when the context menu opened; menuItem7_Click uses
		/// this point as the note's top-left corner.
		/// </summary>
		private PointF clickPoint;
		private IContainer components;
		private ImageList ilIcons;
		private ListView lvTypes;
		private OpenFileDialog ofd;
		private MenuStrip mainMenu1;
		private ToolStripMenuItem menuItem1;
		private ToolStripMenuItem menuItem2;
		private ToolStripMenuItem menuItem3;
		private ToolStripMenuItem menuItem4;
		private ToolStripSeparator menuItem5;
		private ToolStripMenuItem menuItem6;
		private SaveFileDialog sfd;
		private ContextMenuStrip contextMenu1;
		private ToolStripMenuItem menuItem7;
		private MindFusion.Diagramming.Diagram diagram;
		private DiagramView diagramView;

		public MainForm()
		{
			// Required for Windows Form Designer support
			InitializeComponent();

			// Tooltips make visible the email recipient that diagram_NodeDoubleClicked stores in a
			// node's ToolTip.
			diagramView.ShowToolTips = true;
		}

		private void Form1_Load(object sender, System.EventArgs e)
		{
			//
			// Pre-select 1st object in the list
			//
			lvTypes.Items[0].Selected = true;

			//
			// Define the size of this diagram
			// and scroll the view to its origin
			//
			diagram.Bounds = new RectangleF(0, 0, 2000, 3000);
			diagramView.ScrollTo(0, 0);
	
			//
			// Load diagram from last session
			//
			if(File.Exists(Application.StartupPath + "\\Diagram.tel"))
				diagram.LoadFromFile(Application.StartupPath + "\\Diagram.tel");
	
			//
			// Create hint text
			//
			ShapeNode n = new ShapeNode(diagram);

			// Placed near the origin so it is visible after the ScrollTo(0, 0) above.
			n.Bounds = new RectangleF(10, 10, 250, 50);
			n.Text = "To create a node, select node type from the list on the right, " +
				"then single-click in the drawing surface on the left.";
			// 42 lies outside the type indexes 0 to 11 and the note tag -1, so diagram_Clicked can
			// find this hint by tag and remove it after the first placement.
			n.Tag = 42;
			n.Brush = new MindFusion.Drawing.LinearGradientBrush(Color.White, Color.Gold, 30);
			n.Shape = Shapes.Rectangle;
			diagram.Nodes.Add(n);
			// Raised in the z-order so nodes loaded from the file above do not cover it.
			n.ZTop(false);
		}

		/// <summary>
		/// Builds a node for a list index: a transparent 34x48 icon with a caption below it. Play
		/// and Input sequence also get an attached companion node. An index outside 0 to 11 matches
		/// no case and leaves a bare transparent node that still carries the Tag.
		/// </summary>
		private void CreateNode(int type, PointF location)
		{
			//
			// Create node shape and icon and attach them
			//
			ShapeNode icon = null;

			RectangleF bounds = new RectangleF(location ,new SizeF(34, 48));
			// A click at (100, 100) gives the rectangle (84, 84) to (118, 132), so the click point
			// falls near the top middle of the icon.
			bounds.Offset(-16, -16);

			ShapeNode shape = new ShapeNode(diagram);
			shape.Bounds = bounds;
			shape.Transparent = true;
			// Only moving is allowed, so icons keep their fixed size.
			shape.EnabledHandles = AdjustmentHandles.Move;
			// The type index is stored so diagram_NodeDoubleClicked can recognise email nodes (7)
			// later.
			shape.Tag = type;
			diagram.Nodes.Add(shape);

			switch (type)
			{
				// START
				case 0:
					shape.ImageAlign = MindFusion.Drawing.ImageAlign.Center;
					shape.Image = ilIcons.Images[6];
					shape.Text = "Start";
					shape.TextFormat.Alignment = StringAlignment.Center;
					shape.TextFormat.LineAlignment = StringAlignment.Far;
					break;

				// STOP
				case 1:
					shape.ImageAlign = MindFusion.Drawing.ImageAlign.Center;
					shape.Image = ilIcons.Images[7];
					shape.Text = "Stop";
					shape.TextFormat.Alignment = StringAlignment.Center;
					shape.TextFormat.LineAlignment = StringAlignment.Far;
					break;

				// PLAY
				case 2:
					shape.ImageAlign = MindFusion.Drawing.ImageAlign.Center;
					shape.Image = ilIcons.Images[1];
					shape.Text = "Play";
					shape.TextFormat.Alignment = StringAlignment.Center;
					shape.TextFormat.LineAlignment = StringAlignment.Far;

					// The label to the right is what diagram_NodeClicked treats as the sound-file
					// picker, because it is the attached shape node and so has a MasterGroup.
					icon = new ShapeNode(diagram);
					icon.Bounds = new RectangleF(shape.Bounds.Right,shape.Bounds.Top + 10, 80, 32);
					// Locked so the user cannot move or edit it separately from its icon.
					icon.Locked = true;
					icon.Brush = new MindFusion.Drawing.SolidBrush(Color.DodgerBlue);
					icon.Text = "Choose a sound file...";
					icon.Shape = Shapes.RoundRect;
					icon.AttachTo(shape, AttachToNode.TopLeft);

					diagram.Nodes.Add(icon);
					break;

				// INPUT SEQUENCE
				case 3:
					shape.ImageAlign = MindFusion.Drawing.ImageAlign.Center;
					shape.Image = ilIcons.Images[8];
					shape.Text = "Input";
					shape.TextFormat.Alignment = StringAlignment.Center;
					shape.TextFormat.LineAlignment = StringAlignment.Far;

					// A 2-column, 3-row settings table placed 2 pixels right of the icon; column 0
					// holds fixed names that diagram_CellTextEditing blocks from editing.
					TableNode setting = diagram.Factory.CreateTableNode(
						shape.Bounds.Right + 2,
						shape.Bounds.Top, 80, 49, 2, 3);
					setting.RowHeight = 16;
					setting.Columns[0].Width = 50;
					setting.EnabledHandles = AdjustmentHandles.Move;
					setting.HandlesStyle = HandlesStyle.SquareHandles;
					// An alpha of 0 makes the table background fully transparent.
					setting.Brush = new MindFusion.Drawing.SolidBrush(Color.FromArgb(0,Color.White));
					setting.Pen = new MindFusion.Drawing.Pen(Color.FromArgb(20, Color.Black),0 );
					setting.CellFrameStyle = CellFrameStyle.Simple;
					setting.Caption = "";
					setting.CaptionHeight = 0;
					setting[0, 0].Text = "length";
					setting[0, 1].Text = "timeout";
					setting[0, 2].Text = "cancel";
					setting.AttachTo(shape, AttachToNode.TopLeft);
					break;

				// INPUT DIGIT
				case 4:
					shape.ImageAlign = MindFusion.Drawing.ImageAlign.Center;
					shape.Image = ilIcons.Images[8];
					shape.Text = "Input";
					shape.TextFormat.Alignment = StringAlignment.Center;
					shape.TextFormat.LineAlignment = StringAlignment.Far;
					break;

				// LOGIC
				case 5:
					shape.ImageAlign = MindFusion.Drawing.ImageAlign.Center;
					shape.Image = ilIcons.Images[10];
					shape.Text = "Logic";
					shape.TextFormat.Alignment = StringAlignment.Center;
					shape.TextFormat.LineAlignment = StringAlignment.Far;
					break;

				// RECORD
				case 6:
					shape.ImageAlign = MindFusion.Drawing.ImageAlign.Center;
					shape.Image = ilIcons.Images[0];
					shape.Text = "Rec";
					shape.TextFormat.Alignment = StringAlignment.Center;
					shape.TextFormat.LineAlignment = StringAlignment.Far;
					break;

				// EMAIL
				case 7:
					shape.ImageAlign = MindFusion.Drawing.ImageAlign.Center;
					shape.Image = ilIcons.Images[4];
					shape.Text = "EMail";
					shape.TextFormat.Alignment = StringAlignment.Center;
					shape.TextFormat.LineAlignment = StringAlignment.Far;
					break;

				// FAX
				case 8:
					shape.ImageAlign = MindFusion.Drawing.ImageAlign.Center;
					shape.Image = ilIcons.Images[5];
					shape.Text = "Fax";
					shape.TextFormat.Alignment = StringAlignment.Center;
					shape.TextFormat.LineAlignment = StringAlignment.Far;
					break;

				// DATABASE
				case 9:
					shape.ImageAlign = MindFusion.Drawing.ImageAlign.Center;
					shape.Image = ilIcons.Images[9];
					shape.Text = "DB";
					shape.TextFormat.Alignment = StringAlignment.Center;
					shape.TextFormat.LineAlignment = StringAlignment.Far;
					break;

				// EXTERNAL CODE
				case 10:
					shape.ImageAlign = MindFusion.Drawing.ImageAlign.Center;
					shape.Image = ilIcons.Images[3];
					shape.Text = "Code";
					shape.TextFormat.Alignment = StringAlignment.Center;
					shape.TextFormat.LineAlignment = StringAlignment.Far;
					break;

				// TIMEOUT
				case 11:
					shape.ImageAlign = MindFusion.Drawing.ImageAlign.Center;
					shape.Image = ilIcons.Images[2];
					shape.Text = "Timeout";
					shape.TextFormat.Alignment = StringAlignment.Center;
					shape.TextFormat.LineAlignment = StringAlignment.Far;
					break;
			}		
		}

		/// <summary>
		/// The link keeps its old text unless the dialog returns OK; the dialog is disposed either
		/// way.
		/// </summary>
		private void PromptText(DiagramLink link)
		{
			//
			// Show a text input dialog
			//
			TextForm t = new TextForm();

			t.TheText = link.Text;
			t.Title = "Enter Link Text";
			if ( t.ShowDialog(this) == DialogResult.OK )
				link.Text = t.TheText;
			t.Dispose();
		}
		
		private void menuItem2_Click(object sender, System.EventArgs e)
		{
			diagram.ClearAll();
		}

		private void menuItem3_Click(object sender, System.EventArgs e)
		{
			// The dialog starts in the executable's folder, the same folder Form1_Load reads
			// Diagram.tel from.
			sfd.InitialDirectory = Path.GetDirectoryName(Application.ExecutablePath);
			if( sfd.ShowDialog(this) == DialogResult.OK )
				diagram.SaveToFile(sfd.FileName, true);
		}

		private void menuItem4_Click(object sender, System.EventArgs e)
		{
			ofd.InitialDirectory = Path.GetDirectoryName(Application.ExecutablePath);
			// A load failure is shown as a message box and does not close the form.
			if( ofd.ShowDialog(this) == DialogResult.OK)
				try {
					diagram.LoadFromFile(ofd.FileName);
				} catch (Exception ex) {
					MessageBox.Show(ex.Message);
				}
		}

		private void menuItem6_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void contextMenu1_Popup(object sender, System.EventArgs e)
		{
			// Converts the screen mouse position to view client coordinates and then to diagram
			// coordinates; this handler is wired to the menu's Opened event.
			clickPoint = diagramView.ClientToDoc(
				diagramView.PointToClient(Control.MousePosition));
		}

		private void menuItem7_Click(object sender, System.EventArgs e)
		{
			// The note is added whether or not the text dialog is confirmed; if it is cancelled,
			// the note keeps its default text.
			ShapeNode s = new ShapeNode(diagram);
			s.Bounds = new RectangleF(clickPoint, new SizeF(120, 60));
			s.Brush = new MindFusion.Drawing.LinearGradientBrush(
				Color.LightYellow, Color.Moccasin, 90);
			s.Font = new Font("Tahoma", 7.5f);
			s.HandlesStyle = HandlesStyle.SquareHandles;
			s.Shape = Shapes.Rectangle;
			s.PolygonalTextLayout = true;
			s.TextFormat.Alignment = StringAlignment.Center;
			// Tag -1 lets diagram_NodeDoubleClicked recognise notes and reopen the text dialog.
			s.Tag = -1;

			TextForm t = new TextForm();
			t.Title = "Enter Note Text";
			if ( t.ShowDialog(this) == DialogResult.OK )
				s.Text = t.TheText;
			t.Dispose();
			
			diagram.Nodes.Add(s);
		}

		private void diagram_NodeTextEditing(object sender, NodeValidationEventArgs e)
		{
			// In-place editing is refused for every node; node text changes only through the
			// dialogs in this form.
			e.Cancel = true;
		}

		private void diagram_LinkCreated(object sender, LinkEventArgs e)
		{
			// Each newly drawn link immediately prompts for its label.
			PromptText(e.Link);
		}

		private void diagram_Clicked(object sender, DiagramEventArgs e)
		{
			// Insert a new object from the list
			if (e.MouseButton == MouseButtons.Left)
			{
				// With nothing selected in the type list, a left click places nothing.
				if (lvTypes.SelectedItems.Count == 0)
					return;

				// The list index of the selected item is passed as the node type, so list order
				// must match the switch cases in CreateNode.
				CreateNode(lvTypes.SelectedItems[0].Index, e.MousePosition);

				// Looks up the node tagged 42, which is the hint from Form1_Load; after the hint
				// is gone, this finds nothing and the removal is skipped.
				DiagramNode hint = diagram.FindNode(42);
				if (hint != null)
					diagram.Nodes.Remove(hint);

				return;
			}
			else
			{
				// Any other button clears the selection and opens the note menu at the click,
				// converted from document coordinates back to view coordinates.
				diagram.Selection.Clear();
				contextMenu1.Show(diagramView, diagramView.DocToClient(e.MousePosition));
			}
		}

		private void diagram_NodeDoubleClicked(object sender, NodeEventArgs e)
		{
			// Edit the text
			if (!(e.Node is ShapeNode))
				return;

			// Tag is an object, so 7.Equals compares the boxed value and also tolerates a null
			// Tag.
			if (7.Equals(e.Node.Tag))
			{
				TextForm t = new TextForm();
				t.TheText = e.Node.ToolTip;
				t.Title = "Enter Recepient";
				if ( t.ShowDialog(this) == DialogResult.OK )
					e.Node.ToolTip = t.TheText;
				t.Dispose();
			}
			else if ((-1).Equals(e.Node.Tag))
			{
				TextForm t = new TextForm();
				t.TheText = ((ShapeNode)e.Node).Text;
				t.Title = "Enter Note Text";
				if ( t.ShowDialog(this) == DialogResult.OK )
					((ShapeNode)e.Node).Text = t.TheText;
				t.Dispose();
			}
		}

		private void diagram_NodeClicked(object sender, NodeEventArgs e)
		{
			// Change the sound file
			if (!(e.Node is ShapeNode))
				return;
			// Only attached shape nodes have a MasterGroup; in this form that is the Play label,
			// so clicking it replaces its text with the chosen file name.
			if (e.Node.MasterGroup != null)				
				if (ofd.ShowDialog() == DialogResult.OK)
					((ShapeNode)e.Node).Text = Path.GetFileName(ofd.FileName);
		}

		/// <summary>
		/// Removes attached nodes one at a time from index 0; the loop ends only because each
		/// removal drops that node from AttachedNodes.
		/// </summary>
		private void diagram_GroupDestroyed(object sender, GroupEventArgs e)
		{
			// Make sure all attached nodes are removed too
			while (e.Group.AttachedNodes.Count > 0)
				diagram.Nodes.Remove(e.Group.AttachedNodes[0]);
		}

		/// <summary>
		/// Column 0 holds the setting names; edits to the value cells in other columns are still
		/// allowed.
		/// </summary>
		private void diagram_CellTextEditing(object sender, CellValidationEventArgs e)
		{
			// Setting names are strict
			if (e.Column == 0)
				e.Cancel = true;
		}

		protected override void Dispose( bool disposing )
		{
			// Only when disposing explicitly are the designer components, including the icon list,
			// released before the base form is disposed.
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
			this.components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(MainForm));
			ListViewItem listViewItem1 = new ListViewItem(new[] {
																"Start"}, 6, SystemColors.WindowText, Color.FromArgb(156, 170, 198), new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0))));
			ListViewItem listViewItem2 = new ListViewItem(new[] {
																"Stop"}, 7, SystemColors.WindowText, Color.FromArgb(156, 170, 198), new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0))));
			ListViewItem listViewItem3 = new ListViewItem(new[] {
																"Play"}, 1, SystemColors.WindowText, Color.FromArgb(156, 170, 198), new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0))));
			ListViewItem listViewItem4 = new ListViewItem(new[] {
																"Input sequence"}, 8, SystemColors.WindowText, Color.FromArgb(156, 170, 198), new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0))));
			ListViewItem listViewItem5 = new ListViewItem(new[] {
																"Input digit"}, 8, SystemColors.WindowText, Color.FromArgb(156, 170, 198), new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0))));
			ListViewItem listViewItem6 = new ListViewItem(new[] {
																"Programmed logic"}, 10, SystemColors.WindowText, Color.FromArgb(156, 170, 198), new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0))));
			ListViewItem listViewItem7 = new ListViewItem(new[] {
																"Recording"}, 0, SystemColors.WindowText, Color.FromArgb(156, 170, 198), new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0))));
			ListViewItem listViewItem8 = new ListViewItem(new[] {
																"Email"}, 4, SystemColors.WindowText, Color.FromArgb(156, 170, 198), new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0))));
			ListViewItem listViewItem9 = new ListViewItem(new[] {
																"Fax"}, 5, SystemColors.WindowText, Color.FromArgb(156, 170, 198), new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0))));
			ListViewItem listViewItem10 = new ListViewItem(new[] {
																"Database"}, 9, SystemColors.WindowText, Color.FromArgb(156, 170, 198), new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0))));
			ListViewItem listViewItem11 = new ListViewItem(new[] {
																"Security code"}, 3, SystemColors.WindowText, Color.FromArgb(156, 170, 198), new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0))));
			ListViewItem listViewItem12 = new ListViewItem(new[] {
																"Timeout"}, 2, SystemColors.WindowText, Color.FromArgb(156, 170, 198), new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0))));
			this.ilIcons = new ImageList(this.components);
			this.lvTypes = new ListView();
			this.ofd = new OpenFileDialog();
			this.mainMenu1 = new MenuStrip();
			this.menuItem1 = new ToolStripMenuItem();
			this.menuItem2 = new ToolStripMenuItem();
			this.menuItem3 = new ToolStripMenuItem();
			this.menuItem4 = new ToolStripMenuItem();
			this.menuItem5 = new ToolStripSeparator();
			this.menuItem6 = new ToolStripMenuItem();
			this.sfd = new SaveFileDialog();
			this.contextMenu1 = new ContextMenuStrip();
			this.menuItem7 = new ToolStripMenuItem();
			this.diagram = new Diagram();
			this.diagramView = new DiagramView();
			this.SuspendLayout();
			// 
			// ilIcons
			// 
			this.ilIcons.ImageStream = ((ImageListStreamer)(resources.GetObject("ilIcons.ImageStream")));
			this.ilIcons.TransparentColor = Color.Transparent;
			this.ilIcons.Images.SetKeyName(0, "");
			this.ilIcons.Images.SetKeyName(1, "");
			this.ilIcons.Images.SetKeyName(2, "");
			this.ilIcons.Images.SetKeyName(3, "");
			this.ilIcons.Images.SetKeyName(4, "");
			this.ilIcons.Images.SetKeyName(5, "");
			this.ilIcons.Images.SetKeyName(6, "");
			this.ilIcons.Images.SetKeyName(7, "");
			this.ilIcons.Images.SetKeyName(8, "");
			this.ilIcons.Images.SetKeyName(9, "");
			this.ilIcons.Images.SetKeyName(10, "");
			// 
			// lvTypes
			// 
			this.lvTypes.BackColor = Color.FromArgb(156, 170, 198);
			this.lvTypes.Dock = DockStyle.Right;
			this.lvTypes.HideSelection = false;
			this.lvTypes.Items.AddRange(new[] {
												  listViewItem1,
												  listViewItem2,
												  listViewItem3,
												  listViewItem4,
												  listViewItem5,
												  listViewItem6,
												  listViewItem7,
												  listViewItem8,
												  listViewItem9,
												  listViewItem10,
												  listViewItem11,
												  listViewItem12});
			this.lvTypes.LargeImageList = this.ilIcons;
			this.lvTypes.Location = new Point(680, 0);
			this.lvTypes.MultiSelect = false;
			this.lvTypes.Name = "lvTypes";
			this.lvTypes.Size = new Size(104, 541);
			this.lvTypes.TabIndex = 1;
			this.lvTypes.UseCompatibleStateImageBehavior = false;
			// 
			// mainMenu1
			// 
			this.mainMenu1.Items.AddRange(new ToolStripItem[] {
																  this.menuItem1});
			this.menuItem1.DropDownItems.AddRange(new ToolStripItem[] {
																		  this.menuItem2,
																		  this.menuItem3,
																		  this.menuItem4,
																		  this.menuItem5,
																		  this.menuItem6});
			this.menuItem1.Text = "&Diagram";
			// 
			// menuItem2
			// 
			this.menuItem2.Text = "&New";
			this.menuItem2.Click += new EventHandler(this.menuItem2_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Text = "&Save...";
			this.menuItem3.Click += new EventHandler(this.menuItem3_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Text = "&Load...";
			this.menuItem4.Click += new EventHandler(this.menuItem4_Click);
			// 
			// menuItem6
			// 
			this.menuItem6.Text = "E&xit";
			this.menuItem6.Click += new EventHandler(this.menuItem6_Click);
			// 
			// contextMenu1
			// 
			this.contextMenu1.Items.AddRange(new ToolStripItem[] {
																	 this.menuItem7});
			this.contextMenu1.Opened += new EventHandler(this.contextMenu1_Popup);
			// 
			// menuItem7
			// 
			this.menuItem7.Text = "Create annotation";
			this.menuItem7.Click += new EventHandler(this.menuItem7_Click);
			// 
			// diagram
			// 
			this.diagram.AdjustmentHandlesSize = 8;
			this.diagram.AlignToGrid = false;
			this.diagram.AllowLinksRepeat = false;
			this.diagram.AllowSelfLoops = false;
			this.diagram.BackBrush = new MindFusion.Drawing.SolidBrush("#FFE0E9E9");
			this.diagram.DiagramStyle.FontSize = 8;
			this.diagram.LinkBaseShape = MindFusion.Diagramming.Shape.FromId("Circle");
			this.diagram.LinkBaseShapeSize = 4F;
			this.diagram.LinkHeadShape = MindFusion.Diagramming.Shape.FromId("Triangle");
			this.diagram.LinkHeadShapeSize = 8.5F;
			this.diagram.LinkSegments = 2;
			this.diagram.LinkShape = LinkShape.Cascading;
			this.diagram.LinkTextStyle = LinkTextStyle.Follow;
			this.diagram.MeasureUnit = MindFusion.Diagramming.MeasureUnit.Pixel;
			this.diagram.RouteLinks = true;
			this.diagram.RoutingOptions.GridSize = 16;
			this.diagram.RoutingOptions.NodeVicinitySize = 48;
			this.diagram.ShadowsStyle = MindFusion.Diagramming.ShadowsStyle.None;
			this.diagram.ShapeHandlesStyle = HandlesStyle.HatchHandles;
			this.diagram.ShowAnchors = ShowAnchors.Auto;
			this.diagram.ShowDisabledHandles = false;
			this.diagram.SnapToAnchor = SnapToAnchor.OnCreateOrModify;
			this.diagram.TableCaptionHeight = 14;
			this.diagram.TableColumnWidth = 40F;
			this.diagram.TableRowHeight = 14;			
			this.diagram.CellTextEditing += new EventHandler<CellValidationEventArgs>(this.diagram_CellTextEditing);
			this.diagram.Clicked += new EventHandler<DiagramEventArgs>(this.diagram_Clicked);
			this.diagram.GroupDestroyed += new EventHandler<GroupEventArgs>(this.diagram_GroupDestroyed);
			this.diagram.LinkCreated += new EventHandler<LinkEventArgs>(this.diagram_LinkCreated);
			this.diagram.NodeClicked += new EventHandler<NodeEventArgs>(this.diagram_NodeClicked);
			this.diagram.NodeDoubleClicked += new EventHandler<NodeEventArgs>(this.diagram_NodeDoubleClicked);
			this.diagram.NodeTextEditing += new EventHandler<NodeValidationEventArgs>(this.diagram_NodeTextEditing);
			// 
			// diagramView
			// 
			this.diagramView.AllowInplaceEdit = true;
			this.diagramView.Behavior = Behavior.DrawLinks;
			this.diagramView.Diagram = this.diagram;
			this.diagramView.Dock = DockStyle.Fill;
			this.diagramView.LicenseKey = null;
			this.diagramView.Location = new Point(0, 0);
			this.diagramView.ModificationStart = ModificationStart.AutoHandles;
			this.diagramView.Name = "diagramView";
			this.diagramView.Size = new Size(680, 541);
			this.diagramView.TabIndex = 0;
			this.diagramView.Text = "diagramView1";
			// 
			// MainForm
			// 
			this.AutoScaleBaseSize = new Size(5, 13);
			this.ClientSize = new Size(784, 541);
			this.Controls.Add(this.diagramView);
			this.Controls.Add(this.lvTypes);
			this.Controls.Add(this.mainMenu1);
			this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
			this.MainMenuStrip = this.mainMenu1;
			this.Name = "MainForm";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "MindFusion.Diagramming Sample: Telephony";
			this.Load += new EventHandler(this.Form1_Load);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
