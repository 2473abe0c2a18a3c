using System;
using System.Xml;
using System.Drawing;

using MindFusion.Diagramming;
using MindFusion.Diagramming.Layout;
using MindFusion.Diagramming.Components;
using MindFusion.Common;

namespace MindFusion.Diagramming.WinForms.Samples.CS.Scripting
{
	/// <summary>
	/// Specifies the type of an operation node.
	/// </summary>
	public enum OperationType 
	{ 
		Unspecified,
		Operation,
		Choice 
	}

	/// <summary>
	/// Node holding operation code.
	/// </summary>
	public class OperationNode : ScriptedNode
	{
		private OperationType type;
		private TextComponent title;
		private EditComponent code;

		/// <summary>
		/// The template wires TextChanged to OnTextChanged by name, so renaming that private method
		/// means changing this string too. Row 1 is a one-unit gap between the title and the code
		/// editor.
		/// </summary>
		private static readonly string ContentTemplate = @"
			<Border Padding=""2,3,2,2"">
				<GridPanel>
					<GridPanel.Rows>
						<GridRow Height=""Auto"" />
						<GridRow Height=""1"" />
						<GridRow />
					</GridPanel.Rows>
					<GridPanel.Columns>
						<GridColumn />
					</GridPanel.Columns>

					<Text Name=""Title"" Text="" "" Font=""Verdana, 3world, style=Bold"" />
					<Edit Name=""Code"" Text="""" Font=""Verdana, 3world"" GridRow=""2"" TextChanged=""OnTextChanged"" />

				</GridPanel>
			</Border>";

		/// <summary>
		/// Initializes this instance with the specified diagram.
		/// </summary>
		/// <param name="diagram">The diagram.</param>
		public OperationNode(Diagram diagram)
			: base(diagram)
		{
		}

		/// <summary>
		/// Saves the node to XML.
		/// </summary>
		/// <param name="xmlElement">The XML element.</param>
		/// <param name="context">The persist context.</param>
		protected override void SaveToXml(XmlElement xmlElement, XmlPersistContext context)
		{
			base.SaveToXml(xmlElement, context);
			context.WriteInt((int)Type, "Type", xmlElement);
			context.WriteString(Code, "Code", xmlElement);
		}

		/// <summary>
		/// Loads the node from XML.
		/// </summary>
		/// <param name="xmlElement">The XML element holding the node data.</param>
		///	<param name="context">The persist context.</param>
		protected override void LoadFromXml(XmlElement xmlElement, XmlPersistContext context)
		{
			base.LoadFromXml(xmlElement, context);

			// A stored integer that matches no enum member is kept, but the title and anchors are
			// left unchanged.
			Type = (OperationType)context.ReadInt("Type", xmlElement);
			Code = context.ReadString("Code", xmlElement);
		}

		/// <summary>
		/// Called from the ScriptedNode constructor, before this class's constructor body runs, so
		/// it may use only static data.
		/// </summary>
		protected override ComponentBase LoadContent()
		{
			return XmlLoader.Load(ContentTemplate, this);
		}

		protected override void OnLoaded()
		{
			base.OnLoaded();

			// Type and Code dereference these fields, so neither property works until this runs.
			code = FindComponent("Code") as EditComponent;
			title = FindComponent("Title") as TextComponent;
		}

		/// <summary>
		/// EnsureSize only grows the node, so deleting code never shrinks it.
		/// </summary>
		private void OnTextChanged(object sender, TextEventArgs e)
		{
			EnsureSize();
		}

		/// <summary>
		/// Gets or sets the operation type.
		/// </summary>
		public OperationType Type
		{
			get { return type; }
			set
			{ 
				type = value;
		
				switch (type)
				{
					case OperationType.Unspecified:
						AnchorPattern = null;
						title.Text = " ";
						break;
					case OperationType.Operation:
						title.Text = "Operation";
						// Anchor coordinates are percentages of the node bounds. The top centre
						// point takes incoming links only, and the bottom centre point gives
						// outgoing links only.
						AnchorPattern = 
							new AnchorPattern(new AnchorPoint[]{
								new AnchorPoint(50f, 0f, true, false),
								new AnchorPoint(50f, 100f, false, true)});
						AnchorPattern.Points[0].Tag = AnchorTags.TopArrow;
						AnchorPattern.Points[1].Tag = AnchorTags.BottomArrow;
						break;
					case OperationType.Choice:
						title.Text = "Choice";
						// Choice adds an outgoing point at right middle (100, 50), giving a second
						// exit besides the bottom one.
						AnchorPattern =
							new AnchorPattern(new AnchorPoint[]{
								new AnchorPoint(50f, 0f, true, false),
								new AnchorPoint(50f, 100f, false, true),
								new AnchorPoint(100f, 50f, false, true)});

						AnchorPattern.Points[0].Tag = AnchorTags.TopArrow;
						AnchorPattern.Points[1].Tag = AnchorTags.Yes;
						AnchorPattern.Points[2].Tag = AnchorTags.No;
						break;	
				}
			}
		}

		/// <summary>
		/// Gets or sets the node's code.
		/// </summary>
		public string Code
		{
			// The editor text is the only storage for the code, so SaveToXml writes exactly what
			// the editor shows.
			get {return code.Text;}
			set {code.Text = value;}
		}
	}
}
