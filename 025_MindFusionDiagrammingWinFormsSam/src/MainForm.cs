/*
 * Hosts a flowchart editor whose blocks carry script code, and runs that code by walking the
 * diagram from the start node to the end node. The toolbar handlers add blocks, and
 * ValidateProcess checks the graph's shape before any run. Process then advances one block at a
 * time, calling Execute to compile and evaluate block code against the shared evaluationContext.
 * Calls to functions inside scripts come back through OnDispatchFunctionCall, which handles two
 * built-in functions and runs function nodes in their own contexts. The variable list node is
 * pinned to the view's bottom-right corner and rebuilt after every evaluation, while the tracing
 * flag and currentNode carry step-by-step state from one click to the next.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MindFusion.Diagramming;
using MindFusion.Graphs;
using MindFusion.Scripting;

namespace MindFusion.Diagramming.WinForms.Samples.CS.Scripting
{
    public class MainForm : Form
    {
        /// <summary>
        /// Node that shows the current script variables; it is replaced by the loaded instance
        /// whenever a diagram is loaded, so handlers that use it must read this field each time.
        /// </summary>
        private VariableListNode variableListNode;
        /// <summary>
        /// Context shared by every run and step; it is created once in the constructor and not
        /// recreated afterwards, so the variables it holds stay in it from one run to the next.
        /// </summary>
        private EvaluationContext evaluationContext;
        /// <summary>
        /// True between the first and last click of a step-by-step run; stepRunButton_Click
        /// branches on it and StopRun resets it.
        /// </summary>
        private bool tracing;
        /// <summary>
        /// Block that the next step-by-step click will process; runButton_Click uses its own local
        /// variable instead of this field.
        /// </summary>
        private ScriptedNode currentNode;

        private IContainer components;
        private DiagramView diagramView;
        private Diagram diagram;
        private Panel panel1;
        private Label label1;
        private Panel panel2;
        private Button runButton;
        private Label label2;
        private Button startButton;
        private Button endButton;
        private Button choiceButton;
        private Button operationButton;
        private Button validateButton;
        private Button stepRunButton;
        private Button loadButton;
        private Button saveButton;
        private Label label4;
        private Label label3;
        private Button stopButton;
        private Panel panel3;
        private Panel panel5;
        private Label label8;
        private Panel panel4;
        private Label label7;
        private Label label5;
        private Button functionButton;
        private Button clearButton;
        private Label label9;
        private ListBox examplesListBox;

        /// <summary>
        /// Registers the custom node classes under these names so that the XML save and load calls
        /// can write them out and recreate them; a static constructor does this before any form,
        /// and so before any load, exists.
        /// </summary>
        static MainForm()
        {
            Diagram.RegisterItemClass(typeof(VariableListNode), "cnVarList", 1);
            Diagram.RegisterItemClass(typeof(OperationNode), "cnOperation", 1);
            Diagram.RegisterItemClass(typeof(TerminatorNode), "cnTerminator", 1);
            Diagram.RegisterItemClass(typeof(FunctionNode), "cnFunction", 1);
        }
        
        /// <summary>
        /// The event handlers must be attached before the variable list node is added, because
        /// adding it raises NodeCreated and the view events call UpdateVariableListPosition.
        /// </summary>
        public MainForm()
        {
            InitializeComponent();
            diagramView.Behavior = MindFusion.Diagramming.Behavior.DrawLinks;
            diagramView.ModificationStart = ModificationStart.AutoHandles;

            diagramView.MouseDown += OnDiagramViewMouseDown;
            diagramView.ScrollChanged += OnDiagramViewScrollChanged;
            diagramView.SizeChanged += OnDiagramViewSizeChanged;

            diagram.RouteLinks = true;
            diagram.ShowAnchors = MindFusion.Diagramming.ShowAnchors.Never;

            diagram.RoundedLinks = true;
            diagram.SelectionOnTop = false;
            
            diagram.LinkShape = MindFusion.Diagramming.LinkShape.Cascading;
            diagram.LinkHeadShape = MindFusion.Diagramming.ArrowHeads.Triangle;
            diagram.LinkHeadShapeSize = 3;
            diagram.DiagramLinkStyle.Brush = new MindFusion.Drawing.SolidBrush(Color.Black);

            diagram.NodeSelected += OnNodeSelected;
            diagram.NodeDeselected += OnNodeDeselected;
            diagram.DrawAnchorPoint += OnDrawAnchorPoint;
            diagram.DrawLink += OnDrawLink;
            diagram.LinkCreating += OnLinkCreating;
            diagram.NodeCreated += OnNodeCreated;

            diagram.ShadowOffsetX = 0;
            diagram.ShadowOffsetY = 0;
            // Together with the DrawLink handler, this makes the custom highlight draw over the
            // default link drawing rather than under it.
            diagram.LinkCustomDraw = MindFusion.Diagramming.CustomDraw.AfterDrawingItem;
            diagram.LinkHandlesStyle = HandlesStyle.MovingVertices;
            
            // The list node is added hidden. It becomes visible only while tracing, and its
            // position is computed at once so that it starts in the corner.
            variableListNode = new VariableListNode(diagram);
            variableListNode.Visible = false;
            variableListNode.Resized += OnVariableListNodeResized;
            diagram.Nodes.Add(variableListNode);
            UpdateVariableListPosition();

            // Only the top-level context gets this handler here; contexts made for function nodes
            // attach the same handler themselves.
            evaluationContext = new EvaluationContext(this);
            evaluationContext.DispatchFunctionCall += OnDispatchFunctionCall;

            // These texts must match the cases in examplesListBox_DoubleClick exactly, or a
            // double-click loads nothing.
            examplesListBox.Items.Add("Factorial");
            examplesListBox.Items.Add("Gcd");
            examplesListBox.Items.Add("Fibonacci");
        }

        // Updates the variable list node position on 
        // view scroll and size changed events
        private void OnDiagramViewScrollChanged(object sender, EventArgs e)
        {
            UpdateVariableListPosition();
        }

        private void OnDiagramViewSizeChanged(object sender, EventArgs e)
        {
            UpdateVariableListPosition();
        }

        private void OnVariableListNodeResized(object sender, EventArgs e)
        {
            UpdateVariableListPosition();
        }

        /// <summary>
        /// Keeps the variable list node inside the visible area. The scroll bar sizes are removed
        /// from the client area, the rest is mapped to document units, and the node is placed 2
        /// units in from the right and bottom edges. Example: a 776 by 390 client area with
        /// 17-pixel scroll bars leaves 759 by 373 pixels, and the node's right and bottom edges
        /// land 2 units inside that area once it is converted.
        /// </summary>
        private void UpdateVariableListPosition()
        {
            Rectangle r = diagramView.ClientRectangle;
            r.Width -= SystemInformation.VerticalScrollBarWidth;
            r.Height -= SystemInformation.HorizontalScrollBarHeight;
            RectangleF b = diagramView.ClientToDoc(r);
            // The width and height are kept as they are; only the position changes, so a resize of
            // the node leads back here through OnVariableListNodeResized and it moves to stay in
            // the corner.
            variableListNode.Bounds = new RectangleF(
                b.Right - variableListNode.Bounds.Width - 2, 
                b.Bottom - variableListNode.Bounds.Height - 2,
                variableListNode.Bounds.Width,
                variableListNode.Bounds.Height);
        }

        // Clears the focused component when the view is clicked
        private void OnDiagramViewMouseDown(object sender, MouseEventArgs e)
        {
            diagram.FocusedComponent = null;
        }

        /// <summary>
        /// Passes selection on only to scripted blocks; any other node, such as a plain diagram
        /// node, is ignored.
        /// </summary>
        private void OnNodeSelected(object sender, NodeEventArgs e)
        {
            ScriptedNode node = e.Node as ScriptedNode;
            if (node != null)
            {
                node.OnSelected();
            }
        }

        private void OnNodeDeselected(object sender, NodeEventArgs e)
        {
            ScriptedNode node = e.Node as ScriptedNode;
            if (node != null)
            {
                node.OnDeselected();
            }
        }

        // Shows a custom user interface for the diagram anchor points
        private void OnDrawAnchorPoint(object sender, DrawAnchorPointEventArgs e)
        {
            // Draws a 3 by 3 box centred on the anchor. Example: an anchor at (10, 10) gives a box
            // from (8.5, 8.5) to (11.5, 11.5).
            RectangleF r = new RectangleF(e.Location.X - 1.5f, e.Location.Y - 1.5f, 3, 3);
            // The anchor tag is cast to int, so every anchor pattern used here must carry an
            // integer tag; tags that match no case are drawn as nothing.
            switch ((int)e.AnchorPattern.Points[e.AnchorIndex].Tag)
            {
                case AnchorTags.TopArrow:
                case AnchorTags.BottomArrow:
                    // A downward triangle: the top-left corner, the bottom middle and the
                    // top-right corner, then the first point again to close the outline. With the
                    // box above, the points are (8.5, 8.5), (10, 11.5) and (11.5, 8.5).
                    PointF[] arrow = new PointF[] 
                    { 
                        new PointF(r.Left, r.Top), 
                        new PointF(r.Left + r.Width / 2, r.Bottom), 
                        new PointF(r.Right, r.Top), 
                        new PointF(r.Left, r.Top) 
                    };

                    using (Brush active = new SolidBrush(Color.FromArgb(100, Color.Black)))
                    {
                        e.Graphics.FillPolygon(active, arrow);
                    }
                    using (Pen line = new Pen(Color.Black, 0))
                    {
                        e.Graphics.DrawPolygon(line, arrow);
                    }
                    break;

                case AnchorTags.Yes:
                    using (Brush active = new SolidBrush(Color.FromArgb(150, Color.Green)))
                    {
                        e.Graphics.FillEllipse(active, r);
                    }
                    using (Pen line = new Pen(Color.Black, 0))
                    {
                        e.Graphics.DrawEllipse(line, r);
                    }
                    using (Pen parts = new Pen(Color.White, 0))
                    {
                        // The two white strokes form a plus sign, each set in 0.75 from the edge
                        // of the box so that they stay inside the circle.
                        e.Graphics.DrawLine(
                            parts, 
                            r.Left + 0.75f, r.Top + r.Height / 2, 
                            r.Right - 0.75f, r.Top + r.Height / 2);
                        e.Graphics.DrawLine(
                            parts, 
                            r.Left + r.Width / 2, r.Top + 0.75f, 
                            r.Left + r.Width / 2, r.Bottom - 0.75f);
                    }
                  
                    break;

                case AnchorTags.No:
                    using (Brush active = new SolidBrush(Color.FromArgb(150, Color.Red)))
                    {
                        e.Graphics.FillEllipse(active, r);
                    }
                    using (Pen line = new Pen(Color.Black, 0))
                    {
                        e.Graphics.DrawEllipse(line, r);
                    }
                    using (Pen parts = new Pen(Color.White, 0))
                    {
                        // Only the horizontal stroke is drawn, which gives a minus sign that tells
                        // this anchor apart from the plus anchor.
                        e.Graphics.DrawLine(
                            parts,
                            r.Left + 0.75f, r.Top + r.Height / 2,
                            r.Right - 0.75f, r.Top + r.Height / 2);
                    }

                    break;
            }
        }

        // Highlights selected links
        private void OnDrawLink(object sender, DrawLinkEventArgs e)
        {
            // Unselected links get no extra drawing; selected links get a light steel blue overlay
            // along the same points.
            if (e.Link.Selected)
            {
                using (Pen pen = new Pen(Color.LightSteelBlue, 1))
                {
                    e.Graphics.DrawLines(pen, e.Points.GetArray());
                }
            }
        }

        // Prevents creating links from a node to itself and more than
        // one link from the same origin anchor
        private void OnLinkCreating(object sender, LinkValidationEventArgs e)
        {
            // Rejects links from a block to itself.
            if(e.Origin == e.Destination)
            {
                e.Cancel = true;
                return;
            }

            // Only one outgoing link is allowed per origin anchor. FindTrueLink and FindFalseLink
            // rely on this, because each returns the first link it finds on anchor 1 or anchor 2.
            foreach(DiagramLink link in e.Link.Origin.OutgoingLinks)
            {
                if(link.OriginAnchor == e.Link.OriginAnchor)
                {
                    e.Cancel = true;
                    return;
                }
            }
        }

        private void OnNodeCreated(object sender, NodeEventArgs e)
        {
            // Moves the variable list node back to the top after every new node, so that new
            // blocks never cover it.
            variableListNode.ZTop(false);
        }

        // Provides code evaluation for predefined and user-defined functions during execution
        private void OnDispatchFunctionCall(object sender, EvaluateFunctionEventArgs e)
        {
            switch (e.Name)
            {
                // With no arguments or a null first argument, the call does nothing and yields
                // null; otherwise the first argument's text is shown.
                case "MessageBox":
                    e.Result = null;
                    if (e.Arguments.Length == 0 || e.Arguments[0] == null)
                    {
                        return;
                    }
                    MessageBox.Show(e.Arguments[0].ToString());
                    break;

                case "Prompt":
                    // The first argument, if there is one, becomes the dialog caption. Cancel
                    // yields null, and the dialog is disposed on both paths.
                    PromptDialog dialog = new PromptDialog();
                    if (e.Arguments.Length != 0 && e.Arguments[0] != null)
                    {
                        dialog.Text = e.Arguments[0].ToString();
                    }

                    if (dialog.ShowDialog(this) == DialogResult.OK)
                    {
                        e.Result = dialog.Value;
                    }
                    else
                    {
                        e.Result = null;
                    }
                    dialog.Dispose();
                    break;

                default:
                    // Any other name is looked up among the function nodes. If none matches, the
                    // handler sets no result.
                    FunctionNode node = FindFunctionNode(e.Name);
                    if (node != null)
                    {
                        // A new context gives the function body its own variables, so it neither
                        // sees nor changes the caller's variables. Attaching this same handler
                        // lets the body call other functions, or itself, recursively.
                        EvaluationContext context = new EvaluationContext(this);
                        context.DispatchFunctionCall += OnDispatchFunctionCall;

                        string[] formalArgumenNames = node.ParameterNames;
                        // A null parameter list counts as zero parameters. Example: a function
                        // with parameters a and b called with three arguments throws, and so does
                        // a null list called with one argument.
                        if (
                            (formalArgumenNames == null && e.Arguments.Length != 0) || 
                            (formalArgumenNames != null && formalArgumenNames.Length != e.Arguments.Length))
                        {
                            throw new Exception(
                                string.Format(
                                "The number of formal and actual arguments of the function {0} do not match.", 
                                e.Name));
                        }

                        if (formalArgumenNames != null)
                        {
                            // Arguments are bound to parameter names by position.
                            for (int i = 0; i < formalArgumenNames.Length; i++)
                            {
                                context.LocalVars.Add(formalArgumenNames[i], e.Arguments[i]);
                            }
                        }

                        // Execute also rebuilds the variable list from this context, so after the
                        // call the list shows the function's variables rather than the caller's.
                        e.Result = Execute(node.Code, context);
                    }
                    break;
            }
        }

        // Inserts start node, if no start node is present in the diagram.
        private void startButton_Click(object sender, EventArgs e)
        {
            // Selecting the existing start node instead of adding a second one keeps at most one
            // start node from this button; FindStartNode and Process use the first one they meet.
            diagram.Selection.Clear();
            foreach (DiagramNode diagramNode in diagram.Nodes)
            {
                TerminatorNode node = diagramNode as TerminatorNode;
                if (node != null && node.Type == TerminatorNodeType.Start)
                {
                    node.Selected = true;
                    diagramView.BringIntoView(node);
                    return;
                }
            }

            TerminatorNode start = new TerminatorNode(diagram);
            // Placing the node 20 units from the scroll offset puts it near the top-left of the
            // visible part of the diagram, whatever the scroll position.
            start.Bounds = new RectangleF(
                20 + diagramView.ScrollX, 
                20 + diagramView.ScrollY,
                24,
                8);
            start.Type = TerminatorNodeType.Start;
            start.Selected = true;
            diagram.Nodes.Add(start);
        }

        // Inserts end node if no end node is present in the diagram.
        private void endButton_Click(object sender, EventArgs e)
        {
            // Works like startButton_Click, but for the end node.
            diagram.Selection.Clear();
            foreach (DiagramNode diagramNode in diagram.Nodes)
            {
                TerminatorNode node = diagramNode as TerminatorNode;
                if (node != null && node.Type == TerminatorNodeType.End)
                {
                    node.Selected = true;
                    diagramView.BringIntoView(node);
                    return;
                }
            }

            TerminatorNode end = new TerminatorNode(diagram);
            end.Bounds = new RectangleF(
                20 + diagramView.ScrollX, 
                20 + diagramView.ScrollY,
                24,
                8);
            end.Type = TerminatorNodeType.End;
            end.Selected = true;
            diagram.Nodes.Add(end);
        }

        /// <summary>
        /// Adds an operation block at the same visible spot as the other blocks; ValidateProcess
        /// later requires it to have at least one incoming link and exactly one outgoing link.
        /// </summary>
        private void operationButton_Click(object sender, EventArgs e)
        {
            diagram.Selection.Clear();
            OperationNode node = new OperationNode(diagram);
            node.Type = OperationType.Operation;
            node.Bounds = new RectangleF(
                20 + diagramView.ScrollX, 
                20 + diagramView.ScrollY,
                40,
                30);
            node.Selected = true;
            diagram.Nodes.Add(node);
        }

        /// <summary>
        /// Adds a choice block; its code must give a value that converts to a bool, and
        /// ValidateProcess requires it to have exactly two outgoing links.
        /// </summary>
        private void choiceButton_Click(object sender, EventArgs e)
        {
            diagram.Selection.Clear();
            OperationNode node = new OperationNode(diagram);
            node.Type = OperationType.Choice;
            node.Bounds = new RectangleF(
                20 + diagramView.ScrollX, 
                20 + diagramView.ScrollY,
                40,
                30);
            node.Selected = true;
            diagram.Nodes.Add(node);
        }

        /// <summary>
        /// Function nodes are left out of the graph that ValidateProcess checks, and they run only
        /// when scripts call them by name through OnDispatchFunctionCall.
        /// </summary>
        private void functionButton_Click(object sender, EventArgs e)
        {
            diagram.Selection.Clear();
            FunctionNode node = new FunctionNode(diagram);
            node.Bounds = new RectangleF(
                20 + diagramView.ScrollX,
                20 + diagramView.ScrollY,
                40,
                30);
            node.Selected = true;
            diagram.Nodes.Add(node);
        }

        // Clears all nodes, except variable list node
        private void clearButton_Click(object sender, EventArgs e)
        {
            // The index moves on only when a node is kept, because a removal shifts the following
            // nodes down. Example: with nodes [A, list, B], A is removed at index 0, the list is
            // skipped, and B is then removed at index 1, leaving only the list.
            int i = 0;
            while (i < diagram.Nodes.Count)
            {
                if (diagram.Nodes[i] is VariableListNode)
                {
                    i++;
                    continue;
                }
                diagram.Nodes.Remove(diagram.Nodes[i]);
            }
        }

        // Validates the diagram contents: all required nodes and links 
        // are present and joined properly.
        private void validateButton_Click(object sender, EventArgs e)
        {
            if (ValidateProcess())
            {
                MessageBox.Show(this, "Validation successful!", "Validation", 
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        // Executes the diagram contents - the diagram must have a start node
        // and all blocks should be defined.
        private void runButton_Click(object sender, EventArgs e)
        {
            // The list is cleared before validation, so even a failed validation leaves it empty.
            variableListNode.Clear();

            if (!ValidateProcess())
            {
                return;
            }

            // ValidateProcess has already ensured that a start node exists, so the loop begins at
            // a real node.
            ScriptedNode currentNode = FindStartNode();
            do
            {
                try
                {
                    // Each step returns the next block, and the loop ends on null. This happens at
                    // the end node, or when a link leads to a node that is not a ScriptedNode.
                    currentNode = Process(currentNode);
                }
                catch (Exception exception)
                {
                    // The first exception stops the whole run; variables set so far stay in
                    // evaluationContext.
                    MessageBox.Show(this, exception.Message, "Execution Error", 
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
                }
            }
            while (currentNode != null);
        }

        // Executes the diagram contents step by step - the diagram must have a start node
        // and all blocks should be defined.
        private void stepRunButton_Click(object sender, EventArgs e)
        {
            // On the first click the run is validated and prepared. Editing, saving, loading and
            // example controls are disabled so the diagram cannot change while currentNode points
            // into it.
            if (!tracing)
            {
                variableListNode.Clear();

                if (!ValidateProcess())
                {
                    return;
                }

                tracing = true;
                startButton.Enabled = false;
                operationButton.Enabled = false;
                choiceButton.Enabled = false;
                endButton.Enabled = false;
                functionButton.Enabled = false;
                clearButton.Enabled = false;
                validateButton.Enabled = false;
                runButton.Enabled = false;
                saveButton.Enabled = false;
                loadButton.Enabled = false;
                examplesListBox.Enabled = false;
                stepRunButton.Text = "Next";
                stopButton.Enabled = true;
                variableListNode.Visible = true;

                // The start node is only highlighted here; it is processed on the next click.
                currentNode = FindStartNode();
                currentNode.ShowHighlight();
                diagramView.BringIntoView(currentNode);
            }
            else
            {
                try
                {
                    // The old highlight is removed only after Process succeeds. If Process throws,
                    // StopRun clears every highlight through ClearHighlight.
                    ScriptedNode oldNode = currentNode;
                    currentNode = Process(oldNode);
                    oldNode.HideHighlight();

                    if (currentNode != null)
                    {
                        currentNode.ShowHighlight();
                        diagramView.BringIntoView(currentNode);
                    }
                    else
                    {
                        StopRun();
                    }
                }
                catch (Exception exception)
                {
                    MessageBox.Show(this, exception.Message, "Execution Error", 
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    StopRun();
                }
            }
        }

        private void stopButton_Click(object sender, EventArgs e)
        {
            StopRun();
        }

        /// <summary>
        /// Reverses every change made by the first step-by-step click; a control that one of them
        /// disables must be re-enabled here.
        /// </summary>
        private void StopRun()
        {
            variableListNode.Visible = false;
            ClearHighlight();

            startButton.Enabled = true;
            operationButton.Enabled = true;
            choiceButton.Enabled = true;
            endButton.Enabled = true;
            functionButton.Enabled = true;
            clearButton.Enabled = true;
            validateButton.Enabled = true;
            runButton.Enabled = true;
            saveButton.Enabled = true;
            loadButton.Enabled = true;
            examplesListBox.Enabled = true;
            stepRunButton.Text = "Step by step";
            stopButton.Enabled = false;
            tracing = false;
        }

        // Provides storage capabilities for algorithms
        private void saveButton_Click(object sender, EventArgs e)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            // The filter offers XML files first and then all files.
            dialog.Filter = "XML Files (*.xml)|*.xml|All Files (*.*)|*.*||";
            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                diagram.SaveToXml(dialog.FileName);
            }
        }

        private void loadButton_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "XML Files (*.xml)|*.xml|All Files (*.*)|*.*||";
            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                diagram.LoadFromXml(dialog.FileName);
                OnDiagramLoaded();
            }
        }

        /// <summary>
        /// Loading replaces the diagram's nodes, so the field has to point at the loaded variable
        /// list node and take the Resized handler again. If the loaded diagram has no such node,
        /// the field keeps its earlier value.
        /// </summary>
        private void OnDiagramLoaded()
        {
            foreach (DiagramNode node in diagram.Nodes)
            {
                VariableListNode listNode = node as VariableListNode;
                if (listNode != null)
                {
                    variableListNode = listNode;
                    variableListNode.Resized += OnVariableListNodeResized;
                    variableListNode.ZTop(false);
                    break;
                }
            }
        }

        // Tests whether all diagram blocks are defined and properly connected
        // Considers distinguishing arrows for choice blocks
        private bool ValidateProcess()
        {
            // Builds a plain graph that mirrors the blocks and links so its connected components
            // can be counted. The variable list node and function nodes get no vertex, because
            // they are not part of the flow.
            Graph graph = new Graph();
            
            Dictionary<DiagramNode, Vertex> vertexMap = new Dictionary<DiagramNode, Vertex>();
            Dictionary<DiagramLink, Edge> edgeMap = new Dictionary<DiagramLink, Edge>();

            foreach (DiagramNode node in diagram.Nodes)
            {
                if (node == variableListNode || node is FunctionNode)
                {
                    continue;
                }
                vertexMap.Add(node, graph.AddVertex());
            }

            foreach (DiagramLink link in diagram.Links)
            {
                // Every link has to join two mapped nodes, because the dictionary lookup throws
                // for any node that has no vertex.
                Vertex origin = vertexMap[link.Origin];
                Vertex destination = vertexMap[link.Destination];
                edgeMap.Add(link, graph.AddEdge(origin, destination));
            }

            // More than one component means that some blocks cannot be reached from the others.
            if (graph.GetConnectedComponents().Length > 1)
            {
                // There are disconnected blocks in the diagram.
                MessageBox.Show(this, 
                    "Validation failed! The process contains disconnected components.", "Validation", 
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            // Checks whether start and end terminals exist.
            bool startTerminal = false;
            bool endTerminal = false;
            foreach (DiagramNode node in diagram.Nodes)
            {
                TerminatorNode terminal = node as TerminatorNode;
                if (terminal != null)
                {
                    if (terminal.Type == TerminatorNodeType.Start)
                    {
                        startTerminal = true;
                    }
                    else if (terminal.Type == TerminatorNodeType.End)
                    {
                        endTerminal = true;
                    }
                }
            }
            if (!startTerminal)
            {
                MessageBox.Show(
                    this, "Validation failed! The process does not have a start node.", "Validation", 
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            if (!endTerminal)
            {
                MessageBox.Show(
                    this, "Validation failed! The process does not have an end node.", "Validation", 
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            // Checks each block's links. A choice needs at least one incoming link and exactly two
            // outgoing links, and an operation needs at least one incoming link and exactly one
            // outgoing link. The first block that fails is selected so the user can see it.
            // Example: a choice with one outgoing link fails with the undefined output message.
            foreach (DiagramNode diagramNode in diagram.Nodes)
            {
                OperationNode node = diagramNode as OperationNode;
                if (node != null)
                {
                    if (node.Type == OperationType.Choice)
                    {
                        if (node.IncomingLinks.Count == 0)
                        {
                            diagram.Selection.Change(node);
                            MessageBox.Show(this, 
                                "Validation failed! A choice has an undefined input.", "Validation", 
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }
                        if (node.OutgoingLinks.Count != 2)
                        {
                            diagram.Selection.Change(node);
                            MessageBox.Show(this, 
                                "Validation failed! A choice has an undefined output.", "Validation", 
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }
                    }
                    else if (node.Type == OperationType.Operation)
                    {
                        if (node.IncomingLinks.Count == 0)
                        {
                            diagram.Selection.Change(node);
                            MessageBox.Show(this, 
                                "Validation failed! An operation has an undefined input.", "Validation", 
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }
                        if (node.OutgoingLinks.Count != 1)
                        {
                            diagram.Selection.Change(node);
                            MessageBox.Show(this, 
                                "Validation failed! An operation has an undefined output.", "Validation", 
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        // Processes the algorithm from terminal to terminal - one block at a time.
        private ScriptedNode Process(ScriptedNode node)
        {
            // Returns the block that comes after this one, or null when the run is over. A start
            // node follows its first outgoing link, and an end node returns null.
            TerminatorNode terminal = node as TerminatorNode;
            if (terminal != null)
            {
                if (terminal.Type == TerminatorNodeType.End)
                {
                    return null;
                }
                else if (terminal.Type == TerminatorNodeType.Start)
                {
                    return terminal.OutgoingLinks[0].Destination as ScriptedNode;
                }
                throw new Exception("Invalid terminator.");
            }

            OperationNode operation = node as OperationNode;
            if (operation != null)
            {
                // The code of both operations and choices is evaluated; only a choice uses the
                // result.
                object result = Execute(operation.Code);
                if (operation.Type == OperationType.Operation)
                {
                    return operation.OutgoingLinks[0].Destination as ScriptedNode;
                }
                else if (operation.Type == OperationType.Choice)
                {
                    if (result == null)
                    {
                        throw new Exception("Failed to evaluate choice.");
                    }
                    
                    // Convert.ToBoolean turns numbers into true when they are not zero and parses
                    // the strings "True" and "False". Example: a result of 0 follows the link on
                    // anchor 2, and 5 follows the link on anchor 1.
                    if (Convert.ToBoolean(result))
                    {
                        return FindTrueLink(operation).Destination as ScriptedNode;
                    }
                    else
                    {
                        return FindFalseLink(operation).Destination as ScriptedNode;
                    }
                }
            }

            // Reached for any block that is neither a terminator nor an operation node, such as a
            // function node placed in the flow.
            throw new Exception("Invalid process.");
        }

        // Executes a piece of algorithm code
        private object Execute(string expression)
        {
            return Execute(expression, evaluationContext);
        }

        /// <summary>
        /// Compiles and evaluates the code, then rebuilds the variable list from this context's
        /// local variables, so the list always reflects the context that was used last.
        /// </summary>
        private object Execute(string expression, EvaluationContext context)
        {
            Expression expr = Compiler.Compile(expression, true);
            object result = expr.Evaluate(context);
            variableListNode.Clear();
            foreach (string varName in context.LocalVars.Keys)
            {
                variableListNode.RegisterVariable(varName, context.LocalVars[varName]);
            }
            return result;
        }

        // Internal methods

        private TerminatorNode FindStartNode()
        {
            foreach (DiagramNode diagramNode in diagram.Nodes)
            {
                TerminatorNode node = diagramNode as TerminatorNode;
                if (node != null && node.Type == TerminatorNodeType.Start)
                {
                    return node;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first function node whose name matches exactly; if two nodes share a name,
        /// the later one is never called.
        /// </summary>
        private FunctionNode FindFunctionNode(string name)
        {
            foreach (DiagramNode diagramNode in diagram.Nodes)
            {
                FunctionNode node = diagramNode as FunctionNode;
                if (node != null && node.Name == name)
                {
                    return node;
                }
            }
            return null;
        }

        // Retrieves the link that connects choice and true blocks 
        private DiagramLink FindTrueLink(OperationNode node)
        {
            foreach (DiagramLink link in node.OutgoingLinks)
            {
                if (link.OriginAnchor == 1)
                {
                    return link;
                }
            }
            return null;
        }

        // Retrieves the link that connects choice and false blocks 
        private DiagramLink FindFalseLink(OperationNode node)
        {
            foreach (DiagramLink link in node.OutgoingLinks)
            {
                if (link.OriginAnchor == 2)
                {
                    return link;
                }
            }
            return null;
        }

        /// <summary>
        /// Removes the highlight from every scripted block, not only from currentNode, so a run
        /// that ends in an error leaves no block marked.
        /// </summary>
        private void ClearHighlight()
        {
            foreach (DiagramNode diagramNode in diagram.Nodes)
            {
                ScriptedNode node = diagramNode as ScriptedNode;
                if (node != null)
                {
                    node.HideHighlight();
                }
            }
        }

        private void examplesListBox_DoubleClick(object sender, EventArgs e)
        {
            // A double-click with nothing selected is ignored. An unknown name leaves the content
            // empty, and nothing is loaded.
            if (examplesListBox.SelectedIndex != -1)
            {
                string diagramName = examplesListBox.SelectedItem.ToString();
                string diagramContent = "";
                switch (diagramName)
                {
                    case "Factorial":
                        diagramContent = Properties.Resources.Factorial;
                        break;

                    case "Gcd":
                        diagramContent = Properties.Resources.Gcd;
                        break;

                    case "Fibonacci":
                        diagramContent = Properties.Resources.Fib;
                        break;
                }

                if (!string.IsNullOrEmpty(diagramContent))
                {
                    System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                    // The example XML is parsed from the resource string into a document before it
                    // is loaded, and OnDiagramLoaded then relinks the variable list node, as after
                    // a file load.
                    doc.LoadXml(diagramContent);
                    diagram.LoadFromXml(doc);
                    OnDiagramLoaded();
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. The diagram view fills the space between a top panel holding a
        /// description label and a bottom panel with three button groups (creation, execution and
        /// serialization) and the examples list. Each button's click handler is wired here. The
        /// Stop button starts disabled, which matches the state that StopRun restores.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MainForm));
            this.diagramView = new DiagramView();
            this.diagram = new Diagram();
            this.panel1 = new Panel();
            this.label1 = new Label();
            this.panel2 = new Panel();
            this.examplesListBox = new ListBox();
            this.label9 = new Label();
            this.panel5 = new Panel();
            this.loadButton = new Button();
            this.label4 = new Label();
            this.saveButton = new Button();
            this.label8 = new Label();
            this.panel4 = new Panel();
            this.label3 = new Label();
            this.runButton = new Button();
            this.stepRunButton = new Button();
            this.stopButton = new Button();
            this.validateButton = new Button();
            this.label7 = new Label();
            this.panel3 = new Panel();
            this.label2 = new Label();
            this.choiceButton = new Button();
            this.startButton = new Button();
            this.operationButton = new Button();
            this.clearButton = new Button();
            this.functionButton = new Button();
            this.endButton = new Button();
            this.label5 = new Label();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel5.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // diagramView
            // 
            this.diagramView.Diagram = this.diagram;
            this.diagramView.Dock = DockStyle.Fill;
            this.diagramView.LicenseKey = null;
            this.diagramView.Location = new Point(4, 52);
            this.diagramView.Name = "diagramView";
            this.diagramView.Size = new Size(776, 390);
            this.diagramView.TabIndex = 0;
            this.diagramView.Text = "diagramView";
            // 
            // diagram
            // 
            this.diagram.BackBrush = new MindFusion.Drawing.SolidBrush("#FFFFFFFF");
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.label1);
            this.panel1.Dock = DockStyle.Top;
            this.panel1.Location = new Point(4, 4);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new Padding(0, 0, 0, 4);
            this.panel1.Size = new Size(776, 48);
            this.panel1.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.Dock = DockStyle.Fill;
            this.label1.Location = new Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new Size(776, 44);
            this.label1.TabIndex = 0;
            this.label1.Text = resources.GetString("label1.Text");
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.examplesListBox);
            this.panel2.Controls.Add(this.label9);
            this.panel2.Controls.Add(this.panel5);
            this.panel2.Controls.Add(this.panel4);
            this.panel2.Controls.Add(this.panel3);
            this.panel2.Dock = DockStyle.Bottom;
            this.panel2.Location = new Point(4, 442);
            this.panel2.Name = "panel2";
            this.panel2.Padding = new Padding(0, 4, 0, 0);
            this.panel2.Size = new Size(776, 116);
            this.panel2.TabIndex = 1;
            // 
            // examplesListBox
            // 
            this.examplesListBox.FormattingEnabled = true;
            this.examplesListBox.Location = new Point(591, 31);
            this.examplesListBox.Name = "examplesListBox";
            this.examplesListBox.Size = new Size(174, 82);
            this.examplesListBox.TabIndex = 18;
            this.examplesListBox.DoubleClick += new EventHandler(this.examplesListBox_DoubleClick);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new Point(588, 15);
            this.label9.Name = "label9";
            this.label9.Size = new Size(55, 13);
            this.label9.TabIndex = 17;
            this.label9.Text = "Examples:";
            // 
            // panel5
            // 
            this.panel5.BackColor = SystemColors.ControlDark;
            this.panel5.Controls.Add(this.loadButton);
            this.panel5.Controls.Add(this.label4);
            this.panel5.Controls.Add(this.saveButton);
            this.panel5.Controls.Add(this.label8);
            this.panel5.Location = new Point(6, 78);
            this.panel5.Name = "panel5";
            this.panel5.Padding = new Padding(1);
            this.panel5.Size = new Size(564, 30);
            this.panel5.TabIndex = 14;
            // 
            // loadButton
            // 
            this.loadButton.BackColor = SystemColors.Control;
            this.loadButton.Location = new Point(158, 4);
            this.loadButton.Name = "loadButton";
            this.loadButton.Size = new Size(75, 22);
            this.loadButton.TabIndex = 11;
            this.loadButton.Text = "Load";
            this.loadButton.UseVisualStyleBackColor = false;
            this.loadButton.Click += new EventHandler(this.loadButton_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.BackColor = SystemColors.Control;
            this.label4.Location = new Point(4, 9);
            this.label4.Name = "label4";
            this.label4.Size = new Size(66, 13);
            this.label4.TabIndex = 9;
            this.label4.Text = "Serialization:";
            // 
            // saveButton
            // 
            this.saveButton.BackColor = SystemColors.Control;
            this.saveButton.Location = new Point(77, 4);
            this.saveButton.Name = "saveButton";
            this.saveButton.Size = new Size(75, 22);
            this.saveButton.TabIndex = 10;
            this.saveButton.Text = "Save";
            this.saveButton.UseVisualStyleBackColor = false;
            this.saveButton.Click += new EventHandler(this.saveButton_Click);
            // 
            // label8
            // 
            this.label8.BackColor = SystemColors.Control;
            this.label8.Dock = DockStyle.Fill;
            this.label8.Location = new Point(1, 1);
            this.label8.Name = "label8";
            this.label8.Size = new Size(562, 28);
            this.label8.TabIndex = 5;
            // 
            // panel4
            // 
            this.panel4.BackColor = SystemColors.ControlDark;
            this.panel4.Controls.Add(this.label3);
            this.panel4.Controls.Add(this.runButton);
            this.panel4.Controls.Add(this.stepRunButton);
            this.panel4.Controls.Add(this.stopButton);
            this.panel4.Controls.Add(this.validateButton);
            this.panel4.Controls.Add(this.label7);
            this.panel4.Location = new Point(6, 42);
            this.panel4.Name = "panel4";
            this.panel4.Padding = new Padding(1);
            this.panel4.Size = new Size(565, 30);
            this.panel4.TabIndex = 13;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = SystemColors.Control;
            this.label3.Location = new Point(4, 9);
            this.label3.Name = "label3";
            this.label3.Size = new Size(57, 13);
            this.label3.TabIndex = 5;
            this.label3.Text = "Execution:";
            // 
            // runButton
            // 
            this.runButton.BackColor = Color.FromArgb(172, 207, 241);
            this.runButton.Location = new Point(158, 4);
            this.runButton.Name = "runButton";
            this.runButton.Size = new Size(75, 22);
            this.runButton.TabIndex = 7;
            this.runButton.Text = "Run";
            this.runButton.UseVisualStyleBackColor = false;
            this.runButton.Click += new EventHandler(this.runButton_Click);
            // 
            // stepRunButton
            // 
            this.stepRunButton.BackColor = Color.FromArgb(172, 207, 241);
            this.stepRunButton.Location = new Point(239, 4);
            this.stepRunButton.Name = "stepRunButton";
            this.stepRunButton.Size = new Size(75, 22);
            this.stepRunButton.TabIndex = 8;
            this.stepRunButton.Text = "Step by step";
            this.stepRunButton.UseVisualStyleBackColor = false;
            this.stepRunButton.Click += new EventHandler(this.stepRunButton_Click);
            // 
            // stopButton
            // 
            this.stopButton.BackColor = Color.Coral;
            this.stopButton.Enabled = false;
            this.stopButton.Location = new Point(320, 4);
            this.stopButton.Name = "stopButton";
            this.stopButton.Size = new Size(75, 22);
            this.stopButton.TabIndex = 8;
            this.stopButton.Text = "Stop";
            this.stopButton.UseVisualStyleBackColor = false;
            this.stopButton.Click += new EventHandler(this.stopButton_Click);
            // 
            // validateButton
            // 
            this.validateButton.BackColor = Color.Khaki;
            this.validateButton.Location = new Point(77, 4);
            this.validateButton.Name = "validateButton";
            this.validateButton.Size = new Size(75, 22);
            this.validateButton.TabIndex = 6;
            this.validateButton.Text = "Validate";
            this.validateButton.UseVisualStyleBackColor = false;
            this.validateButton.Click += new EventHandler(this.validateButton_Click);
            // 
            // label7
            // 
            this.label7.BackColor = SystemColors.Control;
            this.label7.Dock = DockStyle.Fill;
            this.label7.Location = new Point(1, 1);
            this.label7.Name = "label7";
            this.label7.Size = new Size(563, 28);
            this.label7.TabIndex = 5;
            // 
            // panel3
            // 
            this.panel3.BackColor = SystemColors.ButtonShadow;
            this.panel3.Controls.Add(this.label2);
            this.panel3.Controls.Add(this.choiceButton);
            this.panel3.Controls.Add(this.startButton);
            this.panel3.Controls.Add(this.operationButton);
            this.panel3.Controls.Add(this.clearButton);
            this.panel3.Controls.Add(this.functionButton);
            this.panel3.Controls.Add(this.endButton);
            this.panel3.Controls.Add(this.label5);
            this.panel3.Location = new Point(6, 6);
            this.panel3.Name = "panel3";
            this.panel3.Padding = new Padding(1);
            this.panel3.Size = new Size(566, 30);
            this.panel3.TabIndex = 12;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = SystemColors.Control;
            this.label2.Location = new Point(4, 10);
            this.label2.Name = "label2";
            this.label2.Size = new Size(49, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "Creation:";
            // 
            // choiceButton
            // 
            this.choiceButton.BackColor = SystemColors.Control;
            this.choiceButton.Location = new Point(239, 4);
            this.choiceButton.Name = "choiceButton";
            this.choiceButton.Size = new Size(75, 22);
            this.choiceButton.TabIndex = 3;
            this.choiceButton.Text = "Choice";
            this.choiceButton.UseVisualStyleBackColor = false;
            this.choiceButton.Click += new EventHandler(this.choiceButton_Click);
            // 
            // startButton
            // 
            this.startButton.BackColor = SystemColors.Control;
            this.startButton.Location = new Point(77, 4);
            this.startButton.Name = "startButton";
            this.startButton.Size = new Size(75, 22);
            this.startButton.TabIndex = 1;
            this.startButton.Text = "Start node";
            this.startButton.UseVisualStyleBackColor = false;
            this.startButton.Click += new EventHandler(this.startButton_Click);
            // 
            // operationButton
            // 
            this.operationButton.BackColor = SystemColors.Control;
            this.operationButton.Location = new Point(158, 4);
            this.operationButton.Name = "operationButton";
            this.operationButton.Size = new Size(75, 22);
            this.operationButton.TabIndex = 2;
            this.operationButton.Text = "Operation";
            this.operationButton.UseVisualStyleBackColor = false;
            this.operationButton.Click += new EventHandler(this.operationButton_Click);
            // 
            // clearButton
            // 
            this.clearButton.BackColor = SystemColors.Control;
            this.clearButton.Location = new Point(487, 4);
            this.clearButton.Name = "clearButton";
            this.clearButton.Size = new Size(75, 22);
            this.clearButton.TabIndex = 4;
            this.clearButton.Text = "Clear";
            this.clearButton.UseVisualStyleBackColor = false;
            this.clearButton.Click += new EventHandler(this.clearButton_Click);
            // 
            // functionButton
            // 
            this.functionButton.BackColor = SystemColors.Control;
            this.functionButton.Location = new Point(401, 4);
            this.functionButton.Name = "functionButton";
            this.functionButton.Size = new Size(75, 22);
            this.functionButton.TabIndex = 4;
            this.functionButton.Text = "Function";
            this.functionButton.UseVisualStyleBackColor = false;
            this.functionButton.Click += new EventHandler(this.functionButton_Click);
            // 
            // endButton
            // 
            this.endButton.BackColor = SystemColors.Control;
            this.endButton.Location = new Point(320, 4);
            this.endButton.Name = "endButton";
            this.endButton.Size = new Size(75, 22);
            this.endButton.TabIndex = 4;
            this.endButton.Text = "End node";
            this.endButton.UseVisualStyleBackColor = false;
            this.endButton.Click += new EventHandler(this.endButton_Click);
            // 
            // label5
            // 
            this.label5.BackColor = SystemColors.Control;
            this.label5.Dock = DockStyle.Fill;
            this.label5.Location = new Point(1, 1);
            this.label5.Name = "label5";
            this.label5.Size = new Size(564, 28);
            this.label5.TabIndex = 5;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(784, 562);
            this.Controls.Add(this.diagramView);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.Name = "MainForm";
            this.Padding = new Padding(4);
            this.Text = "MindFusion.Diagramming Sample: Scripting";
            this.WindowState = FormWindowState.Maximized;
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel5.ResumeLayout(false);
            this.panel5.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
