/*
 * Free-text floorplan node that renders its text inside its bounds and supports in-place editing.
 * It stores the text in a private field, which the copy constructor copies. Binary and XML
 * persistence save and load that field after the base data. The edit-interface methods read and
 * write the same field that Draw renders.
 */
using System.Drawing;
using System.IO;
using System.Xml;
using MindFusion.Diagramming;
using MindFusion.Drawing;

namespace FloorplanDesigner
{
    public class NodeTextBox : NodeItemBase, InplaceEditable
    {
        private const string CPlainText = "PlainText";
        private const float CDefaultWidth = 100;
        private const float CDefaultHeight = 30;
        private const float CHalfWidth = 50;
        private const float CHalfHeight = 15;

        public NodeTextBox()
        {
        }

        public NodeTextBox(NodeTextBox copyFrom)
            : base(copyFrom)
        {
            _plainText = copyFrom._plainText;
        }

        /// <summary>
        /// Only this constructor sets the font. The bounds default to 100x30 centred on the start
        /// point unless that point is PointF.Empty.
        /// </summary>
        public NodeTextBox(PointF startPoint)
        {
            Font = new Font("Microsoft Sans Serif", 8);

            if (startPoint != PointF.Empty)
            {
                Bounds = RectangleF.FromLTRB(startPoint.X - CHalfWidth, startPoint.Y - CHalfHeight, startPoint.X + CHalfWidth, startPoint.Y + CHalfHeight);
            }
        }

        public override void Draw(IGraphics graphics, RenderOptions renderOptions)
        {
            graphics.DrawString(_plainText, Font, Brushes.Black, Bounds);
        }

        /// <summary>
        /// The read order must mirror SaveTo: base data first, then the text string.
        /// </summary>
        protected override void LoadFrom(BinaryReader binaryReader, PersistContext persistContext)
        {
            base.LoadFrom(binaryReader, persistContext);

            _plainText = binaryReader.ReadString();
        }

        /// <summary>
        /// The text is read under the same element name that SaveToXml writes.
        /// </summary>
        protected override void LoadFromXml(XmlElement xmlElement, XmlPersistContext persistContext)
        {
            base.LoadFromXml(xmlElement, persistContext);

            _plainText = persistContext.ReadString(CPlainText, xmlElement);
        }

        protected override void SaveTo(BinaryWriter binaryWriter, PersistContext persistContext)
        {
            base.SaveTo(binaryWriter, persistContext);

            binaryWriter.Write(_plainText);
        }

        protected override void SaveToXml(XmlElement xmlElement, XmlPersistContext persistContext)
        {
            base.SaveToXml(xmlElement, persistContext);

            persistContext.WriteString(_plainText, CPlainText, xmlElement);
        }

        /// <summary>
        /// The whole bounds serve as the edit area, whatever the mouse position.
        /// </summary>
        public RectangleF GetEditRect(DiagramItem diagramItem, PointF mousePosition)
        {
            return Bounds;
        }

        public string GetTextToEdit()
        {
            return _plainText;
        }

        public void SetEditedText(string newText)
        {
            _plainText = newText;
        }

        /// <summary>
        /// The placeholder text applies to every constructor; the copy constructor then overwrites
        /// it.
        /// </summary>
        private string _plainText = "Double-click to enter text";

        public override bool IsDrawable => true;

        public override bool IsDroppable => true;
    }
}
