/*
 * Shows a window that either loads a flowchart from flowchart.xml beside the executable or builds
 * a random one, and arranges it with a decision layout that starts from the node keyed "start".
 * The constructor sets the shared diagram, link and node styles once. It also keeps three brushes
 * and a pen in fields for the random builder. The random builder creates nodes level by level from
 * a queue and then calls Arrange itself. The Layout button runs Arrange on whatever diagram is
 * currently shown.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using MindFusion.Drawing;
using MindFusion.Diagramming;
using MindFusion.Diagramming.Layout;

using Brush = MindFusion.Drawing.Brush;
using Pen = MindFusion.Drawing.Pen;
using SolidBrush = MindFusion.Drawing.SolidBrush;

namespace MindFusion.Diagramming.WinForms.Samples.CS.DecisionLayout
{
	/// <summary>
	/// Summary description for MainForm.
	/// </summary>
	public class MainForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private MindFusion.Diagramming.WinForms.DiagramView diagramView1;
		private MindFusion.Diagramming.Diagram diagram1;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button layoutButton;
		private System.Windows.Forms.Button createRandomButton;
		private System.Windows.Forms.Button loadSampleButton;
		/// <summary>
		/// Brushes and pen shared by every node the random builder creates, so they are built once
		/// here rather than for each node.
		/// </summary>
		Brush terminalBrush;
		Brush decisionBrush;
		Brush normalBrush;
		Pen terminalPen;

		public MainForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			diagram1.EffectsProvider = new MindFusion.Diagramming.EffectsProvider();

			diagramView1.AllowInplaceEdit = true;

			// Each gradient runs at 90 degrees from the same pale colour to a colour that marks
			// the node kind: terminal, decision or normal.
			terminalBrush = new LinearGradientBrush(Color.FromArgb(224, 233, 233), Color.FromArgb(206, 0, 0), 90);
			decisionBrush = new LinearGradientBrush(Color.FromArgb(224, 233, 233), Color.FromArgb(97, 106, 127), 90);
			normalBrush = new LinearGradientBrush(Color.FromArgb(224, 233, 233), Color.FromArgb(156, 170, 198), 90);
			terminalPen = new Pen(Color.FromArgb(206, 0, 0));
			terminalPen.Width = 0.6f;
			// The compound array splits the pen width into two bands, 0 to 0.2 and 0.8 to 1, so
			// terminals get a double outline.
			terminalPen.CompoundArray = new float[] {0f, 0.2f, 0.8f, 1f};

			diagram1.DiagramStyle.ShadowBrush = new SolidBrush(Color.FromArgb(110, Color.Black));
			diagram1.DiagramStyle.FontFamily = "Arial";
			diagram1.DiagramStyle.FontSize = 7;

			diagram1.ShadowOffsetX = 2;
			diagram1.ShadowOffsetY = 2;

			diagram1.DiagramLinkStyle.Brush = new SolidBrush(Color.FromArgb(90, 121, 165));
			diagram1.DiagramLinkStyle.Stroke = new SolidBrush(Color.FromArgb(45, 57, 86));
			diagram1.DiagramLinkStyle.ShadowBrush = new SolidBrush(Color.Transparent);
			diagram1.DiagramLinkStyle.TextBrush = new SolidBrush(Color.FromArgb(0, 0, 139));
			diagram1.DiagramLinkStyle.FontStyle = FontStyle.Bold;

			diagram1.LinkHeadShape = ArrowHeads.Triangle;
			diagram1.LinkHeadShapeSize = 3.50f;

			diagram1.ShapeNodeStyle.Effects.Add(new GlassEffect());
			diagram1.ShapeNodeStyle.Effects.Add(new SmoothShadowEffect());
		}

		private void layoutButton_Click(object sender, System.EventArgs e)
		{
			Arrange();
		}

		private void Arrange()
		{
			MindFusion.Diagramming.Layout.DecisionLayout layout = new MindFusion.Diagramming.Layout.DecisionLayout();
			layout.HorizontalPadding = 10;
			layout.VerticalPadding = 10;
			// The layout roots its tree at the node found by the key "start", which the random
			// builder sets as START's Tag.
			layout.StartNode = diagram1.FindNode("start");
			layout.Arrange(diagram1);
		}

		private void loadSampleButton_Click(object sender, System.EventArgs e)
		{

			// The sample file is looked for only in the executable's own folder.
			string fileName = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Application.ExecutablePath), "flowchart.xml");
			if(System.IO.File.Exists(fileName))
			{
				diagram1.LoadFromXml(fileName);
			}
			else
			{
				MessageBox.Show("Cannot find '" + fileName + "'.");
			}
		}

		private void createRandomButton_Click(object sender, System.EventArgs e)
		{
			// Clears the previous chart so each click builds a fresh one.
			diagram1.ClearAll();

			Factory f = diagram1.Factory;

			// Every node is created at 0,0 with size 30x10; real positions come only from the
			// Arrange call at the end.
			ShapeNode first = f.CreateShapeNode(0, 0, 30, 10);
			first.Brush = terminalBrush;
			first.Pen = terminalPen;
			first.Text = "START";
			first.Tag = "start";
			first.Shape = Shapes.Ellipse;

			ShapeNode last = f.CreateShapeNode(0, 0, 30, 10);
			last.Brush = terminalBrush;
			last.Pen = terminalPen;
			last.Text = "END";
			last.Shape = Shapes.Ellipse;

			// Collects each node once its outgoing links are made.
			ArrayList all = new ArrayList();
			Queue lastLevel = new Queue();
			// Each queue entry is one whole level of new nodes, held in an ArrayList.
			lastLevel.Enqueue(new ArrayList(new ShapeNode[] {first}));
			// The seed is the current millisecond, 0 to 999, so repeated clicks usually give
			// different charts.
			Random rnd = new Random(DateTime.Now.Millisecond);
			int level = 0;
			int maxLevel = 10;
		
			while(lastLevel.Count > 0)
			{
				ArrayList currentLevel = new ArrayList();
				bool branchCreated = false;
				ArrayList thisLevel = (ArrayList)lastLevel.Dequeue();
				for(int i = 0; i < thisLevel.Count; i++)
				{
					ShapeNode node = (ShapeNode)thisLevel[i];
					// Only generated decision nodes carry a bool Tag (set to true below). START's
					// string Tag does not count, so START gets a single unlabelled link.
					bool isDecision = node.Tag is bool;
					ShapeNode targetNode = null;

					// A decision node always gets exactly two outgoing links, labelled YES and NO
					// in that order.
					int linkCount = isDecision ? 2 : 1;
					string[] linkText = isDecision ? new string[] {"YES", "NO"} : new string[] {""};
					for(int j = 0; j < linkCount; j++)
					{
						// rnd.Next(10) gives 0..9, so a link makes a new node with probability
						// (9 - level)/10: 9/10 on the START level, 4/10 at level 5, none from
						// level 9 on.
						bool branch = (rnd.Next(10) > level);
						// The last node of a level always makes at least one new node if none has
						// yet, so every level before maxLevel passes a node down.
						if(!branchCreated && i == thisLevel.Count-1)
							branch = true;
						if(level == maxLevel)
							branch = false;

						DiagramLink link;
						if(branch)
						{
							// rnd.Next(3) returns 0 to 2, so a new node is a decision with
							// probability 2 in 3. It can only be one when its parent is not a
							// decision, so two decisions never follow each other directly.
							bool decision = rnd.Next(3) > 0 && !isDecision;

							ShapeNode other = f.CreateShapeNode(0, 0, 30, 10);
							if(decision)
							{
								other.Shape = Shapes.Decision;
								other.AnchorPattern = AnchorPattern.Decision2In2Out;
								other.Brush = decisionBrush;
								other.Text = "Decision";
								other.Tag = true;
							}
							else
							{
								other.Shape = Shapes.Rectangle;
								other.Brush = normalBrush;
								other.Text = "Operation";
							}
							link = f.CreateDiagramLink(node, other);
							currentLevel.Add(other);
							branchCreated = true;
						}
						else
						{
							if(level == maxLevel || lastLevel.Count == 0)
							{
								link = f.CreateDiagramLink(node, last);
							}
							else
							{
								ShapeNode next = null;
								while(next == targetNode)
									next = (ShapeNode)all[rnd.Next(all.Count)];
								link = f.CreateDiagramLink(node, next);
								targetNode = next;
							}
						}
						link.Text = linkText[j];
					}
					// The node joins the list only after all its links are made.
					all.Add(node);
				}
				if(currentLevel.Count > 0)
					lastLevel.Enqueue(currentLevel);
				// With the two checks above the loop always runs 11 times, START plus 10
				// generated levels.
				level++;
			}

			// Lays out the chart at once, because all nodes were created at the same point.
			Arrange();
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only on an explicit dispose, not when called from a
			// finalizer.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.diagramView1 = new MindFusion.Diagramming.WinForms.DiagramView();
			this.diagram1 = new MindFusion.Diagramming.Diagram();
			this.panel1 = new System.Windows.Forms.Panel();
			this.createRandomButton = new System.Windows.Forms.Button();
			this.loadSampleButton = new System.Windows.Forms.Button();
			this.layoutButton = new System.Windows.Forms.Button();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			//
			// diagramView1
			//
			this.diagramView1.Diagram = this.diagram1;
			this.diagramView1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.diagramView1.Location = new System.Drawing.Point(0, 0);
			this.diagramView1.Name = "diagramView1";
			this.diagramView1.Size = new System.Drawing.Size(784, 528);
			this.diagramView1.TabIndex = 0;
			this.diagramView1.Text = "diagramView1";
			//
			// diagram1
			//
			this.diagram1.BackBrush = new MindFusion.Drawing.SolidBrush("#FFFFFFFF");
			//
			// panel1
			//
			this.panel1.Controls.Add(this.createRandomButton);
			this.panel1.Controls.Add(this.loadSampleButton);
			this.panel1.Controls.Add(this.layoutButton);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(0, 528);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(784, 34);
			this.panel1.TabIndex = 1;
			//
			// createRandomButton
			//
			this.createRandomButton.Location = new System.Drawing.Point(235, 6);
			this.createRandomButton.Name = "createRandomButton";
			this.createRandomButton.Size = new System.Drawing.Size(174, 23);
			this.createRandomButton.TabIndex = 2;
			this.createRandomButton.Text = "Layout Random Diagram";
			this.createRandomButton.UseVisualStyleBackColor = true;
			this.createRandomButton.Click += new System.EventHandler(this.createRandomButton_Click);
			//
			// loadSampleButton
			//
			this.loadSampleButton.Location = new System.Drawing.Point(12, 6);
			this.loadSampleButton.Name = "loadSampleButton";
			this.loadSampleButton.Size = new System.Drawing.Size(113, 23);
			this.loadSampleButton.TabIndex = 0;
			this.loadSampleButton.Text = "Load Sample";
			this.loadSampleButton.UseVisualStyleBackColor = true;
			this.loadSampleButton.Click += new System.EventHandler(this.loadSampleButton_Click);
			//
			// layoutButton
			//
			this.layoutButton.Location = new System.Drawing.Point(131, 6);
			this.layoutButton.Name = "layoutButton";
			this.layoutButton.Size = new System.Drawing.Size(75, 23);
			this.layoutButton.TabIndex = 1;
			this.layoutButton.Text = "Layout";
			this.layoutButton.UseVisualStyleBackColor = true;
			this.layoutButton.Click += new System.EventHandler(this.layoutButton_Click);
			//
			// MainForm
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6, 13);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(784, 562);
			this.Controls.Add(this.diagramView1);
			this.Controls.Add(this.panel1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "MainForm";
			this.Text = "MindFusion.Diagramming Sample: Decision Layout";
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
