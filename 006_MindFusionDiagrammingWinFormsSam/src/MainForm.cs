/*
 * Builds a random graph of densely linked clusters joined by a few links between clusters, and
 * arranges it with a composite layout each time the button is clicked. The constructor styles the
 * diagram created by InitializeComponent. The click handler first calls RandomGraph, which clears
 * the diagram, fills each cluster through CreateCluster and then adds the links between clusters.
 * It then calls Arrange, which splits the graph into groups, lays out each group on a circle and
 * places the groups relative to one another. All methods work on the shared diagram1 field.
 */
using System;
using MindFusion.Diagramming.Layout;

namespace MindFusion.Diagramming.WinForms.Samples.CS.ClusterLayout
{
    /// <summary>
    /// Demonstrates the CircularLayout and AnnealLayout algorithms.
    /// </summary>
    public partial class MainForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Initializes all components.
        /// </summary>
        public MainForm()
        {
            // Must run first, because diagram1 and diagramView1 are only created inside
            // InitializeComponent.
            InitializeComponent();

            // customize diagram appearance
            this.diagram1.DefaultShape = Shapes.Ellipse;
            this.diagram1.LinkHeadShape = ArrowHeads.PointerArrow;
            this.diagram1.LinkHeadShapeSize = 4;
            this.diagram1.ShadowsStyle = ShadowsStyle.None;
            this.diagram1.ShapeNodeStyle.Brush = new Drawing.SolidBrush(
                System.Drawing.Color.FromArgb(156, 170, 198));
            this.diagram1.ShapeNodeStyle.Stroke = new Drawing.SolidBrush(
                System.Drawing.Color.FromArgb(97, 106, 127));
            this.diagram1.DiagramLinkStyle.Brush = new Drawing.SolidBrush(
                System.Drawing.Color.FromArgb(97, 106, 127));
            this.diagram1.DiagramLinkStyle.Stroke = new Drawing.SolidBrush(
                System.Drawing.Color.FromArgb(192, 192, 192));
            this.diagram1.DiagramLinkStyle.HeadStroke = new Drawing.SolidBrush(
                System.Drawing.Color.FromArgb(192, 192, 192));

            this.diagramView1.MouseWheelAction = MouseWheelAction.ScrollOrZoomWithoutKey;
        }

        // Called when user clicks the Button control.
        private void button1_Click(object sender, System.EventArgs e)
        {
            // Generation must come before layout, because Arrange positions whatever items the
            // diagram holds at that moment.
            RandomGraph();
            Arrange();
        }

        // Applies a composite layout to the diagram's graph.
        private void Arrange()
        {
            // Louvain partitioning looks for densely linked node groups, which should match the
            // generated clusters. Each group is arranged by the subgraph layout, and the groups
            // themselves are placed by the master layout.
            CompositeLayout composite = new CompositeLayout();
            composite.RotateSubgraphs = true;
            composite.PartitionMethod = MindFusion.Layout.PartitionMethod.Louvain;

            CircularLayout circLayout = new CircularLayout();
            circLayout.Radius = 0;
            circLayout.SplitGraph = false;
            composite.SubgraphLayout = circLayout;

            AnnealLayout annealingLayout = new AnnealLayout();
            annealingLayout.CrossingLinksCost = 0;
            composite.MasterLayout = annealingLayout;

            composite.Arrange(this.diagram1);

            // Shrinks or grows the diagram bounds to the arranged items, leaving a margin of 5.
            this.diagram1.ResizeToFitItems(5);       
        }

        // Removes all items from the diagram and generates
        // a random sample graph of 4 to 7 clusters with
        // 10 to 17 nodes each
        private void RandomGraph()
        {
            // clear diagram
            this.diagram1.ClearAll();

            // fill diagram with new random data
            Random r = new Random();
            // The upper bound of Next is exclusive, so this gives 4 to 7 clusters. Likewise, the
            // next call gives 10 to 17 nodes per cluster.
            int numClusters = r.Next(4, 8);
            System.Collections.Generic.List<System.Collections.Generic.List<DiagramNode>> clusters =
                new System.Collections.Generic.List<System.Collections.Generic.List<DiagramNode>>();
            for (int c = 0; c < numClusters; c++)
            {
                int numNodes = r.Next(10, 18);
                System.Collections.Generic.List<DiagramNode> cluster = CreateCluster(numNodes);
                clusters.Add(cluster);
            }

            // Each cluster gets one source node with three outgoing links. One link goes to the
            // next cluster in a ring, and two go to random other clusters.
            for (int c1 = 0; c1 < numClusters; c1++)
            {
                System.Collections.Generic.List<DiagramNode> cluster1 = clusters[c1];
                System.Collections.Generic.List<DiagramNode> cluster2 = clusters[(c1 + 1) % numClusters];
                // The offset lies between 1 and numClusters - 2, so the target is never c1 itself.
                // For example, with 4 clusters and c1 = 3, an offset of 2 picks cluster 1. The
                // third and fourth targets may repeat each other or cluster2.
                System.Collections.Generic.List<DiagramNode> cluster3 = clusters[(c1 + r.Next(1, numClusters - 1)) % numClusters];
                System.Collections.Generic.List<DiagramNode> cluster4 = clusters[(c1 + r.Next(1, numClusters - 1)) % numClusters];

                // create inter-cluster links
                DiagramNode node1 = cluster1[r.Next(cluster1.Count)];
                DiagramNode node2 = cluster2[r.Next(cluster2.Count)];
                DiagramNode node3 = cluster3[r.Next(cluster3.Count)];
                DiagramNode node4 = cluster4[r.Next(cluster4.Count)];
                this.diagram1.Factory.CreateDiagramLink(node1, node2);
                this.diagram1.Factory.CreateDiagramLink(node1, node3);
                this.diagram1.Factory.CreateDiagramLink(node1, node4);
            }
        }

        // Creates a cluster of ShapeNodes and
        // returns a list with created nodes.
        private System.Collections.Generic.List<DiagramNode> CreateCluster(int numNodes)
        {
            System.Collections.Generic.List<DiagramNode> cluster = new System.Collections.Generic.List<DiagramNode>();

            for (int n = 0; n < numNodes; n++)
            {
                // Every node starts at the same spot. Real positions are only assigned later by
                // Arrange.
                ShapeNode node = this.diagram1.Factory.CreateShapeNode(0, 0, 10, 10);
                cluster.Add(node);
            }

            // Create links between all nodes
            for (int n1 = 0; n1 < numNodes; n1++)
            {
                // Starting at n1 + 1 links each unordered pair exactly once, with no self-links.
                // For example, 10 nodes produce 45 links.
                for (int n2 = n1 + 1; n2 < numNodes; n2++)
                {
                    DiagramNode node1 = cluster[n1];
                    DiagramNode node2 = cluster[n2];
                    this.diagram1.Factory.CreateDiagramLink(node1, node2);
                }
            }

            return cluster;
        }
    }
}
