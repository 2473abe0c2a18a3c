/*
 * Keeps the floor plan's settings (real-world units, scaling factor, real-world size, background
 * image file, scaling and opacity) next to the diagram's nodes. It writes them as extra child
 * elements of the XML document element after the library's own save, and reads them back after the
 * library's own load. Clicks on empty space ask FormMain for a new node and add it. A door is
 * never added as a node: it splits the nearest wall into two shorter walls with a gap between
 * them. _nestCounter makes sure the extra fields are read or written only at the outermost load or
 * save call.
 */
using System.Drawing;
using System.Xml;
using MindFusion.Diagramming;

namespace FloorplanDesigner {
// ------------------------------------------------------------------------------------------------
public class FloorplanDiagram : Diagram
{
    /// <summary>
    /// CDoorWidth is the width of the gap cut out of a wall, centred on the door position. Wall
    /// pieces shorter than CMinimumWall are not created.
    /// </summary>
    private const float CDoorWidth      = 50;
    private const float CMinimumWall    = 10;
    
    /// <summary>
    /// These element names are used both when saving and when loading, so renaming one stops files
    /// saved earlier from loading that field.
    /// </summary>
    private const string CRealWorldUnits       = "RealWorldUnits";
    private const string CScalingFactor        = "ScalingFactor";
    private const string CRealWorldSizeX       = "RealWorldSizeX";
    private const string CRealWorldSizeY       = "RealWorldSizeY";
    private const string CBackgroundImageFile  = "BackgroundImageFile";
    private const string CBackgroundScaling    = "BackgroundScaling";
    private const string CBackgroundOpacity    = "BackgroundOpacity";

    /// <summary>
    /// The ScalingFactor setter falls back to these defaults when it is given a value of zero or
    /// less.
    /// </summary>
    public const int CDefaultScalingForFeet    = 16;
    public const int CDefaultScalingForMeters  = 50;
    public const int CDefaultBackgroundOpacity = 30;

    /// <summary>
    /// Enum member names carry this prefix in code but not in the file. eMeters is saved as
    /// "Meters", and "Meters" is loaded back as eMeters.
    /// </summary>
    private const string CEnumPrefix           = "e";
    
    private ERealWorldUnits _realWorldUnits = ERealWorldUnits.eMeters; 
    private int _scalingFactor              = CDefaultScalingForMeters;
    private int _realWorldSizeX;
    private int _realWorldSizeY;
    private string _backgroundImageFile     = "";
    private int _backgroundScaling          = 100;
    private int _backgroundOpacity          = CDefaultBackgroundOpacity;
    /// <summary>
    /// Depth of nested calls into the overridden LoadFromXml and SaveToXml overloads. Only depth 1
    /// handles the extra fields.
    /// </summary>
    private int _nestCounter;
    
    private readonly FormMain _formMain;

    
    // --------------------------------------------------------------------------------------------
    
    public ERealWorldUnits RealWorldUnits {
        get => _realWorldUnits; 
        set => _realWorldUnits = value;
    }

    public int ScalingFactor
    {
        get => _scalingFactor;
        // A positive value is kept as given. Otherwise the default for the current units is used,
        // so with eFeet a value of -1 gives 16. This reads _realWorldUnits, so the units must be
        // set before the scaling factor.
        set {
            if (value > 0) {
                _scalingFactor = value;
            }
            else {
                switch (_realWorldUnits) {
                    case ERealWorldUnits.eFeet:   _scalingFactor = CDefaultScalingForFeet;   break;
                    case ERealWorldUnits.eMeters: _scalingFactor = CDefaultScalingForMeters; break;
                }
            }
        }
    }

    public int RealWorldSizeX
    {
        get => _realWorldSizeX;
        set => _realWorldSizeX = value;
    }
    
    public int RealWorldSizeY
    {
        get => _realWorldSizeY;
        set => _realWorldSizeY = value;
    }
    
    public string BackgroundImageFile
    {
        get => _backgroundImageFile;
        set => _backgroundImageFile = value;
    }
    
    public int BackgroundScaling
    {
        get => _backgroundScaling;
        set => _backgroundScaling = value;
    }
    
    public int BackgroundOpacity
    {
        get => _backgroundOpacity;
        set => _backgroundOpacity = value;
    }
    
    
    // --------------------------------------------------------------------------------------------
    
    public FloorplanDiagram(FormMain formMain)
    {
        _formMain = formMain;
        
        Clicked += Diagram_Clicked;
        NodeClicked += Diagram_NodeClicked;

        AdjustmentHandlesSize = 6;
        MeasureUnit = MeasureUnit.Pixel;
        // Resets Dirty after the setup above, so a new diagram starts with no unsaved changes.
        Dirty = false;
    }

    /// <summary>Overrides XML loading in order to upload custom fields</summary>
    public override void LoadFromXml(XmlDocument xmlDocument)
    {
        // The try/finally brings the counter back down even when the base load throws, so later
        // loads still reach depth 1.
        _nestCounter++;
        try {
            base.LoadFromXml(xmlDocument);
            
            if (_nestCounter == 1) {
                LoadExtraFieldsFromXml(xmlDocument);
            }
        }
        finally {
            _nestCounter--;
        }
    }

    /// <summary>Overrides XML loading in order to upload custom fields and properties</summary>
    public override void LoadFromXml(XmlDocument xmlDocument, bool loadDiagramProperties)
    {
        _nestCounter++;
        try {
            base.LoadFromXml(xmlDocument, loadDiagramProperties);
            
            if (_nestCounter == 1) {
                LoadExtraFieldsFromXml(xmlDocument);
            }
        }
        finally {
            _nestCounter--;
        }
    }

    /// <summary>Overrides XML saving in order to save custom fields</summary>
    public override void SaveToXml(XmlDocument xmlDocument)
    {
        _nestCounter++;
        // The extra fields are appended after the base save. Whatever document element exists at
        // that point receives them; if there is none, SaveStringToXml writes nothing.
        base.SaveToXml(xmlDocument);
        
        if (_nestCounter == 1) {
            SaveExtraFieldsToXml(xmlDocument);
        }
        _nestCounter--;
    }

    /// <summary>Overrides XML saving in order to save custom fields</summary>
    public override void SaveToXml(XmlDocument xmlDocument, bool includeUnalteredProperties)
    {
        _nestCounter++;
        base.SaveToXml(xmlDocument, includeUnalteredProperties);
        
        if (_nestCounter == 1) {
            SaveExtraFieldsToXml(xmlDocument);
        }
        _nestCounter--;
    }
    
    
    // --------------------------------------------------------------------------------------------
    
    /// <summary>Handles an event when clicking anywhere on the diagram</summary>
    private void Diagram_Clicked(object sender, DiagramEventArgs e)
    {
        // Clicks at negative coordinates are ignored.
        if (e.MousePosition.X < 0 || e.MousePosition.Y < 0) {
            return;
        }
        
        // TickCount counts milliseconds, so a click that comes within 500 ms of
        // _InplaceEditingEnded is dropped. Otherwise that click would place a node.
        if ((System.Environment.TickCount - _formMain._InplaceEditingEnded) < 500) {
            return;
        }
        
        // A null result means no node is chosen for placement, so the click does nothing.
        if (_formMain.GetNewNode(e.MousePosition, ENodeRequirement.eDroppable) is not {} node) {
            return;
        }

        // A door splits a wall and is not added to Nodes itself.
        if (node is NodeDoor) {
            ProcessDoorNode(e.MousePosition);
        }
        else {
            Nodes.Add(node);
        }
    }

    private void ProcessDoorNode(PointF dropPosition)
    {
        // Finds the wall whose center line is nearest the drop point, among the walls whose length
        // spans the drop point, so a point past a wall's end does not match it.
        NodeWallBase matchingWall = null;
        float smallestDistance = float.MaxValue;
        
        foreach (DiagramNode node in Nodes) {
            if (node is not NodeWallBase wallNode) {
                continue;
            }
            // The centre line of a vertical wall sits at Bounds.X plus half of WallWidth; for a
            // horizontal wall it sits at Bounds.Y plus half of WallWidth.
            float halfWidth = wallNode.WallWidth / 2;
            float distanceToCenterLine;
            
            if (wallNode.IsVertical) {
                if (dropPosition.Y < wallNode.Bounds.Top || dropPosition.Y > wallNode.Bounds.Bottom) {
                    continue;
                }
                distanceToCenterLine = System.Math.Abs(dropPosition.X - (wallNode.Bounds.X + halfWidth));
            }
            else {
                if (dropPosition.X < wallNode.Bounds.Left || dropPosition.X > wallNode.Bounds.Right) {
                    continue;
                }
                distanceToCenterLine = System.Math.Abs(dropPosition.Y - (wallNode.Bounds.Y + halfWidth));
            }

            // The comparison is strict, so when two walls are equally near, the first one found in
            // Nodes wins.
            if (distanceToCenterLine < smallestDistance) {
                matchingWall = wallNode;
                smallestDistance = distanceToCenterLine;
            }
        }

        // The drop must be within 12 units of the centre line. For a vertical wall at X=100 with
        // width 10, the centre is at 105: a drop at X=112 (distance 7) is accepted, and a drop at
        // X=120 (distance 15) is rejected.
        if (matchingWall != null  &&  smallestDistance <= 12) {
            ProcessDoorNode(dropPosition, matchingWall);
        }
        else {
            FormMain.ShowMessageBoxError("Door must be dropped on a wall.");
        }
    }
    
    /// <summary>Handles an event when clicking on a node item</summary>
    private void Diagram_NodeClicked(object sender, NodeEventArgs e)
    {
        // Clicks on nodes other than walls are ignored. A door chosen while clicking directly on a
        // wall splits that wall.
        if (e.Node is not NodeWallBase wallNode) {
            return;
        }
        
        if (_formMain.GetNewNode(e.MousePosition, ENodeRequirement.eUnknown) is {} node) {
            if (node is NodeDoor) {
                ProcessDoorNode(e.MousePosition, wallNode);
            }
        }
    }

    /// <summary>
    /// Replaces the wall with up to two walls of the same type on either side of a CDoorWidth gap,
    /// then removes the original. A piece that would be shorter than CMinimumWall is skipped, so a
    /// door near one end leaves a single piece. The original wall is removed in every case.
    /// </summary>
    private void ProcessDoorNode(PointF dropPosition, NodeWallBase nodeWallBase)
    {
        float halfWidth = nodeWallBase.WallWidth / 2;
        float newLength1, newLength2;
        
        if (nodeWallBase.IsVertical) {
            NewWallLengths(nodeWallBase.Bounds.Top, nodeWallBase.Bounds.Bottom, dropPosition.Y, halfWidth, 
                out newLength1, out newLength2);

            // The second piece is placed so that it ends where the original wall ended, so its
            // start is the end minus halfWidth minus its length.
            CreateNewWall(nodeWallBase, nodeWallBase.Bounds.X + halfWidth, nodeWallBase.Bounds.Y + halfWidth,  newLength1);
            CreateNewWall(nodeWallBase, nodeWallBase.Bounds.X + halfWidth, nodeWallBase.Bounds.Bottom - halfWidth - newLength2, newLength2);
        }
        else {
            NewWallLengths(nodeWallBase.Bounds.Left, nodeWallBase.Bounds.Right, dropPosition.X, halfWidth, 
                out newLength1, out newLength2);

            CreateNewWall(nodeWallBase, nodeWallBase.Bounds.X + halfWidth, nodeWallBase.Bounds.Y + halfWidth, newLength1);
            CreateNewWall(nodeWallBase, nodeWallBase.Bounds.Right - halfWidth - newLength2, nodeWallBase.Bounds.Y + halfWidth, newLength2);
        }
        
        Nodes.Remove(nodeWallBase);
    }
    
    private static void NewWallLengths(float wallStart, float wallEnd, float doorCenter,  float halfWidth, 
        out float newLength1, out float newLength2)
    {
        // The lengths are measured between the wall ends, each inset by halfWidth, and the door
        // edges. With start 0, end 200, halfWidth 5 and door centre 100: length1 = 100 - 25 - 5 =
        // 70 and length2 = 200 - 5 - 125 = 70. The first piece runs from 5 to 75 and the second
        // from 125 to 195.
        newLength1 = doorCenter - CDoorWidth / 2 - (wallStart + halfWidth);
        newLength2 = wallEnd - halfWidth - (doorCenter + CDoorWidth / 2);
    }
    
    private void CreateNewWall(NodeWallBase existingWall, float newX, float newY, float newLength) 
    {
        // This also catches negative lengths, which occur when the door centre is closer to an end
        // than half the door width.
        if (newLength < CMinimumWall) {
            return;
        }

        var newPosition = new PointF(newX, newY);
        if (existingWall is NodeWallExternal) {
            // The length is truncated to an int. The new walls keep the original wall's external
            // or internal type and its orientation.
            Nodes.Add(new NodeWallExternal(newPosition, (int)newLength, existingWall.IsVertical));
        }
        else {
            Nodes.Add(new NodeWallInternal(newPosition, (int)newLength, existingWall.IsVertical));
        }
    }
    
    
    // --------------------------------------------------------------------------------------------
    
    /// <summary>Loads extra data fields from the XML document</summary>
    private void LoadExtraFieldsFromXml(XmlDocument xmlDocument) 
    {
        // The units are loaded before ScalingFactor because its setter picks a default from them.
        // The default of -1 makes a missing or invalid scaling factor fall back to the default for
        // those units.
        _realWorldUnits      = LoadEnumFromXml(    xmlDocument, CRealWorldUnits, ERealWorldUnits.eMeters);
        ScalingFactor        = LoadIntFromXml(     xmlDocument, CScalingFactor,  -1);
        _realWorldSizeX      = LoadIntFromXml(     xmlDocument, CRealWorldSizeX, 0);
        _realWorldSizeY      = LoadIntFromXml(     xmlDocument, CRealWorldSizeY, 0);
        _backgroundImageFile = LoadStringFromXml(  xmlDocument, CBackgroundImageFile);
        _backgroundScaling   = LoadIntFromXml(     xmlDocument, CBackgroundScaling, 100);
        _backgroundOpacity   = LoadIntFromXml(     xmlDocument, CBackgroundOpacity, CDefaultBackgroundOpacity);
    }
    
    /// <summary>Tries to load an enumeration from the XML document</summary>
    private static TEnum LoadEnumFromXml<TEnum>(XmlDocument xmlDocument, string nodeName, TEnum defaultValue)
    {
        // A missing element has already been reported by LoadStringFromXml.
        if (LoadStringFromXml(xmlDocument, nodeName) is not {} textValue) {
            return defaultValue;
        }
        
        // Only text of two or more characters starting with an upper-case letter gets the prefix,
        // so "Feet" becomes "eFeet". A well-formed name that is not a member of the enum returns
        // the default without a message. Any other text is reported as invalid.
        if (textValue.Length >= 2  && char.IsUpper(textValue[0])) {
            textValue = CEnumPrefix + textValue;
            if (!System.Enum.IsDefined(typeof(TEnum), textValue)) {
                return defaultValue;
            }
            return (TEnum)System.Enum.Parse(typeof(TEnum), textValue);
        }
        
        InvalidNodeError(nodeName);
        return defaultValue;
    }
    
    /// <summary>Tries to load an int-valued field from the XML document</summary>
    private static int LoadIntFromXml(XmlDocument xmlDocument, string nodeName, int defaultValue)
    {
        if (LoadStringFromXml(xmlDocument, nodeName) is not {} textValue) {
            return defaultValue;
        }
        
        // Text that does not parse as an int is reported and replaced by the default. The caller
        // therefore always gets a usable number.
        if (int.TryParse(textValue, out int intValue)) {
            return intValue;
        }
        
        InvalidNodeError(nodeName);
        return defaultValue;
    }

    private static void InvalidNodeError(string nodeName)
    {
        FormMain.ShowMessageBoxError("Invalid node in XML file: " + nodeName);
    }
    
    /// <summary>Tries to load a string from the XML document</summary>
    /// <remarks>Returns null if the field is missing</remarks>
    private static string LoadStringFromXml(XmlDocument xmlDocument, string nodeName)
    {
        // The XPath matches the first element with this name anywhere below another element, which
        // includes the extra fields appended under the document element. Each missing field shows
        // its own message box.
        if (xmlDocument.SelectSingleNode("//*/" + nodeName) is {} node) {
            return node.InnerText;
        }
        
        FormMain.ShowMessageBoxError("Node missing in XML file: " + nodeName);
        return null;
    }
    

    /// <summary>Saves the extra data fields in the XML document</summary>
    private void SaveExtraFieldsToXml(XmlDocument xmlDocument)
    {
        SaveEnumToXml(  xmlDocument, CRealWorldUnits,      _realWorldUnits);
        SaveStringToXml(xmlDocument, CScalingFactor,       _scalingFactor.ToString());
        SaveStringToXml(xmlDocument, CRealWorldSizeX,      _realWorldSizeX.ToString());
        SaveStringToXml(xmlDocument, CRealWorldSizeY,      _realWorldSizeY.ToString());
        SaveStringToXml(xmlDocument, CBackgroundImageFile, _backgroundImageFile);
        SaveStringToXml(xmlDocument, CBackgroundScaling,   _backgroundScaling.ToString());
        SaveStringToXml(xmlDocument, CBackgroundOpacity,   _backgroundOpacity.ToString());
    }

    private static void SaveEnumToXml<TEnum>(XmlDocument xmlDocument, string nodeName, TEnum enumValue)
    {
        string textValue = System.Enum.GetName(typeof(TEnum), enumValue);
        // Strips the enum prefix, the reverse of the step in LoadEnumFromXml.
        SaveStringToXml(xmlDocument, nodeName, textValue.Substring(CEnumPrefix.Length));
    }
    
    private static void SaveStringToXml(XmlDocument xmlDocument, string nodeName, string stringValue)
    {
        var outputNode = xmlDocument.CreateElement(nodeName);
        outputNode.InnerText = stringValue;
        // Each field becomes a child element of the document element, holding its value as text.
        xmlDocument.DocumentElement?.AppendChild(outputNode);
    }
}
}
