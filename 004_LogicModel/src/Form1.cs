/*
 * Builds a logic-model editor in which table templates from a side palette are dropped onto a
 * diagram and fall into one of three side-by-side containers. The constructor styles links, loads
 * four embedded icon images, registers six two-column table templates with the palette and creates
 * the Input, Output and Outcomes containers. After that, work is event driven: a new node is
 * resized, renumbered and placed in a container, and window resizes lay the containers out again.
 * A right-click on a cell stores that cell in clickedCell and opens a menu; the menu handler then
 * adds or deletes a row of the clicked cell's table.
 */
using MindFusion.Diagramming.WinForms;
using MindFusion.Diagramming;
using MindFusion.Drawing;
using System;
using System.Linq;
using System.Windows.Forms;
using System.Reflection;
using System.IO;
using System.Drawing;
using MindFusion.Diagramming.WinForms.Controls;
using SolidBrush = MindFusion.Drawing.SolidBrush;
using Pen = MindFusion.Drawing.Pen;
namespace LogicModel
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Shared by every table; its item texts are compared literally in cMenu_ItemClicked, so
        /// renaming an item here also means changing that comparison.
        /// </summary>
        ContextMenuStrip cMenu;
        /// <summary>
        /// Set by the right-click handler and read by the menu handler, so the menu always acts on
        /// the cell last right-clicked.
        /// </summary>
        TableNode.Cell clickedCell = null;
        public Form1()
        {
            InitializeComponent();
            // Only the part of the label from the first "https" onward is made clickable; if the
            // text has no "https", no link area is added.
            int linkIndex = linkLabel1.Text.IndexOf("https");
            if (linkIndex > -1)
                linkLabel1.Links.Add(linkIndex, linkLabel1.Text.Length - 1, "www.mindfusion.eu/flowchart-net.html");
            diagram1.CellClicked += diagram1_CellClicked;
            //// Sets the standard link shapes
            diagram1.LinkShape = LinkShape.Cascading;
            // With cascading links, this makes routes use horizontal and vertical segments in
            // steps; diagram1_LinkCreated fixes each new link at three segments.
            diagram1.LinkCascadeOrientation = MindFusion.Diagramming.Orientation.Horizontal;
            diagram1.LinkHeadShape = ArrowHeads.Triangle;
            diagram1.LinkHeadShapeSize = 4;
            //// Sets the style of links
            Theme theme = new Theme();
            DiagramLinkStyle linkElementStyle = new DiagramLinkStyle();
            linkElementStyle.Brush = new SolidBrush(Color.FromArgb(192, 192, 192));
            linkElementStyle.Stroke = new SolidBrush(Color.FromArgb(80, 80, 80));
            // Registering the style on the theme for the DiagramLink type gives every link the
            // same fill and stroke without styling each link as it is created.
            theme.RegisterStyle(typeof(DiagramLink), linkElementStyle);
            diagram1.Theme = theme;
            //// Initializes rows context menu
            cMenu = new ContextMenuStrip();
            cMenu.Items.Add("Add row");
            cMenu.Items.Add("Delete row");
            cMenu.ItemClicked += cMenu_ItemClicked;
            //// First table node
            TableNode tableNode1 = new TableNode();
            tableNode1.RowHeight = 20;
            // Two columns by four rows: column 0 holds the icon and column 1 the caption text, a
            // layout every table here and the row menu rely on.
            tableNode1.RedimTable(2, 4);
            tableNode1.Caption = "Investment";
            tableNode1.Pen = new Pen(Color.FromArgb(192, 192, 192));
            tableNode1.CaptionHeight = 25.0F;
            tableNode1.CaptionBrush = new SolidBrush(Color.White);
            tableNode1.CaptionBackBrush = new SolidBrush(Color.FromArgb(247, 150, 70));
            tableNode1[1, 0].Text = "People";
            tableNode1[1, 1].Text = "Money";
            tableNode1[1, 2].Text = "Technology";
            tableNode1[1, 3].Text = "Space";
            Assembly assembly = Assembly.GetExecutingAssembly();
            // Loads the four icons in this fixed order, so images[0] to images[3] map to orange,
            // red, blue and green; tables four to six all share images[3].
            var images = new string[] { "orange", "red", "blue", "green" }.Select(name =>
            {
                var fileName = string.Format("LogicModel.Resources.{0}.png", name);
                // The stream stays open: the image reads from it for as long as it lives.
                Stream stream = assembly.GetManifestResourceStream(fileName);
                return Image.FromStream(stream);
            }).ToArray();
            // The table's Tag keeps its icon so that "Add row" can give a new row the same image
            // as the existing rows.
            tableNode1.Tag = images[0];
            
            for (int i = 0; i < tableNode1.Rows.Count; i++)
            {
                tableNode1[0, i].Image = images[0];
                // Each text cell's Tag holds its row index; "Delete row" reads it to know which
                // row to remove, and arrangeTags keeps it in step after changes.
                tableNode1[1,i].Tag = i;
            }
            tableNode1.Brush = new LinearGradientBrush(Color.FromArgb(252, 213, 181), Color.FromArgb(248, 234, 223));
            tableNode1.Bounds = new RectangleF(0, 0, 50, 50);
            // The table goes into the palette as a template and is not placed on the diagram here;
            // copies reach the diagram by drag and drop and trigger diagram1_NodeCreated.
            nodeListView1.AddNode(tableNode1);
            //// Second table node
            TableNode tableNode2 = new TableNode();
            tableNode2.RowHeight = 20;
            tableNode2.RedimTable(2, 11);
            tableNode2.Caption = "Resources";
            tableNode2.Pen = new Pen(Color.FromArgb(192, 192, 192));
            tableNode2.CaptionHeight = 25.0F;
            tableNode2.CaptionBrush = new SolidBrush(Color.White);
            tableNode2.CaptionBackBrush = new SolidBrush(Color.FromArgb(248, 104, 70));
            tableNode2[1, 0].Text = "Teachers";
            tableNode2[1, 1].Text = "Consultants";
            tableNode2[1, 2].Text = "Experts";
            tableNode2[1, 3].Text = "Donations";
            tableNode2[1, 4].Text = "Fees";
            tableNode2[1, 5].Text = "Software";
            tableNode2[1, 6].Text = "Hardware";
            tableNode2[1, 7].Text = "Online Communities";
            tableNode2[1, 8].Text = "Office Rooms";
            tableNode2[1, 9].Text = "Rented Space";
            tableNode2[1, 10].Text = "Campus Room";
            tableNode2.Tag = images[1];
            for (int i = 0; i < tableNode2.Rows.Count; i++)
            {
                tableNode2[0, i].Image = images[1];
                tableNode2[1, i].Tag = i;
            }
            tableNode2.Brush = new LinearGradientBrush(Color.FromArgb(239, 164, 147), Color.FromArgb(248, 221, 215));
            tableNode2.Bounds = new RectangleF(0, 0, 50, 50);
            nodeListView1.AddNode(tableNode2);
            //// Third table node
            TableNode tableNode3 = new TableNode();
            tableNode3.RowHeight = 20;
            tableNode3.RedimTable(2, 6);
            tableNode3.Caption = "Activities";
            tableNode3.Pen = new Pen(Color.FromArgb(192, 192, 192));
            tableNode3.CaptionHeight = 25.0F;
            tableNode3.CaptionBrush = new SolidBrush(Color.White);
            tableNode3.CaptionBackBrush = new SolidBrush(Color.FromArgb(94, 162, 255));
            tableNode3[1, 0].Text = "Training Classes";
            tableNode3[1, 1].Text = "Community Meetings";
            tableNode3[1, 2].Text = "Published Materials";
            tableNode3[1, 3].Text = "Reports";
            tableNode3[1, 4].Text = "Support Events";
            tableNode3[1, 5].Text = "Conferences";
            tableNode3.Tag = images[2];
            for (int i = 0; i < tableNode3.Rows.Count; i++)
            {
                tableNode3[0, i].Image = images[2];
                tableNode3[1, i].Tag = i;
            }
            tableNode3.Brush = new LinearGradientBrush(Color.FromArgb(153, 193, 247), Color.FromArgb(208, 223, 245));
            tableNode3.Bounds = new RectangleF(0, 0, 50, 50);
            nodeListView1.AddNode(tableNode3);
            //// Fourth table node
            TableNode tableNode4 = new TableNode();
            tableNode4.RowHeight = 20;
            tableNode4.RedimTable(2, 5);
            tableNode4.Caption = "Participants";
            tableNode4.Pen = new Pen(Color.FromArgb(192, 192, 192));
            tableNode4.CaptionHeight = 25.0f;
            tableNode4.CaptionBrush = new SolidBrush(Color.White);
            tableNode4.CaptionBackBrush = new SolidBrush(Color.FromArgb(94, 162, 255));
            tableNode4[1, 0].Text = "Larger Audience";
            tableNode4[1, 1].Text = "Greater Diversity";
            tableNode4[1, 2].Text = "Longer Courses";
            tableNode4[1, 3].Text = "Higher Satisfaction";
            tableNode4[1, 4].Text = "Bigger Involvement";
            tableNode4.Tag = images[3];
            for (int i = 0; i < tableNode4.Rows.Count; i++)
            {
                tableNode4[0, i].Image = images[3];
                tableNode4[1, i].Tag = i;
            }
            tableNode4.Brush = new LinearGradientBrush(Color.FromArgb(153, 193, 247), Color.FromArgb(208, 223, 245));
            tableNode4.Bounds = new RectangleF(0, 0, 50, 50);
            nodeListView1.AddNode(tableNode4);
            //// Fifth table node
            TableNode tableNode5 = new TableNode();
            tableNode5.RowHeight = 20;
            tableNode5.RedimTable(2, 5);
            tableNode5.Caption = "Students";
            tableNode5.Pen = new Pen(Color.FromArgb(192, 192, 192));
            tableNode5.CaptionHeight = 25.0f;
            tableNode5.CaptionBrush = new SolidBrush(Color.White);
            tableNode5.CaptionBackBrush = new SolidBrush(Color.FromArgb(153, 176, 105));
            tableNode5[1, 0].Text = "Higher Grades";
            tableNode5[1, 1].Text = "Self-Development";
            tableNode5[1, 2].Text = "Better Competiveness";
            tableNode5[1, 3].Text = "Self Confidence";
            tableNode5[1, 4].Text = "Professional Realization";
            tableNode5.Tag = images[3];
            for (int i = 0; i < tableNode5.Rows.Count; i++)
            {
                tableNode5[0, i].Image = images[3];
                tableNode5[1, i].Tag = i;
            }
            tableNode5.Brush = new LinearGradientBrush(Color.FromArgb(179, 206, 122), Color.FromArgb(217, 221, 210));
            tableNode5.Bounds = new RectangleF(0, 0, 50, 50);
            nodeListView1.AddNode(tableNode5);
            //// Sixth table node
            TableNode tableNode6 = new TableNode();
            tableNode6.RowHeight = 20;
            tableNode6.RedimTable(2, 6);
            tableNode6.Caption = "Teachers";
            tableNode6.Pen = new Pen(Color.FromArgb(192, 192, 192));
            tableNode6.CaptionHeight = 25.0f;
            tableNode6.CaptionBrush = new SolidBrush(Color.White);
            tableNode6.CaptionBackBrush = new SolidBrush(Color.FromArgb(153, 176, 105));
            tableNode6[1, 0].Text = "Qalification";
            tableNode6[1, 1].Text = "Experience";
            tableNode6[1, 2].Text = "Organizational Skills";
            tableNode6[1, 3].Text = "Extra Income";
            tableNode6[1, 4].Text = "Connections";
            tableNode6[1, 5].Text = "Community Work";
            tableNode6.Tag = images[3];
            for (int i = 0; i < tableNode6.Rows.Count; i++)
            {
                tableNode6[0, i].Image = images[3];
                tableNode6[1, i].Tag = i;
            }
            tableNode6.Brush = new LinearGradientBrush(Color.FromArgb(179, 206, 122), Color.FromArgb(217, 221, 210));
            tableNode6.Bounds = new RectangleF(0, 0, 50, 50);
            nodeListView1.AddNode(tableNode6);
            //// Input Container
            ContainerNode containerNode1 = diagram1.Factory.CreateContainerNode(0, 0, 20, 20);
            // The integer Tag is the container's slot from left to right; resizeContainers casts
            // it to int and uses it to compute the horizontal position.
            containerNode1.Tag = 0;
            containerNode1.Caption = "Input";
            containerNode1.CaptionBrush = new SolidBrush(Color.White);
            containerNode1.CaptionBackBrush = new SolidBrush(Color.FromArgb(250, 182, 125));
            containerNode1.Brush = new LinearGradientBrush(Color.FromArgb(250, 230, 213), Color.FromArgb(247, 239, 231));
            containerNode1.Pen = new Pen(Color.FromArgb(80, 80, 80));
            containerNode1.CaptionBrush = new SolidBrush(Color.FromArgb(80, 80, 80));
            containerNode1.CaptionHeight = 10;
            containerNode1.AllowAddChildren = true;
            // Turning off growing and shrinking keeps the size set by resizeContainers when tables
            // are added or removed, and turning off folding keeps the caption from collapsing the
            // panel.
            containerNode1.AutoGrow = containerNode1.AutoShrink = containerNode1.Foldable = false;
            //// Output Container
            ContainerNode containerNode2 = diagram1.Factory.CreateContainerNode(0, 0, 20, 20);
            containerNode2.Tag = 1;
            containerNode2.Caption = "Output";
            containerNode2.Pen = new Pen(Color.FromArgb(80, 80, 80));
            containerNode2.CaptionBrush = new SolidBrush(Color.FromArgb(80, 80, 80));
            containerNode2.CaptionBackBrush = new SolidBrush(Color.FromArgb(94, 162, 255));
            containerNode2.Brush = new LinearGradientBrush(Color.FromArgb(193, 217, 249), Color.FromArgb(233, 241, 252));
            containerNode2.CaptionHeight = 10;
            containerNode2.AllowAddChildren = true;
            containerNode2.AutoShrink = false;
            containerNode2.AutoGrow = false;
            containerNode2.Foldable = false;
            //// Outcomes Container
            ContainerNode containerNode3 = diagram1.Factory.CreateContainerNode(0, 0, 20, 20);
            containerNode3.Tag = 2;
            containerNode3.Caption = "Outcomes";
            containerNode3.Pen = new Pen(Color.FromArgb(80, 80, 80));
            containerNode3.CaptionBrush = new SolidBrush(Color.FromArgb(80, 80, 80));
            containerNode3.CaptionBackBrush = new SolidBrush(Color.FromArgb(168, 192, 120));
            containerNode3.Brush = new LinearGradientBrush(Color.FromArgb(209, 224, 180), Color.FromArgb(235, 238, 229));
            containerNode3.CaptionHeight = 10;
            containerNode3.AllowAddChildren = true;
            containerNode3.AutoGrow = false;
            containerNode3.AutoShrink = false;
            containerNode3.Foldable = false;
            // Must run after all three containers exist, since it lays out only the containers
            // present in diagram1.Nodes.
            resizeContainers();
        }
        /// <summary>
        /// Only a right-click opens the menu; the cell is stored first because the menu's click
        /// handler runs later and has no other way to know the target.
        /// </summary>
        void diagram1_CellClicked(object sender, CellEventArgs e)
        {
            if (e.MouseButton == MouseButtons.Right)
            {
                clickedCell = e.Cell;
                cMenu.Show(Cursor.Position);
            }
        }
        /// <summary>
        /// Splits the visible document area into three columns: each container is 27% wide and 96%
        /// high, with a 2% top margin, and its left edge is at 2% plus 34% per Tag step. With a
        /// visible width of 1000, tags 0, 1 and 2 start at 20, 360 and 700, each 270 wide, leaving
        /// gaps of 70 and a right margin of 30.
        /// </summary>
        private void resizeContainers()
        {
            // Converting the client rectangle into document coordinates keeps the layout matched
            // to what is visible, whatever the view's scroll position or zoom.
            var containersTotalBounds = diagramView1.ClientToDoc(diagramView1.ClientRectangle);
            foreach (var node in diagram1.Nodes)
            {
                ContainerNode container = node as ContainerNode;
                if (container != null)
                {
                    // The cast works only when every container carries an int Tag, as the three
                    // made in the constructor do.
                    int tag = (int)container.Tag;
                    container.Bounds = new RectangleF(
                    containersTotalBounds.Left + containersTotalBounds.Width * (0.02F + tag * .34F),
                    containersTotalBounds.Top + containersTotalBounds.Height * 0.02F,
                    containersTotalBounds.Width * 0.27F, containersTotalBounds.Height * 0.96F); 
                }
            }
        }
        /// <summary>
        /// Acts only when a cell has been right-clicked; after an add or a delete the table is
        /// resized and its row tags renumbered, and this also happens when a deletion is declined.
        /// </summary>
        void cMenu_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (clickedCell != null)
            {
                TableNode tNode = clickedCell.Table;
                if (e.ClickedItem.Text.Equals("Add row"))
                {
                    tNode.AddRow();
                    // The new row is the last one, so index Rows.Count - 1 addresses it; its icon
                    // comes from the table's Tag, set when the template was built.
                    tNode[0, tNode.Rows.Count - 1].Image = tNode.Tag as Image;
                    tNode[1, tNode.Rows.Count - 1].Text = "[edit text]";
                }
                else if (e.ClickedItem.Text.Equals("Delete row"))
                {
                    // Closes the menu first so that it does not stay open behind the modal
                    // confirmation box.
                    cMenu.Close();
                    string message = "Do you want to delete row " + clickedCell.Text + "?";
                    string title = "Confirm Delete";
                    MessageBoxButtons buttons = MessageBoxButtons.YesNo;
                    DialogResult result = MessageBox.Show(message, title, buttons);
                    // Only text cells in column 1 carry an int Tag, so a right-click on the icon
                    // column still asks for confirmation but deletes nothing.
                    if (result == DialogResult.Yes && clickedCell.Tag is int)
                    {
                        int tagIndex = (int)clickedCell.Tag;
                        // The stored index is reliable only because arrangeTags renumbers the tags
                        // after every add and delete; without that, deleting row 1 of four would
                        // leave tags 0, 2, 3, and the next deletion could remove the wrong row.
                        tNode.DeleteRow(tagIndex);
                    }
                }
                resizeNode(tNode);
                arrangeTags(tNode);
            }
        }
        //// Arranging rows tag to actual index
        private void arrangeTags(TableNode tNode)
        {
            // Rewrites each column-1 tag to its current position, so after row 1 is deleted from
            // rows tagged 0 to 3 the remaining rows are tagged 0, 1, 2.
            for (int i = 0; i < tNode.RowCount; i++)
                tNode[1, i].Tag = i;
        }
        //// Resizing node size to fit table size
        private void resizeNode(TableNode tNode)
        {
            // Fits the table to its text first, then shrinks the icon column to 5 and widens the
            // node by 5, so a table fitted to 120 wide ends up 125 wide.
            tNode.ResizeToFitText(false);
            tNode.Columns[0].Width = 5;
            tNode.Bounds = new RectangleF(tNode.Bounds.Location,
            new SizeF(tNode.Bounds.Width + 5, tNode.Bounds.Height));
        }
        //// When the node is added, resizes it and lock in the container 
        private void diagram1_NodeCreated(object sender, NodeEventArgs e)
        {
            // Containers and other node types skip the resize and renumbering, but every new node
            // still goes through the container search below.
            TableNode tNode = e.Node as TableNode;
            if (tNode != null)
            {
                resizeNode(tNode);
                arrangeTags(tNode);
            }
            // The cast check skips every node that is not a container, so only a container whose
            // area holds the corner can take the new node; the return stops after the first match.
            foreach (DiagramNode containerNode in diagram1.Nodes)
            {
                // The node joins the first container that holds its top-left corner. A table
                // dropped outside every container stays free on the diagram.
                if (containerNode.ContainsPoint(e.Node.Bounds.Location))
                {
                    ContainerNode container = containerNode as ContainerNode;
                    if (container != null)
                    {
                        container.Add(e.Node);
                        return;
                    }
                }
            }
        }
        //// When the form is resized maintains the Containers Size
        private void diagramView1_ClientSizeChanged(object sender, EventArgs e)
        {
            // Lays the containers out again for the new view size, then reroutes all links to fit
            // the new positions.
            resizeContainers();
            diagram1.RouteAllLinks();
        }
        private void diagram1_LinkCreated(object sender, LinkEventArgs e)
        {
            // Each new link gets three segments, which with the horizontal cascading shape set in
            // the constructor gives a horizontal, vertical, horizontal step.
            e.Link.SegmentCount = 3;
        }
    }
}
