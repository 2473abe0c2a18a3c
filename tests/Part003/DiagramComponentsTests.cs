/*
 * Tests a form whose diagram holds knob, switch and chart nodes built from gauge components. The
 * constructor reads the form's private diagram and view by reflection. Mouse turns a diagram point
 * into client pixels and invokes the view's non-public mouse handler on it. PixelAt renders one
 * node alone and samples a pixel, so the tests can check both values and appearance.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MindFusion.Diagramming;
using MindFusion.Diagramming.Components;
using MindFusion.Diagramming.WinForms;
using MindFusion.Drawing;
using MindFusion.Gauges;
using MindFusion.Pack.WinForms.Samples.CS.DiagramComponents;
using Xunit;

namespace Tests.Part003
{
	/// <summary>Drives part 003's form through its diagram view as the mouse would, and draws its nodes.</summary>
	public class DiagramComponentsTests : IDisposable
	{
		private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
		private readonly MainForm form = new MainForm();
		private readonly Diagram diagram;
		private readonly DiagramView view;

		public DiagramComponentsTests()
		{
			diagram = (Diagram)typeof(MainForm).GetField("diagram", Private).GetValue(form);
			view = (DiagramView)typeof(MainForm).GetField("diagramView", Private).GetValue(form);
		}

		public void Dispose() => form.Dispose();

		/// <summary>
		/// Takes the generic node whose first component is a BorderComponent wrapping a T. The cast
		/// throws if a generic node's first component is something else, and Single throws unless
		/// exactly one node matches.
		/// </summary>
		private T Content<T>() where T : ComponentBase =>
			diagram.Nodes.OfType<GenericNode>().Select(n => ((BorderComponent)n.Components[0]).Content).OfType<T>().Single();

		/// <summary>
		/// Reads the first pointer of the first scale, which is what the knob and switch tests
		/// treat as the component's value.
		/// </summary>
		private static float Value(GaugeComponent c) => ((OvalGauge)c.Gauge).Scales[0].Pointers[0].Value;

		private void Mouse(string method, float x, float y)
		{
			Point p = view.DocToClient(new PointF(x, y));
			// Passing the exact parameter type picks the MouseEventArgs overload. The event
			// carries the left button, one click and no wheel delta.
			typeof(DiagramView).GetMethod(method, Private, null, new[] { typeof(MouseEventArgs) }, null)
				.Invoke(view, new object[] { new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0) });
		}

		/// <summary>Draws the node in millimetres, as the view does, and returns the pixel at a diagram point.</summary>
		private static Color PixelAt(DiagramNode node, float x, float y)
		{
			using (var bitmap = new Bitmap(220, 220))
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				g.Clear(Color.White);
				// k is pixels per millimetre, for example 96 / 25.4 ≈ 3.78. At that rate the
				// 220-pixel bitmap spans about 58 mm, room for a 50-unit node.
				float k = g.DpiX / 25.4f;
				var graphics = new GdiGraphics(g) { PageUnit = GraphicsUnit.Millimeter };
				// Shifts the node's top-left corner to the bitmap origin, so its diagram
				// coordinates map to pixels from 0.
				graphics.TranslateTransform(-node.Bounds.X, -node.Bounds.Y);
				node.Draw(graphics, new RenderOptions());
				// The pixel indices truncate, so a sample can be up to one pixel up or left of the
				// exact point.
				return bitmap.GetPixel((int)((x - node.Bounds.X) * k), (int)((y - node.Bounds.Y) * k));
			}
		}

		/// <summary>
		/// Green means the green channel beats both red and blue by more than 30.
		/// </summary>
		private static bool Green(Color c) => c.G > c.R + 30 && c.G > c.B + 30;

		[Fact]
		public void DraggingTheKnobTurnsItsPointerAndRaisesValueChanged()
		{
			var knob = Content<KnobComponent>();
			var node = diagram.Nodes.OfType<KnobNode>().Single();
			object sender = null;
			ValueChangedEventArgs<float> args = null;
			knob.ValueChanged += (s, e) => { sender = s; args = e; };
			// The knob's centre is the node's (75, 75); its green dot sits near the edge at the value's angle.
			Assert.False(Green(PixelAt(node, 75, 61.7f)));

			// The press is at the knob's centre and the move goes straight up by 15. The point
			// (75, 61.7) lies 13.3 above the centre on that same upward ray.
			Mouse("OnMouseDown", 75, 75);
			Mouse("OnMouseMove", 75, 60);
			Mouse("OnMouseUp", 75, 60);

			Assert.Equal(50, Value(knob), 0);
			Assert.Same(knob, sender);
			Assert.Equal(50, args.NewValue, 0);
			Assert.True(Green(PixelAt(node, 75, 61.7f)));
			// The bounds are unchanged, so the drag turned the knob instead of moving the node.
			Assert.Equal(new RectangleF(50, 50, 50, 50), node.Bounds);
		}

		[Fact]
		public void MovingOverTheKnobWithoutPressingLeavesIt()
		{
			var knob = Content<KnobComponent>();
			// The component's handler is called with no press before it, so the value stays at 0.
			knob.OnMouseMove(new PointF(75, 60));
			Assert.Equal(0, Value(knob));
		}

		[Fact]
		public void ClickingTheSwitchFlipsItsValueAndLabel()
		{
			var component = Content<SwitchComponent>();
			var node = diagram.Nodes.OfType<SwitchNode>().Single();
			string label = null;
			((OvalGauge)component.Gauge).Scales[0].QueryLabelValue += (s, e) => label = e.NewValue;
			// The label is captured from the QueryLabelValue raised while the node is drawn, so
			// drawing is needed here; the returned pixel is ignored.
			PixelAt(node, 165, 75);
			Assert.Equal("Off", label);

			Mouse("OnMouseDown", 165, 75);
			Mouse("OnMouseUp", 165, 75);

			Assert.Equal(1, Value(component));
			PixelAt(node, 165, 75);
			Assert.Equal("On", label);
		}

		[Fact]
		public void AChartNodeWithoutAChartYetDrawsItsEmptyBorder()
		{
			// Bounds are set before the node is added, and no chart is ever assigned to it.
			var node = new ChartNode(diagram) { Bounds = new RectangleF(50, 120, 50, 50) };
			diagram.Nodes.Add(node);
			Assert.Equal(Color.LightSteelBlue.ToArgb(), PixelAt(node, 75, 145).ToArgb());
		}

		[Fact]
		public void TheChartIsAPieOfSixThemeColoursInsideItsBorder()
		{
			var node = diagram.Nodes.OfType<ChartNode>().Single();
			// Pie centre (255, 75), radius 19; slices clockwise from the top: 1, 2, 5, 10, 8, 4 of 30.
			double[] values = { 1, 2, 5, 10, 8, 4 };
			Color[] colours = { Color.Turquoise, Color.YellowGreen, Color.PaleGoldenrod, Color.LightBlue, Color.DarkOrchid, Color.CornflowerBlue };
			double start = -90;
			for (int i = 0; i < values.Length; i++)
			{
				// This is the middle of slice i, its start plus half its sweep (value / 30 ×
				// 180°). The first slice gives -90 + 6 = -84°, sampled 13 out from the centre,
				// inside the radius of 19.
				double a = (start + values[i] / 30 * 180) * Math.PI / 180;
				Color c = PixelAt(node, 255 + 13 * (float)Math.Cos(a), 75 + 13 * (float)Math.Sin(a));
				Assert.Equal(colours[i].ToArgb(), c.ToArgb());
				// Moves to the next slice by its full sweep; after the first slice, start becomes
				// -78°.
				start += values[i] / 30 * 360;
			}
			// The padding beside the pie shows the border's background.
			Assert.Equal(Color.LightSteelBlue.ToArgb(), PixelAt(node, 277, 81).ToArgb());
		}
	}
}
