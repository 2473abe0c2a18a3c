/*
 * A Windows Forms window that fills a NodeListView palette with the masters of a Visio stencil so
 * they can be dropped onto a DiagramView. The constructor clears the palette, allows drops on the
 * view and loads Countries.vsx when a stencil folder is found. The File menu's Open command
 * replaces the palette with another chosen .vsx file. StencilFolder finds that folder by searching
 * upward from the executable and caches the result for both uses.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using MindFusion.Diagramming.WinForms;

namespace MindFusion.Diagramming.WinForms.Samples.CS.VisioStencils
{
	///<summary>
	/// Sample application that demonstrates the drag-and-drop 
	/// integration between the NodeListView and DiagramView controls.
	///</summary>
	public class MainForm : Form
	{
		// Required designer variable.
		private System.ComponentModel.IContainer components;
		private MenuStrip mainMenu;
		private ToolStripMenuItem menuItemFile;
		private ToolStripMenuItem menuItemExit;
		private ToolStripMenuItem menuItemOpenStencil;
		private ToolStripSeparator menuItemSep;
		private NodeListView nodeListView;
		private Splitter splitter;
		private string stencilFolder;
		private DiagramView diagramView;
		private Diagram diagram;
		private System.Windows.Forms.Panel panel2;
		private Ruler ruler;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.mainMenu = new System.Windows.Forms.MenuStrip();
            this.menuItemFile = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemOpenStencil = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemSep = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemExit = new System.Windows.Forms.ToolStripMenuItem();
            this.nodeListView = new MindFusion.Diagramming.WinForms.NodeListView();
            this.splitter = new System.Windows.Forms.Splitter();
            this.diagramView = new MindFusion.Diagramming.WinForms.DiagramView();
            this.diagram = new MindFusion.Diagramming.Diagram();
            this.panel2 = new System.Windows.Forms.Panel();
            this.ruler = new MindFusion.Diagramming.WinForms.Ruler();
            this.panel2.SuspendLayout();
            this.ruler.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainMenu
            // 
            this.mainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemFile});
            // 
            // menuItemFile
            // 
            this.menuItemFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemOpenStencil,
            this.menuItemSep,
            this.menuItemExit});
            this.menuItemFile.Text = "&File";
            // 
            // menuItemOpenStencil
            // 
            this.menuItemOpenStencil.ShortcutKeys = System.Windows.Forms.Keys.O | System.Windows.Forms.Keys.Control;
            this.menuItemOpenStencil.Text = "&Open stencil...";
            this.menuItemOpenStencil.Click += new System.EventHandler(this.menuItemOpenStencil_Click);
            // 
            // menuItemExit
            // 
            this.menuItemExit.Text = "E&xit";
            this.menuItemExit.Click += new System.EventHandler(this.menuItemExit_Click);
            // 
            // nodeListView
            // 
            this.nodeListView.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(233)))), ((int)(((byte)(233)))));
            this.nodeListView.Dock = System.Windows.Forms.DockStyle.Left;
            this.nodeListView.Font = new System.Drawing.Font("Segoe UI", 7F);
            this.nodeListView.Location = new System.Drawing.Point(0, 0);
            this.nodeListView.Name = "nodeListView";
            this.nodeListView.Size = new System.Drawing.Size(160, 541);
            this.nodeListView.TabIndex = 1;
            // 
            // splitter
            // 
            this.splitter.Location = new System.Drawing.Point(160, 0);
            this.splitter.Name = "splitter";
            this.splitter.Size = new System.Drawing.Size(6, 541);
            this.splitter.TabIndex = 1;
            this.splitter.TabStop = false;
            // 
            // diagramView
            // 
            this.diagramView.Diagram = this.diagram;
            this.diagramView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.diagramView.LicenseKey = null;
            this.diagramView.Location = new System.Drawing.Point(18, 18);
            this.diagramView.Name = "diagramView";
            this.diagramView.Size = new System.Drawing.Size(600, 523);
            this.diagramView.TabIndex = 0;
            // 
            // diagram
            // 
            this.diagram.ShowGrid = true;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.ruler);
            this.panel2.Controls.Add(this.splitter);
            this.panel2.Controls.Add(this.nodeListView);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(784, 541);
            this.panel2.TabIndex = 2;
            // 
            // ruler
            // 
            this.ruler.AllowDrop = true;
            this.ruler.BackColor = System.Drawing.Color.White;
            this.ruler.Controls.Add(this.diagramView);
            this.ruler.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ruler.Font = new System.Drawing.Font("Segoe UI", 7F);
            this.ruler.ForeColor = System.Drawing.Color.DimGray;
            this.ruler.Location = new System.Drawing.Point(166, 0);
            this.ruler.Name = "ruler";
            this.ruler.ShowIcon = false;
            this.ruler.Size = new System.Drawing.Size(618, 541);
            this.ruler.TabIndex = 2;
            this.ruler.TextColor = System.Drawing.SystemColors.ControlText;
            this.ruler.Unit = MindFusion.Diagramming.MeasureUnit.Inch;
            // 
            // MainForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(784, 541);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.mainMenu);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.mainMenu;
            this.Name = "MainForm";
            this.Text = "MindFusion.Diagramming Sample: Visio Stencils";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.panel2.ResumeLayout(false);
            this.ruler.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion
		public MainForm()
		{
			InitializeComponent();
			nodeListView.ClearNodes();
			diagramView.AllowDrop = true;
			
			// Find the samples folder. We need it in order to 
			// load demo stencils provided with the shape library.
			String folder = this.StencilFolder;
			// With no stencil folder found, the window opens with an empty palette.
			if (!String.IsNullOrEmpty(folder))
			{
				LoadStencil(System.IO.Path.Combine(folder, "Countries.vsx"));
			}
		}

		private void menuItemOpenStencil_Click(object sender, EventArgs e)
		{
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Filter = "Visio stencils (*.vsx)|*.vsx|All Files|*.*||";
			dlg.InitialDirectory = StencilFolder;
			if (dlg.ShowDialog(this) == DialogResult.OK)
			{
				// A file that cannot be read as a stencil leaves the palette as it was.
				try
				{
					LoadStencil(dlg.FileName);
				}
				catch (System.IO.IOException ex)
				{
					MessageBox.Show(this, ex.Message);
				}
			}
			dlg.Dispose();
		}

		private void LoadStencil(String fileName)
		{
			MindFusion.Diagramming.VisioStencil stencil =
				MindFusion.Diagramming.VisioStencil.LoadFromXml(fileName);
			// The palette is cleared only after the stencil has loaded, so a load that throws
			// keeps the previous nodes.
			nodeListView.ClearNodes();
			// Each master becomes one VisioNode tied to this diagram and is listed under its
			// universal name.
			foreach (MindFusion.Vsx.Master<Color, Image> master in stencil.Masters)
			{
				MindFusion.Diagramming.VisioNode node = 
					new MindFusion.Diagramming.VisioNode(diagram);
				node.Content = MindFusion.Diagramming.VisioContent.Create(
					stencil, master.UniversalName);
				nodeListView.AddNode(node, master.UniversalName);
			}
		}

		private void menuItemExit_Click(object sender, EventArgs e)
		{
			// This form is the one passed to Application.Run, so closing it ends the application.
			this.Close();
		}

		public string StencilFolder
		{
			get
			{
				// return the samples stencil folder if not known yet
				if (String.IsNullOrEmpty(stencilFolder))
				{
					// Checks the executable's directory and then each parent for a
					// Redistributable\VisioStencils subfolder, keeping the first match; when none
					// matches, the field stays empty and the search runs again on the next read.
					System.IO.DirectoryInfo dir = 
						new System.IO.DirectoryInfo(
							System.IO.Path.GetDirectoryName(Application.ExecutablePath));
					while (dir != null)
					{
						String folder = System.IO.Path.Combine(
							dir.FullName, "Redistributable\\VisioStencils");
						if (System.IO.Directory.Exists(folder))
						{
							stencilFolder = folder;
							break;
						}
						dir = dir.Parent;
					}
				}
				return stencilFolder;
			}
		}
	}
}
