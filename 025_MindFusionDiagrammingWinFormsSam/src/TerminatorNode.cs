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
	/// Specifies the type of a terminator node.
	/// </summary>
	public enum TerminatorNodeType 
	{ 
		Unspecified,
		Start,
		End 
	}

	/// <summary>
	/// Node that shows terminal labels
	/// </summary>
	public class TerminatorNode : ScriptedNode
	{
		private TerminatorNodeType type;
		private TextComponent text;

		private static readonly string ContentTemplate = @"
			<Text Name=""Text"" Text="" "" />";

		/// <summary>
		/// Initializes this instance with the specified diagram.
		/// </summary>
		/// <param name="diagram">The diagram.</param>
		public TerminatorNode(Diagram diagram)
			: base(diagram)
		{
			// Links stay disabled until Type is set; the Type setter re-enables them per kind.
			AllowIncomingLinks = AllowOutgoingLinks = false;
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
		}

		/// <summary>
		/// Loads the node from XML.
		/// </summary>
		/// <param name="xmlElement">The XML element holding the node data.</param>
		///	<param name="context">The persist context.</param>
		protected override void LoadFromXml(XmlElement xmlElement, XmlPersistContext context)
		{
			base.LoadFromXml(xmlElement, context);

			// A stored integer meaning neither Start nor End falls to the gray case with no links
			// allowed.
			Type = (TerminatorNodeType)context.ReadInt("Type", xmlElement);
		}

		protected override ComponentBase LoadContent()
		{
			// This template names no event handlers, unlike OperationNode's template, which is
			// loaded with this.
			return XmlLoader.Load(ContentTemplate);
		}

		protected override void OnLoaded()
		{
			base.OnLoaded();

			// The Type setter writes to text, so Type cannot be set before this runs.
			text = FindComponent("Text") as TextComponent;
		}

		/// <summary>
		/// Gets or sets the terminator type.
		/// </summary>
		public TerminatorNodeType Type
		{
			get { return type; }
			set
			{ 
				type = value;

				// Start accepts only outgoing links and End only incoming ones, so a flow can only
				// leave Start and enter End.
				if (type == TerminatorNodeType.Start)
				{
					Background = new MindFusion.Drawing.SolidBrush(Color.FromArgb(102, 154, 204));
					TextBrush = new MindFusion.Drawing.SolidBrush(Color.White);
					text.Text = "Start";
					AllowIncomingLinks = false;
					AllowOutgoingLinks = true;
				}
				else if (type == TerminatorNodeType.End)
				{
					Background = new MindFusion.Drawing.SolidBrush(Color.FromArgb(206, 0, 0));
					TextBrush = new MindFusion.Drawing.SolidBrush(Color.White);
					text.Text = "End";
					AllowIncomingLinks = true;
					AllowOutgoingLinks = false;
				}
				else
				{
					// 240,240,240 equals the #F0F0F0 frame default in ScriptedNode. TextBrush is
					// not changed in this branch.
					Background = new MindFusion.Drawing.SolidBrush(Color.FromArgb(240, 240, 240));
					text.Text = " ";
					AllowIncomingLinks = false;
					AllowOutgoingLinks = false;
				}
			}
		}
	}
}
