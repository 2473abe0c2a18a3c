// Stand-in for the diagram library's item base class, written from the parts' calls.
using System;
using System.Drawing;
using MindFusion.Drawing;

namespace MindFusion.Diagramming
{
	/// <summary>Anything placed on a diagram: a node or a link.</summary>
	public abstract partial class DiagramItem
	{
		private bool selected;

		protected DiagramItem()
		{
		}

		protected DiagramItem(Diagram parent)
		{
			Parent = parent;
		}

		public Diagram Parent { get; internal set; }
		public object Tag { get; set; }
		public object Id { get; set; }
		public string ToolTip { get; set; }
		public bool Locked { get; set; }
		public bool Visible { get; set; } = true;
		public int ZIndex { get; set; }

		// Text, pen and brush changes repaint the views.
		private string text = "";
		private MindFusion.Drawing.Pen pen;
		private MindFusion.Drawing.Brush brush;
		public virtual string Text { get { return text; } set { text = value; Invalidate(); } }
		public virtual MindFusion.Drawing.Pen Pen { get { return pen; } set { pen = value; Invalidate(); } }
		public virtual MindFusion.Drawing.Brush Brush { get { return brush; } set { brush = value; Invalidate(); } }
		public MindFusion.Drawing.Brush TextBrush { get; set; }
		public Font Font { get; set; }

		/// <summary>Setting it to true adds the item to the diagram's selection.</summary>
		public bool Selected
		{
			get { return selected; }
			set
			{
				if (Parent == null)
				{
					selected = value;
					return;
				}
				if (value)
					Parent.Selection.AddItem(this);
				else
					Parent.Selection.RemoveItem(this);
			}
		}

		internal void SetSelected(bool value)
		{
			selected = value;
			Invalidate();
		}

		public MeasureUnit MeasureUnit => Parent != null ? Parent.MeasureUnit : MeasureUnit.Millimeter;

		/// <summary>The pen used to draw: the item's own, else its style's, else black.</summary>
		internal MindFusion.Drawing.Pen EffectivePen =>
			Pen ?? (Parent != null ? Parent.StylePen(this) : null) ?? new MindFusion.Drawing.Pen(Color.Black);

		internal MindFusion.Drawing.Brush EffectiveBrush =>
			Brush ?? (Parent != null ? Parent.StyleValue(this, s => s.Brush) : null) ?? new MindFusion.Drawing.SolidBrush(Color.White);

		internal Font EffectiveFont => Font ?? (Parent != null ? Parent.StyleFont(this) ?? Parent.Font : null) ?? SystemFonts.DefaultFont;

		internal Color TextColor =>
			(TextBrush ?? (Parent != null ? Parent.StyleValue(this, s => s.TextBrush) : null))?.MainColor ?? Color.Black;

		/// <summary>Draws the item in diagram coordinates.</summary>
		public abstract void Draw(IGraphics graphics, RenderOptions options);

		public virtual void DrawShadow(IGraphics graphics, RenderOptions options)
		{
		}

		/// <summary>The item's own bounding box in diagram coordinates.</summary>
		public abstract RectangleF GetBounds();

		public virtual RectangleF GetRepaintRect(bool includeConnected)
		{
			RectangleF rect = GetBounds();
			rect.Inflate(2, 2);
			return rect;
		}

		public abstract bool HitTest(PointF point);

		/// <summary>Asks the views of the diagram to paint again.</summary>
		public void Invalidate()
		{
			if (Parent != null)
				Parent.Invalidate();
		}
	}

	/// <summary>Options for a drawing pass.</summary>
	public class RenderOptions
	{
		public bool EnableShadows { get; set; } = true;
		public bool EnableImages { get; set; } = true;
		public bool EnableText { get; set; } = true;
		public bool EnableBackground { get; set; } = true;
	}
}
