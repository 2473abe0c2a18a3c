/*
 * A straight floor-plan wall node that is either vertical or horizontal and whose bounds are a
 * strip one wall width thick around its centerline. A wall can be built fully in the constructor
 * from a length, or drawn by the user. In that case StartCreate sets the creation flag, and Draw
 * then follows the drag from the start point until CompleteCreate chooses the orientation and
 * snaps the bounds. A selected wall exposes three handles, the two ends and the centre, and
 * DrawHandles and HitTestHandle use the same positions. Orientation and width are saved and loaded
 * through both XML and binary streams.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Xml;
using MindFusion.Diagramming;
using MindFusion.Drawing;
using Pen = MindFusion.Drawing.Pen;
using SolidBrush = MindFusion.Drawing.SolidBrush;

namespace FloorplanDesigner
{
    /// <summary>
    /// Базовый класс стены.
    /// </summary>
    public abstract class NodeWallBase : NodeItemBase
    {
        #region Константы

        /// <summary>
        /// Element names read and written by the XML persistence methods; renaming them stops
        /// existing saved diagrams from loading these values.
        /// </summary>
        private const string CIsVertical = "IsVertical";
        private const string CWallWidth = "WallWidth";

        #endregion


        #region Поля и свойства

        /// <summary>
        /// True between StartCreate and CompleteCreate; it makes Draw track the drag rectangle
        /// instead of the settled orientation.
        /// </summary>
        private bool _isCreation;

        /// <summary>
        /// Its X (vertical wall) or Y (horizontal wall) fixes the centerline while the wall is
        /// drawn and when creation completes.
        /// </summary>
        private PointF _startPoint;


        /// <summary>
        /// Assigned only by the length constructor, CompleteCreate, the copy constructor and the
        /// load methods.
        /// </summary>
        private bool _isVertical;

        /// <summary>
        /// Признак "Стена вертикальна (true) или горизонтальна (false)".
        /// </summary>
        /// <value>IsVertical</value>
        public bool IsVertical
        {
            get { return _isVertical; }
        }


        /// <summary>
        /// Used both as the pen thickness and as the cross-size of the bounds, so a centerline
        /// drawn with this pen fills the bounds strip.
        /// </summary>
        private float _wallWidth;

        /// <summary>
        /// Ширина стены.
        /// </summary>
        /// <value>WallWidth</value>
        public float WallWidth
        {
            get { return _wallWidth; }
        }

        #endregion
        
        #region Конструкторы

        /// <summary>
        /// Базовый конструктор копии.
        /// </summary>
        /// <param name="copyFrom"></param>
        protected NodeWallBase(NodeWallBase copyFrom) : base(copyFrom)
        {
            _isVertical = copyFrom._isVertical;
            _wallWidth = copyFrom._wallWidth;
        }


        /// <summary>
        /// Задать начальные параметры.
        /// </summary>
        /// <param name="wallColor"></param>
        /// <param name="wallWidth"></param>
        /// <param name="startPoint"></param>
        /// <param name="initialWallLength"></param>
        /// <param name="isVertical"></param>
        protected NodeWallBase(Color wallColor, float wallWidth, PointF startPoint, int initialWallLength,
            bool isVertical)
        {
            _startPoint = startPoint;
            _wallWidth = wallWidth;
            
            Pen = new Pen(wallColor, _wallWidth);
            Brush = new SolidBrush(wallColor);
            HandlesStyle = HandlesStyle.DiagonalCross;
            
            // A zero length leaves the bounds and orientation unset for a wall the user draws
            // later; a negative length throws.
            if (initialWallLength == 0)
                return;

            if (initialWallLength < 0)
                throw new ArgumentException("Wall length must be positive.", nameof(initialWallLength));

            _isVertical = isVertical;
            // Example: width 10, start (100,50), length 200, vertical gives bounds
            // (95,45)-(105,255); the strip also extends half a width past both ends.
            var offset = wallWidth / 2;
            if (isVertical)
                Bounds = RectangleF.FromLTRB(startPoint.X - offset, startPoint.Y - offset,
                    startPoint.X + offset, startPoint.Y + initialWallLength + offset);
            else
                Bounds = RectangleF.FromLTRB(startPoint.X - offset, startPoint.Y - offset,
                    startPoint.X + initialWallLength + offset, startPoint.Y + offset);
        }

        #endregion


        #region Интерфейс NodeItemBase

        /// <summary>Draws current node in run-time.</summary>
        public override void Draw(IGraphics graphics, RenderOptions renderOptions)
        {
            PointF startPoint, endPoint;
            var halfWidth = _wallWidth / 2;
            
            // рисуем стену для всех режимов 
            if (_isCreation)
            {
                // During creation the wall counts as vertical when the drag is taller than wide;
                // the line is drawn at the start X and reaches half a width beyond the bounds,
                // matching what CompleteCreate will produce.
                if (Bounds.Height > Bounds.Width)
                {
                    startPoint = new PointF(_startPoint.X, Bounds.Top - halfWidth);
                    endPoint = new PointF(_startPoint.X, Bounds.Bottom + halfWidth);
                }
                else
                {
                    startPoint = new PointF(Bounds.Left - halfWidth, _startPoint.Y);
                    endPoint = new PointF(Bounds.Right + halfWidth, _startPoint.Y);
                }
            }
            else if (_isVertical)
            {
                // For a finished wall the bounds width equals the wall width, so X plus half the
                // width is the centerline: bounds X 95, width 10 gives a line at x=100.
                startPoint = new PointF(Bounds.X + halfWidth, Bounds.Top);
                endPoint = new PointF(Bounds.X + halfWidth, Bounds.Bottom);
            }
            else
            {
                startPoint = new PointF(Bounds.Left, Bounds.Y + halfWidth);
                endPoint = new PointF(Bounds.Right, Bounds.Y + halfWidth);
            }

            // A GDI pen is created for each draw and disposed right after the line is drawn.
            using (var gdiPen = Pen.CreateGdiPen(graphics))
                graphics.DrawLine(gdiPen, startPoint.X, startPoint.Y, endPoint.X, endPoint.Y);
        }


        /// <summary>Completes diagram item creation by the user.</summary>
        protected override void CompleteCreate(PointF endPoint)
        {
            // Negative drag coordinates are clamped to zero before the base class settles the
            // bounds.
            if (endPoint.X < 0 || endPoint.Y < 0)
                endPoint = new PointF(Math.Max(endPoint.X, 0), Math.Max(endPoint.Y, 0));

            base.CompleteCreate(endPoint);

            // If the base leaves bounds (100,50)-(110,250) with width 10, height wins, so the wall
            // becomes vertical with bounds (95,45)-(105,255). A square drag, where height equals
            // width, becomes horizontal.
            var halfWidth = _wallWidth / 2;
            if (Bounds.Height > Bounds.Width)
            {
                _isVertical = true;
                Bounds = RectangleF.FromLTRB(_startPoint.X - halfWidth, Bounds.Y - halfWidth,
                    _startPoint.X + halfWidth, Bounds.Bottom + halfWidth);
            }
            else
            {
                _isVertical = false;
                Bounds = RectangleF.FromLTRB(Bounds.X - halfWidth, _startPoint.Y - halfWidth,
                    Bounds.Right + halfWidth, _startPoint.Y + halfWidth);
            }

            // Clearing the flag switches Draw to the settled vertical or horizontal centerline.
            _isCreation = false;
        }


        /// <summary>Locates node that is being created by x and y.</summary>
        protected override void StartCreate(PointF startPoint)
        {
            base.StartCreate(startPoint);
            _isCreation = true;
        }


        /// <summary>Hit tests the node for a certain adjustment handle. Returns null if there is no handle at the specified location.</summary>
        public override AdjustmentHandle HitTestHandle(PointF mousePoint, float distance)
        {
            var handle = EHandleId.eUnknown;

            // An unselected wall reports no handle, so the method returns null.
            if (Selected)
            {
                var cx = Bounds.Left + Bounds.Width / 2;
                var cy = Bounds.Top + Bounds.Height / 2;
                if (_isVertical)
                {
                    // The checks run in order and later matches overwrite earlier ones. When the
                    // handles overlap on a short wall, the bottom or right end wins over the move
                    // handle, which wins over the top or left end.
                    if (TestForNear(mousePoint, cx, Bounds.Top))
                        handle = EHandleId.eTopCenter;
                    if (TestForNear(mousePoint, cx, cy))
                        handle = EHandleId.eMoveHandle;
                    if (TestForNear(mousePoint, cx, Bounds.Bottom))
                        handle = EHandleId.eBottomCenter;
                }
                else
                {
                    if (TestForNear(mousePoint, Bounds.Left, cy))
                        handle = EHandleId.eLeftCenter;
                    if (TestForNear(mousePoint, cx, cy))
                        handle = EHandleId.eMoveHandle;
                    if (TestForNear(mousePoint, Bounds.Right, cy))
                        handle = EHandleId.eRightCenter;
                }
            }

            // eUnknown marks no hit and becomes null; any other id is wrapped in a
            // NodeAdjustmentHandle.
            return handle == EHandleId.eUnknown ? null : new NodeAdjustmentHandle(handle);
        }


        #region Рисование контрольных точек

        /// <summary>Draws adjustment handles of the node with the specified visual style.</summary>
        public override void DrawHandles(IGraphics graphics, HandlesVisualStyle handlesVisualStyle,
            RenderOptions renderOptions)
        {
            // The points match those tested in HitTestHandle: the centre, then the two ends along
            // the wall's axis.
            var handles = new List<PointF>(3);

            var cx = Bounds.Left + Bounds.Width / 2;
            var cy = Bounds.Top + Bounds.Height / 2;
            handles.Add(new PointF(cx, cy));
            if (_isVertical)
            {
                handles.Add(new PointF(cx, Bounds.Top));
                handles.Add(new PointF(cx, Bounds.Bottom));
            }
            else
            {
                handles.Add(new PointF(Bounds.Left, cy));
                handles.Add(new PointF(Bounds.Right, cy));
            }

            DrawHandles(handles, graphics, handlesVisualStyle, Parent.AdjustmentHandlesSize);
        }

        #endregion


        #region Загрузка-сохранение

        /// <summary>Loads this diagram node from XML.</summary>
        protected override void LoadFromXml(XmlElement xmlElement, XmlPersistContext persistContext)
        {
            // The base data is read first and then these fields, in the same order that SaveToXml
            // writes them.
            base.LoadFromXml(xmlElement, persistContext);
            _isVertical = persistContext.ReadBool(CIsVertical, xmlElement);
            _wallWidth = persistContext.ReadFloat(CWallWidth, xmlElement);
        }


        /// <summary>Saves this diagram node to XML.</summary>
        protected override void SaveToXml(XmlElement xmlElement, XmlPersistContext persistContext)
        {
            base.SaveToXml(xmlElement, persistContext);
            persistContext.WriteBool(_isVertical, CIsVertical, xmlElement);
            persistContext.WriteFloat(_wallWidth, CWallWidth, xmlElement);
        }


        /// <summary>Loads diagram node from binary stream.</summary>
        protected override void LoadFrom(BinaryReader binaryReader, PersistContext persistContext)
        {
            base.LoadFrom(binaryReader, persistContext);
            // The reads must mirror SaveTo exactly, a boolean and then a single-precision float
            // after the base data, or every later value in the stream is misread.
            _isVertical = binaryReader.ReadBoolean();
            _wallWidth = binaryReader.ReadSingle();
        }


        /// <summary>Saves diagram node to binary stream.</summary>
        protected override void SaveTo(BinaryWriter binaryWriter, PersistContext persistContext)
        {
            base.SaveTo(binaryWriter, persistContext);
            binaryWriter.Write(_isVertical);
            binaryWriter.Write(_wallWidth);
        }

        #endregion


        #endregion
    }
}
