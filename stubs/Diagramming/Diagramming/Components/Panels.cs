// Stand-in for the diagram library's component panels, written from the calls of part 025:
// SimplePanel lays its children over one another, GridPanel places them in rows and columns.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using MindFusion.Drawing;

namespace MindFusion.Diagramming.Components
{
	/// <summary>A component that holds others.</summary>
	public abstract class ContainerComponent : ComponentBase
	{
		protected ContainerComponent()
		{
			Components = new ComponentCollection(this, null);
		}

		public ComponentCollection Components { get; }

		public override void Draw(IGraphics graphics, RenderOptions options)
		{
			foreach (ComponentBase child in Components)
				if (child.Visible)
					child.Draw(graphics, options);
		}

		public override ComponentBase HitTest(PointF point)
		{
			if (!Visible || !Bounds.Contains(point))
				return null;
			for (int i = Components.Count - 1; i >= 0; i--)
			{
				ComponentBase hit = Components[i].HitTest(point);
				if (hit != null)
					return hit;
			}
			return this;
		}

		public override ComponentBase FindComponent(string name)
		{
			if (Name == name)
				return this;
			foreach (ComponentBase child in Components)
			{
				ComponentBase found = child.FindComponent(name);
				if (found != null)
					return found;
			}
			return null;
		}
	}

	/// <summary>Gives every child the whole space; its size is the largest child's. Internal (the XmlLoader
	/// finds it by name): part 003 imports the chart library's public SimplePanel beside this namespace.</summary>
	internal class SimplePanel : ContainerComponent
	{
		public override SizeF GetDesiredSize(SizeF availableSize, IGraphics graphics)
		{
			SizeF size = SizeF.Empty;
			foreach (ComponentBase child in Components)
			{
				if (!child.Visible)
					continue;
				SizeF s = child.GetDesiredSize(availableSize, graphics);
				size = new SizeF(Math.Max(size.Width, s.Width), Math.Max(size.Height, s.Height));
			}
			return size;
		}

		public override void ArrangeComponents(RectangleF availableSpace, IGraphics graphics)
		{
			base.ArrangeComponents(availableSpace, graphics);
			foreach (ComponentBase child in Components)
				child.ArrangeComponents(availableSpace, graphics);
		}
	}

	/// <summary>A row or column size: "Auto" (fits the content), a number (fixed) or nothing (shares the rest).</summary>
	public abstract class GridDefinition
	{
		/// <summary>Null shares the remaining space.</summary>
		internal float? Fixed;
		internal bool Auto;

		internal void ParseLength(string text)
		{
			Auto = string.Equals(text, "Auto", StringComparison.OrdinalIgnoreCase);
			Fixed = !Auto && !string.IsNullOrEmpty(text) && text != "*"
				? float.Parse(text, CultureInfo.InvariantCulture) : (float?)null;
		}
	}

	public class GridRow : GridDefinition
	{
		private string height;

		public string Height
		{
			get { return height; }
			set { height = value; ParseLength(value); }
		}
	}

	public class GridColumn : GridDefinition
	{
		private string width;

		public string Width
		{
			get { return width; }
			set { width = value; ParseLength(value); }
		}
	}

	/// <summary>Places children in cells by their GridRow and GridColumn.</summary>
	public class GridPanel : ContainerComponent
	{
		public GridPanel()
		{
			Rows = new GridDefinitionCollection<GridRow>(this);
			Columns = new GridDefinitionCollection<GridColumn>(this);
		}

		public GridDefinitionCollection<GridRow> Rows { get; }
		public GridDefinitionCollection<GridColumn> Columns { get; }

		private int RowCount => Math.Max(1, Rows.Count);
		private int ColumnCount => Math.Max(1, Columns.Count);

		private GridDefinition RowAt(int i) => i < Rows.Count ? Rows[i] : null;
		private GridDefinition ColumnAt(int i) => i < Columns.Count ? Columns[i] : null;

		/// <summary>Each row's height and each column's width from the children's desired sizes.</summary>
		private void Measure(IGraphics graphics, out float[] heights, out float[] widths)
		{
			heights = new float[RowCount];
			widths = new float[ColumnCount];
			for (int r = 0; r < heights.Length; r++)
				heights[r] = RowAt(r)?.Fixed ?? 0;
			for (int c = 0; c < widths.Length; c++)
				widths[c] = ColumnAt(c)?.Fixed ?? 0;
			var infinite = new SizeF(float.PositiveInfinity, float.PositiveInfinity);
			foreach (ComponentBase child in Components)
			{
				if (!child.Visible)
					continue;
				int r = Math.Min(Math.Max(child.GridRow, 0), heights.Length - 1);
				int c = Math.Min(Math.Max(child.GridColumn, 0), widths.Length - 1);
				SizeF s = child.GetDesiredSize(infinite, graphics);
				if (RowAt(r)?.Fixed == null)
					heights[r] = Math.Max(heights[r], s.Height);
				if (ColumnAt(c)?.Fixed == null)
					widths[c] = Math.Max(widths[c], s.Width);
			}
		}

		public override SizeF GetDesiredSize(SizeF availableSize, IGraphics graphics)
		{
			Measure(graphics, out float[] heights, out float[] widths);
			float w = 0, h = 0;
			foreach (float x in widths) w += x;
			foreach (float y in heights) h += y;
			return new SizeF(w, h);
		}

		/// <summary>Sizes that share the space left after fixed and auto ones equally (but no less than their content).</summary>
		private static float[] Distribute(float[] desired, Func<int, GridDefinition> definition, float space)
		{
			var sizes = (float[])desired.Clone();
			float used = 0;
			int shared = 0;
			for (int i = 0; i < sizes.Length; i++)
			{
				GridDefinition d = definition(i);
				if (d != null && (d.Auto || d.Fixed != null))
					used += sizes[i];
				else
					shared++;
			}
			if (shared > 0)
			{
				float each = Math.Max(0, space - used) / shared;
				for (int i = 0; i < sizes.Length; i++)
				{
					GridDefinition d = definition(i);
					if (d == null || (!d.Auto && d.Fixed == null))
						sizes[i] = Math.Max(each, sizes[i]);
				}
			}
			return sizes;
		}

		public override void ArrangeComponents(RectangleF availableSpace, IGraphics graphics)
		{
			base.ArrangeComponents(availableSpace, graphics);
			Measure(graphics, out float[] heights, out float[] widths);
			heights = Distribute(heights, RowAt, availableSpace.Height);
			widths = Distribute(widths, ColumnAt, availableSpace.Width);
			foreach (ComponentBase child in Components)
			{
				int r = Math.Min(Math.Max(child.GridRow, 0), heights.Length - 1);
				int c = Math.Min(Math.Max(child.GridColumn, 0), widths.Length - 1);
				float x = availableSpace.X, y = availableSpace.Y;
				for (int i = 0; i < c; i++) x += widths[i];
				for (int i = 0; i < r; i++) y += heights[i];
				child.ArrangeComponents(new RectangleF(x, y, widths[c], heights[r]), graphics);
			}
		}
	}

	public class GridDefinitionCollection<T> : Collection<T> where T : GridDefinition
	{
		private readonly ComponentBase owner;

		internal GridDefinitionCollection(ComponentBase owner)
		{
			this.owner = owner;
		}

		protected override void InsertItem(int index, T item)
		{
			base.InsertItem(index, item);
			owner.InvalidateLayout();
		}

		protected override void RemoveItem(int index)
		{
			base.RemoveItem(index);
			owner.InvalidateLayout();
		}
	}
}
