/*
 * Loads an assembly the user picks, reflects over its exported types, and shows each type both as
 * a table node in a class diagram and as a node in a namespace/type/member tree on the left. A
 * load runs in a fixed order: a fresh _workMap is created, ProcessAssembly builds the tree nodes
 * and tables, GenerateLinks joins base and derived tables through _workMap, and Arrange lays
 * everything out. Each table's Tag holds its TreeNode, and that TreeNode's Tag holds the reflected
 * Type, so later steps get from a table back to its type. Enum and delegate tables are moved into
 * two grid containers, and the rest are placed by a tree layout. Tables are drawn with extra icons
 * and scroll arrows in diagram_DrawNode, and clicks on those arrows scroll the table in
 * diagram_NodeClicked.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;

using MindFusion.Diagramming;
using MindFusion.Diagramming.Layout;
using MindFusion.Drawing;

namespace MindFusion.Diagramming.WinForms.Samples.CS.ClassDiagram
{
    /// <summary>
    /// Main window of the class diagram viewer; all loading, layout and custom drawing are done
    /// here against the single diagram shown by diagramView.
    /// </summary>
    public class MainForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Image indices used both as TreeNode image indices into the tree's ImageList and as
        /// positions in _pureImages, so each value must match the order of the images in both.
        /// </summary>
        private const int ImageClass = 0;
        private const int ImageDelegate = 1;
        private const int ImageEnum = 2;
        private const int ImageEnumField = 3;
        private const int ImageEvent = 4;
        private const int ImageField = 5;
        private const int ImageInterface = 6;
        private const int ImageMethod = 7;
        private const int ImagePMethod = 8;
        private const int ImagePProperty = 9;
        private const int ImageProperty = 10;
        private const int ImageStatic = 11;
        private const int ImageStruct = 12;
        private const int ImageNamespace = 13;
        private const int ImagePField = 14;

        private System.Windows.Forms.Splitter _splitter;
        private System.Windows.Forms.Panel _diagramDecoration;
        private System.Windows.Forms.TreeView _tree;
        private System.Windows.Forms.MenuStrip _mainMenu;
        private System.Windows.Forms.ToolStripMenuItem _menuFile;
        private System.Windows.Forms.OpenFileDialog _openFileDialog;
        private System.Windows.Forms.ToolStripSeparator _menuSep1;
        private System.Windows.Forms.ToolStripMenuItem _menuLoad;
        private System.Windows.Forms.ToolStripMenuItem _menuExit;
        private System.Windows.Forms.ImageList _images;
        private System.Windows.Forms.PictureBox _imageClass;
        private System.Windows.Forms.Panel _imagesContainer;
        private System.Windows.Forms.PictureBox _imageStruct;
        private System.Windows.Forms.PictureBox _imageDelegate;
        private System.Windows.Forms.PictureBox _imageEnum;
        private System.Windows.Forms.PictureBox _imageEnumField;
        private System.Windows.Forms.PictureBox _imageEvent;
        private System.Windows.Forms.PictureBox _imageField;
        private System.Windows.Forms.PictureBox _imageInterface;
        private System.Windows.Forms.PictureBox _imageMethod;
        private System.Windows.Forms.PictureBox _imagePMethod;
        private System.Windows.Forms.PictureBox _imagePProperty;
        private System.Windows.Forms.PictureBox _imageProperty;
        private System.Windows.Forms.PictureBox _imageStatic;
        private System.Windows.Forms.PictureBox _imageNamespace;
        private System.Windows.Forms.PictureBox _imagePField;
        private System.Windows.Forms.Splitter _splitter2;
        private Overview _overview;
        private System.Windows.Forms.Panel _leftDecoration;
        private System.Windows.Forms.Panel _treeDecoration;
        private System.Windows.Forms.Panel _overviewDecoration;
        private System.Windows.Forms.PictureBox _imageArrowDown;
        private System.Windows.Forms.PictureBox _imageArrowUp;
        /// <summary>
        /// The one diagram that every load clears and refills; diagramView displays it and
        /// _overview mirrors that view.
        /// </summary>
        private MindFusion.Diagramming.Diagram diagram;
        private DiagramView diagramView;

        /// <summary>
        /// Culture-invariant comparer that keeps sibling namespace nodes in sorted order in
        /// AddNamespace.
        /// </summary>
        private System.Collections.Comparer DefaultComparer = new System.Collections.Comparer(System.Globalization.CultureInfo.InvariantCulture);
        /// <summary>
        /// Images of the hidden picture boxes, indexed by the Image* constants, used for table cell
        /// icons and for the type icon drawn on each table.
        /// </summary>
        private Image[] _pureImages;

        /// <summary>
        /// Fill brushes by kind of type: class, struct, interface, enum and delegate tables each
        /// get one in AddTypeNoContents.
        /// </summary>
        private MindFusion.Drawing.Brush ClassBrush = new LinearGradientBrush(Color.White, Color.LightBlue, 45);
        private MindFusion.Drawing.Brush StructBrush = new LinearGradientBrush(Color.White, Color.LightPink, 45);
        private MindFusion.Drawing.Brush InterfaceBrush = new LinearGradientBrush(Color.White, Color.LightGray, 45);
        private MindFusion.Drawing.Brush EnumBrush = new LinearGradientBrush(Color.White, Color.FromArgb(255, 255, 160), 45);
        private MindFusion.Drawing.Brush DelegateBrush = new LinearGradientBrush(Color.White, Color.PaleGreen, 45);

        /// <summary>
        /// Maps "Namespace.Name" to the TableNode made for that type; written by AddTypeNoContents,
        /// read by AddTypeWithContents and GenerateLinks, and replaced on each load.
        /// </summary>
        private Hashtable _workMap;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// The _pureImages array is filled in the exact order of the Image* constants (class at 0
        /// through protected field at 14), so adding or moving an image means changing both
        /// together.
        /// </summary>
        public MainForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Workaround
            _pureImages = new Image[]
            {
                _imageClass.Image,
                _imageDelegate.Image,
                _imageEnum.Image,
                _imageEnumField.Image,
                _imageEvent.Image,
                _imageField.Image,
                _imageInterface.Image,
                _imageMethod.Image,
                _imagePMethod.Image,
                _imagePProperty.Image,
                _imageProperty.Image,
                _imageStatic.Image,
                _imageStruct.Image,
                _imageNamespace.Image,
                _imagePField.Image
            };

            // Replaces the hatch background set in InitializeComponent with a solid colour and
            // shows selected items with a dashed frame.
            diagram.Selection.Style = MindFusion.Diagramming.SelectionStyle.DashSelection;
            diagram.BackBrush = new MindFusion.Drawing.SolidBrush(Color.FromArgb(224, 233, 233));
        }

        private void _menuLoad_Click(object sender, System.EventArgs e)
        {
            // Nothing changes unless a file is confirmed in the dialog.
            if (_openFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                // The map must exist before ProcessAssembly runs, because AddTypeNoContents writes
                // every new table into it.
                _workMap = new Hashtable();
                ProcessAssembly(_openFileDialog.FileName);
                // Links can only be made after all tables exist, and Arrange needs the links for
                // its tree layout. If loading failed, these two steps run over the emptied
                // diagram.
                GenerateLinks();
                Arrange();
            }
        }

        private void _menuExit_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        private void ProcessAssembly(string assemblyFile)
        {
            // Both views are emptied first, so a failed load leaves an empty tree and diagram.
            _tree.Nodes.Clear();
            diagram.ClearAll();

            System.Reflection.Assembly assembly;

            try
            {
                assembly = System.Reflection.Assembly.LoadFrom(assemblyFile);
            }
            catch (Exception ex)
            {
                // Load errors are reported in a message box and the method stops, with no tables
                // created.
                MessageBox.Show(this, "Failed to load assembly.\nReason: \"" + ex.Message + "\"",
                    "Class Diagrammer", MessageBoxButtons.OK, MessageBoxIcon.Error);

                return;
            }

            if (assembly == null)
            {
                MessageBox.Show(this, "Failed to load assembly.",
                    "ClassDiagrammer", MessageBoxButtons.OK, MessageBoxIcon.Error);

                return;
            }

            // GetExportedTypes gives the publicly visible types, nested public types included, and
            // they are sorted before nodes are added.
            ArrayList types = new ArrayList(assembly.GetExportedTypes());
            types.Sort(new TypeComparer());

            foreach (Type type in types)
            {
                // AddNamespace returns the deepest namespace node, which becomes the parent under
                // which AddType files the type.
                TreeNode parent = AddNamespace(type.Namespace);
                AddType(parent, type);
            }

            // Resize tables according to rows
            foreach (DiagramNode node in diagram.Nodes)
            {
                TableNode t = node as TableNode;
                if (t != null)
                {
                    // Table height shows at most 8 rows: 7 units of caption plus 5 per row,
                    // matching TableRowHeight of 5. For example 12 rows are capped to 8, giving 7
                    // + 40 = 47; 3 rows give 22; a table with no rows, such as a delegate, gets 7.
                    // Rows beyond this are reached with the scroll arrows.
                    int rows = Math.Min(8, t.RowCount);
                    float height = 7 + (rows * 5);
                    t.Bounds = new RectangleF(t.Bounds.X, t.Bounds.Y, t.Bounds.Width, height);
                }
            }

            // identify and build enum and delegate groups
            DiagramNodeCollection enums = new DiagramNodeCollection();
            DiagramNodeCollection delegates = new DiagramNodeCollection();
            foreach (DiagramNode node in diagram.Nodes)
            {
                // Only tables are considered here; the containers from BuildGroup do not exist yet
                // at this point.
                TableNode table = node as TableNode;
                if (table != null)
                {
                    // Every table has the TreeNode made in AddTypeNoContents as its Tag, and that
                    // node's image index records the kind of type.
                    int imageIndex = (table.Tag as TreeNode).ImageIndex;
                    if (imageIndex == ImageEnum)
                    {
                        enums.Add(table);
                    }
                    else if (imageIndex == ImageDelegate)
                    {
                        delegates.Add(table);
                    }
                }
            }

            // The tags let Arrange find the two containers later through FindNode.
            BuildGroup(enums, "Enums", ":enums");
            BuildGroup(delegates, "Delegates", ":delegates");
        }

        /// <summary>
        /// Puts the given tables into one container laid out as a near-square grid; nothing is
        /// created for an empty collection.
        /// </summary>
        private void BuildGroup(DiagramNodeCollection tables, string name, object tag)
        {
            if (tables.Count > 0)
            {
                // Columns are the rounded-up square root of the count, rows the count divided by
                // columns, rounded up. For 5 tables: columns = ceil(2.24) = 3, rows = ceil(5 / 3)
                // = 2.
                int tablesPerRow = (int)(Math.Ceiling(Math.Sqrt(tables.Count)));
                int tableRows = (int)Math.Ceiling(tables.Count / (float)tablesPerRow);

                // Lay the tables out in a grid
                float tableWidth = tables[0].Bounds.Width;
                // 5 units of gap before each column and after the last, plus the columns
                // themselves, all using the first table's width. With 3 columns of width 40: 5 * 4
                // + 120 = 140.
                float groupWidth = 5 * (tablesPerRow+1) + tableWidth * tablesPerRow;
                // Gaps of 5 around the rows plus 5 more, which together cover the 10-unit top
                // offset for the caption, the 5-unit gaps between rows and a 5-unit bottom margin;
                // the row heights are added below.
                float groupHeight = 5 * (tableRows + 1) + 5;

                float[] rowHeight = new float[tableRows];
                for (int i = 0; i < tables.Count; i++)
                {
                    // Each grid row is as tall as its tallest table; i / tablesPerRow is the row
                    // index of table i.
                    rowHeight[i/tablesPerRow] = Math.Max(tables[i].Bounds.Height, rowHeight[i/tablesPerRow]);
                }
                foreach (float height in rowHeight)
                {
                    groupHeight += height;
                }

                // The container is created at the origin, so the positions set below measure from
                // its top-left corner.
                ContainerNode group = diagram.Factory.CreateContainerNode(0, 0, groupWidth, groupHeight);

                int counter = 0;
                foreach (TableNode t in tables)
                {
                    group.Add(t);

                    // Column offset plus the heights of all rows above. For table index 4 with 3
                    // per row: column 1 gives dx = 45, row 1 gives dy = 5 + rowHeight[0], so its
                    // top-left lands at (50, 15 + rowHeight[0]).
                    float dx = ((counter % tablesPerRow) * (5 + tableWidth));
                    float dy = 0;
                    for (int y = 0; y < counter / tablesPerRow; y++)
                    {
                        dy += 5 + rowHeight[y];
                    }

                    t.Bounds = new RectangleF(dx + 5, dy + 10, t.Bounds.Width, t.Bounds.Height);
                    counter++;
                }

                group.Caption = name;

                group.HandlesStyle = HandlesStyle.Blue45;
                group.ShadowOffsetX = 0;
                group.ShadowOffsetY = 0;
                group.Font = new System.Drawing.Font("Verdana", 12, FontStyle.Bold);
                // The tree layout in Arrange leaves this container alone; Arrange moves it beside
                // the layout afterwards.
                group.IgnoreLayout = true;
                group.Tag = tag;
                // Makes the container's bounds fit the tables just placed in it.
                group.UpdateBounds();
            }
        }

        /// <summary>
        /// Adds one link from each table's base-type table to the table itself, for base types that
        /// have a table in this diagram.
        /// </summary>
        private void GenerateLinks()
        {
            foreach (DiagramNode node in diagram.Nodes)
            {
                TableNode table = node as TableNode;
                if (table != null)
                {
                    TreeNode tag = table.Tag as TreeNode;
                    // Reaches the reflected type through the table's TreeNode tag; BaseType is
                    // null for interfaces and System.Object, so those get no link.
                    Type baseType = (tag.Tag as Type).BaseType;
                    if (baseType != null)
                    {
                        // Built the same way as the key written in AddTypeNoContents; base types
                        // outside the loaded assembly have no entry, so they get no link.
                        string key = baseType.Namespace + Type.Delimiter + baseType.Name;

                        TableNode baseTable = _workMap[key] as TableNode;
                        if (baseTable != null)
                        {
                            // The link starts at the base table and ends at the derived table, so
                            // the base types become parents of their derived types in the tree
                            // layout.
                            diagram.Links.Add(new DiagramLink(diagram, baseTable, table));
                        }
                    }
                }
            }
        }

        private void Arrange()
        {
            // Cascading tree layout over the inheritance links; KeepGroupLayout keeps the grids
            // that BuildGroup made inside the containers.
            TreeLayout layout = new TreeLayout();
            layout.Type = TreeLayoutType.Cascading;
            layout.LinkStyle = TreeLayoutLinkType.StraightChildConnections;
            layout.LevelDistance = 10;
            layout.KeepGroupLayout = true;
            layout.Arrange(diagram);

            // Arrange groups
            DiagramNode enums = diagram.FindNode(":enums");
            // FindNode looks the containers up by the tags BuildGroup gave them; a result is null
            // when there were no enums or no delegates.
            DiagramNode delegates = diagram.FindNode(":delegates");
            float width = 0;
            foreach (DiagramNode node in diagram.Nodes)
            {
                TableNode table = node as TableNode;
                if (table != null)
                {
                    // Only tables outside a container are counted, so the group containers are
                    // placed to the right of everything the tree layout arranged.
                    if (table.Container == null)
                    {
                        width = Math.Max(width, table.Bounds.Right);
                    }
                }
            }
            if (enums != null)
            {
                // The enum group goes 5 units right of the rightmost free table, and the delegate
                // group then 5 units right of the enum group, both at the top edge.
                enums.Move(width + 5, 5);
                width = enums.Bounds.Right;
            }
            if (delegates != null)
            {
                delegates.Move(width + 5, 5);
            }
            // Fits the diagram to its contents with a margin of 5.
            diagram.ResizeToFitItems(5);
        }

        private TreeNode AddNamespace(string namespaceName)
        {
            // "System.Xml" becomes two levels. Each level reuses a child with the same text, and
            // the deepest node is returned as the parent for the type. Types of the global
            // namespace (no namespace) go under one node with an empty name.
            string[] parts = (namespaceName ?? "").Split(new char[] { '.' });
            // Every namespace level uses the namespace icon, in both normal and selected state.
            int idx = ImageNamespace;

            TreeNodeCollection col = _tree.Nodes;
            TreeNode parent = null;
            foreach (string part in parts)
            {
                parent = null;
                foreach (TreeNode node in col)
                {
                    if (node.Text == part)
                    {
                        parent = node;
                        break;
                    }
                }

                if (parent == null)
                {
                    // When no sibling has the same text, the new node goes before the first
                    // sibling that compares greater, or at the end. Siblings "A" and "C" with new
                    // part "B" give insertAt = 1.
                    int insertAt = col.Count;

                    for (int i = 0; i < col.Count; i++)
                    {
                        TreeNode n = col[i];
                        if (DefaultComparer.Compare(n.Text, part) > 0)
                        {
                            insertAt = i;
                            break;
                        }
                    }

                    parent = new TreeNode(part, idx, idx);
                    col.Insert(insertAt, parent);
                }

                // The next part is searched among the children of the node just found or made.
                col = parent.Nodes;
            }

            return parent;
        }

        private TreeNode AddType(TreeNode parent, Type type)
        {
            // For a nested type, tree nodes for its declaring types are made first so the type
            // appears under them.
            if (type.MemberType == MemberTypes.NestedType)
            {
                // Create parent-parent types
                Stack declaringTypes = new Stack();
                Type outer = type;
                // Walks outward through DeclaringType and pushes each one, so popping yields the
                // outermost first. For Inner nested in Middle nested in Outer, Middle then Outer
                // are pushed, and popped as Outer, then Middle.
                while (outer.MemberType == MemberTypes.NestedType)
                {
                    outer = outer.DeclaringType;
                    declaringTypes.Push(outer);
                }

                TreeNode node = parent;
                while (declaringTypes.Count > 0)
                {
                    // Declaring types get a tree node and an empty table here; if one is loaded
                    // later in its own right, AddTypeWithContents finds its existing node and
                    // table and fills in the members then.
                    node = AddTypeNoContents(node, declaringTypes.Pop() as Type);
                }

                return AddTypeWithContents(node, type);
            }
            else
            {
                return AddTypeWithContents(parent, type);
            }
        }

        /// <summary>
        /// Returns the child of parent named after the type if there is one; otherwise creates the
        /// type's table, tree node and _workMap entry. No members are added here.
        /// </summary>
        private TreeNode AddTypeNoContents(TreeNode parent, Type type)
        {
            foreach (TreeNode node in parent.Nodes)
            {
                if (node.Text == type.Name)
                {
                    return node;
                }
            }

            TableNode table = new TableNode(diagram);
            // Starting bounds only; ProcessAssembly resets the height after all types are added,
            // and the layout positions the table.
            table.Bounds = new RectangleF(10, 10, 40, 10);
            table.Caption = "<b>" + type.Name + "</b>";
            // Three columns: an icon, a static marker, and the name. Rows are added later by
            // AddTypeWithContents.
            table.RedimTable(3, 0);
            table.ToolTip = type.Namespace + Type.Delimiter + type.Name;
            table.OffsetHeaderRows = true;
            diagram.Nodes.Add(table);
            // Stays -1 when the type is none of the four kinds tested below.
            int imageIndex = -1;

            if (type.IsClass)
            {
                // Delegate types are classes that derive from Delegate, so this test must come
                // before the plain class case.
                if (type.IsSubclassOf(typeof(Delegate)))
                {
                    imageIndex = ImageDelegate; // Delegate
                    table.Brush = DelegateBrush;
                }
                else
                {
                    imageIndex = ImageClass; // Class
                    table.Brush = ClassBrush;

                    // Only a base type other than object is added to the tooltip.
                    if (type.BaseType != null && !type.BaseType.Equals(typeof(object)))
                    {
                        table.ToolTip += "\nextends " + type.BaseType.Namespace + Type.Delimiter + type.BaseType.Name;
                    }
                }
            }
            else if (type.IsInterface)
            {
                imageIndex = ImageInterface; // Interface
                table.Brush = InterfaceBrush;
            }
            else if (type.IsEnum)
            {
                imageIndex = ImageEnum; // Enum
                table.Brush = EnumBrush;
            }
            else if (type.IsValueType)
            {
                // Reached only for value types that are not enums, since enums are also value
                // types and are caught above.
                imageIndex = ImageStruct; // struct
                table.Brush = StructBrush;
            }

            TreeNode ret = new TreeNode(type.Name, imageIndex, imageIndex);
            ret.Tag = type;

            parent.Nodes.Add(ret);
            // This tag chain (table to TreeNode to Type) is what GenerateLinks, the enum and
            // delegate grouping and diagram_DrawNode rely on.
            table.Tag = ret;

            // The table is drawn normally, then diagram_DrawNode draws its icon and scroll arrows
            // on top; links enter at the top and leave at the bottom.
            table.CustomDraw = CustomDraw.Additional;
            table.AnchorPattern = AnchorPattern.TopInBottomOut;

            // A later type with the same namespace and simple name replaces the earlier entry.
            _workMap[type.Namespace + Type.Delimiter + type.Name] = table;
            return ret;
        }

        private TreeNode AddTypeWithContents(TreeNode parent, Type type)
        {
            // Gets or creates the tree node and table, then fetches the table back from _workMap
            // to fill it with member rows.
            TreeNode ret = AddTypeNoContents(parent, type);

            TableNode table = _workMap[type.Namespace + Type.Delimiter + type.Name] as TableNode;

            // Classes, interfaces and structs list methods, properties, events and fields (not
            // fields for interfaces); enums list their values; delegates and other kinds get no
            // rows.
            switch (ret.ImageIndex)
            {
                case ImageClass:
                case ImageInterface:
                case ImageStruct:

                    // Declared members only, of any visibility and both static and instance;
                    // visibility is filtered below. Constructors are fetched separately and merged
                    // into one sorted list.
                    MethodInfo[] methods = 
                        type.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);

                    ConstructorInfo[] ctors =
                        type.GetConstructors(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);

                    ArrayList members = new ArrayList();

                    members.AddRange(methods);
                    members.AddRange(ctors);
                    members.Sort(new MemberInfoComparer());

                    int methodsRow = -1;

                    foreach (MethodBase mi in members)
                    {
                        // Private and internal-only methods are dropped, so public, protected and
                        // protected internal ones remain.
                        if (!(mi.IsPrivate || mi.IsAssembly))
                        {
                            // Constructors are also special names but are kept.
                            if (!mi.IsSpecialName || mi.IsConstructor)
                            {
                                // Remove special names (getters, setters and operators)

                                int imageId = mi.IsFamily ? ImagePMethod : ImageMethod;
                                string name = mi.Name;

                                // Constructors are shown under the declaring type's name rather
                                // than their metadata name.
                                if (mi.MemberType == MemberTypes.Constructor)
                                    name = mi.DeclaringType.Name;

                                TreeNode node = new TreeNode(name, imageId, imageId);
                                node.Tag = mi;
                                ret.Nodes.Add(node);

                                // Static members put their name in column 2 with the static icon
                                // in column 1; instance members start at column 1 and span two
                                // columns.
                                int nameColumn = 2;

                                if (!mi.IsStatic)
                                {
                                    nameColumn = 1;
                                }

                                // The "Methods" header row is added before the first visible
                                // method, so a type with no visible methods gets no header.
                                if (methodsRow == -1)
                                {
                                    methodsRow = table.AddRow();
                                    table[0, methodsRow].ColumnSpan = 3;
                                    table[0, methodsRow].Text = "<b>Methods</b>";
                                    table.Rows[methodsRow].Header = true;
                                    table.Rows[methodsRow].Expanded = true;
                                }
                                else
                                {
                                    bool isOverload = false;

                                    // Searches the method rows already added, in the same column,
                                    // for the same name; static and instance methods of one name
                                    // therefore stay on separate rows. Every overload still gets
                                    // its own tree node.
                                    for (int i = (methodsRow + 1); i < table.RowCount; i++)
                                    {
                                        if (table[nameColumn, i].Text == name)
                                        {
                                            // Another method definition
                                            int cnt = ((int)table[nameColumn, i].Tag) + 1;

                                            // The cell's Tag counts the extra overloads. A third
                                            // method named Foo takes the count from 1 to 2, giving
                                            // the tooltip "Foo (+ 2 overloads)".
                                            table[nameColumn, i].ToolTip = name + " (+ " + cnt.ToString() + (cnt == 1 ? " overload)" : " overloads)");
                                            table[nameColumn, i].Tag = cnt;
                                            isOverload = true;
                                            break;
                                        }
                                    }

                                    if (isOverload)
                                    {
                                        // An overload adds no row of its own.
                                        continue;
                                    }
                                }

                                int newRow = table.AddRow();

                                if (!mi.IsStatic)
                                {
                                    table[nameColumn, newRow].ColumnSpan = 2;
                                }
                                table[0, newRow].Image = _pureImages[imageId];
                                table[0, newRow].ImageAlign = ImageAlign.Center;

                                table[nameColumn, newRow].Text = name;
                                table[nameColumn, newRow].ToolTip = name;
                                // Starts the overload counter read in the search above; the cast
                                // there requires an int in this Tag.
                                table[nameColumn, newRow].Tag = 0;

                                if (mi.IsStatic)
                                {
                                    // Static image
                                    table[1, newRow].Image = _pureImages[ImageStatic];
                                    table[1, newRow].ImageAlign = ImageAlign.Center;
                                }
                            }
                        }
                    }

                    // Declared properties of any visibility; a property's visibility and static
                    // state come from its accessors below.
                    PropertyInfo[] props = type.GetProperties(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);

                    members.Clear();
                    members.AddRange(props);
                    members.Sort(new MemberInfoComparer());

                    int propsRow = -1;

                    foreach (PropertyInfo mi in members)
                    {
                        MethodInfo get = mi.GetGetMethod(true);
                        MethodInfo set = mi.GetSetMethod(true);

                        // A property with neither accessor visible through reflection is skipped.
                        if (!(get == null && set == null))
                        {
                            bool IsPublic = false;
                            bool IsFamily = false;
                            bool IsStatic = false;

                            if (get != null)
                            {
                                // The flags are joined over both accessors: a property counts as
                                // public, protected or static if either accessor is.
                                IsPublic = IsPublic || get.IsPublic;
                                IsFamily = IsFamily || get.IsFamily;
                                IsStatic = IsStatic || get.IsStatic;
                            }

                            if (set != null)
                            {
                                IsPublic = IsPublic || set.IsPublic;
                                IsFamily = IsFamily || set.IsFamily;
                                IsStatic = IsStatic || set.IsStatic;
                            }

                            // Shown only if an accessor is public or plain protected; the
                            // protected icon is used only when neither accessor is public.
                            if (IsPublic || IsFamily)
                            {
                                int imageId = (IsPublic ? ImageProperty : ImagePProperty);

                                TreeNode node = new TreeNode(mi.Name, imageId, imageId);
                                node.Tag = mi;
                                ret.Nodes.Add(node);

                                int nameColumn = 2;

                                if (!IsStatic)
                                {
                                    nameColumn = 1;
                                }

                                // Properties get their own header row, added before the first
                                // shown property, after all method rows.
                                if (propsRow == -1)
                                {
                                    propsRow = table.AddRow();
                                    table[0, propsRow].ColumnSpan = 3;
                                    table[0, propsRow].Text = "<b>Properties</b>";
                                    table.Rows[propsRow].Header = true;
                                    table.Rows[propsRow].Expanded = true;
                                }

                                string descr = "";

                                // The first DescriptionAttribute found supplies the text added to
                                // the tooltip below.
                                foreach (Attribute attr in mi.GetCustomAttributes(false))
                                {
                                    if (attr is DescriptionAttribute)
                                    {
                                        descr = (attr as DescriptionAttribute).Description;
                                        break;
                                    }
                                }

                                int newRow = table.AddRow();

                                if (!IsStatic)
                                {
                                    table[nameColumn, newRow].ColumnSpan = 2;
                                }
                                table[0, newRow].Image = _pureImages[imageId];
                                table[0, newRow].ImageAlign = ImageAlign.Center;

                                // this can be set or get

                                table[nameColumn, newRow].Text = mi.Name + " : <color=#777777><b>" + mi.PropertyType.Name + "</b></color>";
                                // The tooltip gives the property type with its namespace; the cell
                                // text, using the diagram's styled text, shows only its name in
                                // grey bold.
                                table[nameColumn, newRow].ToolTip = mi.Name + " : " + mi.PropertyType.Namespace + Type.Delimiter + mi.PropertyType.Name;
                                // An empty description adds nothing to the tooltip.
                                if (descr.Length > 0)
                                {
                                    table[nameColumn, newRow].ToolTip += "\n\n" + descr;
                                }

                                if (IsStatic)
                                {
                                    // Static image
                                    table[1, newRow].Image = _pureImages[ImageStatic];
                                    table[1, newRow].ImageAlign = ImageAlign.Center;
                                }
                            }
                        }
                    }


                    // Events follow the same pattern as properties, with visibility taken from the
                    // add and remove accessors.
                    EventInfo[] events = type.GetEvents(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly);

                    members.Clear();
                    members.AddRange(events);
                    members.Sort(new MemberInfoComparer());

                    int eventsRow = -1;

                    foreach (EventInfo mi in members)
                    {
                        MethodInfo add = mi.GetAddMethod(true);
                        MethodInfo remove = mi.GetRemoveMethod(true);

                        if (!(add == null && remove == null))
                        {
                            bool isPublic = false;
                            bool isStatic = false;

                            if (add != null)
                            {
                                isPublic = isPublic || add.IsPublic;
                                isStatic = isStatic || add.IsStatic;
                            }

                            if (remove != null)
                            {
                                isPublic = isPublic || remove.IsPublic;
                                isStatic = isStatic || remove.IsStatic;
                            }

                            // Unlike methods and properties, only events with a public accessor
                            // are listed; protected events are left out.
                            if (isPublic)
                            {
                                TreeNode node = new TreeNode(mi.Name, ImageEvent, ImageEvent);
                                node.Tag = mi;
                                ret.Nodes.Add(node);

                                int nameColumn = 2;

                                if (!isStatic)
                                {
                                    nameColumn = 1;
                                }

                                if (eventsRow == -1)
                                {
                                    eventsRow = table.AddRow();
                                    table[0, eventsRow].ColumnSpan = 3;
                                    table[0, eventsRow].Text = "<b>Events</b>";
                                    table.Rows[eventsRow].Header = true;
                                    table.Rows[eventsRow].Expanded = true;
                                }

                                foreach (Attribute attr in mi.GetCustomAttributes(false))
                                {
                                    if (attr is DescriptionAttribute)
                                    {
                                        string descr = (attr as DescriptionAttribute).Description;
                                        break;
                                    }
                                }


                                int newRow = table.AddRow();

                                if (!isStatic)
                                {
                                    table[nameColumn, newRow].ColumnSpan = 2;
                                }

                                // Every event row uses the event icon, whatever its visibility.
                                table[0, newRow].Image = _pureImages[ImageEvent];
                                table[0, newRow].ImageAlign = ImageAlign.Center;

                                table[nameColumn, newRow].Text = mi.Name;
                                table[nameColumn, newRow].ToolTip = mi.Name;

                                if (isStatic)
                                {
                                    // Static image
                                    table[1, newRow].Image = _pureImages[ImageStatic];
                                    table[1, newRow].ImageAlign = ImageAlign.Center;
                                }
                            }
                        }
                    }


                    // Interfaces are skipped for fields.
                    if (!type.IsInterface)
                    {
                        FieldInfo[] fields = type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);

                        members.Clear();
                        members.AddRange(fields);
                        members.Sort(new MemberInfoComparer());

                        int fieldsRow = -1;

                        foreach (FieldInfo mi in members)
                        {
                            // Public and plain protected fields only, as with properties;
                            // special-name fields are left out as well.
                            if (mi.IsPublic || mi.IsFamily)
                            {
                                if (!mi.IsSpecialName)
                                {
                                    int imageId = (mi.IsPublic ? ImageField : ImagePField);

                                    TreeNode node = new TreeNode(mi.Name, imageId, imageId);
                                    node.Tag = mi;
                                    ret.Nodes.Add(node);

                                    int nameColumn = 2;

                                    if (!mi.IsStatic)
                                    {
                                        nameColumn = 1;
                                    }

                                    if (fieldsRow == -1)
                                    {
                                        fieldsRow = table.AddRow();
                                        table[0, fieldsRow].ColumnSpan = 3;
                                        table[0, fieldsRow].Text = "<b>Fields</b>";
                                        table.Rows[fieldsRow].Header = true;
                                        table.Rows[fieldsRow].Expanded = true;
                                    }

                                    int newRow = table.AddRow();

                                    if (!mi.IsStatic)
                                    {
                                        table[nameColumn, newRow].ColumnSpan = 2;
                                    }

                                    table[0, newRow].Image = _pureImages[imageId];
                                    table[0, newRow].ImageAlign = ImageAlign.Center;

                                    // Same text and tooltip format as properties: name, then the
                                    // type name, with its namespace in the tooltip.
                                    table[nameColumn, newRow].Text = mi.Name + " : <color=#777777><b>" + mi.FieldType.Name + "</b></color>";
                                    table[nameColumn, newRow].ToolTip = mi.Name + " : " + mi.FieldType.Namespace + Type.Delimiter + mi.FieldType.Name;


                                    if (mi.IsStatic)
                                    {
                                        // Static image
                                        table[1, newRow].Image = _pureImages[ImageStatic];
                                        table[1, newRow].ImageAlign = ImageAlign.Center;
                                    }
                                }
                            }
                        }
                    }
                    break;
                case ImageEnum:

                    // An enum's values are its static literal fields; reflection also returns the
                    // instance value__ field, which is a special name and is dropped below.
                    FieldInfo[] enumFields = type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);

                    // members is declared in the first case of the switch but is not assigned on
                    // this path, so it has to be created here.
                    members = new ArrayList();
                    members.AddRange(enumFields);
                    members.Sort(new MemberInfoComparer());

                    foreach (FieldInfo mi in members)
                    {
                        // Only the enum values pass this test; enums get no header row.
                        if (!(mi.IsPrivate || mi.IsAssembly || mi.IsSpecialName))
                        {
                            // Skip value__ field
                            TreeNode node = new TreeNode(mi.Name, ImageEnumField, ImageEnumField);
                            node.Tag = mi;
                            ret.Nodes.Add(node);

                            int newRow = table.AddRow();

                            // Enum rows leave column 0 empty and put the value icon in column 1
                            // and the name in column 2.
                            table[1, newRow].Image = _pureImages[ImageEnumField];
                            table[1, newRow].ImageAlign = ImageAlign.Center;

                            table[2, newRow].Text = mi.Name;
                            // Reads the static value and converts it to the underlying integer
                            // type so the tooltip shows the number: a member Red = 1 shows "Red
                            // (1)".
                            table[2, newRow].ToolTip = mi.Name + " (" + Convert.ChangeType(mi.GetValue(null), Enum.GetUnderlyingType(type)).ToString() + ")";
                        }
                    }
                    break;
            }

            return ret;
        }


        /// <summary>
        /// Counts the rows that are visible: header rows always count, and other rows count only
        /// when the last header above them is expanded. Headers expanded / 3 rows / collapsed / 2
        /// rows gives 1 + 3 + 1 = 5; rows before any header count as well.
        /// </summary>
        private int GetRowCount(TableNode t)
        {
            int ret = 0;

            bool colapsed = false;

            for (int i = 0; i < t.RowCount; i++)
            {
                if (!colapsed || t.Rows[i].Header)
                {
                    ret++;
                }

                // Each header decides whether the rows under it, up to the next header, are
                // counted.
                if (t.Rows[i].Header)
                {
                    if (!t.Rows[i].Expanded)
                    {
                        colapsed = true;
                    }
                    else
                    {
                        colapsed = false;
                    }
                }
            }

            return ret;
        }


        /// <summary>
        /// Draws, over each table, the icon for its kind at the top-left and up/down scroll arrows
        /// at the top-right when there are rows above or below the visible part. Other nodes, such
        /// as the group containers, are left alone.
        /// </summary>
        private void diagram_DrawNode(object sender, DrawNodeEventArgs e)
        {
            TableNode table = e.Node as TableNode;
            if (table == null)
            {
                return;
            }

            IGraphics g = e.Graphics;

            // Capture type image
            Image image = _pureImages[(table.Tag as TreeNode).ImageIndex];
            // The icon sits 1.5 units in and 0.5 down from the table corner; going to client
            // coordinates and back matches the point to the view's current mapping.
            PointF pt = new PointF(e.Bounds.X + 1.5f, e.Bounds.Y + .5f);
            pt = diagramView.ClientToDoc(diagramView.DocToClient(pt));
            g.DrawImage(image, pt.X, pt.Y);

            Image up = _imageArrowUp.Image;
            Rectangle upBounds = new Rectangle(0, 0, up.Width, up.Height);
            // Converts the arrow bitmap's pixel size into document units, so arrow placement and
            // hit testing follow the zoom.
            RectangleF upF = diagramView.ClientToDoc(upBounds);

            // Scroll up image (enabled if not on top scroll position)
            pt = new PointF(e.Bounds.Right - upF.Width - 1.5f, e.Bounds.Y + 1);
            pt = diagramView.ClientToDoc(diagramView.DocToClient(pt));

            // The up arrow is drawn only when the table is scrolled down by at least one row.
            if (table.CurrentScrollRow > 0)
            {
                g.DrawImage(_imageArrowUp.Image, pt.X, pt.Y);
            }

            // Scroll down image (enabled if not at the bottom scroll position)
            Image down = _imageArrowDown.Image;

            // The down arrow sits just under the up arrow, 0.2 units below it.
            pt.Y += upF.Height + .2f;
            pt = diagramView.ClientToDoc(diagramView.DocToClient(pt));

            // Rows that fit under the 7-unit caption. The capped height of 47 from ProcessAssembly
            // gives (47 - 7) / 5 = 8.
            int localRows = (int)((table.Bounds.Height - 7) / (table.RowHeight));

            // The down arrow is drawn while visible rows remain below the window: scrolled to row
            // 2 with 8 fitting and 12 visible, 2 + 8 < 12 shows it.
            if (table.CurrentScrollRow + localRows < GetRowCount(table))
            {
                g.DrawImage(down, pt.X, pt.Y);
            }
        }

        /// <summary>
        /// Scrolls a table by one row when a click lands on an arrow that diagram_DrawNode would
        /// show, using the same positions and conditions.
        /// </summary>
        private void diagram_NodeClicked(object sender, NodeEventArgs e)
        {
            TableNode table = e.Node as TableNode;
            if (table == null)
            {
                return;
            }

            RectangleF bounds = table.Bounds;

            PointF pt = e.MousePosition;

            // The click point and the bounds are moved into table-local coordinates, with the
            // table's top-left corner at (0, 0).
            pt.X -= bounds.X;
            pt.Y -= bounds.Y;
            bounds.Offset(-bounds.X, -bounds.Y);


            Image up = _imageArrowUp.Image;
            Rectangle upBounds = new Rectangle(0, 0, up.Width, up.Height);
            RectangleF upF = diagramView.ClientToDoc(upBounds);

            // Same up-arrow position as in diagram_DrawNode, here in local coordinates.
            PointF arrowPt = new PointF(bounds.Right - upF.Width - 1.5f, bounds.Y + 1);
            arrowPt = diagramView.ClientToDoc(diagramView.DocToClient(arrowPt));

            if (table.CurrentScrollRow > 0)
            {
                if ((new RectangleF(arrowPt.X, arrowPt.Y, upF.Width, upF.Height)).Contains(pt))
                {
                    // Only possible while the table is scrolled down, matching when the up arrow
                    // is drawn.
                    table.CurrentScrollRow--;
                }
            }

            // The down-arrow box sits just under the up-arrow box, as when drawn.
            arrowPt.Y += upF.Height + .2f;
            arrowPt = diagramView.ClientToDoc(diagramView.DocToClient(arrowPt));

            int localRows = (int)((bounds.Height - 7) / (table.RowHeight));

            // The row is checked after any scroll up above; scrolling down is allowed only while
            // visible rows remain below the window.
            if (table.CurrentScrollRow + localRows < GetRowCount(table))
            {
                if ((new RectangleF(arrowPt.X, arrowPt.Y, upF.Width, upF.Height)).Contains(pt))
                {
                    table.CurrentScrollRow++;
                }
            }
        }

        /// <summary>
        /// Disposes the designer's component container, which owns the tree's ImageList, before the
        /// base form's disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the window: a left panel with the tree above a splitter and the overview below,
        /// the diagram view filling the right, and a hidden panel of picture boxes whose images
        /// fill _pureImages. It also sets the diagram defaults such as TableRowHeight of 5 and
        /// styled text, and hooks the DrawNode, NodeClicked and menu handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this._splitter = new System.Windows.Forms.Splitter();
            this._leftDecoration = new System.Windows.Forms.Panel();
            this._overviewDecoration = new System.Windows.Forms.Panel();
            this._overview = new Overview();
            this.diagramView = new DiagramView();
            this.diagram = new Diagram();
            this._splitter2 = new System.Windows.Forms.Splitter();
            this._treeDecoration = new System.Windows.Forms.Panel();
            this._tree = new System.Windows.Forms.TreeView();
            this._images = new System.Windows.Forms.ImageList(this.components);
            this._diagramDecoration = new System.Windows.Forms.Panel();
            this._imagesContainer = new System.Windows.Forms.Panel();
            this._imageClass = new System.Windows.Forms.PictureBox();
            this._imageStruct = new System.Windows.Forms.PictureBox();
            this._imageDelegate = new System.Windows.Forms.PictureBox();
            this._imageEnum = new System.Windows.Forms.PictureBox();
            this._imageEnumField = new System.Windows.Forms.PictureBox();
            this._imageEvent = new System.Windows.Forms.PictureBox();
            this._imageField = new System.Windows.Forms.PictureBox();
            this._imageInterface = new System.Windows.Forms.PictureBox();
            this._imageMethod = new System.Windows.Forms.PictureBox();
            this._imagePMethod = new System.Windows.Forms.PictureBox();
            this._imagePProperty = new System.Windows.Forms.PictureBox();
            this._imageProperty = new System.Windows.Forms.PictureBox();
            this._imageStatic = new System.Windows.Forms.PictureBox();
            this._imageNamespace = new System.Windows.Forms.PictureBox();
            this._imagePField = new System.Windows.Forms.PictureBox();
            this._imageArrowDown = new System.Windows.Forms.PictureBox();
            this._imageArrowUp = new System.Windows.Forms.PictureBox();
            this._mainMenu = new System.Windows.Forms.MenuStrip();
            this._menuFile = new System.Windows.Forms.ToolStripMenuItem();
            this._menuLoad = new System.Windows.Forms.ToolStripMenuItem();
            this._menuSep1 = new System.Windows.Forms.ToolStripSeparator();
            this._menuExit = new System.Windows.Forms.ToolStripMenuItem();
            this._openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this._leftDecoration.SuspendLayout();
            this._overviewDecoration.SuspendLayout();
            this._treeDecoration.SuspendLayout();
            this._diagramDecoration.SuspendLayout();
            this._imagesContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this._imageClass).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this._imageStruct).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this._imageDelegate).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this._imageEnum).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this._imageEnumField).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this._imageEvent).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this._imageField).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this._imageInterface).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this._imageMethod).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this._imagePMethod).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this._imagePProperty).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this._imageProperty).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this._imageStatic).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this._imageNamespace).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this._imagePField).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this._imageArrowDown).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this._imageArrowUp).BeginInit();
            this._mainMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // _splitter
            // 
            this._splitter.Location = new System.Drawing.Point(240, 28);
            this._splitter.Name = "_splitter";
            this._splitter.Size = new System.Drawing.Size(5, 513);
            this._splitter.TabIndex = 2;
            this._splitter.TabStop = false;
            // 
            // _leftDecoration
            // 
            this._leftDecoration.Controls.Add(this._overviewDecoration);
            this._leftDecoration.Controls.Add(this._splitter2);
            this._leftDecoration.Controls.Add(this._treeDecoration);
            this._leftDecoration.Dock = System.Windows.Forms.DockStyle.Left;
            this._leftDecoration.Location = new System.Drawing.Point(0, 28);
            this._leftDecoration.Name = "_leftDecoration";
            this._leftDecoration.Size = new System.Drawing.Size(240, 513);
            this._leftDecoration.TabIndex = 3;
            // 
            // _overviewDecoration
            // 
            this._overviewDecoration.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this._overviewDecoration.Controls.Add(this._overview);
            this._overviewDecoration.Dock = System.Windows.Forms.DockStyle.Fill;
            this._overviewDecoration.Location = new System.Drawing.Point(0, 291);
            this._overviewDecoration.Name = "_overviewDecoration";
            this._overviewDecoration.Size = new System.Drawing.Size(240, 222);
            this._overviewDecoration.TabIndex = 4;
            // 
            // _overview
            // 
            this._overview.DiagramView = diagramView;
            this._overview.DimColor = System.Drawing.Color.FromArgb((byte)(15), (byte)(0), (byte)(0), (byte)(0));
            this._overview.DisplayImages = false;
            this._overview.DisplayShadows = false;
            this._overview.DisplayText = false;
            this._overview.Dock = System.Windows.Forms.DockStyle.Fill;
            this._overview.Location = new System.Drawing.Point(0, 0);
            this._overview.Name = "_overview";
            this._overview.ScaleFactor = 15F;
            this._overview.ShowScrollbars = true;
            this._overview.Size = new System.Drawing.Size(236, 218);
            this._overview.TabIndex = 3;
            // 
            // diagramView
            // 
            this.diagramView.Behavior = MindFusion.Diagramming.Behavior.Modify;
            this.diagramView.Diagram = diagram;
            this.diagramView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.diagramView.LicenseKey = null;
            this.diagramView.Location = new System.Drawing.Point(0, 0);
            this.diagramView.MoveCursor = System.Windows.Forms.Cursors.Arrow;
            this.diagramView.Name = "diagramView";
            this.diagramView.Size = new System.Drawing.Size(535, 509);
            this.diagramView.TabIndex = 0;
            this.diagramView.Text = "diagramView1";
            // 
            // diagram
            // 
            this.diagram.BackBrush = new MindFusion.Drawing.HatchBrush("27;#FFF0E0F0;#FFF0F0F0");
            this.diagram.CellFrameStyle = MindFusion.Diagramming.CellFrameStyle.RaisedOuter;
            this.diagram.DiagramLinkStyle.Brush = new MindFusion.Drawing.SolidBrush("#FFFFFFFF");
            this.diagram.DiagramLinkStyle.Stroke = new MindFusion.Drawing.SolidBrush("#FF696969");
            this.diagram.DiagramStyle.FontFamily = "Verdana";
            this.diagram.DiagramStyle.FontSize = 6.5F;
            this.diagram.DiagramStyle.ShadowBrush = new MindFusion.Drawing.SolidBrush("#23000000");
            this.diagram.EnableStyledText = true;
            this.diagram.GridSizeX = 2F;
            this.diagram.GridSizeY = 2F;
            this.diagram.LinkHeadShape = MindFusion.Diagramming.Shape.FromId("RevTriangle");
            this.diagram.LinkHeadShapeSize = 3F;
            this.diagram.RoundRectFactor = 0.3F;
            this.diagram.ShadowOffsetX = 0.6F;
            this.diagram.ShadowOffsetY = 0.6F;
            this.diagram.ShapeNodeStyle.Stroke = new MindFusion.Drawing.SolidBrush("#FF696969");
            this.diagram.ShowAnchors = MindFusion.Diagramming.ShowAnchors.Connected;
            this.diagram.TableColumnWidth = 4F;
            this.diagram.TableConnectionStyle = MindFusion.Diagramming.TableConnectionStyle.Standard;
            this.diagram.TableHandlesStyle = MindFusion.Diagramming.HandlesStyle.Blue45;
            this.diagram.TableNodeStyle.Brush = new MindFusion.Drawing.SolidBrush("#FFFFFFFF");
            this.diagram.TableRowHeight = 5F;
            this.diagram.TableShape = MindFusion.Diagramming.SimpleShape.RoundedRectangle;
            this.diagram.DrawNode += diagram_DrawNode;
            this.diagram.NodeClicked += diagram_NodeClicked;
            // 
            // _splitter2
            // 
            this._splitter2.Dock = System.Windows.Forms.DockStyle.Top;
            this._splitter2.Location = new System.Drawing.Point(0, 286);
            this._splitter2.Name = "_splitter2";
            this._splitter2.Size = new System.Drawing.Size(240, 5);
            this._splitter2.TabIndex = 2;
            this._splitter2.TabStop = false;
            // 
            // _treeDecoration
            // 
            this._treeDecoration.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this._treeDecoration.Controls.Add(this._tree);
            this._treeDecoration.Dock = System.Windows.Forms.DockStyle.Top;
            this._treeDecoration.Location = new System.Drawing.Point(0, 0);
            this._treeDecoration.Name = "_treeDecoration";
            this._treeDecoration.Size = new System.Drawing.Size(240, 286);
            this._treeDecoration.TabIndex = 0;
            // 
            // _tree
            // 
            this._tree.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._tree.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tree.ImageIndex = 0;
            this._tree.ImageList = this._images;
            this._tree.Location = new System.Drawing.Point(0, 0);
            this._tree.Name = "_tree";
            this._tree.SelectedImageIndex = 0;
            this._tree.Size = new System.Drawing.Size(236, 282);
            this._tree.TabIndex = 0;
            // 
            // _images
            // 
            this._images.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_images.ImageStream")));
            this._images.TransparentColor = System.Drawing.Color.Transparent;
            this._images.Images.SetKeyName(0, "");
            this._images.Images.SetKeyName(1, "");
            this._images.Images.SetKeyName(2, "");
            this._images.Images.SetKeyName(3, "");
            this._images.Images.SetKeyName(4, "");
            this._images.Images.SetKeyName(5, "");
            this._images.Images.SetKeyName(6, "");
            this._images.Images.SetKeyName(7, "");
            this._images.Images.SetKeyName(8, "");
            this._images.Images.SetKeyName(9, "");
            this._images.Images.SetKeyName(10, "");
            this._images.Images.SetKeyName(11, "");
            this._images.Images.SetKeyName(12, "");
            this._images.Images.SetKeyName(13, "");
            this._images.Images.SetKeyName(14, "");
            // 
            // _diagramDecoration
            // 
            this._diagramDecoration.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this._diagramDecoration.Controls.Add(this.diagramView);
            this._diagramDecoration.Controls.Add(this._imagesContainer);
            this._diagramDecoration.Dock = System.Windows.Forms.DockStyle.Fill;
            this._diagramDecoration.Location = new System.Drawing.Point(245, 28);
            this._diagramDecoration.Name = "_diagramDecoration";
            this._diagramDecoration.Size = new System.Drawing.Size(539, 513);
            this._diagramDecoration.TabIndex = 4;
            // 
            // _imagesContainer
            // 
            this._imagesContainer.Controls.Add(this._imageClass);
            this._imagesContainer.Controls.Add(this._imageStruct);
            this._imagesContainer.Controls.Add(this._imageDelegate);
            this._imagesContainer.Controls.Add(this._imageEnum);
            this._imagesContainer.Controls.Add(this._imageEnumField);
            this._imagesContainer.Controls.Add(this._imageEvent);
            this._imagesContainer.Controls.Add(this._imageField);
            this._imagesContainer.Controls.Add(this._imageInterface);
            this._imagesContainer.Controls.Add(this._imageMethod);
            this._imagesContainer.Controls.Add(this._imagePMethod);
            this._imagesContainer.Controls.Add(this._imagePProperty);
            this._imagesContainer.Controls.Add(this._imageProperty);
            this._imagesContainer.Controls.Add(this._imageStatic);
            this._imagesContainer.Controls.Add(this._imageNamespace);
            this._imagesContainer.Controls.Add(this._imagePField);
            this._imagesContainer.Controls.Add(this._imageArrowDown);
            this._imagesContainer.Controls.Add(this._imageArrowUp);
            this._imagesContainer.Location = new System.Drawing.Point(77, 65);
            this._imagesContainer.Name = "_imagesContainer";
            this._imagesContainer.Size = new System.Drawing.Size(259, 92);
            this._imagesContainer.TabIndex = 2;
            this._imagesContainer.Visible = false;
            // 
            // _imageClass
            // 
            this._imageClass.Image = ((System.Drawing.Image)(resources.GetObject("_imageClass.Image")));
            this._imageClass.Location = new System.Drawing.Point(10, 9);
            this._imageClass.Name = "_imageClass";
            this._imageClass.Size = new System.Drawing.Size(19, 19);
            this._imageClass.TabIndex = 1;
            this._imageClass.TabStop = false;
            // 
            // _imageStruct
            // 
            this._imageStruct.Image = ((System.Drawing.Image)(resources.GetObject("_imageStruct.Image")));
            this._imageStruct.Location = new System.Drawing.Point(38, 9);
            this._imageStruct.Name = "_imageStruct";
            this._imageStruct.Size = new System.Drawing.Size(20, 19);
            this._imageStruct.TabIndex = 1;
            this._imageStruct.TabStop = false;
            // 
            // _imageDelegate
            // 
            this._imageDelegate.Image = ((System.Drawing.Image)(resources.GetObject("_imageDelegate.Image")));
            this._imageDelegate.Location = new System.Drawing.Point(67, 9);
            this._imageDelegate.Name = "_imageDelegate";
            this._imageDelegate.Size = new System.Drawing.Size(19, 19);
            this._imageDelegate.TabIndex = 1;
            this._imageDelegate.TabStop = false;
            // 
            // _imageEnum
            // 
            this._imageEnum.Image = ((System.Drawing.Image)(resources.GetObject("_imageEnum.Image")));
            this._imageEnum.Location = new System.Drawing.Point(96, 9);
            this._imageEnum.Name = "_imageEnum";
            this._imageEnum.Size = new System.Drawing.Size(19, 19);
            this._imageEnum.TabIndex = 1;
            this._imageEnum.TabStop = false;
            // 
            // _imageEnumField
            // 
            this._imageEnumField.Image = ((System.Drawing.Image)(resources.GetObject("_imageEnumField.Image")));
            this._imageEnumField.Location = new System.Drawing.Point(125, 9);
            this._imageEnumField.Name = "_imageEnumField";
            this._imageEnumField.Size = new System.Drawing.Size(19, 19);
            this._imageEnumField.TabIndex = 1;
            this._imageEnumField.TabStop = false;
            // 
            // _imageEvent
            // 
            this._imageEvent.Image = ((System.Drawing.Image)(resources.GetObject("_imageEvent.Image")));
            this._imageEvent.Location = new System.Drawing.Point(154, 9);
            this._imageEvent.Name = "_imageEvent";
            this._imageEvent.Size = new System.Drawing.Size(19, 19);
            this._imageEvent.TabIndex = 1;
            this._imageEvent.TabStop = false;
            // 
            // _imageField
            // 
            this._imageField.Image = ((System.Drawing.Image)(resources.GetObject("_imageField.Image")));
            this._imageField.Location = new System.Drawing.Point(182, 9);
            this._imageField.Name = "_imageField";
            this._imageField.Size = new System.Drawing.Size(20, 19);
            this._imageField.TabIndex = 1;
            this._imageField.TabStop = false;
            // 
            // _imageInterface
            // 
            this._imageInterface.Image = ((System.Drawing.Image)(resources.GetObject("_imageInterface.Image")));
            this._imageInterface.Location = new System.Drawing.Point(211, 9);
            this._imageInterface.Name = "_imageInterface";
            this._imageInterface.Size = new System.Drawing.Size(19, 19);
            this._imageInterface.TabIndex = 1;
            this._imageInterface.TabStop = false;
            // 
            // _imageMethod
            // 
            this._imageMethod.Image = ((System.Drawing.Image)(resources.GetObject("_imageMethod.Image")));
            this._imageMethod.Location = new System.Drawing.Point(10, 37);
            this._imageMethod.Name = "_imageMethod";
            this._imageMethod.Size = new System.Drawing.Size(19, 18);
            this._imageMethod.TabIndex = 1;
            this._imageMethod.TabStop = false;
            // 
            // _imagePMethod
            // 
            this._imagePMethod.Image = ((System.Drawing.Image)(resources.GetObject("_imagePMethod.Image")));
            this._imagePMethod.Location = new System.Drawing.Point(38, 37);
            this._imagePMethod.Name = "_imagePMethod";
            this._imagePMethod.Size = new System.Drawing.Size(20, 18);
            this._imagePMethod.TabIndex = 1;
            this._imagePMethod.TabStop = false;
            // 
            // _imagePProperty
            // 
            this._imagePProperty.Image = ((System.Drawing.Image)(resources.GetObject("_imagePProperty.Image")));
            this._imagePProperty.Location = new System.Drawing.Point(67, 37);
            this._imagePProperty.Name = "_imagePProperty";
            this._imagePProperty.Size = new System.Drawing.Size(19, 18);
            this._imagePProperty.TabIndex = 1;
            this._imagePProperty.TabStop = false;
            // 
            // _imageProperty
            // 
            this._imageProperty.Image = ((System.Drawing.Image)(resources.GetObject("_imageProperty.Image")));
            this._imageProperty.Location = new System.Drawing.Point(96, 37);
            this._imageProperty.Name = "_imageProperty";
            this._imageProperty.Size = new System.Drawing.Size(19, 18);
            this._imageProperty.TabIndex = 1;
            this._imageProperty.TabStop = false;
            // 
            // _imageStatic
            // 
            this._imageStatic.Image = ((System.Drawing.Image)(resources.GetObject("_imageStatic.Image")));
            this._imageStatic.Location = new System.Drawing.Point(125, 37);
            this._imageStatic.Name = "_imageStatic";
            this._imageStatic.Size = new System.Drawing.Size(19, 18);
            this._imageStatic.TabIndex = 1;
            this._imageStatic.TabStop = false;
            // 
            // _imageNamespace
            // 
            this._imageNamespace.Image = ((System.Drawing.Image)(resources.GetObject("_imageNamespace.Image")));
            this._imageNamespace.Location = new System.Drawing.Point(154, 37);
            this._imageNamespace.Name = "_imageNamespace";
            this._imageNamespace.Size = new System.Drawing.Size(19, 18);
            this._imageNamespace.TabIndex = 1;
            this._imageNamespace.TabStop = false;
            // 
            // _imagePField
            // 
            this._imagePField.Image = ((System.Drawing.Image)(resources.GetObject("_imagePField.Image")));
            this._imagePField.Location = new System.Drawing.Point(182, 37);
            this._imagePField.Name = "_imagePField";
            this._imagePField.Size = new System.Drawing.Size(20, 18);
            this._imagePField.TabIndex = 1;
            this._imagePField.TabStop = false;
            // 
            // _imageArrowDown
            // 
            this._imageArrowDown.Image = ((System.Drawing.Image)(resources.GetObject("_imageArrowDown.Image")));
            this._imageArrowDown.Location = new System.Drawing.Point(96, 65);
            this._imageArrowDown.Name = "_imageArrowDown";
            this._imageArrowDown.Size = new System.Drawing.Size(19, 18);
            this._imageArrowDown.TabIndex = 1;
            this._imageArrowDown.TabStop = false;
            // 
            // _imageArrowUp
            // 
            this._imageArrowUp.Image = ((System.Drawing.Image)(resources.GetObject("_imageArrowUp.Image")));
            this._imageArrowUp.Location = new System.Drawing.Point(125, 65);
            this._imageArrowUp.Name = "_imageArrowUp";
            this._imageArrowUp.Size = new System.Drawing.Size(19, 18);
            this._imageArrowUp.TabIndex = 1;
            this._imageArrowUp.TabStop = false;
            // 
            // _mainMenu
            // 
            this._mainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._menuFile});
            this._mainMenu.Location = new System.Drawing.Point(0, 0);
            this._mainMenu.Name = "_mainMenu";
            this._mainMenu.Size = new System.Drawing.Size(784, 28);
            this._mainMenu.TabIndex = 5;
            // 
            // _menuFile
            // 
            this._menuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._menuLoad,
            this._menuSep1,
            this._menuExit});
            this._menuFile.Name = "_menuFile";
            this._menuFile.Size = new System.Drawing.Size(44, 24);
            this._menuFile.Text = "&File";
            // 
            // _menuLoad
            // 
            this._menuLoad.Name = "_menuLoad";
            this._menuLoad.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
            this._menuLoad.Size = new System.Drawing.Size(240, 24);
            this._menuLoad.Text = "&Load Assembly...";
            this._menuLoad.Click += new System.EventHandler(this._menuLoad_Click);
            // 
            // _menuSep1
            // 
            this._menuSep1.Name = "_menuSep1";
            this._menuSep1.Size = new System.Drawing.Size(237, 6);
            // 
            // _menuExit
            // 
            this._menuExit.Name = "_menuExit";
            this._menuExit.Size = new System.Drawing.Size(240, 24);
            this._menuExit.Text = "E&xit";
            this._menuExit.Click += new System.EventHandler(this._menuExit_Click);
            // 
            // _openFileDialog
            // 
            this._openFileDialog.Filter = "Assemblies (*.exe, *.dll)|*.exe; *.dll|All files|*.*||";
            this._openFileDialog.Title = "Locate Assembly";
            // 
            // MainForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
            this.ClientSize = new System.Drawing.Size(784, 541);
            this.Controls.Add(this._diagramDecoration);
            this.Controls.Add(this._splitter);
            this.Controls.Add(this._leftDecoration);
            this.Controls.Add(this._mainMenu);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this._mainMenu;
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "MindFusion.Diagramming Sample: Class Diagram";
            this._leftDecoration.ResumeLayout(false);
            this._overviewDecoration.ResumeLayout(false);
            this._treeDecoration.ResumeLayout(false);
            this._diagramDecoration.ResumeLayout(false);
            this._imagesContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)this._imageClass).EndInit();
            ((System.ComponentModel.ISupportInitialize)this._imageStruct).EndInit();
            ((System.ComponentModel.ISupportInitialize)this._imageDelegate).EndInit();
            ((System.ComponentModel.ISupportInitialize)this._imageEnum).EndInit();
            ((System.ComponentModel.ISupportInitialize)this._imageEnumField).EndInit();
            ((System.ComponentModel.ISupportInitialize)this._imageEvent).EndInit();
            ((System.ComponentModel.ISupportInitialize)this._imageField).EndInit();
            ((System.ComponentModel.ISupportInitialize)this._imageInterface).EndInit();
            ((System.ComponentModel.ISupportInitialize)this._imageMethod).EndInit();
            ((System.ComponentModel.ISupportInitialize)this._imagePMethod).EndInit();
            ((System.ComponentModel.ISupportInitialize)this._imagePProperty).EndInit();
            ((System.ComponentModel.ISupportInitialize)this._imageProperty).EndInit();
            ((System.ComponentModel.ISupportInitialize)this._imageStatic).EndInit();
            ((System.ComponentModel.ISupportInitialize)this._imageNamespace).EndInit();
            ((System.ComponentModel.ISupportInitialize)this._imagePField).EndInit();
            ((System.ComponentModel.ISupportInitialize)this._imageArrowDown).EndInit();
            ((System.ComponentModel.ISupportInitialize)this._imageArrowUp).EndInit();
            this._mainMenu.ResumeLayout(false);
            this._mainMenu.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
