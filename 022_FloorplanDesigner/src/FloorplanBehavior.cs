using System.Drawing;
using System.Windows.Forms;
using MindFusion.Diagramming;
using MindFusion.Diagramming.WinForms;
using MindFusion.Diagramming.WinForms.Behaviors;

namespace FloorplanDesigner {
// ------------------------------------------------------------------------------------------------
/// <summary>Implements interactivity in the floor plan diagram</summary>
public class FloorplanBehavior : BehaviorBase
{
    private readonly FormMain _formMain;

    /// <summary>Constructor</summary>
    public FloorplanBehavior(FormMain formMain, DiagramView diagramView) : base(diagramView)
    {
        _formMain = formMain;
    }

    /// <summary>Sets the cursor appearance with respect to the diagram node where the mouse points</summary>
    public override CursorHint SetMouseCursor(PointF currentPoint, out bool startInteraction)
    {
        // Also used to decide whether a press starts an interaction; only a hit on an adjustment
        // handle does, so empty canvas and node bodies get the crossed arrow.
        GetNodeAndHandle(currentPoint, out EHandleId handleId);
        startInteraction = true;
        switch (handleId) {
          case EHandleId.eTopLeft:      return CursorHint.SizeNWSE;
          case EHandleId.eTopRight:     return CursorHint.SizeNESW;
          case EHandleId.eBottomRight:  return CursorHint.SizeNWSE;
          case EHandleId.eBottomLeft:   return CursorHint.SizeNESW;
          case EHandleId.eTopCenter:    return CursorHint.SizeNS;
          case EHandleId.eRightCenter:  return CursorHint.SizeWE;
          case EHandleId.eBottomCenter: return CursorHint.SizeNS;
          case EHandleId.eLeftCenter:   return CursorHint.SizeWE;
          case EHandleId.eMoveHandle:   return CursorHint.Move;
          case EHandleId.eRotateHandle: return CursorHint.Rotate;
        }
        // Reached for eUnknown and any handle id without a cursor above, so a new handle type
        // stays inert until it is listed here.
        startInteraction = false;
        return CursorHint.ArrowCrossed;
    }
    
    
    /// <summary>Sets the interaction state depending on the diagram node or an adjustment handle under the mouse</summary>
    public override InteractionState StartDraw(PointF startPoint)
    {
        NodeItemBase node = GetNodeAndHandle(startPoint, out EHandleId handleId);
        // A handle hit takes priority over creating a node, so drawing never starts on top of an
        // existing node's handle.
        if (handleId != EHandleId.eUnknown) {
            // Operations based on node adjustment handles
            return new InteractionState(node, new NodeAdjustmentHandle(handleId), Action.Modify);
        }
        
        // Presses at negative coordinates are outside the drawable area and start nothing.
        if (startPoint.X < 0 || startPoint.Y < 0) {
            return new InteractionState(null, null, Action.None);
        }

        // Returns null when the selected tool cannot be drawn by dragging; the press is then
        // ignored.
        node = _formMain.GetNewNode(startPoint, ENodeRequirement.eDrawable);
        return node != null? new InteractionState(node, null, Action.Create) : new InteractionState(null, null, Action.None);
    }
    
    
    // --------------------------------------------------------------------------------------------
    
    /// <summary>Gets the top node of the diagram under the mouse and the handle id</summary>
    private NodeItemBase GetNodeAndHandle(PointF mousePoint, out EHandleId handleId)
    {
        handleId = EHandleId.eUnknown;
        
        // The second argument widens the hit test around the node so thin walls can still be
        // grabbed.
        if (Diagram.GetNodeAt(mousePoint, NodeItemBase.CNearnessThreshold) is not NodeItemBase node) {
            return null;
        }
            
        // Sets the handle id if a handle of the node is hit
        if (node.HitTestHandle(mousePoint) is NodeAdjustmentHandle handle) {
            handleId = handle.HandleType;
        }

        return node;
    }
}
}
