/*
 * A Windows Forms window that shows a diagram and lets the user copy, cut and paste its items, and
 * export or import the current selection through files. The Copy, Cut and Paste buttons and the
 * matching Edit menu items share handlers that call the view's own clipboard methods, shifting
 * each paste by a growing offset. Export and import instead use a private item collection:
 * clipCopy fills it with copies of a source diagram's selection, and clipPaste adds those copies
 * to a target diagram. An off-screen second diagram sits between the file and the visible one.
 * Form1_Load must run before export or import because it creates that collection.
 */
namespace MindFusion.Diagramming.WinForms.Samples.VB.CopyPaste {
    using Microsoft.VisualBasic;
    using Microsoft.VisualBasic.CompilerServices;
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;
    
    
    [Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    public class MainForm : System.Windows.Forms.Form {
        
        private System.ComponentModel.IContainer components;
        
        [System.Runtime.CompilerServices.AccessedThroughProperty("diagramView")]
        private MindFusion.Diagramming.WinForms.DiagramView _diagramView;
        
        [System.Runtime.CompilerServices.AccessedThroughProperty("diagram")]
        private MindFusion.Diagramming.Diagram _diagram;
        
        [System.Runtime.CompilerServices.AccessedThroughProperty("sfd")]
        private System.Windows.Forms.SaveFileDialog _sfd;
        
        [System.Runtime.CompilerServices.AccessedThroughProperty("label1")]
        private System.Windows.Forms.Label _label1;
        
        [System.Runtime.CompilerServices.AccessedThroughProperty("btnPaste")]
        private System.Windows.Forms.Button _btnPaste;
        
        [System.Runtime.CompilerServices.AccessedThroughProperty("btnCut")]
        private System.Windows.Forms.Button _btnCut;
        
        [System.Runtime.CompilerServices.AccessedThroughProperty("miPaste")]
        private System.Windows.Forms.MenuItem _miPaste;
        
        [System.Runtime.CompilerServices.AccessedThroughProperty("btnCopy")]
        private System.Windows.Forms.Button _btnCopy;
        
        [System.Runtime.CompilerServices.AccessedThroughProperty("btnImport")]
        private System.Windows.Forms.Button _btnImport;
        
        [System.Runtime.CompilerServices.AccessedThroughProperty("miCut")]
        private System.Windows.Forms.MenuItem _miCut;
        
        [System.Runtime.CompilerServices.AccessedThroughProperty("btnExport")]
        private System.Windows.Forms.Button _btnExport;
        
        [System.Runtime.CompilerServices.AccessedThroughProperty("ofd")]
        private System.Windows.Forms.OpenFileDialog _ofd;
        
        [System.Runtime.CompilerServices.AccessedThroughProperty("miCopy")]
        private System.Windows.Forms.MenuItem _miCopy;

        [System.Runtime.CompilerServices.AccessedThroughProperty("MainMenu1")]
        private System.Windows.Forms.MainMenu _MainMenu1;

        [System.Runtime.CompilerServices.AccessedThroughProperty("MenuItem1")]
        private System.Windows.Forms.MenuItem _MenuItem1;

        [System.Runtime.CompilerServices.AccessedThroughProperty("exportHelper")]
        private MindFusion.Diagramming.Diagram _exportHelper;

        private DiagramItemCollection clipboard;

        /// <summary>
        /// Horizontal shift for the next view paste. Copy sets it to 10 and Cut sets it to 0, and
        /// every paste then adds 10. For example, copy then paste twice gives shifts of 10 and 20.
        /// </summary>
        private int pasteDX;

        /// <summary>
        /// Vertical counterpart of pasteDX. It is always reset and advanced together with it, so
        /// every paste is shifted along the diagonal.
        /// </summary>
        private int pasteDY;
        
        public MainForm() {
            // Form1_Load runs when the form is first shown, so the controls built by
            // InitializeComponent already exist by then.
            this.Load += new System.EventHandler(this.Form1_Load);
            this.InitializeComponent();
        }

        /// <summary>
        /// Disposes the components container, which owns MainMenu1, before the base form releases
        /// its own controls.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if ((disposing && (this.components != null))) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        /// <summary>
        /// Assigns every control through its property rather than its field, so the property
        /// setters hook the click handlers and the diagram's NodePasted handler as each object is
        /// created. exportHelper is built here but never given to a view.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.diagramView = new MindFusion.Diagramming.WinForms.DiagramView();
            this.diagram = new MindFusion.Diagramming.Diagram();
            this.sfd = new System.Windows.Forms.SaveFileDialog();
            this.label1 = new System.Windows.Forms.Label();
            this.btnPaste = new System.Windows.Forms.Button();
            this.btnCut = new System.Windows.Forms.Button();
            this.miPaste = new System.Windows.Forms.MenuItem();
            this.btnCopy = new System.Windows.Forms.Button();
            this.btnImport = new System.Windows.Forms.Button();
            this.miCut = new System.Windows.Forms.MenuItem();
            this.btnExport = new System.Windows.Forms.Button();
            this.ofd = new System.Windows.Forms.OpenFileDialog();
            this.miCopy = new System.Windows.Forms.MenuItem();
            this.MainMenu1 = new System.Windows.Forms.MainMenu(this.components);
            this.MenuItem1 = new System.Windows.Forms.MenuItem();
            this.exportHelper = new MindFusion.Diagramming.Diagram();
            this.SuspendLayout();
            // 
            // diagramView
            // 
            this.diagramView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.diagramView.Diagram = this.diagram;
            this.diagramView.Location = new System.Drawing.Point(0, 0);
            this.diagramView.Name = "diagramView";
            this.diagramView.Size = new System.Drawing.Size(784, 449);
            this.diagramView.TabIndex = 26;
            this.diagramView.Text = "diagramView1";
            // 
            // diagram
            // 
            this.diagram.LinkSegments = 3;
            // 
            // sfd
            // 
            this.sfd.DefaultExt = "fxd";
            this.sfd.FileName = "doc1";
            this.sfd.Title = "Export selection to ...";
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.BackColor = System.Drawing.Color.White;
            this.label1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label1.Location = new System.Drawing.Point(270, 455);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(502, 77);
            this.label1.TabIndex = 25;
            this.label1.Text = resources.GetString("label1.Text");
            // 
            // btnPaste
            // 
            this.btnPaste.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnPaste.Location = new System.Drawing.Point(184, 455);
            this.btnPaste.Name = "btnPaste";
            this.btnPaste.Size = new System.Drawing.Size(80, 34);
            this.btnPaste.TabIndex = 22;
            this.btnPaste.Text = "Paste";
            // 
            // btnCut
            // 
            this.btnCut.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnCut.Location = new System.Drawing.Point(98, 455);
            this.btnCut.Name = "btnCut";
            this.btnCut.Size = new System.Drawing.Size(80, 34);
            this.btnCut.TabIndex = 21;
            this.btnCut.Text = "Cut";
            // 
            // miPaste
            // 
            this.miPaste.Index = 2;
            this.miPaste.Shortcut = System.Windows.Forms.Shortcut.CtrlV;
            this.miPaste.Text = "Paste";
            // 
            // btnCopy
            // 
            this.btnCopy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnCopy.Location = new System.Drawing.Point(12, 455);
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.Size = new System.Drawing.Size(80, 34);
            this.btnCopy.TabIndex = 20;
            this.btnCopy.Text = "Copy";
            // 
            // btnImport
            // 
            this.btnImport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnImport.Location = new System.Drawing.Point(98, 495);
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new System.Drawing.Size(80, 34);
            this.btnImport.TabIndex = 24;
            this.btnImport.Text = "Import selection";
            // 
            // miCut
            // 
            this.miCut.Index = 1;
            this.miCut.Shortcut = System.Windows.Forms.Shortcut.CtrlX;
            this.miCut.Text = "Cut";
            // 
            // btnExport
            // 
            this.btnExport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnExport.Location = new System.Drawing.Point(12, 495);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(80, 34);
            this.btnExport.TabIndex = 23;
            this.btnExport.Text = "Export selection";
            // 
            // ofd
            // 
            this.ofd.DefaultExt = "fxd";
            this.ofd.Title = "Import from ...";
            // 
            // miCopy
            // 
            this.miCopy.Index = 0;
            this.miCopy.Shortcut = System.Windows.Forms.Shortcut.CtrlC;
            this.miCopy.Text = "Copy";
            // 
            // MainMenu1
            // 
            this.MainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.MenuItem1});
            // 
            // MenuItem1
            // 
            this.MenuItem1.Index = 0;
            this.MenuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.miCopy,
            this.miCut,
            this.miPaste});
            this.MenuItem1.Text = "Edit";
            // 
            // MainForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(784, 541);
            this.Controls.Add(this.diagramView);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnPaste);
            this.Controls.Add(this.btnCut);
            this.Controls.Add(this.btnCopy);
            this.Controls.Add(this.btnImport);
            this.Controls.Add(this.btnExport);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Menu = this.MainMenu1;
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "MindFusion.Diagramming Sample: Copy/Paste";
            this.ResumeLayout(false);
        }
        
        private MindFusion.Diagramming.WinForms.DiagramView diagramView {
            get {
                return this._diagramView;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set {
                this._diagramView = value;
            }
        }
        
        /// <summary>
        /// Detaches diagram_NodePasted from the old diagram and attaches it to the new one, so only
        /// the current diagram reports pasted nodes. A newly created delegate can still remove the
        /// old subscription because delegates compare equal by target and method.
        /// </summary>
        private MindFusion.Diagramming.Diagram diagram {
            get {
                return this._diagram;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set {
                System.EventHandler<NodeEventArgs> handler = new System.EventHandler<NodeEventArgs>(this.diagram_NodePasted);
                Diagram temp = this._diagram;
                if ((temp != null)) {
                    temp.NodePasted -= handler;
                }
                this._diagram = value;
                temp = this._diagram;
                if ((temp != null)) {
                    temp.NodePasted += handler;
                }
            }
        }
        
        private System.Windows.Forms.SaveFileDialog sfd {
            get {
                return this._sfd;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set {
                this._sfd = value;
            }
        }
        
        private System.Windows.Forms.Label label1 {
            get {
                return this._label1;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set {
                this._label1 = value;
            }
        }
        
        /// <summary>
        /// Uses the same swap pattern as the diagram property: the old button loses btnPaste_Click
        /// and the new one gains it. Null values on either side are skipped.
        /// </summary>
        private System.Windows.Forms.Button btnPaste {
            get {
                return this._btnPaste;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set {
                System.EventHandler handler = new System.EventHandler(this.btnPaste_Click);
                Button temp = this._btnPaste;
                if ((temp != null)) {
                    temp.Click -= handler;
                }
                this._btnPaste = value;
                temp = this._btnPaste;
                if ((temp != null)) {
                    temp.Click += handler;
                }
            }
        }

        private System.Windows.Forms.Button btnCut {
            get {
                return this._btnCut;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set {
                System.EventHandler handler = new System.EventHandler(this.btnCut_Click);
                Button temp = this._btnCut;
                if ((temp != null)) {
                    temp.Click -= handler;
                }
                this._btnCut = value;
                temp = this._btnCut;
                if ((temp != null)) {
                    temp.Click += handler;
                }
            }
        }
        
        /// <summary>
        /// Shares btnPaste_Click with the Paste button, so Ctrl+V and the button advance the same
        /// offsets.
        /// </summary>
        private System.Windows.Forms.MenuItem miPaste {
            get {
                return this._miPaste;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set {
                System.EventHandler handler = new System.EventHandler(this.btnPaste_Click);
                MenuItem temp = this._miPaste;
                if ((temp != null)) {
                    temp.Click -= handler;
                }
                this._miPaste = value;
                temp = this._miPaste;
                if ((temp != null)) {
                    temp.Click += handler;
                }
            }
        }
        
        private System.Windows.Forms.Button btnCopy {
            get {
                return this._btnCopy;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set {
                System.EventHandler handler = new System.EventHandler(this.btnCopy_Click);
                Button temp = this._btnCopy;
                if ((temp != null)) {
                    temp.Click -= handler;
                }
                this._btnCopy = value;
                temp = this._btnCopy;
                if ((temp != null)) {
                    temp.Click += handler;
                }
            }
        }
        
        private System.Windows.Forms.Button btnImport {
            get {
                return this._btnImport;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set {
                System.EventHandler handler = new System.EventHandler(this.btnImport_Click);
                Button temp = this._btnImport;
                if ((temp != null)) {
                    temp.Click -= handler;
                }
                this._btnImport = value;
                temp = this._btnImport;
                if ((temp != null)) {
                    temp.Click += handler;
                }
            }
        }
        
        /// <summary>
        /// Shares btnCut_Click with the Cut button, so Ctrl+X also resets the paste offsets to
        /// zero.
        /// </summary>
        private System.Windows.Forms.MenuItem miCut {
            get {
                return this._miCut;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set {
                System.EventHandler handler = new System.EventHandler(this.btnCut_Click);
                MenuItem temp = this._miCut;
                if ((temp != null)) {
                    temp.Click -= handler;
                }
                this._miCut = value;
                temp = this._miCut;
                if ((temp != null)) {
                    temp.Click += handler;
                }
            }
        }
        
        private System.Windows.Forms.Button btnExport {
            get {
                return this._btnExport;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set {
                System.EventHandler handler = new System.EventHandler(this.btnExport_Click);
                Button temp = this._btnExport;
                if ((temp != null)) {
                    temp.Click -= handler;
                }
                this._btnExport = value;
                temp = this._btnExport;
                if ((temp != null)) {
                    temp.Click += handler;
                }
            }
        }
        
        private System.Windows.Forms.OpenFileDialog ofd {
            get {
                return this._ofd;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set {
                this._ofd = value;
            }
        }
        
        /// <summary>
        /// Shares btnCopy_Click with the Copy button, so Ctrl+C also sets the paste offsets to 10.
        /// </summary>
        private System.Windows.Forms.MenuItem miCopy {
            get {
                return this._miCopy;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set {
                System.EventHandler handler = new System.EventHandler(this.btnCopy_Click);
                MenuItem temp = this._miCopy;
                if ((temp != null)) {
                    temp.Click -= handler;
                }
                this._miCopy = value;
                temp = this._miCopy;
                if ((temp != null)) {
                    temp.Click += handler;
                }
            }
        }
        
        private System.Windows.Forms.MainMenu MainMenu1 {
            get {
                return this._MainMenu1;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set {
                this._MainMenu1 = value;
            }
        }
        
        private System.Windows.Forms.MenuItem MenuItem1 {
            get {
                return this._MenuItem1;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set {
                this._MenuItem1 = value;
            }
        }

        /// <summary>
        /// Diagram that is not shown on screen and serves as a staging area. Export pastes the
        /// selection into it and saves it to a file; import loads a file into it and pastes the
        /// loaded items from it.
        /// </summary>
        private MindFusion.Diagramming.Diagram exportHelper {
            get {
                return this._exportHelper;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set {
                this._exportHelper = value;
            }
        }

        /// <summary>
        /// Starting at 10 places the first paste of a copy beside the original items rather than on
        /// top of them.
        /// </summary>
        private void btnCopy_Click(object sender, System.EventArgs e) {
            this.pasteDX = 10;
            this.pasteDY = 10;
            this.diagramView.CopyToClipboard(true);
        }

        /// <summary>
        /// Starting at zero means the first paste after a cut is not shifted.
        /// </summary>
        private void btnCut_Click(object sender, System.EventArgs e) {
            this.pasteDX = 0;
            this.pasteDY = 0;
            this.diagramView.CutToClipboard(true);
        }

        /// <summary>
        /// Pastes using the current offsets, then increases them for the next paste. The checked
        /// additions throw OverflowException instead of wrapping if the offsets ever pass
        /// int.MaxValue.
        /// </summary>
        private void btnPaste_Click(object sender, System.EventArgs e) {
            this.diagramView.PasteFromClipboard(this.pasteDX, this.pasteDY, true);
            this.pasteDX = checked(this.pasteDX + 10);
            this.pasteDY = checked(this.pasteDY + 10);
        }

        /// <summary>
        /// Refills the private collection from src's selection. An empty selection leaves it empty.
        /// Selected items are appended in selection order, and ShapeNode and TableNode entries are
        /// replaced by copies. Links are then rebuilt between the copied end nodes, or dropped when
        /// one of their ends is not selected.
        /// </summary>
        private void clipCopy(MindFusion.Diagramming.Diagram src) {
            this.clipboard.Clear();
            if ((src.Selection.Items.Count != 0)) {
                for (int i = 0; (i <= (src.Selection.Items.Count - 1)); i = (i + 1)) {
                    this.clipboard.Add(src.Selection.Items[i]);
                }
                // Tests the original item 'it' and writes the copy into the same slot, so the
                // indexes stay aligned with src.Selection.Items.
                for (int i = 0; (i <= (this.clipboard.Count - 1)); i = (i + 1)) {
                    DiagramItem it = this.clipboard[i];
                    if ((it is ShapeNode)) {
                        ShapeNode copy = new ShapeNode(((ShapeNode)(it)));
                        this.clipboard[i] = copy;
                    }
                    if ((it is TableNode)) {
                        TableNode copy = new TableNode(((TableNode)(it)));
                        this.clipboard[i] = copy;
                    }
                }
                // Collects the indexes of links to drop. Removing them later, instead of during
                // this loop, keeps i aligned with the selection while the loop runs.
                ArrayList removelist = new ArrayList();
                for (int i = 0; (i <= (this.clipboard.Count - 1)); i = (i + 1)) {
                    if ((this.clipboard[i] is DiagramLink)) {
                        DiagramLink lnk = ((DiagramLink)(this.clipboard[i]));
                        // Returns -1 when that end node is not selected. For example, if link A→B
                        // is selected together with A but not B, di is -1 and the link is dropped.
                        int oi = this.indexInSelection(src, lnk.Origin);
                        int di = this.indexInSelection(src, lnk.Destination);
                        if (((oi == -1) 
                                    || (di == -1))) {
                            removelist.Add(i);
                        }
                        else {
                            // Builds the new link from the original one but attaches it to the
                            // copied nodes found at the end nodes' selection indexes. This
                            // requires those slots to hold DiagramNode items.
                            this.clipboard[i] = new DiagramLink(lnk, ((DiagramNode)(this.clipboard[oi])), ((DiagramNode)(this.clipboard[di])));
                        }
                    }
                }
                // Removes links from the highest index downward. With removelist [1, 3], removing
                // slot 3 first keeps slot 1 in place; removing slot 1 first would move the old
                // slot 3 to slot 2.
                for (int i = (removelist.Count - 1); (i >= 0); i = (i + -1)) {
                    // ArrayList stores the indexes as boxed objects, so they are converted back to
                    // int here.
                    this.clipboard.RemoveAt(Conversions.ToInteger(removelist[i]));
                }
            }
        }

        /// <summary>
        /// Clears the target's selection, then adds and selects the collected items. Nodes go in
        /// first and links second, so each link enters the diagram after its end nodes. Finally it
        /// shifts everything and refills the collection from the new selection.
        /// </summary>
        private void clipPaste(MindFusion.Diagramming.Diagram target) {
            target.Selection.Clear();
            if ((this.clipboard.Count != 0)) {
                foreach (DiagramItem i in this.clipboard) {
                    if ((i is DiagramNode)) {
                        target.Items.Add(i);
                        target.Selection.Items.Add(i);
                    }
                }
                foreach (DiagramItem i in this.clipboard) {
                    if ((i is DiagramLink)) {
                        target.Items.Add(i);
                        target.Selection.Items.Add(i);
                    }
                }
                // Shifts every pasted node's bounds by (10, 10). A node at (50, 40) moves to (60,
                // 50).
                foreach (DiagramItem item in this.clipboard) {
                    if ((item is DiagramNode)) {
                        DiagramNode shp = ((DiagramNode)(item));
                        System.Drawing.RectangleF rct = shp.Bounds;
                        rct.Offset(10, 10);
                        shp.Bounds = rct;
                    }
                    if ((item is DiagramLink)) {
                        DiagramLink lnk = ((DiagramLink)(item));
                        // Moves only the inner control points. The first and last points, at
                        // indexes 0 and Count-1, are left for UpdateFromPoints to handle. With
                        // four points, only indexes 1 and 2 shift.
                        for (int i = 1; (i <= (lnk.ControlPoints.Count - 2)); i = (i + 1)) {
                            System.Drawing.PointF pt = lnk.ControlPoints[i];
                            lnk.ControlPoints[i] = new System.Drawing.PointF((pt.X + 10), (pt.Y + 10));
                        }
                        lnk.UpdateFromPoints();
                    }
                }
                // The items just added now belong to target. Copying target's new selection fills
                // the collection with fresh objects instead of the ones that were just added.
                this.clipCopy(target);
            }
        }

        /// <summary>
        /// Returns node's position in fcx.Selection.Items, or -1 if it is not selected. Because
        /// clipCopy appends items in selection order, that position is also the index of the node's
        /// copy in the collection.
        /// </summary>
        private int indexInSelection(MindFusion.Diagramming.Diagram fcx, DiagramNode node) {
            if (!fcx.Selection.Items.Contains(node)) {
                return -1;
            }
            for (int i = 0; (i <= (fcx.Items.Count - 1)); i = (i + 1)) {
                if ((fcx.Selection.Items[i] == node)) {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Creates the private collection, which clipCopy and clipPaste use without a null check,
        /// and sets the default shape and brush for new shape nodes.
        /// </summary>
        private void Form1_Load(object sender, System.EventArgs e) {
            this.clipboard = new DiagramItemCollection();
            this.diagramView.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            this.diagram.DefaultShape = MindFusion.Diagramming.Shape.FromId("Actor");
            this.diagram.ShapeNodeStyle.Brush = new MindFusion.Drawing.LinearGradientBrush(System.Drawing.Color.OldLace, System.Drawing.Color.Aqua);
        }

        /// <summary>
        /// If the dialog is cancelled, nothing happens. Otherwise the staging diagram is cleared
        /// and loaded, and every loaded item is selected so clipCopy takes all of it; the copies
        /// are then pasted into the visible diagram. Only FileLoadException is caught; any other
        /// exception propagates.
        /// </summary>
        private void btnImport_Click(object sender, System.EventArgs e) {
            if ((this.ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK)) {
                this.exportHelper.ClearAll();
                try {
                    this.exportHelper.LoadFromFile(this.ofd.FileName);
                    foreach (DiagramItem it in this.exportHelper.Items) {
                        it.Selected = true;
                    }
                    this.clipCopy(this.exportHelper);
                    this.clipPaste(this.diagram);
                }
                catch (System.IO.FileLoadException ex) {
                    // Keeps the Visual Basic runtime's error state in step around the handler
                    // while the message is shown.
                    ProjectData.SetProjectError(ex);
                    System.Windows.Forms.MessageBox.Show(ex.Message);
                    ProjectData.ClearProjectError();
                }
            }
        }
        
        /// <summary>
        /// With nothing selected, the user is told so and no dialog opens. Otherwise the selection
        /// is copied, pasted into the cleared staging diagram, and saved. Because clipPaste shifts
        /// items, the saved items lie 10 units right and down of their originals.
        /// </summary>
        private void btnExport_Click(object sender, System.EventArgs e) {
            if ((this.diagram.Selection.Items.Count == 0)) {
                System.Windows.Forms.MessageBox.Show("Select items to export");
                return;
            }
            if ((this.sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)) {
                this.clipCopy(this.diagram);
                this.exportHelper.ClearAll();
                this.clipPaste(this.exportHelper);
                this.exportHelper.SaveToFile(this.sfd.FileName, false);
            }
        }
        
        /// <summary>
        /// Wired to the visible diagram's NodePasted event by the diagram property, and gives each
        /// reported node a forest green pen.
        /// </summary>
        private void diagram_NodePasted(object sender, NodeEventArgs e) {
            e.Node.Pen = new MindFusion.Drawing.Pen(System.Drawing.Color.ForestGreen);
        }
    }
}
