/*
 * Exposes a Theme's per-item-type styles as typed properties for display and editing. Each getter
 * asks the wrapped theme for the style keyed by an item type and casts it, without caching, so
 * every read reflects the theme's current contents.
 */
using System.ComponentModel;

using MindFusion.Diagramming;

namespace MindFusion.Tools.ThemeEditor
{
    /// <summary>
    /// Binds the class to StyleCollectionConverter, which design-time tools such as a property grid
    /// use for conversion.
    /// </summary>
    [TypeConverter(typeof(StyleCollectionConverter))]
    public class StyleCollection
    {
        /// <summary>
        /// Set once by the constructor; a null theme makes every getter throw.
        /// </summary>
        private Theme theme;

        public StyleCollection(Theme theme)
        {
            this.theme = theme;
        }

        public DiagramStyle DiagramStyle
        {
            get
            {
                // The "as" cast yields null when the theme returns null or a style of another
                // class.
                return theme.GetStyle(typeof(Diagram)) as DiagramStyle;
            }
        }

        public DiagramLinkStyle DiagramLinkStyle
        {
            get
            {
                return theme.GetStyle(typeof(DiagramLink)) as DiagramLinkStyle;
            }
        }

        public ShapeNodeStyle ShapeNodeStyle
        {
            get
            {
                return theme.GetStyle(typeof(ShapeNode)) as ShapeNodeStyle;
            }
        }

        public TableNodeStyle TableNodeStyle
        {
            get
            {
                return theme.GetStyle(typeof(TableNode)) as TableNodeStyle;
            }
        }

        public TreeViewNodeStyle TreeViewNodeStyle
        {
            get
            {
                return theme.GetStyle(typeof(TreeViewNode)) as TreeViewNodeStyle;
            }
        }

        public ContainerNodeStyle ContainerNodeStyle
        {
            get
            {
                return theme.GetStyle(typeof(ContainerNode)) as ContainerNodeStyle;
            }
        }

        /// <summary>
        /// Hidden from property grids, though code can still read it.
        /// </summary>
        [Browsable(false)]
        public CompositeNodeStyle CompositeNodeStyle
        {
            get
            {
                return theme.GetStyle(typeof(CompositeNode)) as CompositeNodeStyle;
            }
        }

        public SvgNodeStyle SvgNodeStyle
        {
            get
            {
                return theme.GetStyle(typeof(SvgNode)) as SvgNodeStyle;
            }
        }

        [Browsable(false)]
        public MindFusion.Diagramming.WinForms.ControlNodeStyle ControlNodeStyle
        {
            get
            {
                // Keyed by the WinForms ControlNode type.
                return theme.GetStyle(typeof(MindFusion.Diagramming.WinForms.ControlNode)) as MindFusion.Diagramming.WinForms.ControlNodeStyle;
            }
        }
    }
}
