// Stand-in for the diagram library's stencil support, written from part 009's calls: a stencil read
// from an XML stencil file, the content a node takes from one of its masters, and the node that draws
// that master's geometry scaled to its bounds.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Xml;
using MindFusion.Drawing;
using MindFusion.Vsx;

namespace MindFusion.Diagramming
{
	/// <summary>The masters of an XML stencil file.</summary>
	public class VisioStencil
	{
		private readonly List<Master<Color, System.Drawing.Image>> masters;

		private VisioStencil(List<Master<Color, System.Drawing.Image>> masters)
		{
			this.masters = masters;
		}

		public IList<Master<Color, System.Drawing.Image>> Masters => masters.AsReadOnly();

		/// <summary>Reads the stencil; a missing file throws FileNotFoundException, a file that is not
		/// a stencil FileLoadException.</summary>
		public static VisioStencil LoadFromXml(string fileName)
		{
			if (!File.Exists(fileName))
				throw new FileNotFoundException("Cannot find '" + fileName + "'.", fileName);
			try
			{
				var document = new XmlDocument();
				document.Load(fileName);
				return new VisioStencil(StencilReader.ReadMasters<Color, System.Drawing.Image>(document, ParseColor));
			}
			catch (Exception e) when (e is XmlException || e is FormatException)
			{
				throw new FileLoadException("The file '" + fileName + "' is not a stencil: " + e.Message, fileName, e);
			}
		}

		/// <summary>The master with the universal name, or null.</summary>
		internal Master<Color, System.Drawing.Image> FindMaster(string universalName) =>
			masters.FirstOrDefault(m => m.UniversalName == universalName);

		/// <summary>A colour cell: "#RRGGBB" or an index of the stencil's standard colours.</summary>
		private static Color ParseColor(string text)
		{
			Color[] standard = { Color.Black, Color.White, Color.Red, Color.Lime, Color.Blue, Color.Yellow, Color.Magenta,
				Color.Cyan, Color.DarkRed, Color.Green, Color.DarkBlue, Color.Olive, Color.Purple, Color.Teal, Color.Silver, Color.Gray };
			int index;
			if (text.StartsWith("#") && text.Length == 7)
				return Color.FromArgb(Convert.ToInt32(text.Substring(1), 16) | unchecked((int)0xFF000000));
			if (int.TryParse(text, out index) && index >= 0 && index < standard.Length)
				return standard[index];
			throw new FormatException("'" + text + "' is not a colour.");
		}
	}

	/// <summary>What a VisioNode shows: the geometry of one master of a stencil.</summary>
	public class VisioContent
	{
		private VisioContent(VisioStencil stencil, Master<Color, System.Drawing.Image> master)
		{
			Stencil = stencil;
			Master = master;
		}

		public VisioStencil Stencil { get; }
		public Master<Color, System.Drawing.Image> Master { get; }

		/// <summary>The content of the stencil's master with that universal name.</summary>
		public static VisioContent Create(VisioStencil stencil, string masterName)
		{
			Master<Color, System.Drawing.Image> master = stencil.FindMaster(masterName);
			if (master == null)
				throw new ArgumentException("The stencil has no master named '" + masterName + "'.", nameof(masterName));
			return new VisioContent(stencil, master);
		}

		/// <summary>The master's outlines scaled into the rectangle (y turned downwards).</summary>
		internal IEnumerable<KeyValuePair<MasterPath<Color>, GraphicsPath>> CreatePaths(RectangleF rect)
		{
			RectangleF extent = Master.Extent;
			float sx = extent.Width > 0 ? rect.Width / extent.Width : 0, sy = extent.Height > 0 ? rect.Height / extent.Height : 0;
			foreach (MasterPath<Color> path in Master.Paths)
			{
				PointF[] points = path.Points.Select(p =>
					new PointF(rect.X + (p.X - extent.Left) * sx, rect.Y + (extent.Bottom - p.Y) * sy)).ToArray();
				var result = new GraphicsPath();
				result.AddLines(points);
				if (path.Closed)
					result.CloseFigure();
				yield return new KeyValuePair<MasterPath<Color>, GraphicsPath>(path, result);
			}
		}
	}

	/// <summary>A node drawn as the geometry of a stencil master, filled.</summary>
	public class VisioNode : DiagramNode
	{
		private VisioContent content;

		public VisioNode()
		{
		}

		public VisioNode(Diagram parent) : base(parent)
		{
		}

		/// <summary>A copy of the prototype, as dropping it from a palette makes.</summary>
		public VisioNode(VisioNode prototype) : base(prototype.Parent)
		{
			content = prototype.content;
			Bounds = prototype.Bounds;
			Brush = prototype.Brush;
			Pen = prototype.Pen;
			Text = prototype.Text;
			Tag = prototype.Tag;
			ToolTip = prototype.ToolTip;
		}

		/// <summary>The master shown; a node without a size takes the master's own size.</summary>
		public VisioContent Content
		{
			get { return content; }
			set
			{
				content = value;
				RectangleF extent = content != null ? content.Master.Extent : RectangleF.Empty;
				if (Bounds.Width <= 0 && Bounds.Height <= 0 && !extent.IsEmpty)
				{
					float k = 1 / MeasureUnit.Inches;
					Bounds = new RectangleF(Bounds.X, Bounds.Y, extent.Width * k, extent.Height * k);
				}
				Invalidate();
			}
		}

		public override bool HitTest(PointF point)
		{
			if (!Bounds.Contains(point) || content == null)
				return false;
			foreach (var path in content.CreatePaths(Bounds))
				using (path.Value)
					if (path.Value.IsVisible(point))
						return true;
			return false;
		}

		/// <summary>Fills each outline with the node's brush or the master's colour and strokes it.</summary>
		public override void DrawLocal(IGraphics graphics, RenderOptions options)
		{
			if (content == null)
				return;
			RectangleF rect = GetLocalBounds();
			foreach (var path in content.CreatePaths(rect))
			{
				using (path.Value)
				{
					if (path.Key.Filled && path.Key.Closed)
						using (System.Drawing.Brush brush = Brush != null ? Brush.CreateGdiBrush(rect) : new System.Drawing.SolidBrush(path.Key.FillColor))
							graphics.FillPath(brush, path.Value);
					using (System.Drawing.Pen pen = Pen != null ? Pen.CreateGdiPen(graphics) : new System.Drawing.Pen(path.Key.LineColor, 0))
						graphics.DrawPath(pen, path.Value);
				}
			}
			if (options.EnableText && !string.IsNullOrEmpty(Text))
				using (var brush = new System.Drawing.SolidBrush(TextColor))
				using (var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
					graphics.DrawString(Text, EffectiveFont, brush, rect, format);
		}
	}
}
