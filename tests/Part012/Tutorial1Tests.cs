/*
 * Runs Tutorial1's Form1 load against graph XML written to a temporary folder. The file is named
 * SampleGraph.xml and the folder is made the current directory, where the load looks for it. Load
 * restores the previous directory in finally, so a failed load leaves later tests unaffected. One
 * test checks the nodes, links and layered positions built from a small graph. The other checks
 * that a link naming an unknown id ends the load with KeyNotFoundException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MindFusion.Diagramming;
using MindFusion.Diagramming.WinForms.Samples.CS.Tutorial1;
using Xunit;
using static Tests.Support;

namespace Tests.Part012
{
    public class Tutorial1Tests
    {
        /// <summary>Runs Form1's load on the given graph file and returns its diagram.</summary>
        private static Diagram Load(string xml)
        {
            string folder = TempPath("part012");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "SampleGraph.xml"), xml);
            string old = Environment.CurrentDirectory;
            Environment.CurrentDirectory = folder;
            try
            {
                var form = new Form1();
                var diagram = Field<Diagram>(form, "diagram");
                // OnLoad is invoked directly, so the form never has to be shown.
                Call(form, "OnLoad", EventArgs.Empty);
                return diagram;
            }
            finally
            {
                Environment.CurrentDirectory = old;
            }
        }

        [Fact]
        public void LoadCreatesNodesAndLinksAndLaysThemOutInLayers()
        {
            Diagram diagram = Load(
                "<Graph><Nodes><Node id='a' name='A'/><Node id='b' name='B'/><Node id='c' name='C'/><Node id='d' name='D'/></Nodes>" +
                "<Links><Link origin='a' target='b'/><Link origin='b' target='c'/><Link origin='a' target='c'/><Link origin='d' target='b'/></Links></Graph>");

            // Nodes are created in the file's order and labelled by name rather than id.
            Assert.Equal(new[] { "A", "B", "C", "D" }, diagram.Nodes.Select(n => ((ShapeNode)n).Text));
            Assert.Equal(4, diagram.Links.Count);
            foreach (DiagramLink link in diagram.Links)
            {
                // Every link leads from a layer to a lower one, at least the layer distance apart.
                Assert.True(link.Destination.Bounds.Top - link.Origin.Bounds.Bottom >= 12 - 0.01f);
                // The link's first point lies on the origin's bottom edge and its last point on
                // the destination's top edge, to three decimals.
                Assert.Equal(link.Origin.Bounds.Bottom, link.ControlPoints[0].Y, 3);
                Assert.Equal(link.Destination.Bounds.Top, link.ControlPoints[link.ControlPoints.Count - 1].Y, 3);
            }
            // Nodes of one layer do not overlap.
            ShapeNode a = (ShapeNode)diagram.Nodes[0], d = (ShapeNode)diagram.Nodes[3];
            // A and D have no incoming links, so both belong to the top layer and must sit side by
            // side without overlapping.
            Assert.Equal(a.Bounds.Top, d.Bounds.Top);
            Assert.False(a.Bounds.IntersectsWith(d.Bounds));
        }

        [Fact]
        public void LinkToUnknownIdStopsTheLoad()
        {
            // The link a→zz names no node, so the id lookup throws and no diagram is returned.
            Assert.Throws<KeyNotFoundException>(() => Load(
                "<Graph><Nodes><Node id='a' name='A'/></Nodes><Links><Link origin='a' target='zz'/></Links></Graph>"));
        }
    }
}
