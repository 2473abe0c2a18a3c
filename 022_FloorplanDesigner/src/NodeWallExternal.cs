using System.Drawing;

namespace FloorplanDesigner
{
    /// <summary>
    /// Внешняя стена.
    /// </summary>
    public class NodeWallExternal : NodeWallBase
    {
        /// <summary>
        /// Пустой комнтруктор.
        /// </summary>
        public NodeWallExternal() : this(PointF.Empty, 0, false)
        {
        }


        /// <summary>
        /// Конструктор параметрами.
        /// </summary>
        /// <param name="startPoint"></param>
        public NodeWallExternal(PointF startPoint) : this(startPoint, 0, false)
        {
        }


        /// <summary>
        /// Конструктор с задаваемыми параметрами создания нового объекта.
        /// </summary>
        /// <param name="startPoint"></param>
        /// <param name="initialWallLength">Initial wall length.
        /// Specify a value greater than 0 to created fully-defined external wall.</param>
        /// <param name="isVertical">Initial IsVertical property value.</param>
        public NodeWallExternal(PointF startPoint, int initialWallLength, bool isVertical)
            : base(Color.FromArgb(206, 0, 0), 10, startPoint, initialWallLength, isVertical)
        {
        }
        
        
        /// <summary>
        /// Copies orientation and width through the base copy constructor.
        /// </summary>
        public NodeWallExternal(NodeWallExternal copyFrom) : base(copyFrom)
        {
        }

        #region Интерфейс NodeItemBase

        /// <summary>Gets a value indicating whether user can draw by this class.</summary>
        public override bool IsDrawable
        {
            // Lets the user draw external walls directly on the canvas.
            get { return true; }
        }


        /// <summary>Gets a value indicating whether nodes of this class can be dropped onto a container.</summary>
        public override bool IsDroppable
        {
            // Other nodes cannot be dropped onto an external wall.
            get { return false; }
        }

        #endregion
    }
}
