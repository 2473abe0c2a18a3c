using System.Drawing;
using System.Windows.Forms;
using MindFusion.Diagramming;
using MindFusion.Diagramming.WinForms;

namespace MindFusion.Tools.ThemeEditor
{
    /// <summary>
    /// Shows the styles of a diagram theme in a property grid; a small diagram below uses the theme,
    /// so edits show at once.
    /// </summary>
    public class MainForm : Form
    {
        private readonly PropertyGrid propertyGrid;
        private readonly DiagramView diagramView;

        public MainForm()
        {
            Text = "Theme Editor";
            ClientSize = new Size(520, 640);
            // Theme is set before the preview diagram is built, because the diagram takes it at
            // construction; as a get-only property it can only be assigned here.
            Theme = CreateTheme();

            var diagram = new Diagram { Theme = Theme, Bounds = new RectangleF(0, 0, 130, 45) };
            ShapeNode origin = diagram.Factory.CreateShapeNode(10, 10, 30, 20);
            origin.Text = "Shape";
            ShapeNode destination = diagram.Factory.CreateShapeNode(80, 10, 30, 20);
            destination.Text = "Node";
            diagram.Factory.CreateDiagramLink(origin, destination);

            diagramView = new DiagramView { Diagram = diagram, Dock = DockStyle.Bottom, Height = 180 };
            // The grid edits the styles through a StyleCollection built over the same Theme the
            // preview uses.
            propertyGrid = new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = new StyleCollection(Theme) };
            // Redraws the preview after every grid edit so the changed style shows at once.
            propertyGrid.PropertyValueChanged += (sender, e) => diagram.Invalidate();
            // The Fill control is added before the Bottom one because WinForms docks in reverse
            // order of addition; the view takes its 180-pixel strip first and the grid fills the
            // rest.
            Controls.Add(propertyGrid);
            Controls.Add(diagramView);
        }

        /// <summary>The theme being edited.</summary>
        public Theme Theme { get; }

        /// <summary>A theme holding one style for each item type the collection shows.</summary>
        private static Theme CreateTheme()
        {
            var theme = new Theme();
            theme.RegisterStyle(typeof(Diagram), new DiagramStyle { FontFamily = "Arial", FontSize = 10 });
            theme.RegisterStyle(typeof(DiagramLink), new DiagramLinkStyle { Stroke = new MindFusion.Drawing.SolidBrush(Color.SteelBlue), StrokeThickness = 0.5 });
            theme.RegisterStyle(typeof(ShapeNode), new ShapeNodeStyle { Brush = new MindFusion.Drawing.SolidBrush(Color.LightSteelBlue), Stroke = new MindFusion.Drawing.SolidBrush(Color.SteelBlue) });
            theme.RegisterStyle(typeof(TableNode), new TableNodeStyle { Brush = new MindFusion.Drawing.SolidBrush(Color.WhiteSmoke) });
            theme.RegisterStyle(typeof(TreeViewNode), new TreeViewNodeStyle { Brush = new MindFusion.Drawing.SolidBrush(Color.WhiteSmoke) });
            theme.RegisterStyle(typeof(ContainerNode), new ContainerNodeStyle { Brush = new MindFusion.Drawing.SolidBrush(Color.AliceBlue) });
            theme.RegisterStyle(typeof(CompositeNode), new CompositeNodeStyle());
            theme.RegisterStyle(typeof(SvgNode), new SvgNodeStyle());
            theme.RegisterStyle(typeof(ControlNode), new ControlNodeStyle());
            return theme;
        }
    }
}
