// Stand-in for the diagram library's persistence contexts, written from the parts' calls:
// custom items write and read their own fields through them.
using System;
using System.Globalization;
using System.IO;
using System.Xml;

namespace MindFusion.Diagramming
{
	/// <summary>Writes and reads values as child elements of an item's XML element.</summary>
	public class XmlPersistContext
	{
		public XmlPersistContext(XmlDocument document)
		{
			XmlDocument = document;
		}

		public XmlDocument XmlDocument { get; }

		public void WriteString(string value, string name, XmlElement parent)
		{
			XmlElement element = parent.OwnerDocument.CreateElement(name);
			element.InnerText = value ?? "";
			parent.AppendChild(element);
		}

		public void WriteInt(int value, string name, XmlElement parent) => WriteString(value.ToString(CultureInfo.InvariantCulture), name, parent);
		public void WriteFloat(float value, string name, XmlElement parent) => WriteString(value.ToString("R", CultureInfo.InvariantCulture), name, parent);
		public void WriteBool(bool value, string name, XmlElement parent) => WriteString(value ? "true" : "false", name, parent);

		/// <summary>The text of the named child element; an absent element is an error.</summary>
		public string ReadString(string name, XmlElement parent)
		{
			XmlElement element = parent[name];
			if (element == null)
				throw new FormatException("Element '" + name + "' is missing.");
			return element.InnerText;
		}

		public int ReadInt(string name, XmlElement parent) => int.Parse(ReadString(name, parent), CultureInfo.InvariantCulture);
		public float ReadFloat(string name, XmlElement parent) => float.Parse(ReadString(name, parent), CultureInfo.InvariantCulture);
		public bool ReadBool(string name, XmlElement parent) => XmlConvert.ToBoolean(ReadString(name, parent));
	}

	/// <summary>The binary counterpart of XmlPersistContext.</summary>
	public class PersistContext
	{
		public PersistContext(Stream stream)
		{
			Stream = stream;
		}

		public Stream Stream { get; }
	}

	public abstract partial class DiagramItem
	{
		/// <summary>Writes the item's own fields; overrides call the base first.</summary>
		protected internal virtual void SaveToXml(XmlElement xmlElement, XmlPersistContext context)
		{
		}

		protected internal virtual void LoadFromXml(XmlElement xmlElement, XmlPersistContext context)
		{
		}

		protected internal virtual void SaveTo(BinaryWriter writer, PersistContext context)
		{
		}

		protected internal virtual void LoadFrom(BinaryReader reader, PersistContext context)
		{
		}
	}
}
