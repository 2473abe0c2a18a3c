using System;
using System.Xml;
using System.Drawing;

using MindFusion.Diagramming;
using MindFusion.Diagramming.Components;

namespace MindFusion.Diagramming.WinForms.Samples.CS.Scripting
{
	/// <summary>
	/// Node holding a function that the blocks' code calls by name. Its header reads like a
	/// call, e.g. "Fib(n)": the name and the parameter names. The body's value is the result.
	/// It is reached by name, never through links, so it takes none.
	/// </summary>
	public class FunctionNode : ScriptedNode
	{
		private EditComponent header;
		private EditComponent code;

		private static readonly string ContentTemplate = @"
			<Border Padding=""2,3,2,2"">
				<GridPanel>
					<GridPanel.Rows>
						<GridRow Height=""Auto"" />
						<GridRow Height=""1"" />
						<GridRow Height=""Auto"" />
						<GridRow Height=""1"" />
						<GridRow />
					</GridPanel.Rows>
					<GridPanel.Columns>
						<GridColumn />
					</GridPanel.Columns>

					<Text Name=""Title"" Text=""Function"" Font=""Verdana, 3world, style=Bold"" />
					<Edit Name=""Header"" Text=""Function()"" Font=""Verdana, 3world"" GridRow=""2"" TextChanged=""OnTextChanged"" />
					<Edit Name=""Code"" Text="""" Font=""Verdana, 3world"" GridRow=""4"" TextChanged=""OnTextChanged"" />

				</GridPanel>
			</Border>";

		/// <summary>
		/// Initializes this instance with the specified diagram.
		/// </summary>
		/// <param name="diagram">The diagram.</param>
		public FunctionNode(Diagram diagram)
			: base(diagram)
		{
			Background = new MindFusion.Drawing.SolidBrush(Color.FromArgb(255, 250, 220));
			AnchorPattern = null;
			AllowIncomingLinks = AllowOutgoingLinks = false;
		}

		protected override void SaveToXml(XmlElement xmlElement, XmlPersistContext context)
		{
			base.SaveToXml(xmlElement, context);
			context.WriteString(Name, "Name", xmlElement);
			context.WriteString(ParameterNames != null ? string.Join(",", ParameterNames) : "", "Parameters", xmlElement);
			context.WriteString(Code, "Code", xmlElement);
		}

		protected override void LoadFromXml(XmlElement xmlElement, XmlPersistContext context)
		{
			base.LoadFromXml(xmlElement, context);

			string parameters = context.ReadString("Parameters", xmlElement);
			SetHeader(context.ReadString("Name", xmlElement),
				parameters.Length > 0 ? parameters.Split(',') : null);
			Code = context.ReadString("Code", xmlElement);
		}

		protected override ComponentBase LoadContent()
		{
			return XmlLoader.Load(ContentTemplate, this);
		}

		protected override void OnLoaded()
		{
			base.OnLoaded();

			header = FindComponent("Header") as EditComponent;
			code = FindComponent("Code") as EditComponent;
		}

		private void OnTextChanged(object sender, TextEventArgs e)
		{
			EnsureSize();
		}

		private void SetHeader(string name, string[] parameterNames)
		{
			header.Text = name + "(" + (parameterNames != null ? string.Join(", ", parameterNames) : "") + ")";
		}

		/// <summary>
		/// Gets or sets the function name: the header text before the parenthesis.
		/// </summary>
		public string Name
		{
			get
			{
				string text = header.Text;
				int paren = text.IndexOf('(');
				return (paren >= 0 ? text.Substring(0, paren) : text).Trim();
			}
			set { SetHeader(value, ParameterNames); }
		}

		/// <summary>
		/// Gets or sets the parameter names, the comma-separated list inside the header's
		/// parentheses; null when there are none.
		/// </summary>
		public string[] ParameterNames
		{
			get
			{
				string text = header.Text;
				int open = text.IndexOf('(');
				if (open < 0)
					return null;
				int close = text.IndexOf(')', open);
				string list = (close < 0 ? text.Substring(open + 1) : text.Substring(open + 1, close - open - 1)).Trim();
				if (list.Length == 0)
					return null;
				string[] names = list.Split(',');
				for (int i = 0; i < names.Length; i++)
					names[i] = names[i].Trim();
				return names;
			}
			set { SetHeader(Name, value != null && value.Length > 0 ? value : null); }
		}

		/// <summary>
		/// Gets or sets the function body.
		/// </summary>
		public string Code
		{
			get { return code.Text; }
			set { code.Text = value; }
		}
	}
}
