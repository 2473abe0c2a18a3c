// Stand-in for the diagram library's saving and loading of table nodes, written from part 014's calls:
// the caption, the sizes and frame, the columns and the cells' texts.
//   <Table Caption=".." CaptionHeight=".." RowHeight=".." CellFrameStyle="Simple">
//     <Column Width=".." Style="FixedWidth"/>..  <Row> <Cell>text</Cell>.. </Row>..
//   </Table>
using System;
using System.Globalization;
using System.Linq;
using System.Xml;

namespace MindFusion.Diagramming
{
	public partial class TableNode
	{
		/// <summary>
		/// Only the caption, heights, frame style, column widths and styles, and cell texts are
		/// written and read. The library also keeps each cell's other settings, such as spans and
		/// images, which a round trip through this stub drops.
		/// </summary>
		protected internal override void SaveToXml(XmlElement xmlElement, XmlPersistContext context)
		{
			base.SaveToXml(xmlElement, context);
			XmlDocument document = xmlElement.OwnerDocument;
			XmlElement table = document.CreateElement("Table");
			xmlElement.AppendChild(table);
			table.SetAttribute("Caption", Caption ?? "");
			table.SetAttribute("CaptionHeight", CaptionHeight.ToString("R", CultureInfo.InvariantCulture));
			table.SetAttribute("RowHeight", RowHeight.ToString("R", CultureInfo.InvariantCulture));
			table.SetAttribute("CellFrameStyle", CellFrameStyle.ToString());
			foreach (Column column in Columns)
			{
				XmlElement e = document.CreateElement("Column");
				e.SetAttribute("Width", column.Width.ToString("R", CultureInfo.InvariantCulture));
				e.SetAttribute("Style", column.ColumnStyle.ToString());
				table.AppendChild(e);
			}
			for (int r = 0; r < RowCount; r++)
			{
				XmlElement row = document.CreateElement("Row");
				table.AppendChild(row);
				for (int c = 0; c < ColumnCount; c++)
				{
					XmlElement cell = document.CreateElement("Cell");
					if (!string.IsNullOrEmpty(this[c, r].Text))
						cell.InnerText = this[c, r].Text;
					row.AppendChild(cell);
				}
			}
		}

		protected internal override void LoadFromXml(XmlElement xmlElement, XmlPersistContext context)
		{
			base.LoadFromXml(xmlElement, context);
			XmlElement table = xmlElement["Table"];
			if (table == null)
				return;
			Caption = table.GetAttribute("Caption");
			CaptionHeight = float.Parse(table.GetAttribute("CaptionHeight"), CultureInfo.InvariantCulture);
			RowHeight = float.Parse(table.GetAttribute("RowHeight"), CultureInfo.InvariantCulture);
			CellFrameStyle = (CellFrameStyle)Enum.Parse(typeof(CellFrameStyle), table.GetAttribute("CellFrameStyle"));
			XmlElement[] columns = table.ChildNodes.OfType<XmlElement>().Where(e => e.Name == "Column").ToArray();
			XmlElement[] rows = table.ChildNodes.OfType<XmlElement>().Where(e => e.Name == "Row").ToArray();
			RedimTable(columns.Length, rows.Length);
			for (int c = 0; c < columns.Length; c++)
			{
				Columns[c].Width = float.Parse(columns[c].GetAttribute("Width"), CultureInfo.InvariantCulture);
				Columns[c].ColumnStyle = (ColumnStyle)Enum.Parse(typeof(ColumnStyle), columns[c].GetAttribute("Style"));
			}
			for (int r = 0; r < rows.Length; r++)
			{
				XmlElement[] cells = rows[r].ChildNodes.OfType<XmlElement>().Where(e => e.Name == "Cell").ToArray();
				for (int c = 0; c < columns.Length && c < cells.Length; c++)
					this[c, r].Text = cells[c].InnerText;
			}
		}
	}
}
