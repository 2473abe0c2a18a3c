// Stand-in for the diagram library's styles and themes, written from the parts' calls.
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using MindFusion.Drawing;

namespace MindFusion.Diagramming
{
	/// <summary>Appearance values that items take when they set none of their own.</summary>
	public partial class Style
	{
		public MindFusion.Drawing.Brush Brush { get; set; }
		public MindFusion.Drawing.Brush Stroke { get; set; }
		public double? StrokeThickness { get; set; }
		public DashStyle? StrokeDashStyle { get; set; }
		public MindFusion.Drawing.Brush TextBrush { get; set; }
		public MindFusion.Drawing.Brush ShadowBrush { get; set; }
		public string FontFamily { get; set; }
		public float? FontSize { get; set; }
		public System.Drawing.GraphicsUnit? FontUnit { get; set; }
	}

	public class DiagramStyle : Style
	{
	}

	public class ShapeNodeStyle : Style
	{
	}

	public class DiagramLinkStyle : Style
	{
		public MindFusion.Drawing.Brush HeadStroke { get; set; }
		public MindFusion.Drawing.Brush HeadBrush { get; set; }
	}

	/// <summary>Styles by item type.</summary>
	public class Theme
	{
		private readonly Dictionary<Type, Style> styles = new Dictionary<Type, Style>();

		public void RegisterStyle(Type itemType, Style style)
		{
			styles[itemType] = style;
		}

		/// <summary>The style held for the item type, or null.</summary>
		public Style GetStyle(Type itemType)
		{
			Style style;
			return styles.TryGetValue(itemType, out style) ? style : null;
		}

		internal Style FindStyle(Type itemType)
		{
			for (Type type = itemType; type != null; type = type.BaseType)
			{
				Style style = GetStyle(type);
				if (style != null)
					return style;
			}
			return null;
		}
	}
}
