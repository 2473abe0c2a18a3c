/*
 * Checks the theme editor from two sides: the type converter registered for StyleCollection, and a
 * shown MainForm whose PropertyGrid and DiagramView are found among its controls. The first test
 * asks the converter directly which groups it exposes. The second climbs from the grid's selected
 * row to its root and edits a nested value through a property descriptor. The third edits the
 * collection the grid shows and reads a sample node's font. Each form test shows the form before
 * touching the grid and disposes it at the end.
 */
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MindFusion.Diagramming;
using MindFusion.Diagramming.WinForms;
using MindFusion.Tools.ThemeEditor;
using Xunit;
using static Tests.Support;

namespace Tests.Part005
{
    public class ThemeEditorTests
    {
        [Fact]
        public void ConverterExposesExactlyTheBrowsableStyleGroups()
        {
            var converter = TypeDescriptor.GetConverter(typeof(StyleCollection));
            // Names are sorted so the comparison does not depend on the order in which the
            // converter lists its properties.
            var groups = converter.GetProperties(new StyleCollection(new Theme())).Cast<PropertyDescriptor>().Select(p => p.Name).OrderBy(n => n);
            Assert.Equal(new[] { "ContainerNodeStyle", "DiagramLinkStyle", "DiagramStyle", "ShapeNodeStyle", "SvgNodeStyle", "TableNodeStyle", "TreeViewNodeStyle" }, groups);
        }

        [Fact]
        public void GridExpandsAGroupAndEditingAValueChangesTheThemeStyle()
        {
            using (var form = new MainForm())
            {
                form.Show();
                PropertyGrid grid = form.Controls.OfType<PropertyGrid>().Single();
                GridItem root = grid.SelectedGridItem;
                // The selected item can be any row, so the loop climbs parents until it reaches
                // the grid's root.
                while (root.Parent != null)
                    root = root.Parent;
                // Category rows are replaced by their children, so the seven groups are counted
                // whether or not the grid groups them by category.
                GridItem[] groups = root.GridItems.Cast<GridItem>().SelectMany(c => c.GridItemType == GridItemType.Category ? c.GridItems.Cast<GridItem>() : new[] { c }).ToArray();
                Assert.Equal(7, groups.Length);
                GridItem shapeNodes = groups.Single(g => g.Label == "ShapeNodeStyle");
                Assert.True(shapeNodes.Expandable);
                shapeNodes.Expanded = true;
                GridItem fontFamily = shapeNodes.GridItems.Cast<GridItem>().Single(i => i.Label == "FontFamily");
                // SetValue writes to the group's own value object, and the assert reads back
                // through form.Theme, so it proves the grid edit reaches the theme's ShapeNode
                // style.
                fontFamily.PropertyDescriptor.SetValue(shapeNodes.Value, "Courier");
                Assert.Equal("Courier", form.Theme.GetStyle(typeof(ShapeNode)).FontFamily);
            }
        }

        [Fact]
        public void TheThemesDiagramStyleFontSizeChangesTheFontOfTheSampleNodes()
        {
            using (var form = new MainForm())
            {
                form.Show();
                var styles = (StyleCollection)form.Controls.OfType<PropertyGrid>().Single().SelectedObject;
                ShapeNode node = form.Controls.OfType<DiagramView>().Single().Diagram.Nodes.OfType<ShapeNode>().First();
                styles.DiagramStyle.FontSize = 16;
                // The node's effective font is read by its getter name through Call; the test
                // expects the size set on the diagram-wide style to reach it.
                Assert.Equal(16, ((Font)Call(node, "get_EffectiveFont")).Size);
            }
        }
    }
}
