using MindFusion.Diagramming;

namespace FloorplanDesigner
{
    /// <summary>
    /// Adjustment handle of a floor plan node, named by its EHandleId. It is the part's own class: the
    /// library's handle of the same name (in MindFusion.Diagramming) numbers its handles differently, and
    /// the part's namespace is searched first, so the part's files bind to this one.
    /// </summary>
    public class NodeAdjustmentHandle : AdjustmentHandle
    {
        public NodeAdjustmentHandle(EHandleId handleType)
        {
            HandleType = handleType;
        }

        public EHandleId HandleType { get; }

        /// <summary>
        /// The ids are the bits of the library's resize, move and rotate handles, so the library moves or
        /// resizes the node by them.
        /// </summary>
        public override AdjustmentHandles Kind =>
            HandleType == EHandleId.eUnknown ? AdjustmentHandles.None : (AdjustmentHandles)HandleType;
    }
}
