// Stand-in for the diagram library's styled text, written from the parts' calls: text with <b>, <i>, <u>
// and <color=#rrggbb> tags (and their closing tags) drawn in runs of bold, italic, underlined or
// coloured words, wrapped to the text rectangle and aligned as its format says.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using MindFusion.Drawing;

namespace MindFusion.Diagramming
{
	public partial class ShapeNode
	{
		/// <summary>Whether the text's tags format it rather than show as text.</summary>
		public bool EnableStyledText { get; set; }
	}

	internal static class StyledText
	{
		private class Run
		{
			public string Text;
			public FontStyle Style;
			public Color Color;
			public float Width;
		}

		private static readonly Regex Tag = new Regex(@"<(/?)(b|i|u|color)(?:=([^>]*))?>", RegexOptions.IgnoreCase);

		/// <summary>The words of the text, each with the style and colour its enclosing tags give it.</summary>
		private static List<Run> Parse(string text, FontStyle baseStyle, Color baseColor)
		{
			var runs = new List<Run>();
			FontStyle style = baseStyle;
			var colors = new Stack<Color>();
			colors.Push(baseColor);
			void AddWords(string plain)
			{
				foreach (string word in Regex.Split(plain, @"(?<= )"))
					if (word.Length > 0)
						runs.Add(new Run { Text = word, Style = style, Color = colors.Peek() });
			}
			int at = 0;
			foreach (Match m in Tag.Matches(text))
			{
				AddWords(text.Substring(at, m.Index - at));
				at = m.Index + m.Length;
				bool close = m.Groups[1].Value == "/";
				string name = m.Groups[2].Value.ToLowerInvariant();
				FontStyle flag = name == "b" ? FontStyle.Bold : name == "i" ? FontStyle.Italic : name == "u" ? FontStyle.Underline : 0;
				if (flag != 0)
					style = close ? style & ~flag : style | flag;
				else if (close && colors.Count > 1)
					colors.Pop();
				else if (!close)
					colors.Push(ParseColor(m.Groups[3].Value, colors.Peek()));
			}
			AddWords(text.Substring(at));
			return runs;
		}

		private static Color ParseColor(string text, Color fallback)
		{
			text = text.Trim().TrimStart('#');
			if (!uint.TryParse(text, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint value))
				return Color.FromName(text).IsKnownColor ? Color.FromName(text) : fallback;
			if (text.Length <= 6)
				value |= 0xFF000000;
			return Color.FromArgb(unchecked((int)value));
		}

		/// <summary>Draws the styled text in the rectangle: words wrapped into lines, lines aligned by the format.</summary>
		public static void Draw(IGraphics graphics, string text, Font font, Color color, RectangleF rect, StringFormat format)
		{
			var fonts = new Dictionary<FontStyle, Font>();
			Font FontOf(FontStyle s)
			{
				if (!fonts.TryGetValue(s, out Font f))
					fonts[s] = f = new Font(font.FontFamily, font.Size, s, font.Unit);
				return f;
			}
			var measure = (StringFormat)StringFormat.GenericTypographic.Clone();
			measure.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
			var state = graphics.Save();
			try
			{
				var lines = new List<List<Run>>();
				var line = new List<Run>();
				float lineWidth = 0;
				float lineHeight = graphics.MeasureString("Ag", FontOf(font.Style), new SizeF(float.MaxValue, float.MaxValue), measure).Height;
				// A rectangle one line tall (or a NoWrap format) keeps the text on one line, cut at the edge.
				bool wrap = (format.FormatFlags & StringFormatFlags.NoWrap) == 0 && rect.Height >= 2 * lineHeight;
				foreach (Run run in Parse(text, font.Style, color))
				{
					run.Width = graphics.MeasureString(run.Text, FontOf(run.Style), new SizeF(float.MaxValue, float.MaxValue), measure).Width;
					if (wrap && line.Count > 0 && lineWidth + Trimmed(graphics, run, FontOf(run.Style), measure) > rect.Width)
					{
						lines.Add(line);
						line = new List<Run>();
						lineWidth = 0;
					}
					line.Add(run);
					lineWidth += run.Width;
				}
				lines.Add(line);
				float height = lines.Count * lineHeight;
				// Only text that does not fit is clipped (libgdiplus misplaces some nested clips).
				if (height > rect.Height || lines.Exists(l => l.Sum(r => r.Width) > rect.Width))
					graphics.IntersectClip(rect);
				float y = format.LineAlignment == StringAlignment.Center ? rect.Y + (rect.Height - height) / 2 :
					format.LineAlignment == StringAlignment.Far ? rect.Bottom - height : rect.Y;
				foreach (List<Run> l in lines)
				{
					float width = 0;
					for (int i = 0; i < l.Count; i++)
						width += i == l.Count - 1 ? Trimmed(graphics, l[i], FontOf(l[i].Style), measure) : l[i].Width;
					float x = format.Alignment == StringAlignment.Center ? rect.X + (rect.Width - width) / 2 :
						format.Alignment == StringAlignment.Far ? rect.Right - width : rect.X;
					if (width > rect.Width)
						x = rect.X; // a line too long for the rectangle keeps its start in sight

					foreach (Run run in l)
					{
						using (var brush = new System.Drawing.SolidBrush(run.Color))
							graphics.DrawString(run.Text, FontOf(run.Style), brush, new PointF(x, y), measure);
						x += run.Width;
					}
					y += lineHeight;
				}
			}
			finally
			{
				graphics.Restore(state);
				foreach (Font f in fonts.Values)
					f.Dispose();
				measure.Dispose();
			}
		}

		/// <summary>The run's width without its trailing space.</summary>
		private static float Trimmed(IGraphics graphics, Run run, Font font, StringFormat measure) =>
			run.Text.EndsWith(" ") ? graphics.MeasureString(run.Text.TrimEnd(), font, new SizeF(float.MaxValue, float.MaxValue), measure).Width : run.Width;
	}
}
