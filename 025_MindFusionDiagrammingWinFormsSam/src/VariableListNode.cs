/*
 * Shows a locked table of variable names and their current values, built from an XML template
 * whose first grid row is a header. RegisterVariable adds a row for a new name, recording its row
 * index in a dictionary, or rewrites the value text of a known name. Clear removes every row after
 * the header. Both, like the constructor, finish with AutoSize, which measures the content through
 * Parent, fits the node to it and raises Resized.
 */
using System;
using System.Drawing;
using System.Collections.Generic;

using MindFusion.Diagramming;
using MindFusion.Diagramming.Layout;
using MindFusion.Diagramming.Components;
using MindFusion.Common;

namespace MindFusion.Diagramming.WinForms.Samples.CS.Scripting
{
	/// <summary>
	/// Node that shows variables and their values.
	/// </summary>
	public class VariableListNode : CompositeNode
	{
		/// <summary>
		/// Row 0 holds the two header Text components; Clear relies on them being the first two
		/// grid components.
		/// </summary>
		private static readonly string Template = @"
			<SimplePanel>
				<Border Name=""Frame"" Background=""#80F0F0F0"" Pen=""#909090"" />
				<Border Padding=""2"">
					<GridPanel Name=""Content"">
						<GridPanel.Columns>
							<GridColumn Width=""Auto"" />
							<GridColumn Width=""Auto"" />
						</GridPanel.Columns>
						<GridPanel.Rows>
							<GridRow />
						</GridPanel.Rows>

						<Text Name=""Variable"" Text=""Variable"" TextAlignment=""Near"" />
						<Text Name=""Value"" Text=""Value"" GridColumn=""1"" TextAlignment=""Near"" />

					</GridPanel>
				</Border>
			</SimplePanel>";

		ComponentBase content;
		GridPanel contentGrid;
		/// <summary>
		/// Maps each variable name to its grid row; registered rows start at 1, after the header.
		/// </summary>
		Dictionary<string, int> variables;
		/// <summary>
		/// One World-unit font shared by the header and every added cell.
		/// </summary>
		Font font;

		/// <summary>
		/// Occurs when node size has been changed.
		/// </summary>
		public event EventHandler Resized;

		/// <summary>
		/// Initializes this instance with the specified diagram.
		/// </summary>
		/// <param name="diagram">The diagram.</param>
		public VariableListNode(Diagram diagram)
			: base(diagram)
		{
			variables = new Dictionary<string, int>();
			font = new Font(
				"Verdana",
				5,
				FontStyle.Bold,
				GraphicsUnit.World);

			content = XmlLoader.Load(Template, this);
			Components.Add(content);

			contentGrid = FindComponent("Content") as GridPanel;

			TextComponent text = FindComponent("Variable") as TextComponent;
			text.Font = font;

			text = FindComponent("Value") as TextComponent;
			text.Font = font;

			Locked = true;
			AutoSize();
		}

		protected override bool SerializeComponents()
		{
			return false;
		}

		/// <summary>
		/// Registers a variable with specified value in the node.
		/// </summary>
		/// <param name="name">The name of the variable to register.</param>
		/// <param name="value">The value of the variable.</param>
		public void RegisterVariable(string name, object value)
		{
			TextComponent valueControl = null;

			// Adds new variable.
			//            
			int row = -1;
			// Example: with only the header present, Rows.Count is 1, so the first new name gets
			// row 1 and a second gets row 2.
			if (!variables.TryGetValue(name, out row))
			{
				row = contentGrid.Rows.Count;
				variables.Add(name, row);
				contentGrid.Rows.Add(new GridRow());

				TextComponent variableControl = new TextComponent();
				variableControl.Font = font;
				variableControl.TextColor = Color.FromArgb(96, 96, 96);
				variableControl.GridRow = row;
				variableControl.Text = name;
				variableControl.TextFormat.FormatFlags = StringFormatFlags.NoWrap;
				variableControl.TextAlignment = StringAlignment.Near;
				contentGrid.Components.Add(variableControl);

				valueControl = new TextComponent();
				valueControl.Font = font;
				valueControl.TextColor = Color.Black;
				valueControl.GridRow = row;
				valueControl.GridColumn = 1;
				valueControl.TextFormat.FormatFlags = StringFormatFlags.NoWrap;
				valueControl.TextAlignment = StringAlignment.Near;
				contentGrid.Components.Add(valueControl);
			}
			else
			{
				// Find value control for variable.
				//
				foreach (TextComponent text in contentGrid.Components)
				{
					// The value cell is the column-1 component at the variable's row; the header's
					// value text sits at row 0, so it never matches.
					if (text.GridColumn == 1 && text.GridRow == row)
					{
						valueControl = text;
						break;
					}
				}
			}

			if (valueControl == null)
				return;

			// A null value is shown as "(null)".
			valueControl.Text = value != null ? value.ToString() : "(null)";
			AutoSize();
		}

		/// <summary>
		/// Clears all variables.
		/// </summary>
		public void Clear()
		{
			variables.Clear();

			// The index stays at 2 because each RemoveAt shifts later components down, so only the
			// two header texts remain.
			for (int i = 2; i < contentGrid.Components.Count; )
				contentGrid.Components.RemoveAt(i);

			// Same pattern: only header row 0 survives.
			for (int i = 1; i < contentGrid.Rows.Count; )
				contentGrid.Rows.RemoveAt(i);

			AutoSize();
		}

		private void AutoSize()
		{
			MindFusion.Drawing.IGraphics g = Parent.CreateMeasureGraphics();
			SizeF size = content.GetDesiredSize(new SizeF(float.PositiveInfinity, float.PositiveInfinity), g);
			RectangleF r = Bounds;
			// Width and height are set exactly rather than only grown, so the node can shrink
			// after Clear.
			r.Width = size.Width;
			r.Height = size.Height;
			Bounds = r;
			content.InvalidateLayout();
			g.Dispose();

			if (Resized != null)
				Resized(this, EventArgs.Empty);
		}
	}
}
