using System.Drawing;

namespace FloorplanDesigner
{
    /// <summary>
    /// Описывает внутреннюю стену.
    /// </summary>
    public class NodeWallInternal : NodeWallBase
    {
        /// <summary>
        /// Пустой комнтруктор.
        /// </summary>
        public NodeWallInternal() : this(PointF.Empty, 0, false)
        {
        }


        /// <summary>
        /// Конструктор параметрами.
        /// </summary>
        /// <param name="startPoint"></param>
        public NodeWallInternal(PointF startPoint) : this(startPoint, 0, false)
        {
        }


        /// <summary>
        /// Конструктор с задаваемыми параметрами создания нового объекта.
        /// </summary>
        /// <param name="startPoint"></param>
        /// <param name="initialWallLength">Initial wall length.
        /// Specify a value greater than 0 to created fully-defined internal wall.</param>
        /// <param name="isVertical">Initial IsVertical property value.</param>
        public NodeWallInternal(PointF startPoint, int initialWallLength, bool isVertical)
            : base(Color.FromArgb(0, 52, 102), 7, startPoint, initialWallLength, isVertical)
        {
        }


        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="copyFrom">this object will be set up according to a copyFrom.</param>
        public NodeWallInternal(NodeWallInternal copyFrom) : base(copyFrom)
        {
        }

        #region Интерфейс NodeItemBase

        /// <summary>Gets a value indicating whether user can draw by this class.</summary>
        public override bool IsDrawable
        {
            // Lets the user draw internal walls directly on the canvas.
            get { return true; }
        }


        /// <summary>Gets a value indicating whether nodes of this class can be dropped onto a container.</summary>
        public override bool IsDroppable
        {
            // Other nodes cannot be dropped onto an internal wall.
            get { return false; }
        }

        #endregion
    }
}
