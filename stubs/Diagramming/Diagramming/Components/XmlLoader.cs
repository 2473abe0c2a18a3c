// Stand-in for the diagram library's component loader, written from the calls of parts 025 and 003:
// builds components from an XML template. Elements name the components (Border, Text, Edit,
// SimplePanel, GridPanel, GridRow, GridColumn), attributes set their properties, "Owner.Property"
// elements fill collection properties, and an attribute naming an event binds it to the context
// object's method of that name.
using System;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Xml;

namespace MindFusion.Diagramming.Components
{
	public static class XmlLoader
	{
		public static ComponentBase Load(string xml)
		{
			return Load(xml, null);
		}

		/// <summary>Builds the component tree; events are bound to methods of the context.</summary>
		public static ComponentBase Load(string xml, object context)
		{
			var document = new XmlDocument();
			document.LoadXml(xml);
			return (ComponentBase)Create(document.DocumentElement, context);
		}

		private static Type FindType(string name)
		{
			Assembly assembly = typeof(ComponentBase).Assembly;
			string ns = typeof(ComponentBase).Namespace;
			Type type = assembly.GetType(ns + "." + name + "Component") ?? assembly.GetType(ns + "." + name);
			if (type == null)
				throw new XmlException("Unknown component '" + name + "'.");
			return type;
		}

		private static object Create(XmlElement element, object context)
		{
			object item = Activator.CreateInstance(FindType(element.LocalName));
			foreach (XmlAttribute attribute in element.Attributes)
				SetMember(item, attribute.LocalName, attribute.Value, context);

			foreach (XmlNode node in element.ChildNodes)
			{
				if (!(node is XmlElement child))
					continue;
				int dot = child.LocalName.IndexOf('.');
				if (dot >= 0)
				{
					// <GridPanel.Rows> etc.: the children go into the named collection.
					object collection = item.GetType().GetProperty(child.LocalName.Substring(dot + 1)).GetValue(item, null);
					MethodInfo add = collection.GetType().GetMethod("Add");
					foreach (XmlNode inner in child.ChildNodes)
						if (inner is XmlElement innerElement)
							add.Invoke(collection, new[] { Create(innerElement, context) });
				}
				else if (item is BorderComponent border)
				{
					border.Content = (ComponentBase)Create(child, context);
				}
				else if (item is ContainerComponent container)
				{
					container.Components.Add((ComponentBase)Create(child, context));
				}
			}
			return item;
		}

		private static void SetMember(object item, string name, string value, object context)
		{
			Type type = item.GetType();
			EventInfo eventInfo = type.GetEvent(name);
			if (eventInfo != null)
			{
				if (context == null)
					throw new XmlException("Event '" + name + "' names a handler but no context object was given.");
				MethodInfo method = context.GetType().GetMethod(value,
					BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (method == null)
					throw new XmlException("Handler '" + value + "' not found on " + context.GetType().Name + ".");
				eventInfo.AddEventHandler(item, Delegate.CreateDelegate(eventInfo.EventHandlerType, context, method));
				return;
			}
			PropertyInfo property = type.GetProperty(name);
			if (property == null)
				throw new XmlException("Unknown attribute '" + name + "' of " + type.Name + ".");
			property.SetValue(item, Convert(property.PropertyType, value), null);
		}

		private static object Convert(Type type, string value)
		{
			if (type == typeof(string))
				return value;
			if (type == typeof(bool))
				return bool.Parse(value);
			if (type == typeof(int))
				return int.Parse(value, CultureInfo.InvariantCulture);
			if (type == typeof(float))
				return float.Parse(value, CultureInfo.InvariantCulture);
			if (type.IsEnum)
				return Enum.Parse(type, value, true);
			if (type == typeof(Thickness))
				return Thickness.Parse(value);
			if (type == typeof(Color))
				return ParseColor(value);
			if (type == typeof(MindFusion.Drawing.Pen))
				return new MindFusion.Drawing.Pen(ParseColor(value), 0);
			if (type == typeof(MindFusion.Drawing.Brush))
				return new MindFusion.Drawing.SolidBrush(ParseColor(value));
			if (type == typeof(Font))
				return ParseFont(value);
			throw new XmlException("Cannot read a " + type.Name + " from '" + value + "'.");
		}

		/// <summary>"#RRGGBB", "#AARRGGBB" or a colour name.</summary>
		internal static Color ParseColor(string value)
		{
			if (value.StartsWith("#"))
				return MindFusion.Drawing.Brush.ParseColor(value);
			Color color = Color.FromName(value.Trim());
			if (!color.IsKnownColor)
				throw new XmlException("Unknown colour '" + value + "'.");
			return color;
		}

		/// <summary>"Family, size[unit][, style=Bold[, Italic]]", the unit one of pt, px, world, mm, in.</summary>
		internal static Font ParseFont(string value)
		{
			string[] parts = value.Split(',');
			string family = parts[0].Trim();
			float size = 10;
			GraphicsUnit unit = GraphicsUnit.Point;
			FontStyle style = FontStyle.Regular;
			for (int i = 1; i < parts.Length; i++)
			{
				string part = parts[i].Trim();
				if (part.StartsWith("style=", StringComparison.OrdinalIgnoreCase))
					style |= (FontStyle)Enum.Parse(typeof(FontStyle), part.Substring(6), true);
				else if (part.Length > 0 && (char.IsDigit(part[0]) || part[0] == '.'))
				{
					int end = 0;
					while (end < part.Length && (char.IsDigit(part[end]) || part[end] == '.'))
						end++;
					size = float.Parse(part.Substring(0, end), CultureInfo.InvariantCulture);
					switch (part.Substring(end).Trim().ToLowerInvariant())
					{
						case "world": unit = GraphicsUnit.World; break;
						case "px": unit = GraphicsUnit.Pixel; break;
						case "mm": unit = GraphicsUnit.Millimeter; break;
						case "in": unit = GraphicsUnit.Inch; break;
						default: unit = GraphicsUnit.Point; break;
					}
				}
				else
					style |= (FontStyle)Enum.Parse(typeof(FontStyle), part, true);
			}
			return new Font(family, size, style, unit);
		}
	}
}
