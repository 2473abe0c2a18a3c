using Microsoft.VisualBasic;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Data;
using System.Data.Odbc;
using System.Data.SqlTypes;
using MindFusion.Diagramming;
using Microsoft.VisualBasic.CompilerServices;

namespace MindFusion.Diagramming.WinForms.Samples.VB.Genealogy
{
	[global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
	public class MainForm : Form
	{

		public MainForm()
		{
			// Handlers are hooked before InitializeComponent; no menu can act until a right click
			// sets pointedBox.
			this.Load += new EventHandler(MainForm_Load);
			this.Closed += new EventHandler(MainForm_Closed);

			pointedBox = null;

			//required by the Designer
			InitializeComponent();
		}

		//Form overrides dispose to clean up the component list.
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private System.ComponentModel.IContainer components;

		//NOTE: The following procedure is required by the Windows Form Designer
		//It can be modified using the Windows Form Designer.  
		//Do not modify it using the code editor.
		[DebuggerStepThrough()]
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(MainForm));
			this.dbConn = new OdbcConnection();
			this.OleDbUpdateCommand1 = new OdbcCommand();
			this.OleDbSelectCommand1 = new OdbcCommand();
			this.localView = new DiagramView();
			this.localDiagram = new MindFusion.Diagramming.Diagram();
			this.OleDbInsertCommand1 = new OdbcCommand();
			this.Splitter1 = new Splitter();
			this.view = new DiagramView();
			this.diagram = new MindFusion.Diagramming.Diagram();
			this.OleDbDeleteCommand1 = new OdbcCommand();
			this.MenuItem2 = new MenuItem();
			this.dbPersonAdapter = new OdbcDataAdapter();
			this.MenuItem1 = new MenuItem();
			this.dbChartAdapter = new OdbcDataAdapter();
			this.OleDbDeleteCommand2 = new OdbcCommand();
			this.OleDbInsertCommand2 = new OdbcCommand();
			this.OleDbSelectCommand2 = new OdbcCommand();
			this.OleDbUpdateCommand2 = new OdbcCommand();
			this.cmBox = new ContextMenu();
			this.chartSet = new ChartSet();
			this.personSet = new PersonDataSet();
			((System.ComponentModel.ISupportInitialize)this.chartSet).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.personSet).BeginInit();
			this.SuspendLayout();
			// 
			// dbConn
			// 
			this.dbConn.ConnectionString = resources.GetString("dbConn.ConnectionString");
			// 
			// OleDbUpdateCommand1
			// 
			this.OleDbUpdateCommand1.CommandText = resources.GetString("OleDbUpdateCommand1.CommandText");
			this.OleDbUpdateCommand1.Connection = this.dbConn;
			this.OleDbUpdateCommand1.Parameters.AddRange(new OdbcParameter[] { new OdbcParameter("BirthDate", OdbcType.Date, 0, "BirthDate"), new OdbcParameter("Male", OdbcType.Bit, 2, "Male"), new OdbcParameter("Name", OdbcType.NVarChar, 100, "Name"), new OdbcParameter("Parent1", OdbcType.Int, 0, ParameterDirection.Input, false, (byte)10, (byte)0, "Parent1", DataRowVersion.Current, null), new OdbcParameter("Parent2", OdbcType.Int, 0, ParameterDirection.Input, false, (byte)10, (byte)0, "Parent2", DataRowVersion.Current, null), new OdbcParameter("Photo", OdbcType.VarBinary, 0, "Photo"), new OdbcParameter("Original_ID", OdbcType.Int, 0, ParameterDirection.Input, false, (byte)10, (byte)0, "ID", DataRowVersion.Original, null), new OdbcParameter("Original_BirthDate", OdbcType.Date, 0, ParameterDirection.Input, false, (byte)0, (byte)0, "BirthDate", DataRowVersion.Original, null), new OdbcParameter("Original_BirthDate1", OdbcType.Date, 0, ParameterDirection.Input, false, (byte)0, (byte)0, "BirthDate", DataRowVersion.Original, null), new OdbcParameter("Original_Male", OdbcType.Bit, 2, ParameterDirection.Input, false, (byte)0, (byte)0, "Male", DataRowVersion.Original, null), new OdbcParameter("Original_Name", OdbcType.NVarChar, 100, ParameterDirection.Input, false, (byte)0, (byte)0, "Name", DataRowVersion.Original, null), new OdbcParameter("Original_Name1", OdbcType.NVarChar, 100, ParameterDirection.Input, false, (byte)0, (byte)0, "Name", DataRowVersion.Original, null), new OdbcParameter("Original_Photo", OdbcType.VarBinary, 0, ParameterDirection.Input, false, (byte)0, (byte)0, "Photo", DataRowVersion.Original, null), new OdbcParameter("Original_Photo1", OdbcType.VarBinary, 0, ParameterDirection.Input, false, (byte)0, (byte)0, "Photo", DataRowVersion.Original, null) });
			// 
			// OleDbSelectCommand1
			// 
			this.OleDbSelectCommand1.CommandText = "SELECT BirthDate, ID, Male, Name, Parent1, Parent2, Photo FROM Person";
			this.OleDbSelectCommand1.Connection = this.dbConn;
			// 
			// localView
			// 
			this.localView.Diagram = this.localDiagram;
			this.localView.Dock = DockStyle.Fill;
			this.localView.Location = new Point(416, 0);
			this.localView.Name = "localView";
			this.localView.Size = new Size(368, 562);
			this.localView.TabIndex = 9;
			this.localView.Text = "DiagramView1";
			// 
			// localDiagram
			// 
			this.localDiagram.AllowLinksRepeat = false;
			this.localDiagram.AllowSelfLoops = false;
			this.localDiagram.AllowSplitLinks = true;
			this.localDiagram.BackBrush = new MindFusion.Drawing.SolidBrush("#FFFFF5EE");
			this.localDiagram.LinkEndsMovable = false;
			this.localDiagram.SelectAfterCreate = false;
			this.localDiagram.ShapeHandlesStyle = MindFusion.Diagramming.HandlesStyle.HatchHandles3;
			// 
			// OleDbInsertCommand1
			// 
			this.OleDbInsertCommand1.CommandText = "INSERT INTO Person(BirthDate, Male, Name, Parent1, Parent2, Photo) VALUES (?, ?," +
	" ?, ?, ?, ?)";
			this.OleDbInsertCommand1.Connection = this.dbConn;
			this.OleDbInsertCommand1.Parameters.AddRange(new OdbcParameter[] { new OdbcParameter("BirthDate", OdbcType.Date, 0, "BirthDate"), new OdbcParameter("Male", OdbcType.Bit, 2, "Male"), new OdbcParameter("Name", OdbcType.NVarChar, 100, "Name"), new OdbcParameter("Parent1", OdbcType.Int, 0, ParameterDirection.Input, false, (byte)10, (byte)0, "Parent1", DataRowVersion.Current, null), new OdbcParameter("Parent2", OdbcType.Int, 0, ParameterDirection.Input, false, (byte)10, (byte)0, "Parent2", DataRowVersion.Current, null), new OdbcParameter("Photo", OdbcType.VarBinary, 0, "Photo") });
			// 
			// Splitter1
			// 
			this.Splitter1.Location = new Point(413, 0);
			this.Splitter1.Name = "Splitter1";
			this.Splitter1.Size = new Size(3, 562);
			this.Splitter1.TabIndex = 8;
			this.Splitter1.TabStop = false;
			// 
			// view
			// 
			this.view.Diagram = this.diagram;
			this.view.Dock = DockStyle.Left;
			this.view.Location = new Point(0, 0);
			this.view.Name = "view";
			this.view.Size = new Size(413, 562);
			this.view.TabIndex = 7;
			this.view.Text = "DiagramView1";
			// 
			// diagram
			// 
			this.diagram.AllowLinksRepeat = false;
			this.diagram.AllowSelfLoops = false;
			this.diagram.AllowSplitLinks = true;
			this.diagram.BackBrush = new MindFusion.Drawing.SolidBrush("#FFF5F5F5");
			this.diagram.LinkEndsMovable = false;
			this.diagram.ShapeHandlesStyle = MindFusion.Diagramming.HandlesStyle.HatchHandles3;
			// 
			// OleDbDeleteCommand1
			// 
			this.OleDbDeleteCommand1.CommandText = "DELETE FROM Person WHERE (ID = ?) AND (BirthDate = ? OR ? IS NULL AND BirthDate IS NULL) AND (Male = ?) AND (Name = ? OR ? IS NULL AND Name IS NULL) AND (Photo = ? OR ? IS NULL AND Photo IS NULL)";
			this.OleDbDeleteCommand1.Connection = this.dbConn;
			this.OleDbDeleteCommand1.Parameters.AddRange(new OdbcParameter[] { new OdbcParameter("Original_ID", OdbcType.Int, 0, ParameterDirection.Input, false, (byte)10, (byte)0, "ID", DataRowVersion.Original, null), new OdbcParameter("Original_BirthDate", OdbcType.Date, 0, ParameterDirection.Input, false, (byte)0, (byte)0, "BirthDate", DataRowVersion.Original, null), new OdbcParameter("Original_BirthDate1", OdbcType.Date, 0, ParameterDirection.Input, false, (byte)0, (byte)0, "BirthDate", DataRowVersion.Original, null), new OdbcParameter("Original_Male", OdbcType.Bit, 2, ParameterDirection.Input, false, (byte)0, (byte)0, "Male", DataRowVersion.Original, null), new OdbcParameter("Original_Name", OdbcType.NVarChar, 100, ParameterDirection.Input, false, (byte)0, (byte)0, "Name", DataRowVersion.Original, null), new OdbcParameter("Original_Name1", OdbcType.NVarChar, 100, ParameterDirection.Input, false, (byte)0, (byte)0, "Name", DataRowVersion.Original, null), new OdbcParameter("Original_Photo", OdbcType.VarBinary, 0, ParameterDirection.Input, false, (byte)0, (byte)0, "Photo", DataRowVersion.Original, null), new OdbcParameter("Original_Photo1", OdbcType.VarBinary, 0, ParameterDirection.Input, false, (byte)0, (byte)0, "Photo", DataRowVersion.Original, null) });
			// 
			// MenuItem2
			// 
			this.MenuItem2.Index = 1;
			this.MenuItem2.Text = "Show relatives";
			// 
			// dbPersonAdapter
			// 
			this.dbPersonAdapter.DeleteCommand = this.OleDbDeleteCommand1;
			this.dbPersonAdapter.InsertCommand = this.OleDbInsertCommand1;
			this.dbPersonAdapter.SelectCommand = this.OleDbSelectCommand1;
			this.dbPersonAdapter.TableMappings.AddRange(new System.Data.Common.DataTableMapping[] { new System.Data.Common.DataTableMapping("Table", "Person", new System.Data.Common.DataColumnMapping[] { new System.Data.Common.DataColumnMapping("ID", "ID"), new System.Data.Common.DataColumnMapping("Name", "Name"), new System.Data.Common.DataColumnMapping("BirthDate", "BirthDate"), new System.Data.Common.DataColumnMapping("Photo", "Photo"), new System.Data.Common.DataColumnMapping("Parent1", "Parent1"), new System.Data.Common.DataColumnMapping("Parent2", "Parent2"), new System.Data.Common.DataColumnMapping("Male", "Male") }) });
			this.dbPersonAdapter.UpdateCommand = this.OleDbUpdateCommand1;
			// 
			// MenuItem1
			// 
			this.MenuItem1.Index = 0;
			this.MenuItem1.Text = "Properties";
			// 
			// dbChartAdapter
			// 
			this.dbChartAdapter.DeleteCommand = this.OleDbDeleteCommand2;
			this.dbChartAdapter.InsertCommand = this.OleDbInsertCommand2;
			this.dbChartAdapter.SelectCommand = this.OleDbSelectCommand2;
			this.dbChartAdapter.TableMappings.AddRange(new System.Data.Common.DataTableMapping[] { new System.Data.Common.DataTableMapping("Table", "FlowChart", new System.Data.Common.DataColumnMapping[] { new System.Data.Common.DataColumnMapping("ID", "ID"), new System.Data.Common.DataColumnMapping("FlowChart", "FlowChart") }) });
			this.dbChartAdapter.UpdateCommand = this.OleDbUpdateCommand2;
			// 
			// OleDbDeleteCommand2
			// 
			this.OleDbDeleteCommand2.CommandText = "DELETE FROM FlowChart";
			this.OleDbDeleteCommand2.Connection = this.dbConn;
			// 
			// OleDbInsertCommand2
			// 
			this.OleDbInsertCommand2.CommandText = "INSERT INTO FlowChart(FlowChart) VALUES (?)";
			this.OleDbInsertCommand2.Connection = this.dbConn;
			this.OleDbInsertCommand2.Parameters.AddRange(new OdbcParameter[] { new OdbcParameter("FlowChart", OdbcType.NVarChar, 50, "FlowChart") });
			// 
			// OleDbSelectCommand2
			// 
			this.OleDbSelectCommand2.CommandText = "SELECT FlowChart, ID FROM FlowChart";
			this.OleDbSelectCommand2.Connection = this.dbConn;
			// 
			// OleDbUpdateCommand2
			// 
			this.OleDbUpdateCommand2.CommandText = "UPDATE FlowChart SET FlowChart = ? WHERE (ID = ?) AND (FlowChart = ? OR ? IS NUL" + "L AND FlowChart IS NULL)";
			this.OleDbUpdateCommand2.Connection = this.dbConn;
			this.OleDbUpdateCommand2.Parameters.AddRange(new OdbcParameter[] { new OdbcParameter("FlowChart", OdbcType.NVarChar, 50, "FlowChart"), new OdbcParameter("Original_ID", OdbcType.Int, 0, ParameterDirection.Input, false, (byte)10, (byte)0, "ID", DataRowVersion.Original, null), new OdbcParameter("Original_FlowChart", OdbcType.NVarChar, 50, ParameterDirection.Input, false, (byte)0, (byte)0, "FlowChart", DataRowVersion.Original, null), new OdbcParameter("Original_FlowChart1", OdbcType.NVarChar, 50, ParameterDirection.Input, false, (byte)0, (byte)0, "FlowChart", DataRowVersion.Original, null) });
			// 
			// cmBox
			// 
			this.cmBox.MenuItems.AddRange(new MenuItem[] { this.MenuItem1, this.MenuItem2 });
			// 
			// chartSet
			// 
			this.chartSet.DataSetName = "ChartSet";
			this.chartSet.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
			// 
			// personSet
			// 
			this.personSet.DataSetName = "PersonDataSet";
			this.personSet.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
			// 
			// MainForm
			// 
			this.AutoScaleBaseSize = new Size(5, 13);
			this.ClientSize = new Size(784, 562);
			this.Controls.Add(this.localView);
			this.Controls.Add(this.Splitter1);
			this.Controls.Add(this.view);
			this.Icon = (Icon)resources.GetObject("$this.Icon");
			this.Name = "MainForm";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "MindFusion.Diagramming Sample: Genealogy";
			((System.ComponentModel.ISupportInitialize)this.chartSet).EndInit();
			((System.ComponentModel.ISupportInitialize)this.personSet).EndInit();
			this.ResumeLayout(false);

		}

		private DiagramView view {
			get { return this._view; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				this._view = value;
			}
		}
		[AccessedThroughProperty("view")]
		private DiagramView _view;

		[AccessedThroughProperty("dbConn")]
		private OdbcConnection _dbConn;

		private OdbcConnection dbConn {
			get { return this._dbConn; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				this._dbConn = value;
			}
		}

		[AccessedThroughProperty("OleDbUpdateCommand1")]
		private OdbcCommand _OleDbUpdateCommand1;

		private OdbcCommand OleDbUpdateCommand1 {
			get { return this._OleDbUpdateCommand1; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				this._OleDbUpdateCommand1 = value;
			}
		}

		[AccessedThroughProperty("OleDbSelectCommand1")]
		private OdbcCommand _OleDbSelectCommand1;

		private OdbcCommand OleDbSelectCommand1 {
			get { return this._OleDbSelectCommand1; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				this._OleDbSelectCommand1 = value;
			}
		}

		[AccessedThroughProperty("localView")]
		private DiagramView _localView;

		private DiagramView localView {
			get { return this._localView; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				this._localView = value;
			}
		}

			[AccessedThroughProperty("localDiagram")]
			private MindFusion.Diagramming.Diagram _localDiagram;
			/// <summary>
			/// Moves the five handlers from the old diagram to the new one, so that any diagram
			/// assigned here is wired and a replaced one no longer calls into the form.
			/// </summary>
			private MindFusion.Diagramming.Diagram localDiagram {
				get { return this._localDiagram; }
				[MethodImpl(MethodImplOptions.Synchronized)]
				set {
					EventHandler<MindFusion.Diagramming.LinkEventArgs> __handlerLinkCreated = this.localDiagram_LinkCreated;
					EventHandler<MindFusion.Diagramming.LinkValidationEventArgs> __handlerLinkDeleting = this.localDiagram_LinkDeleting;
					EventHandler<MindFusion.Diagramming.NodeEventArgs> __handlerNodeCreated = this.localDiagram_NodeCreated;
					EventHandler<MindFusion.Diagramming.NodeValidationEventArgs> __handlerNodeDeleting = this.localDiagram_NodeDeleting;
					EventHandler<MindFusion.Diagramming.NodeEventArgs> __handlerNodeModified = this.localDiagram_NodeModified;

					MindFusion.Diagramming.Diagram tmp = this._localDiagram;
					if (tmp != null) {
						tmp.LinkCreated -= __handlerLinkCreated;
						tmp.LinkDeleting -= __handlerLinkDeleting;
						tmp.NodeCreated -= __handlerNodeCreated;
						tmp.NodeDeleting -= __handlerNodeDeleting;
						tmp.NodeModified -= __handlerNodeModified;
					}
					this._localDiagram = value;
					tmp = this._localDiagram;
					if (tmp != null) {
						tmp.LinkCreated += __handlerLinkCreated;
						tmp.LinkDeleting += __handlerLinkDeleting;
						tmp.NodeCreated += __handlerNodeCreated;
						tmp.NodeDeleting += __handlerNodeDeleting;
						tmp.NodeModified += __handlerNodeModified;
					}
				}
			}

		[AccessedThroughProperty("OleDbInsertCommand1")]
		private OdbcCommand _OleDbInsertCommand1;

		private OdbcCommand OleDbInsertCommand1 {
			get { return this._OleDbInsertCommand1; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				this._OleDbInsertCommand1 = value;
			}
		}

		[AccessedThroughProperty("Splitter1")]
		private Splitter _Splitter1;

		private Splitter Splitter1 {
			get { return this._Splitter1; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				this._Splitter1 = value;
			}
		}

			[AccessedThroughProperty("diagram")]
			private MindFusion.Diagramming.Diagram _diagram;
			/// <summary>
			/// Same handler move as for localDiagram, plus NodeClicked, which drives the context
			/// menu.
			/// </summary>
			private MindFusion.Diagramming.Diagram diagram {
				get { return this._diagram; }
				[MethodImpl(MethodImplOptions.Synchronized)]
				set {
					EventHandler<MindFusion.Diagramming.NodeEventArgs> __handlerNodeCreated = this.diagram_NodeCreated;
					EventHandler<MindFusion.Diagramming.NodeEventArgs> __handlerNodeClicked = this.diagram_NodeClicked;
					EventHandler<MindFusion.Diagramming.LinkEventArgs> __handlerLinkCreated = this.diagram_LinkCreated;
					EventHandler<MindFusion.Diagramming.LinkValidationEventArgs> __handlerLinkDeleting = this.diagram_LinkDeleting;
					EventHandler<MindFusion.Diagramming.NodeValidationEventArgs> __handlerNodeDeleting = this.diagram_NodeDeleting;
					EventHandler<MindFusion.Diagramming.NodeEventArgs> __handlerNodeModified = this.diagram_NodeModified;

					MindFusion.Diagramming.Diagram tmp = this._diagram;
					if (tmp != null) {
						tmp.NodeCreated -= __handlerNodeCreated;
						tmp.NodeClicked -= __handlerNodeClicked;
						tmp.LinkCreated -= __handlerLinkCreated;
						tmp.LinkDeleting -= __handlerLinkDeleting;
						tmp.NodeDeleting -= __handlerNodeDeleting;
						tmp.NodeModified -= __handlerNodeModified;
					}
					this._diagram = value;
					tmp = this._diagram;
					if (tmp != null) {
						tmp.NodeCreated += __handlerNodeCreated;
						tmp.NodeClicked += __handlerNodeClicked;
						tmp.LinkCreated += __handlerLinkCreated;
						tmp.LinkDeleting += __handlerLinkDeleting;
						tmp.NodeDeleting += __handlerNodeDeleting;
						tmp.NodeModified += __handlerNodeModified;
					}
				}
			}

		[AccessedThroughProperty("OleDbDeleteCommand1")]
		private OdbcCommand _OleDbDeleteCommand1;

		private OdbcCommand OleDbDeleteCommand1 {
			get { return this._OleDbDeleteCommand1; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				this._OleDbDeleteCommand1 = value;
			}
		}

		[AccessedThroughProperty("MenuItem2")]
		private MenuItem _MenuItem2;

			private MenuItem MenuItem2 {
				get { return this._MenuItem2; }
				[MethodImpl(MethodImplOptions.Synchronized)]
				set {
					EventHandler __handlerClick = this.MenuItem2_Click;
					MenuItem tmp = this._MenuItem2;
					if (tmp != null) {
						tmp.Click -= __handlerClick;
					}
					this._MenuItem2 = value;
					tmp = this._MenuItem2;
					if (tmp != null) {
						tmp.Click += __handlerClick;
					}
				}
			}

		[AccessedThroughProperty("dbPersonAdapter")]
		private OdbcDataAdapter _dbPersonAdapter;

		private OdbcDataAdapter dbPersonAdapter {
			get { return this._dbPersonAdapter; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				// RowUpdated supplies database-generated IDs to new Person rows.
				OdbcRowUpdatedEventHandler __handlerRowUpdated = this.dbPersonAdapter_RowUpdated;
				OdbcDataAdapter tmp = this._dbPersonAdapter;
				if (tmp != null) {
					tmp.RowUpdated -= __handlerRowUpdated;
				}
				this._dbPersonAdapter = value;
				tmp = this._dbPersonAdapter;
				if (tmp != null) {
					tmp.RowUpdated += __handlerRowUpdated;
				}
			}
		}

		[AccessedThroughProperty("MenuItem1")]
		private MenuItem _MenuItem1;

			private MenuItem MenuItem1 {
				get { return this._MenuItem1; }
				[MethodImpl(MethodImplOptions.Synchronized)]
				set {
					EventHandler __handlerClick = this.MenuItem1_Click;
					MenuItem tmp = this._MenuItem1;
					if (tmp != null) {
						tmp.Click -= __handlerClick;
					}
					this._MenuItem1 = value;
					tmp = this._MenuItem1;
					if (tmp != null) {
						tmp.Click += __handlerClick;
					}
				}
			}

		[AccessedThroughProperty("dbChartAdapter")]
		private OdbcDataAdapter _dbChartAdapter;

		private OdbcDataAdapter dbChartAdapter {
			get { return this._dbChartAdapter; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				this._dbChartAdapter = value;
			}
		}

		[AccessedThroughProperty("OleDbDeleteCommand2")]
		private OdbcCommand _OleDbDeleteCommand2;

		private OdbcCommand OleDbDeleteCommand2 {
			get { return this._OleDbDeleteCommand2; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				this._OleDbDeleteCommand2 = value;
			}
		}

		[AccessedThroughProperty("OleDbInsertCommand2")]
		private OdbcCommand _OleDbInsertCommand2;

		private OdbcCommand OleDbInsertCommand2 {
			get { return this._OleDbInsertCommand2; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				this._OleDbInsertCommand2 = value;
			}
		}

		[AccessedThroughProperty("OleDbSelectCommand2")]
		private OdbcCommand _OleDbSelectCommand2;

		private OdbcCommand OleDbSelectCommand2 {
			get { return this._OleDbSelectCommand2; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				this._OleDbSelectCommand2 = value;
			}
		}

		[AccessedThroughProperty("OleDbUpdateCommand2")]
		private OdbcCommand _OleDbUpdateCommand2;

		private OdbcCommand OleDbUpdateCommand2 {
			get { return this._OleDbUpdateCommand2; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				this._OleDbUpdateCommand2 = value;
			}
		}

		[AccessedThroughProperty("cmBox")]
		private ContextMenu _cmBox;

		private ContextMenu cmBox {
			get { return this._cmBox; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				this._cmBox = value;
			}
		}

		[AccessedThroughProperty("chartSet")]
		private ChartSet _chartSet;

		internal virtual ChartSet chartSet {
			get { return this._chartSet; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				this._chartSet = value;
			}
		}

		[AccessedThroughProperty("personSet")]
		private PersonDataSet _personSet;

		internal virtual PersonDataSet personSet {
			get { return this._personSet; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				this._personSet = value;
			}
		}

		private void MainForm_Load(System.Object sender, System.EventArgs e)
		{
			// The connection stays open for the whole session and is closed only in
			// MainForm_Closed.
			dbConn.Open();

			dbPersonAdapter.Fill(personSet);
			dbChartAdapter.Fill(chartSet);

			// Only the first FlowChart row is read; the close handler keeps the table at one row.
			if (chartSet.Tables["FlowChart"].Rows.Count > 0) {
				// load diagram
				diagram.LoadFromString(chartSet.FlowChart[0]["FlowChart"] as string);

				// load photos
				foreach (PersonDataSet.PersonRow person in personSet.Tables["Person"].Rows) {
					// Photos are not in the saved diagram text, so they are restored from the
					// Person table by matching IDs.
					if (!person.IsPhotoNull()) {
						ShapeNode box = GetNodeByID(person.ID);
						if (box != null) {
							System.IO.MemoryStream ms = new System.IO.MemoryStream(person.Photo);
							Person p = (Person)box.Tag;
							p.Photo = System.Drawing.Image.FromStream(ms);
							box.Tag = p;
							box.Image = p.Photo;
						}
					}
				}
			}
		}

		/// <summary>
		/// Every node must be a ShapeNode whose Tag is a Person, or the casts throw; returns null
		/// when no node has the ID.
		/// </summary>
		private ShapeNode GetNodeByID(int id)
		{
			foreach (ShapeNode box in diagram.Nodes) {
				Person p = (Person)box.Tag;
				if (id == p.Id)
					return box;
			}
			return null;
		}

		/// <summary>
		/// Gives a new node its Person and inserts the database row; the row is inserted even if
		/// the dialog is cancelled, and then it holds the defaults below.
		/// </summary>
		private void AfterBoxCreated(ShapeNode b)
		{
			Person p = new Person();
			p.BirthDate = new System.DateTime(1980, 1, 1);
			p.Name = "unnamed";
			p.MaleOrFemale = true;

			PersonPropsForm f = new PersonPropsForm(p);
			if (f.ShowDialog(this) == DialogResult.OK) {

				p.BirthDate = f.BirthDate;
				p.Name = f.PersonName;
				p.Photo = f.Photo;
				p.MaleOrFemale = f.MaleOrFemale;

				b.Image = p.Photo;
				b.ImageAlign = MindFusion.Drawing.ImageAlign.Fit;
				b.Text = p.Name;

				StringFormat sf = new StringFormat();
				sf.LineAlignment = StringAlignment.Far;
				sf.Alignment = StringAlignment.Center;
				b.TextFormat = sf;

				if (p.MaleOrFemale) {
					b.Pen = new MindFusion.Drawing.Pen(Color.DarkSlateBlue, 0);
					b.Brush = new MindFusion.Drawing.SolidBrush(Color.LightBlue);
				} else {
					b.Pen = new MindFusion.Drawing.Pen(Color.HotPink, 0);
					b.Brush = new MindFusion.Drawing.SolidBrush(Color.Pink);
				}
			}
			f.Dispose();

			//in db
			byte[] photoBytes = null;
			if (p.Photo != null) {
				System.IO.MemoryStream ms = new System.IO.MemoryStream();
				// Photos are stored as JPEG bytes; no photo becomes a null column.
				p.Photo.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
				photoBytes = ms.ToArray();
			}

			//add to the data set and commit
			PersonDataSet.PersonRow dataRow = personSet.Person.AddPersonRow(p.BirthDate, p.MaleOrFemale, p.Name, 0, 0, photoBytes);
			// Update raises RowUpdated, which writes the new identity into dataRow, so ID can only
			// be read after this call.
			dbPersonAdapter.Update(personSet);
			p.Id = dataRow.ID;
			b.Tag = p;
		}

		/// <summary>
		/// Saves the chart on close: delete all rows, then insert one, so the load handler's row 0
		/// is always the latest diagram.
		/// </summary>
		private void MainForm_Closed(object sender, System.EventArgs e)
		{
			// clear chart table
			dbChartAdapter.DeleteCommand.ExecuteNonQuery();

			// remove node images from the diagram
			foreach (ShapeNode node in diagram.Nodes) {
				// Images are stripped from nodes and Tags before saving, so the diagram text holds
				// no photos; they live only in the Person table.
				node.Image = null;
				Person p = (Person)node.Tag;
				p.Photo = null;
				node.Tag = p;
			}

			// write chart data (person photos are already set)
			dbChartAdapter.InsertCommand.Parameters.Clear();
			// Parameters are rebuilt with a value because the command is run directly rather than
			// through the adapter.
			dbChartAdapter.InsertCommand.Parameters.AddWithValue("FlowChart", diagram.SaveToString(SaveToStringFormat.Xml, true));
			dbChartAdapter.InsertCommand.ExecuteNonQuery();

			dbConn.Close();
		}

		private void dbPersonAdapter_RowUpdated(object sender, System.Data.Odbc.OdbcRowUpdatedEventArgs e)
		{
			if (e.StatementType == System.Data.StatementType.Insert) {
				// @@IDENTITY must be queried on the same connection that ran the insert, or it
				// would not return this row's ID.
				int newID = System.Convert.ToInt32((new OdbcCommand("select @@IDENTITY", dbConn)).ExecuteScalar());
				e.Row["ID"] = newID;
			}
		}

		/// <summary>
		/// Relies on pointedBox from the last right click. The update matches original column
		/// values, so a row changed elsewhere updates nothing and the adapter raises
		/// DBConcurrencyException.
		/// </summary>
		private void MenuItem1_Click(System.Object sender, System.EventArgs e)
		{
			// change properties of selected node
			Person p = (Person)(pointedBox.Tag);

			PersonPropsForm f = new PersonPropsForm(p);
			if (f.ShowDialog(this) == DialogResult.OK) {
				p.BirthDate = f.BirthDate;
				p.Name = f.PersonName;
				p.Photo = f.Photo;
				p.MaleOrFemale = f.MaleOrFemale;

				pointedBox.Image = p.Photo;
				pointedBox.Text = p.Name;

				if (p.MaleOrFemale) {
					pointedBox.Pen = new MindFusion.Drawing.Pen(Color.DarkSlateBlue, 0);
					pointedBox.Brush = new MindFusion.Drawing.SolidBrush(Color.LightBlue);
				} else {
					pointedBox.Pen = new MindFusion.Drawing.Pen(Color.HotPink, 0);
					pointedBox.Brush = new MindFusion.Drawing.SolidBrush(Color.Pink);
				}
			}
			f.Dispose();

			byte[] photoBytes = null;
			if (p.Photo != null) {
				System.IO.MemoryStream ms = new System.IO.MemoryStream();
				p.Photo.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
				photoBytes = ms.ToArray();
			}


			//set in DataSet
			PersonDataSet.PersonRow dataRow = personSet.Person.FindByID(p.Id);
			dataRow.BeginEdit();
			dataRow.BirthDate = p.BirthDate;
			dataRow.Name = p.Name;
			dataRow.Male = p.MaleOrFemale;
			if (photoBytes == null) {
				dataRow.SetPhotoNull();
			} else {
				dataRow.Photo = photoBytes;
			}
			dataRow.EndEdit();

			//commit changes
			dbPersonAdapter.Update(personSet);
			pointedBox.Tag = p;
			// The menu target is consumed here, so Properties needs a fresh right click.
			pointedBox = null;
		}

		/// <summary>
		/// Rebuilds the local view from the pointed node and its direct neighbours. A neighbour
		/// gets one copy per link, so a node linked both ways appears twice.
		/// </summary>
		private void MenuItem2_Click(System.Object sender, System.EventArgs e)
		{
			localDiagram.ClearAll();

			// pointedBox is not cleared here, unlike the Properties handler.
			ShapeNode copyOfPointedNode = CopyNodeLocal(pointedBox);
			ShapeNode copyOfNeighborNode;

			// show outgoing neighbors and links on the local diagram
			foreach (DiagramLink link in pointedBox.OutgoingLinks) {
				copyOfNeighborNode = CopyNodeLocal(link.Destination as ShapeNode);
				CopyLinkLocal(link, copyOfPointedNode, copyOfNeighborNode);
			}

			// show incomming neighbors and links on the local diagram
			foreach (DiagramLink link in pointedBox.IncomingLinks) {
				copyOfNeighborNode = CopyNodeLocal(link.Origin as ShapeNode);
				CopyLinkLocal(link, copyOfNeighborNode, copyOfPointedNode);
			}

			// Both diagrams share coordinates, since copies keep the original bounds, so each view
			// scrolls to the same node.
			view.BringIntoView(pointedBox);
			localDiagram.ResizeToFitItems(10, true);
			localView.BringIntoView(copyOfPointedNode);
		}

		private void diagram_NodeCreated(object sender, NodeEventArgs e)
		{
			AfterBoxCreated(e.Node as ShapeNode);
			// Any change to the main diagram makes the local view stale, so it is cleared rather
			// than patched.
			localDiagram.ClearAll();
		}

		private void diagram_NodeClicked(object sender, NodeEventArgs e)
		{
			if (e.MouseButton == MouseButtons.Right) {
				pointedBox = e.Node as ShapeNode;
				// Cursor.Position is in screen coordinates; Show takes coordinates relative to the
				// form.
				cmBox.Show(this, this.PointToClient(Cursor.Position));
			}
		}

		private void diagram_LinkCreated(object sender, LinkEventArgs e)
		{
			RelationPropsForm f = new RelationPropsForm();
			// The dialog result is ignored; ParentToChild is read however the dialog was closed.
			f.ShowDialog();
			// Parent-to-child relations are green with an arrow; all others are dark goldenrod
			// with no head.
			if (f.ParentToChild) {
				e.Link.Pen = new MindFusion.Drawing.Pen(Color.Green, 0);
				e.Link.HeadShape = MindFusion.Diagramming.ArrowHeads.PointerArrow;
			} else {
				e.Link.Pen = new MindFusion.Drawing.Pen(Color.DarkGoldenrod, 0);
				e.Link.HeadShape = MindFusion.Diagramming.ArrowHeads.None;
			}
			f.Dispose();

			localDiagram.ClearAll();
		}

		private void diagram_LinkDeleting(object sender, LinkValidationEventArgs e)
		{
			//permanent change; do not allow deleting items
			e.Cancel = true;
		}

		private void diagram_NodeDeleting(object sender, NodeValidationEventArgs e)
		{
			//permanent change; do not allow deleting items
			e.Cancel = true;
		}

		private void diagram_NodeModified(object sender, NodeEventArgs e)
		{
			// clear local diagram
			localDiagram.ClearAll();
		}

		private void localDiagram_LinkCreated(object sender, LinkEventArgs e)
		{
			RelationPropsForm f = new RelationPropsForm();
			f.ShowDialog();
			if (f.ParentToChild) {
				e.Link.Pen = new MindFusion.Drawing.Pen(Color.Green, 0);
				e.Link.HeadShape = MindFusion.Diagramming.ArrowHeads.PointerArrow;
			} else {
				e.Link.Pen = new MindFusion.Drawing.Pen(Color.DarkGoldenrod, 0);
				e.Link.HeadShape = MindFusion.Diagramming.ArrowHeads.None;
			}
			f.Dispose();

			// Local copies share the Tag of their originals, which lets FindNode map both ends
			// back to the main diagram; the link is then duplicated there with the same look.
			ShapeNode destNode = diagram.FindNode(e.Link.Destination.Tag) as ShapeNode;
			ShapeNode origNode = diagram.FindNode(e.Link.Origin.Tag) as ShapeNode;
			DiagramLink link = diagram.Factory.CreateDiagramLink(origNode, destNode);
			link.Pen = e.Link.Pen;
			link.HeadShape = e.Link.HeadShape;
		}

		private void localDiagram_LinkDeleting(object sender, LinkValidationEventArgs e)
		{
			e.Cancel = true;
		}

		private void localDiagram_NodeCreated(object sender, NodeEventArgs e)
		{
			// A node drawn in the local view is created on the main diagram first, so it gets a
			// Person and a database row. The local placeholder is then swapped for a copy carrying
			// that Tag.
			ShapeNode newNode = diagram.Factory.CreateShapeNode(e.Node.Bounds);
			AfterBoxCreated(newNode);

			//remove from local diagram
			localDiagram.Nodes.Remove(e.Node);
			//and copy to replace it
			CopyNodeLocal(newNode);
		}

		private void localDiagram_NodeDeleting(object sender, NodeValidationEventArgs e)
		{
			//you cannot delete items in this mode
			e.Cancel = true;
		}

		private void localDiagram_NodeModified(object sender, NodeEventArgs e)
		{
			//move on the main diagram
			MindFusion.Diagramming.DiagramNode modNode = diagram.FindNode(e.Node.Tag);
			modNode.Bounds = e.Node.Bounds;
		}

		private ShapeNode CopyNodeLocal(ShapeNode b)
		{
			ShapeNode copyBox = localDiagram.Factory.CreateShapeNode(b.Bounds);
			copyBox.Text = b.Text;
			copyBox.TextFormat = b.TextFormat;
			copyBox.Pen = b.Pen;
			copyBox.Brush = b.Brush;
			// The Tag must be carried over: the local handlers find each original through
			// diagram.FindNode on it.
			copyBox.Tag = b.Tag;
			copyBox.Image = b.Image;
			copyBox.ImageAlign = b.ImageAlign;
			return copyBox;
		}

		private DiagramLink CopyLinkLocal(DiagramLink link, ShapeNode origin, ShapeNode destination)
		{
			DiagramLink copyLink = localDiagram.Factory.CreateDiagramLink(origin, destination);
			copyLink.HeadShape = link.HeadShape;
			copyLink.Pen = link.Pen;
			copyLink.Brush = link.Brush;
			return copyLink;
		}

		/// <summary>
		/// Set by a right click on a main-diagram node; both menu handlers require it to be
		/// non-null.
		/// </summary>
		private ShapeNode pointedBox;
	}
}
