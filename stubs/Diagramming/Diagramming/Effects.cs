// Stand-in for the diagram library's node effects (glass, soft shadow) and their provider,
// written from the parts' calls.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using MindFusion.Drawing;

namespace MindFusion.Diagramming
{
	/// <summary>Draws the node effects; the diagram uses a default one when none is set.</summary>
	public class EffectsProvider
	{
		/// <summary>Paints the glass effects over a node's filled outline.</summary>
		internal virtual void DrawOverFill(IGraphics graphics, IEnumerable<NodeEffect> effects, GraphicsPath path, RectangleF rect)
		{
			foreach (NodeEffect effect in effects)
				effect.DrawOverFill(graphics, path, rect);
		}

		/// <summary>Paints the node's shadow: softened when an effect asks for it, else a plain offset copy.</summary>
		internal virtual void DrawShadow(IGraphics graphics, IEnumerable<NodeEffect> effects, GraphicsPath path, Color color)
		{
			foreach (NodeEffect effect in effects)
				if (effect.DrawShadow(graphics, path, color))
					return;
			using (var brush = new System.Drawing.SolidBrush(color))
				graphics.FillPath(brush, path);
		}
	}

	/// <summary>An effect drawn with a node.</summary>
	public abstract class NodeEffect
	{
		internal virtual void DrawOverFill(IGraphics graphics, GraphicsPath path, RectangleF rect)
		{
		}

		/// <summary>Draws the shadow and returns true, or returns false to leave it plain.</summary>
		internal virtual bool DrawShadow(IGraphics graphics, GraphicsPath path, Color color)
		{
			return false;
		}
	}

	public class NodeEffectCollection : Collection<NodeEffect>
	{
	}

	public enum GlassEffectType
	{
		Type1, Type2
	}

	/// <summary>A light sheen over the node: the upper half (Type1) or a fading wash over all of it (Type2).</summary>
	public class GlassEffect : NodeEffect
	{
		public GlassEffectType Type { get; set; } = GlassEffectType.Type1;

		internal override void DrawOverFill(IGraphics graphics, GraphicsPath path, RectangleF rect)
		{
			if (rect.Width <= 0 || rect.Height <= 0)
				return;
			RectangleF sheen = Type == GlassEffectType.Type1
				? new RectangleF(rect.X, rect.Y, rect.Width, rect.Height / 2)
				: rect;
			var state = graphics.Save();
			graphics.SetClip(path);
			using (var brush = new System.Drawing.Drawing2D.LinearGradientBrush(
				new RectangleF(sheen.X, sheen.Y - 0.01f, sheen.Width, sheen.Height + 0.02f),
				Color.FromArgb(Type == GlassEffectType.Type1 ? 170 : 140, Color.White),
				Color.FromArgb(Type == GlassEffectType.Type1 ? 60 : 0, Color.White), 90f))
				graphics.FillRectangle(brush, sheen);
			graphics.Restore(state);
		}
	}

	/// <summary>A shadow with a blurred edge instead of a hard one.</summary>
	public class SmoothShadowEffect : NodeEffect
	{
		internal override bool DrawShadow(IGraphics graphics, GraphicsPath path, Color color)
		{
			// The core gets a third of the alpha, and widening outlines with a little alpha each
			// fade the edge out.
			const int steps = 4;
			using (var core = new System.Drawing.SolidBrush(Color.FromArgb(color.A / 3, color)))
				graphics.FillPath(core, path);
			for (int i = steps; i >= 1; i--)
			{
				using (var pen = new System.Drawing.Pen(Color.FromArgb(color.A / (steps + 2), color), i * 0.5f))
				{
					pen.LineJoin = LineJoin.Round;
					graphics.DrawPath(pen, path);
				}
			}
			return true;
		}
	}

	public partial class Style
	{
		private NodeEffectCollection effects;

		/// <summary>The effects of the nodes that take this style.</summary>
		public NodeEffectCollection Effects => effects ?? (effects = new NodeEffectCollection());

		internal bool HasEffects => effects != null && effects.Count > 0;
	}

	public partial class Diagram
	{
		private static readonly EffectsProvider defaultEffectsProvider = new EffectsProvider();

		public EffectsProvider EffectsProvider { get; set; }

		/// <summary>Effects of every node, besides those of the styles.</summary>
		public NodeEffectCollection NodeEffects { get; } = new NodeEffectCollection();

		internal EffectsProvider EffectiveEffectsProvider => EffectsProvider ?? defaultEffectsProvider;

		/// <summary>The node's effects: the diagram's, then those of its styles.</summary>
		internal List<NodeEffect> EffectsOf(DiagramItem item)
		{
			var result = new List<NodeEffect>(NodeEffects);
			foreach (Style style in StylesOf(item))
				if (style != null && style.HasEffects)
					foreach (NodeEffect effect in style.Effects)
						if (!result.Contains(effect))
							result.Add(effect);
			return result;
		}
	}
}
