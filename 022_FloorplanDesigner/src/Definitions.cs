namespace FloorplanDesigner
{
    public enum ENodeRequirement
    {
        eUnknown = 0, // не присвоено
        eDrawable = 1, // возможность рисовать класс пользователем
        eDroppable = 2 // возможность добавлять (роняя) объекты на нод
    }

    /// <summary>
    /// Идентификаторы контрольных точек.
    /// </summary>
    public enum EHandleId
    {
        /// <summary>
        /// Не произведено позиционирование хэндла.
        /// </summary>
        eUnknown = -1,
        /// <summary>
        /// Values are distinct powers of two, so they can be combined as flags; eUnknown is -1 so
        /// it never collides with any combination.
        /// </summary>
        eTopLeft = 1,
        eTopRight = 2,
        eBottomRight = 4,
        eBottomLeft = 8,
        eTopCenter = 16,
        eRightCenter = 32,
        eBottomCenter = 64,
        eLeftCenter = 128,
        eMoveHandle = 256,
        eRotateHandle = 512
    }

    /// <summary>
    /// Units for converting canvas measurements to real-world lengths.
    /// </summary>
    public enum ERealWorldUnits
    {
        eFeet,
        eMeters
    }
}
