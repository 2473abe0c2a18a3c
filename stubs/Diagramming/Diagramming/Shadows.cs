// Stand-in for the diagram library's item shadows, written from the parts' calls: a node's shadow is
// its outline moved by the shadow offset and filled with the shadow brush, softened by a smooth
// shadow effect.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using MindFusion.Drawing;

namespace MindFusion.Diagramming
{
	public enum ShadowsStyle
	{
		None, OneLevel
	}

	public partial class Diagram
	{
		public ShadowsStyle ShadowsStyle { get; set; } = ShadowsStyle.OneLevel;
		public float ShadowOffsetX { get; set; } = 1;
		public float ShadowOffsetY { get; set; } = 1;
	}

	public abstract partial class DiagramItem
	{
		private float? shadowOffsetX, shadowOffsetY;

		/// <summary>The item's own shadow brush; null takes the style's.</summary>
		public MindFusion.Drawing.Brush ShadowBrush { get; set; }

		/// <summary>The item's own offset; the diagram's until set.</summary>
		public float ShadowOffsetX
		{
			get { return shadowOffsetX ?? (Parent != null ? Parent.ShadowOffsetX : 1); }
			set { shadowOffsetX = value; }
		}

		public float ShadowOffsetY
		{
			get { return shadowOffsetY ?? (Parent != null ? Parent.ShadowOffsetY : 1); }
			set { shadowOffsetY = value; }
		}

		/// <summary>The shadow colour, or transparent when the item casts none.</summary>
		internal Color ShadowColor
		{
			get
			{
				if (Parent != null && Parent.ShadowsStyle == ShadowsStyle.None)
					return Color.Transparent;
				MindFusion.Drawing.Brush brush = ShadowBrush ?? (Parent != null ? Parent.StyleValue(this, s => s.ShadowBrush) : null);
				return brush != null ? brush.MainColor : Color.FromArgb(100, Color.Gray);
			}
		}
	}

	public partial class ShapeNode
	{
		public override void DrawShadowLocal(IGraphics graphics, RenderOptions options)
		{
			Color color = ShadowColor;
			if (Transparent || color.A == 0 || Parent == null)
				return;
			RectangleF rect = GetLocalBounds();
			rect.Offset(ShadowOffsetX, ShadowOffsetY);
			using (GraphicsPath path = Shape.CreatePath(rect))
				Parent.EffectiveEffectsProvider.DrawShadow(graphics, Parent.EffectsOf(this), path, color);
		}

		/// <summary>The effects drawn over the filled outline (glass).</summary>
		private void DrawEffects(IGraphics graphics, GraphicsPath path, RectangleF rect)
		{
			if (Parent != null)
				Parent.EffectiveEffectsProvider.DrawOverFill(graphics, Parent.EffectsOf(this), path, rect);
		}
	}
}
