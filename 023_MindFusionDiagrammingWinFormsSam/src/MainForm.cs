/*
 * Implements the logic-gate editor window: the user picks a gate, start input, sub-circuit or
 * terminator type in the left-hand list and left-clicks the diagram to place that node, then draws
 * links between nodes. Each node carries a "type|id" tag whose type code is the list index of its
 * toolbox entry. The Generate Result command turns every node into a row of a transaction table
 * (its own id and type, plus the ids and types of its link sources and destination) and hands that
 * table to clsBLL to compute the result and truth table. The result and truth table are then shown
 * in ResultForm. lastNodeId and inputCounter are shared by node creation, New and Load so that ids
 * and start numbers keep increasing within a session.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using MindFusion.Diagramming;
using MindFusion.Diagramming.Layout;
using MindFusion.Drawing;

namespace MindFusion.Diagramming.WinForms.Samples.CS.LogicGates
{
    /// <summary>
    /// Summary description for MainForm.
    /// </summary>
    public class MainForm : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.PageSetupDialog pageSetupDialog1;
        private ListView lsvToolbox;
        private ToolStripMenuItem mnuDiagram;
        private ToolStripMenuItem mitNew;
        private ToolStripMenuItem mitSave;
        private ToolStripMenuItem mitLoad;
        private ToolStripMenuItem mitExit;
        private ToolStripSeparator menuItem5;
        private ToolStripMenuItem mnuSystem;
        private ToolStripMenuItem mitGenerateTruthTable;
        private ToolStripMenuItem menuItem10;
        private ToolStripMenuItem menuItem11;
        private ToolStripMenuItem menuItem12;
        private ToolStripMenuItem menuItem13;
        private ToolStripMenuItem menuItem14;
        private ToolStripMenuItem menuItem15;
        private ToolStripMenuItem menuItem16;
        private ToolStripMenuItem menuItem17;
        private DiagramView view;
        private Diagram diagram;
        private ImageList ilsIcons;
        private MenuStrip mainMenu1;
        private ContextMenuStrip cxmRightClick;
        private SaveFileDialog sfd;
        private OpenFileDialog ofd;
        private Diagram circuits;
        private ToolStripMenuItem menuItem1;

        /// <summary>
        /// Transaction table for the latest Generate Result run; each run replaces it with a fresh
        /// table.
        /// </summary>
        private DataTable dT;
        /// <summary>
        /// Highest id handed out so far; -1 means the next node gets id 0.
        /// </summary>
        private int lastNodeId;
        /// <summary>
        /// Number the next START0 or START1 node will show before its colon; begins at 1.
        /// </summary>
        private int inputCounter;

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// The order of the toolbox items matters: an item's index (AND=0 ... TERMINATOR=10) is the
        /// type code that createNode and every tag check use, and it also matches the image index
        /// in ilsIcons.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem("AND", 0);
            System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem("NAND", 1);
            System.Windows.Forms.ListViewItem listViewItem3 = new System.Windows.Forms.ListViewItem("NOR", 2);
            System.Windows.Forms.ListViewItem listViewItem4 = new System.Windows.Forms.ListViewItem("NOT", 3);
            System.Windows.Forms.ListViewItem listViewItem5 = new System.Windows.Forms.ListViewItem("OR", 4);
            System.Windows.Forms.ListViewItem listViewItem6 = new System.Windows.Forms.ListViewItem("XNOR", 5);
            System.Windows.Forms.ListViewItem listViewItem7 = new System.Windows.Forms.ListViewItem("XOR", 6);
            System.Windows.Forms.ListViewItem listViewItem8 = new System.Windows.Forms.ListViewItem("CIRCUIT", 7);
            System.Windows.Forms.ListViewItem listViewItem9 = new System.Windows.Forms.ListViewItem("START0", 8);
            System.Windows.Forms.ListViewItem listViewItem10 = new System.Windows.Forms.ListViewItem("START1", 9);
            System.Windows.Forms.ListViewItem listViewItem11 = new System.Windows.Forms.ListViewItem("TERMINATOR", 10);
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.pageSetupDialog1 = new System.Windows.Forms.PageSetupDialog();
            this.lsvToolbox = new System.Windows.Forms.ListView();
            this.ilsIcons = new System.Windows.Forms.ImageList(this.components);
            this.view = new MindFusion.Diagramming.WinForms.DiagramView();
            this.diagram = new MindFusion.Diagramming.Diagram();
            this.mainMenu1 = new System.Windows.Forms.MenuStrip();
            this.mnuDiagram = new System.Windows.Forms.ToolStripMenuItem();
            this.mitNew = new System.Windows.Forms.ToolStripMenuItem();
            this.mitSave = new System.Windows.Forms.ToolStripMenuItem();
            this.mitLoad = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem5 = new System.Windows.Forms.ToolStripSeparator();
            this.mitExit = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSystem = new System.Windows.Forms.ToolStripMenuItem();
            this.mitGenerateTruthTable = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem10 = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem11 = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem12 = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem13 = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem14 = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem15 = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem16 = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem17 = new System.Windows.Forms.ToolStripMenuItem();
            this.cxmRightClick = new System.Windows.Forms.ContextMenuStrip();
            this.menuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.sfd = new System.Windows.Forms.SaveFileDialog();
            this.ofd = new System.Windows.Forms.OpenFileDialog();
            this.circuits = new MindFusion.Diagramming.Diagram();
            this.SuspendLayout();
            // 
            // lsvToolbox
            // 
            this.lsvToolbox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(255)))));
            this.lsvToolbox.Dock = System.Windows.Forms.DockStyle.Left;
            this.lsvToolbox.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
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
                    listViewItem11});
            this.lsvToolbox.LargeImageList = this.ilsIcons;
            this.lsvToolbox.Location = new System.Drawing.Point(0, 0);
            this.lsvToolbox.Name = "lsvToolbox";
            this.lsvToolbox.Size = new System.Drawing.Size(244, 541);
            this.lsvToolbox.TabIndex = 0;
            this.lsvToolbox.UseCompatibleStateImageBehavior = false;
            // 
            // ilsIcons
            // 
            this.ilsIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilsIcons.ImageStream")));
            this.ilsIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.ilsIcons.Images.SetKeyName(0, "");
            this.ilsIcons.Images.SetKeyName(1, "");
            this.ilsIcons.Images.SetKeyName(2, "");
            this.ilsIcons.Images.SetKeyName(3, "");
            this.ilsIcons.Images.SetKeyName(4, "");
            this.ilsIcons.Images.SetKeyName(5, "");
            this.ilsIcons.Images.SetKeyName(6, "");
            this.ilsIcons.Images.SetKeyName(7, "");
            this.ilsIcons.Images.SetKeyName(8, "");
            this.ilsIcons.Images.SetKeyName(9, "");
            this.ilsIcons.Images.SetKeyName(10, "");
            // 
            // view
            // 
            this.view.Diagram = this.diagram;
            this.view.Dock = System.Windows.Forms.DockStyle.Fill;
            this.view.InplaceEditFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,
                ((byte)(204)));
            this.view.Location = new System.Drawing.Point(244, 0);
            this.view.Name = "view";
            this.view.Size = new System.Drawing.Size(540, 541);
            this.view.TabIndex = 1;
            this.view.Text = "diagramView1";
            // 
            // diagram
            // 
            this.diagram.AdjustmentHandlesSize = 8F;
            this.diagram.AlignToGrid = false;
            this.diagram.AllowLinksRepeat = false;
            this.diagram.AllowSelfLoops = false;
            this.diagram.AllowUnanchoredLinks = false;
            this.diagram.BackBrush = new MindFusion.Drawing.SolidBrush("#FFE0E0E0");
            this.diagram.DiagramStyle.FontSize = 10F;
            this.diagram.LinkBaseShape = MindFusion.Diagramming.Shape.FromId("Triangle");
            this.diagram.LinkSegments = 3;
            this.diagram.LinkShape = MindFusion.Diagramming.LinkShape.Cascading;
            this.diagram.MeasureUnit = MindFusion.Diagramming.MeasureUnit.Pixel;
            this.diagram.RouteLinks = true;
            this.diagram.RoutingOptions.GridSize = 16F;
            this.diagram.RoutingOptions.NodeVicinitySize = 48F;
            this.diagram.SelectAfterCreate = false;
            this.diagram.SnapToAnchor = MindFusion.Diagramming.SnapToAnchor.OnCreateOrModify;
            this.diagram.TableRowHeight = 14F;
            this.diagram.NodeCreating += new System.EventHandler<MindFusion.Diagramming.NodeValidationEventArgs>(this.diagram_NodeCreating);
            this.diagram.NodeClicked += new System.EventHandler<MindFusion.Diagramming.NodeEventArgs>(this.diagram_NodeClicked);
            this.diagram.Clicked += new System.EventHandler<MindFusion.Diagramming.DiagramEventArgs>(this.diagram_Clicked);
            // 
            // mainMenu1
            // 
            this.mainMenu1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuDiagram,
            this.mnuSystem,
            this.menuItem10});
            // 
            // mnuDiagram
            // 
            this.mnuDiagram.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mitNew,
            this.mitSave,
            this.mitLoad,
            this.menuItem5,
            this.mitExit});
            this.mnuDiagram.Text = "Diagram";
            // 
            // mitNew
            // 
            this.mitNew.Text = "New";
            this.mitNew.Click += new System.EventHandler(this.mitNew_Click);
            // 
            // mitSave
            // 
            this.mitSave.Text = "Save";
            this.mitSave.Click += new System.EventHandler(this.mitSave_Click);
            // 
            // mitLoad
            // 
            this.mitLoad.Text = "Load";
            this.mitLoad.Click += new System.EventHandler(this.mitLoad_Click);
            // 
            // mitExit
            // 
            this.mitExit.Text = "Exit";
            this.mitExit.Click += new System.EventHandler(this.mitExit_Click);
            // 
            // mnuSystem
            // 
            this.mnuSystem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mitGenerateTruthTable});
            this.mnuSystem.Text = "System";
            // 
            // mitGenerateTruthTable
            // 
            this.mitGenerateTruthTable.Text = "&Generate Result";
            this.mitGenerateTruthTable.Click += new System.EventHandler(this.mitGenerateTruthTable_Click);
            // 
            // menuItem10
            // 
            this.menuItem10.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem11,
            this.menuItem12,
            this.menuItem13,
            this.menuItem14,
            this.menuItem15,
            this.menuItem16,
            this.menuItem17});
            this.menuItem10.Text = "Tutorial";
            this.menuItem10.Visible = false;
            // 
            // menuItem11
            // 
            this.menuItem11.Text = "AND Gate";
            // 
            // menuItem12
            // 
            this.menuItem12.Text = "NAND Gate";
            // 
            // menuItem13
            // 
            this.menuItem13.Text = "NOR Gate";
            // 
            // menuItem14
            // 
            this.menuItem14.Text = "NOT Gate";
            // 
            // menuItem15
            // 
            this.menuItem15.Text = "OR Gate";
            // 
            // menuItem16
            // 
            this.menuItem16.Text = "XNOR Gate";
            // 
            // menuItem17
            // 
            this.menuItem17.Text = "XOR Gate";
            // 
            // cxmRightClick
            // 
            this.cxmRightClick.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem1});
            // 
            // menuItem1
            // 
            this.menuItem1.Text = "&Create Annotation";
            // 
            // circuits
            // 

            this.circuits.RouteLinks = true;
            // 
            // MainForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(784, 541);
            this.Controls.Add(this.view);
            this.Controls.Add(this.lsvToolbox);
            this.Controls.Add(this.mainMenu1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.mainMenu1;
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "MindFusion.Diagramming Sample: Logic Gates";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// The diagram object only exists after InitializeComponent, so the link colours are set
        /// after that call; the link line and the arrowhead both get the same dark blue.
        /// </summary>
        public MainForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            diagram.DiagramLinkStyle.Stroke = new MindFusion.Drawing.SolidBrush(System.Drawing.Color.FromArgb(0, 52, 102));
            diagram.DiagramLinkStyle.HeadStroke = new MindFusion.Drawing.SolidBrush(
                System.Drawing.Color.FromArgb(0, 52, 102));
        }

        private void mitNew_Click(object sender, System.EventArgs e)
        {
            // After confirmation the diagram is emptied and both counters return to their start
            // values, so the next node gets id 0 and input number 1; the instruction box is not
            // added back.
            if (MessageBox.Show("Are You Sure", "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                diagram.ClearAll();
                inputCounter = 1;
                lastNodeId = -1;
            }
            
        }

        private void mitSave_Click(object sender, System.EventArgs e)
        {
            // Both Save and Load open in the executable's folder; a file saved here keeps the node
            // tags and texts that Load later parses.
            sfd.InitialDirectory = System.IO.Path.GetDirectoryName(Application.ExecutablePath);
            if(sfd.ShowDialog(this) == DialogResult.OK)
            {
                diagram.SaveToFile(sfd.FileName, true);
            }
        }

        private void mitLoad_Click(object sender, System.EventArgs e)
        {
            ofd.InitialDirectory = System.IO.Path.GetDirectoryName(Application.ExecutablePath);
            if(ofd.ShowDialog(this) == DialogResult.OK)
            {
                try
                {
                    diagram.LoadFromFile(ofd.FileName);
                    // New nodes continue after the loaded nodes' ids and start numbers.
                    lastNodeId = -1;
                    inputCounter = 1;
                    // Rebuilds the counters from the loaded tags. Tags without a "|" are skipped,
                    // such as the instruction box, whose tag 42 splits to the single part "42".
                    // For example, nodes tagged "9|5" with text "3:START1" and "4|2" leave
                    // lastNodeId 5 and inputCounter 4.
                    foreach (ShapeNode node in diagram.Nodes)
                    {
                        string[] typeNID = node.Tag.ToString().Split('|');
                        if (typeNID.Length < 2)
                        {
                            continue;
                        }
                        lastNodeId = Math.Max(lastNodeId, Convert.ToInt32(typeNID[1]));
                        int nodeType = Convert.ToInt32(typeNID[0]);
                        if (nodeType == 8 || nodeType == 9)
                        {
                            inputCounter = Math.Max(inputCounter, Convert.ToInt32(node.Text.Substring(0, node.Text.IndexOf(':'))) + 1);
                        }
                    }
                }
                catch(Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }
        
        private void mitExit_Click(object sender, System.EventArgs e)
        {
            Application.Exit();
        }

        /// <summary>
        /// Builds one transaction row per node, then asks clsBLL for the circuit result and the
        /// truth table and shows both in a modal ResultForm. The first node that clsBLL rejects as
        /// improperly linked, or a sub-circuit whose file cannot be found, stops the whole run
        /// before any form appears.
        /// </summary>
        private void mitGenerateTruthTable_Click(object sender, System.EventArgs e)
        {
            dT = clsBLL.BuildTransactionTable(); // build transaction table

            foreach (ShapeNode node in diagram.Nodes)                                                   // go through all the nodes of the diagram
            {
                string[] typeNID = node.Tag.ToString().Split('|');
                DiagramLinkCollection inLinks = node.IncomingLinks;                                     // get incoming links
                DiagramLinkCollection outLinks = node.OutgoingLinks;                                    // get outgoing links

                if(clsBLL.IsBoxProperlyLinked(Convert.ToInt32(typeNID[0]),inLinks.Count,outLinks.Count))  // if the box is proper linked
                {
                    DataRow dr = dT.NewRow();                                                               // insert a new row in transaction table

                    // Source columns come from the tags of the link origins. With two incoming
                    // links, inLinks[0] fills the First columns and inLinks[1] the Second. If
                    // there are more than two links, no branch matches and those columns keep
                    // their DataRow defaults.
                    if (inLinks.Count == 0)                                                             
                    {
                        dr["FirstSourceID"] = clsBLL.None;
                        dr["SecondSourceID"] = clsBLL.None;
                        dr["FirstSourceType"] = clsBLL.None;
                        dr["SecondSourceType"] = clsBLL.None;
                    }
                    else if (inLinks.Count == 1)
                    {
                        string[] source = inLinks[0].Origin.Tag.ToString().Split('|');
                        dr["FirstSourceID"] = source[1];
                        dr["SecondSourceID"] = clsBLL.None;
                        dr["FirstSourceType"] = source[0];
                        dr["SecondSourceType"] = clsBLL.None;
                    }
                    else if (inLinks.Count == 2)
                    {
                        string[] source1 = inLinks[0].Origin.Tag.ToString().Split('|');
                        string[] source2 = inLinks[1].Origin.Tag.ToString().Split('|');
                        dr["FirstSourceID"] = source1[1];
                        dr["SecondSourceID"] = source2[1];
                        dr["FirstSourceType"] = source1[0];
                        dr["SecondSourceType"] = source2[0];
                    }

                    // Only zero or one outgoing link is handled; with more, the destination
                    // columns keep their defaults.
                    if (outLinks.Count == 0)
                    {
                        dr["DestinationID"] = clsBLL.None;
                        dr["DestinationType"] = clsBLL.None;
                    }
                    else if (outLinks.Count == 1)
                    {
                        string[] destination = outLinks[0].Destination.Tag.ToString().Split('|');
                        dr["DestinationID"] = destination[1];
                        dr["DestinationType"] = destination[0];
                    }

                    dr["CurrentID"] = typeNID[1];                                                           // set CurrentID
                    dr["CurrentType"] = typeNID[0];                                                         // set CurrentType
                    dr["OutputResult"] = clsBLL.None;                                                       // set OutputResult
                    dr["FirstInput"] = clsBLL.None;                                                         // set FirstInput
                    dr["SecondInput"] = clsBLL.None;                                                        // set SecondInput
                    dr["BoxText"] = node.Text;
                    int nodeType = Convert.ToInt32(typeNID[0]);
                    // For a start node the StarterID is the number before the colon, e.g. "2" from
                    // "2:START0".
                    if (nodeType == 8 || nodeType == 9)                                                     // set the existance of starters
                    {
                        dr["StarterID"] = node.Text.Substring(0, node.Text.IndexOf(':'));
                    }
                    // A sub-circuit node stores its file path in its text (set in
                    // diagram_NodeClicked). That file is loaded into the shared circuits diagram,
                    // which is reused for every such node, and the value clsBLL computes for it is
                    // stored as the row's OutputResult. A node still showing "CIRCUIT" normally
                    // ends up in the FileNotFoundException branch.
                    if (nodeType == 7)                                                                      // set Circuit starter
                    {
                        try
                        {
                            circuits.LoadFromFile(node.Text);
                        }
                        catch(System.IO.FileNotFoundException ex)
                        {
                            MessageBox.Show("Please Select a File for the Circuit");
                            return;
                        }
                        dr["OutputResult"] = clsBLL.circuitCalculator(ref circuits);
                    }

                    dT.Rows.Add(dr);                                                                        // add row to transaction table
                }
                else
                {
                    MessageBox.Show("Incorrect Circuit, Please check links");
                    return;
                }
            }

            // The result is computed from the complete transaction table, so this call must come
            // after the loop has added every row.
            int result = clsBLL.CircuitResultBuilder(ref dT);
            
            ResultForm rForm = new ResultForm();
            rForm.SetResult(result.ToString());
            
            DataTable truthTable = clsBLL.BuildTruthTable();                                                // Reset all values and building truth table
            
            // The truth table is built only after the result has been computed from dT; the
            // returned input count is passed to the result form along with the table.
            int inputsCount = clsBLL.TruthTablePrepare(ref dT, ref truthTable);

			rForm.tt = clsBLL.GeneratedTruthTable;
			rForm.SetData(rForm.tt);                                                                        // truth table 
            rForm.dT = truthTable;                                                                          // Set the data table
            rForm.inputsCount = inputsCount;                                                                // Set input count
            rForm.ShowDialog();
            rForm.Dispose();
        }

        private void MainForm_Load(object sender, System.EventArgs e)
        {
            inputCounter = 1;
            // Preselecting the first toolbox entry (AND) lets the first left click create a node
            // without the user picking a type.
            lsvToolbox.Items[0].Selected = true;
            view.ScrollTo(0,0);
            showInstrctionBox();
            lastNodeId = -1;
        }

        /// <summary>
        /// Returns false only when a TERMINATOR (type 10) is requested and a node whose tag starts
        /// with 10 already exists; all other types always pass, so a circuit has at most one
        /// terminator.
        /// </summary>
        private bool notDuplicateTermainteNode(int type)
        {
            if(type == 10)
            {
                foreach (ShapeNode node in diagram.Nodes)                                                
                {
                    string[] typeNID = node.Tag.ToString().Split('|');
                    if (typeNID.Length == 0)
                    {
                        continue;
                    }
                    if(Convert.ToInt32(typeNID[0]) == type)
                    {
                    return false;
                    }
                }
                return true;
            }
            return true;
        }
        
        /// <summary>
        /// Adds a help node tagged with the integer 42 so that diagram_Clicked can find it with
        /// FindNode(42) and remove it after the first left click.
        /// </summary>
        private void showInstrctionBox()
        {
            ShapeNode node = new ShapeNode(diagram);
            node.Bounds = new System.Drawing.RectangleF(10, 10, 250, 50);
            node.Text = "To create a node, select node type from the list on the left, then single-click in the drawing surface on the right.";
            node.Tag = 42;
            node.Brush = new LinearGradientBrush(Color.White, Color.FromArgb(156,170,198), 30);
            diagram.Nodes.Add(node);
        }

        /// <summary>
        /// Creates a 70x70 node whose top-left corner lies 16 units up and left of the click, e.g.
        /// a click at (100,100) gives bounds (84,84,70,70). The node can only be moved, not
        /// resized, and its anchor points come from clsBLL.CreatePattern for the type. The type
        /// code also selects the icon and the label text.
        /// </summary>
        private void createNode(int type, float x, float y)
        {
            lastNodeId++;
            ShapeNode node = diagram.Factory.CreateShapeNode(x-16, y-16, 70, 70);
            node.Transparent = true;
            node.EnabledHandles = AdjustmentHandles.Move;
            // Ids come from lastNodeId, so they are unique within a session and follow creation
            // order.
            node.Tag = type.ToString() + "|" + lastNodeId.ToString();
            node.ImageAlign = ImageAlign.Center;
            node.TextFormat.Alignment = StringAlignment.Center;
            node.TextFormat.LineAlignment = StringAlignment.Far;
            node.AnchorPattern = clsBLL.CreatePattern(type);

            switch (type)
            {
                case 0:
                    node.Image = ilsIcons.Images[0];
                    node.Text = "AND";
                    break;
                
                case 1:
                    node.Image = ilsIcons.Images[1];
                    node.Text = "NAND";
                    break;
                
                case 2:
                    node.Image = ilsIcons.Images[2];
                    node.Text = "NOR";
                    break;
                
                case 3:
                    node.Image = ilsIcons.Images[3];
                    node.Text = "NOT";
                    break;
                
                case 4:
                    node.Image = ilsIcons.Images[4];
                    node.Text = "OR";
                    break;
                
                case 5:
                    node.Image = ilsIcons.Images[5];
                    node.Text = "XNOR";
                    break;
                
                case 6:
                    node.Image = ilsIcons.Images[6];
                    node.Text = "XOR";
                    break;
                
                case 7:
                    node.Image = ilsIcons.Images[7];
                    node.Text = "CIRCUIT";
                    break;
                
                case 8:
                    node.Image = ilsIcons.Images[8];
                    node.Text = inputCounter.ToString() + ":START0";
                    // Only start nodes advance inputCounter, so inputs are numbered 1, 2, 3 in the
                    // order they are placed.
                    inputCounter++;
                    break;
                
                case 9:
                    node.Image = ilsIcons.Images[9];
                    node.Text = inputCounter.ToString() + ":START1";
                    inputCounter++;
                    break;
                
                case 10:
                    node.Image = ilsIcons.Images[10];
                    node.Text = "TERMINATOR";
                    break;
                
                // An unknown type still gets a tag, an anchor pattern and an id, but no image or
                // text.
                default:
                    break;
            }
        }

        private void diagram_Clicked(object sender, MindFusion.Diagramming.DiagramEventArgs e)
        {
            // The help node is removed after any left click while a type is selected, whether a
            // node was created or the terminator warning was shown.
            if(e.MouseButton == MouseButtons.Left)  // Left Mouse Click
            {
                if(lsvToolbox.SelectedItems.Count == 0)
                {
                    return;
                }
                if(notDuplicateTermainteNode(lsvToolbox.SelectedItems[0].Index))
                {
                    createNode(lsvToolbox.SelectedItems[0].Index,e.MousePosition.X,e.MousePosition.Y);
                }
                else
                {
                    MessageBox.Show("There is already a terminator in the circuit");
                }
                ShapeNode node = diagram.FindNode(42) as ShapeNode;
                if(node != null)
                {
                    diagram.Nodes.Remove(node);
                }
                
            }       
            else
            {
                // A right click clears the selection and opens the context menu at the clicked
                // point.
                diagram.Selection.Clear();
                // DocToClient gives view coordinates. Adding the view's X and Y offsets shifts the
                // menu past the toolbox and the menu strip, because the menu is shown relative to the form.
                Point p = view.DocToClient(e.MousePosition);
                p.X = p.X + view.Bounds.X;
                p.Y = p.Y + view.Bounds.Y;
                cxmRightClick.Show(this,p);    //Right Mouse Click
            }
        }

        /// <summary>
        /// Only sub-circuit nodes (type 7) react to clicks: the chosen file path becomes the node
        /// text that Generate Result loads. If the dialog is cancelled, the text stays unchanged.
        /// </summary>
        private void diagram_NodeClicked(object sender, MindFusion.Diagramming.NodeEventArgs e)
        {
            ShapeNode node = e.Node as ShapeNode;
            if(node == null)
            {
                return;
            }

            string[] typeNID = node.Tag.ToString().Split('|');
            if(typeNID.Length == 0)
            {
                return;
            }

            if(Convert.ToInt32(typeNID[0]) == 7)
            {
                if(ofd.ShowDialog() == DialogResult.OK)
                {
                    node.Text = ofd.FileName;
                }
            }
            
            
        }

        /// <summary>
        /// Every node the user tries to draw with the mouse is cancelled, so nodes are placed only
        /// through the click handler and always carry a "type|id" tag.
        /// </summary>
        private void diagram_NodeCreating(object sender, MindFusion.Diagramming.NodeValidationEventArgs e)
        {
            e.Cancel = true;
        }
		
    }
}
