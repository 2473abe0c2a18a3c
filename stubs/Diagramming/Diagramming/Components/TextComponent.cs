// Stand-in for the diagram library's text and edit components, written from the calls of part 025.
using System;
using System.Drawing;
using MindFusion.Drawing;

namespace MindFusion.Diagramming.Components
{
	/// <summary>Text drawn in the component's bounds.</summary>
	public class TextComponent : ComponentBase
	{
		private string text = "";

		public virtual string Text
		{
			get { return text; }
			set { text = value ?? ""; InvalidateLayout(); Invalidate(); }
		}

		/// <summary>The font; world-unit sizes are in the diagram's unit. Null takes the node's font.</summary>
		public Font Font { get; set; }

		/// <summary>Empty takes the node's text colour.</summary>
		public Color TextColor { get; set; } = Color.Empty;

		public StringFormat TextFormat { get; } = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };

		public StringAlignment TextAlignment
		{
			get { return TextFormat.Alignment; }
			set { TextFormat.Alignment = value; }
		}

		private Font converted, convertedFrom;

		/// <summary>The font to draw with: a world-unit font is turned into points by the diagram's unit.</summary>
		internal Font EffectiveFont
		{
			get
			{
				Font font = Font ?? Node?.EffectiveFont ?? SystemFonts.DefaultFont;
				if (font.Unit != GraphicsUnit.World)
					return font;
				if (convertedFrom != font)
				{
					MeasureUnit unit = Node?.Parent?.MeasureUnit ?? MeasureUnit.Millimeter;
					converted = new Font(font.FontFamily, font.Size * unit.Inches * 72, font.Style, GraphicsUnit.Point);
					convertedFrom = font;
				}
				return converted;
			}
		}

		internal Color EffectiveColor => TextColor != Color.Empty ? TextColor : Node?.TextColor ?? Color.Black;

		/// <summary>What is measured: an empty text still takes a line.</summary>
		protected virtual string MeasuredText => Text.Length > 0 ? Text : " ";

		public override SizeF GetDesiredSize(SizeF availableSize, IGraphics graphics)
		{
			SizeF size = graphics.MeasureString(MeasuredText, EffectiveFont, new SizeF(10000, 10000), TextFormat);
			return new SizeF(size.Width + 1, size.Height);
		}

		public override void Draw(IGraphics graphics, RenderOptions options)
		{
			if (!options.EnableText || Text.Length == 0)
				return;
			using (var brush = new System.Drawing.SolidBrush(EffectiveColor))
				graphics.DrawString(Text, EffectiveFont, brush, Bounds, TextFormat);
		}
	}

	public class TextEventArgs : EventArgs
	{
		public TextEventArgs(string oldText, string newText)
		{
			OldText = oldText;
			NewText = newText;
		}

		public string OldText { get; }
		public string NewText { get; }
	}

	/// <summary>Text that the user edits inside the node (the view puts an editor over it when it is clicked).</summary>
	public class EditComponent : TextComponent
	{
		public EditComponent()
		{
			IsInteractive = true;
			TextFormat.Alignment = StringAlignment.Near;
			TextFormat.LineAlignment = StringAlignment.Near;
		}

		public event EventHandler<TextEventArgs> TextChanged;

		public override string Text
		{
			get { return base.Text; }
			set
			{
				string old = base.Text;
				base.Text = value;
				if (old != base.Text)
					TextChanged?.Invoke(this, new TextEventArgs(old, base.Text));
			}
		}

		public override CursorHint GetCursor(PointF point) => CursorHint.IBeam;

		public override void Draw(IGraphics graphics, RenderOptions options)
		{
			using (var brush = new System.Drawing.SolidBrush(Color.FromArgb(128, Color.White)))
				graphics.FillRectangle(brush, Bounds);
			base.Draw(graphics, options);
		}
	}
}
