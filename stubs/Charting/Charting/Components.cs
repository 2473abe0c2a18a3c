// Stand-in for the chart library's layout components, written from part 003's calls: a component is
// measured in the space offered, arranged into a rectangle less its margin, and drawn there.
using System.Collections.Generic;

namespace MindFusion.Charting.Components
{
	public struct Margins
	{
		public Margins(double all) : this(all, all, all, all) { }
		public Margins(double left, double top, double right, double bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }

		public double Left { get; set; }
		public double Top { get; set; }
		public double Right { get; set; }
		public double Bottom { get; set; }
	}

	public abstract class Component
	{
		public Margins Margin { get; set; }

		/// <summary>The place given by the last Arrange, less the margin.</summary>
		public RectD ActualBounds { get; private set; }

		public double DesiredWidth { get; private set; }
		public double DesiredHeight { get; private set; }

		/// <summary>Takes all of the space offered; panels measure their children inside it.</summary>
		public virtual void Measure(float maxWidth, float maxHeight, RenderContext context)
		{
			DesiredWidth = maxWidth;
			DesiredHeight = maxHeight;
		}

		public virtual void Arrange(float x, float y, float width, float height, RenderContext context)
		{
			ActualBounds = new RectD(x + Margin.Left, y + Margin.Top,
				System.Math.Max(0, width - Margin.Left - Margin.Right), System.Math.Max(0, height - Margin.Top - Margin.Bottom));
		}

		public abstract void Draw(RenderContext context);
	}

	/// <summary>A component holding others.</summary>
	public abstract class Panel : Component
	{
		public List<Component> Children { get; } = new List<Component>();

		public override void Measure(float maxWidth, float maxHeight, RenderContext context)
		{
			base.Measure(maxWidth, maxHeight, context);
			foreach (Component child in Children)
				child.Measure((float)(maxWidth - Margin.Left - Margin.Right), (float)(maxHeight - Margin.Top - Margin.Bottom), context);
		}

		public override void Draw(RenderContext context)
		{
			foreach (Component child in Children)
				child.Draw(context);
		}
	}

	/// <summary>Gives each child the whole inner space, drawn over one another in order.</summary>
	public class SimplePanel : Panel
	{
		public override void Arrange(float x, float y, float width, float height, RenderContext context)
		{
			base.Arrange(x, y, width, height, context);
			RectD r = ActualBounds;
			foreach (Component child in Children)
				child.Arrange((float)r.X, (float)r.Y, (float)r.Width, (float)r.Height, context);
		}
	}
}
