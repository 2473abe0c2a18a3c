using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using FloorplanDesigner.Properties;
using MindFusion.Diagramming;
using MindFusion.Diagramming.WinForms;

namespace FloorplanDesigner
{
    /// <summary>
    /// Main window: a tool strip (file commands, the node tools, zoom) over the view of the floor plan.
    /// The checked tool decides which node a drag draws or a click drops; with no tool checked the mouse
    /// selects, moves and resizes.
    /// </summary>
    public class FormMain : Form
    {
        private const string CTitle = "Floorplan Designer";
        private const string CFileFilter = "Floorplan Files (*.xml)|*.xml|All Files (*.*)|*.*";
        private const int CDefaultPlanSize = 1000;

        /// <summary>Environment.TickCount when in-place text editing last ended.</summary>
        public int _InplaceEditingEnded;

        private readonly DiagramView _diagramView;
        private readonly ToolStrip _toolStrip;
        private FloorplanDiagram _diagram;
        private ToolStripButton _currentTool;
        private Image _backgroundImage;

        public FormMain()
        {
            Text = CTitle;
            ClientSize = new Size(1100, 750);

            _diagramView = new DiagramView { Dock = DockStyle.Fill, AllowInplaceEdit = true };
            _diagramView.CustomBehavior = new FloorplanBehavior(this, _diagramView);
            // Environment.TickCount wraps to negative after about 24.9 days, so compare ticks by
            // subtraction, not by order.
            _diagramView.DestroyEditControl += (sender, e) => _InplaceEditingEnded = Environment.TickCount;

            _toolStrip = new ToolStrip();
            AddButton("New", null, New_Click);
            AddButton("Open", null, Open_Click);
            AddButton("Save", null, Save_Click);
            AddButton("Settings", null, Settings_Click);
            _toolStrip.Items.Add(new ToolStripSeparator());
            AddTool("External wall", Resources.WallExternal_16x16, point => new NodeWallExternal(point));
            AddTool("Internal wall", Resources.WallInternal_16x16, point => new NodeWallInternal(point));
            AddTool("Door", Resources.Door_16x16, point => new NodeDoor());
            AddTool("Desk", Resources.Desk_16x16, point => new NodeDesk(point));
            AddTool("Table", Resources.Table_16x16, point => new NodeTable(point));
            AddTool("Text", Resources.TextBox_16x16, point => new NodeTextBox(point));
            _toolStrip.Items.Add(new ToolStripSeparator());
            // Zooming in and then out by 1.25 returns to the start: 100 becomes 125, then 100
            // again.
            AddButton("Zoom in", Resources.Zoom_in_16x16, (sender, e) => _diagramView.ZoomFactor *= 1.25f);
            AddButton("Zoom out", Resources.Zoom_out_16x16, (sender, e) => _diagramView.ZoomFactor /= 1.25f);
            // ZoomFactor is a percentage, so 100 is actual size.
            AddButton("100%", Resources.Zoom_none_16x16, (sender, e) => _diagramView.ZoomFactor = 100);

            Controls.Add(_diagramView);
            Controls.Add(_toolStrip);

            // SetDiagram hooks the background drawing and applies the plan's settings, so the
            // first plan gets them too.
            SetDiagram(new FloorplanDiagram(this));
        }

        /// <summary>A new node of the checked tool at the point, if it meets the requirement; else null.</summary>
        public NodeItemBase GetNewNode(PointF point, ENodeRequirement requirement)
        {
            // Only tool buttons carry a node factory in Tag; with none checked, nothing is
            // created.
            if (_currentTool?.Tag is not Func<PointF, NodeItemBase> createNode) {
                return null;
            }

            // The node is built before the check, and a node that fails the check is dropped.
            NodeItemBase node = createNode(point);
            switch (requirement) {
                case ENodeRequirement.eDrawable:  return node.IsDrawable ? node : null;
                case ENodeRequirement.eDroppable: return node.IsDroppable ? node : null;
                default:                          return node;
            }
        }

        public static void ShowMessageBoxError(string message)
        {
            MessageBox.Show(message, CTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        // --------------------------------------------------------------------------------------------

        private ToolStripButton AddButton(string text, Image image, EventHandler click)
        {
            var button = new ToolStripButton(text, image, click) {
                DisplayStyle = image != null ? ToolStripItemDisplayStyle.ImageAndText : ToolStripItemDisplayStyle.Text
            };
            _toolStrip.Items.Add(button);
            return button;
        }

        private void AddTool(string text, Image image, Func<PointF, NodeItemBase> createNode)
        {
            // A non-null Tag marks a button as a tool for Tool_Click and GetNewNode.
            AddButton(text, image, Tool_Click).Tag = createNode;
        }

        /// <summary>Checks the clicked tool, or unchecks it when it was checked already.</summary>
        private void Tool_Click(object sender, EventArgs e)
        {
            _currentTool = _currentTool == sender ? null : (ToolStripButton)sender;
            foreach (ToolStripItem item in _toolStrip.Items) {
                // Plain buttons have no Tag and are never checked.
                if (item is ToolStripButton button && button.Tag != null) {
                    button.Checked = button == _currentTool;
                }
            }
        }

        private void New_Click(object sender, EventArgs e)
        {
            // The settings dialog edits a fresh diagram; on Cancel that diagram is discarded and
            // the open plan stays.
            var diagram = new FloorplanDiagram(this);
            using (var formSettings = new FormSettings(diagram, true)) {
                if (formSettings.ShowDialog(this) == DialogResult.OK) {
                    SetDiagram(diagram);
                }
            }
        }

        private void Settings_Click(object sender, EventArgs e)
        {
            using (var formSettings = new FormSettings(_diagram, false)) {
                // ApplySettings runs only on OK.
                if (formSettings.ShowDialog(this) == DialogResult.OK) {
                    ApplySettings();
                }
            }
        }

        private void Open_Click(object sender, EventArgs e)
        {
            using (var dialog = new OpenFileDialog { Title = "Open Floorplan", Filter = CFileFilter }) {
                if (dialog.ShowDialog(this) == DialogResult.OK) {
                    OpenFile(dialog.FileName);
                }
            }
        }

        private void Save_Click(object sender, EventArgs e)
        {
            using (var dialog = new SaveFileDialog { Title = "Save Floorplan", Filter = CFileFilter, DefaultExt = "xml" }) {
                if (dialog.ShowDialog(this) == DialogResult.OK) {
                    SaveFile(dialog.FileName);
                }
            }
        }

        /// <summary>Loads the plan into a new diagram, so fields the file lacks keep their defaults.</summary>
        private void OpenFile(string fileName)
        {
            var diagram = new FloorplanDiagram(this);
            try {
                // Only IOException is reported, and the current plan stays; other exceptions
                // propagate.
                diagram.LoadFromXml(fileName);
            }
            catch (IOException exception) {
                ShowMessageBoxError(exception.Message);
                return;
            }
            SetDiagram(diagram);
        }

        private void SaveFile(string fileName)
        {
            try {
                // I/O and access errors are reported and the file is not written; other exceptions
                // propagate.
                _diagram.SaveToXml(fileName);
            }
            catch (Exception exception) when (exception is IOException || exception is UnauthorizedAccessException) {
                ShowMessageBoxError(exception.Message);
            }
        }

        private void SetDiagram(FloorplanDiagram diagram)
        {
            _diagram = diagram;
            _diagram.DrawBackground += Diagram_DrawBackground;
            _diagramView.Diagram = _diagram;
            ApplySettings();
        }

        /// <summary>Reads the background image at the plan's scaling and opacity and sizes the plan.</summary>
        private void ApplySettings()
        {
            // The previous background is released first, so an empty file name or a failed read
            // leaves no background.
            _backgroundImage?.Dispose();
            _backgroundImage = null;
            string file = _diagram.BackgroundImageFile;
            if (file.Length > 0) {
                try {
                    Image image = Image.FromFile(file);
                    // Scaling and opacity are percentages: 50 gives 0.5.
                    _backgroundImage = ImageUtilities.ResizeImage(image, _diagram.BackgroundScaling / 100f, _diagram.BackgroundOpacity / 100f);
                    // ResizeImage may return the image it was given, so the source is disposed
                    // only when a new one came back.
                    if (_backgroundImage != image) {
                        image.Dispose();
                    }
                }
                catch (Exception exception) when (exception is IOException || exception is OutOfMemoryException || exception is ArgumentException) {
                    // A missing file, or one that is no image (GDI+ reports that as out of memory).
                    ShowMessageBoxError("Cannot read the background image file: " + file);
                }
            }

            // The real-world size in pixels, or a default; never smaller than the background or the items.
            float width = _diagram.RealWorldSizeX > 0 ? _diagram.RealWorldSizeX * _diagram.ScalingFactor : CDefaultPlanSize;
            float height = _diagram.RealWorldSizeY > 0 ? _diagram.RealWorldSizeY * _diagram.ScalingFactor : CDefaultPlanSize;
            RectangleF items = _diagram.GetContentBounds(false, false);
            // For example, 20 units at 50 pixels each give 1000; items reaching 1200 widen the
            // plan to 1200.
            width = Math.Max(Math.Max(width, items.Right), _backgroundImage?.Width ?? 0);
            height = Math.Max(Math.Max(height, items.Bottom), _backgroundImage?.Height ?? 0);
            _diagram.Bounds = new RectangleF(0, 0, width, height);

            // Any unit other than feet is labelled meter.
            string units = _diagram.RealWorldUnits == ERealWorldUnits.eFeet ? "foot" : "meter";
            Text = CTitle + " - " + _diagram.ScalingFactor + " pixels per " + units;
            _diagram.Invalidate();
        }

        private void Diagram_DrawBackground(object sender, DiagramEventArgs e)
        {
            if (_backgroundImage != null) {
                // Width and height are given so the image is drawn at its pixel size whatever
                // resolution it stores.
                e.Graphics.DrawImage(_backgroundImage, 0, 0, _backgroundImage.Width, _backgroundImage.Height);
            }
        }
    }
}
