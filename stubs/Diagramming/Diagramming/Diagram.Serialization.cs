// Stand-in for the diagram library's saving and loading, written from the parts' calls: one XML
// format (see DiagramXmlFormat) behind SaveToXml/LoadFromXml, SaveToFile/LoadFromFile and
// SaveToString/LoadFromString, and the registry of custom item classes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace MindFusion.Diagramming
{
	public enum SaveToStringFormat
	{
		Xml
	}

	public partial class Diagram
	{
		private static readonly Dictionary<string, Type> classesById = new Dictionary<string, Type>();
		private static readonly Dictionary<Type, string> idsByClass = new Dictionary<Type, string>();

		/// <summary>Saves and loads items of the class under the given id; they are rebuilt through
		/// their (Diagram) or parameterless constructor and their SaveToXml/LoadFromXml overrides.</summary>
		public static void RegisterItemClass(Type itemClass, string classId, int classVersion)
		{
			lock (classesById)
			{
				classesById[classId] = itemClass;
				idsByClass[itemClass] = classId;
			}
		}

		public static void RegisterClass(Type itemClass, string classId, int classVersion)
		{
			RegisterItemClass(itemClass, classId, classVersion);
		}

		internal static string RegisteredId(Type itemClass)
		{
			lock (classesById)
			{
				string id;
				return idsByClass.TryGetValue(itemClass, out id) ? id : null;
			}
		}

		internal static Type RegisteredClass(string classId)
		{
			lock (classesById)
			{
				Type type;
				return classesById.TryGetValue(classId, out type) ? type : null;
			}
		}

		public void SaveToXml(string fileName)
		{
			var document = new XmlDocument();
			SaveToXml(document);
			document.Save(fileName);
		}

		public virtual void SaveToXml(XmlDocument xmlDocument)
		{
			SaveToXml(xmlDocument, false);
		}

		/// <summary>Replaces the document's content with the diagram. Every property is written, so
		/// the second argument changes nothing.</summary>
		public virtual void SaveToXml(XmlDocument xmlDocument, bool includeUnalteredProperties)
		{
			xmlDocument.RemoveAll();
			xmlDocument.AppendChild(xmlDocument.CreateXmlDeclaration("1.0", "utf-8", null));
			xmlDocument.AppendChild(DiagramXmlFormat.Write(this, xmlDocument));
		}

		/// <summary>Loads the file; a missing file throws FileNotFoundException, one that is not a
		/// diagram FileLoadException, and the diagram is then left as it was.</summary>
		public void LoadFromXml(string fileName)
		{
			XmlDocument document = ReadDocument(fileName);
			try
			{
				LoadFromXml(document);
			}
			catch (FileLoadException e) when (e.FileName == null)
			{
				throw NotADiagram("The file '" + fileName + "'", fileName, e.InnerException ?? e);
			}
		}

		public virtual void LoadFromXml(XmlDocument xmlDocument)
		{
			LoadFromXml(xmlDocument, true);
		}

		/// <summary>Replaces the items with those of the document; the diagram's bounds, unit and
		/// background are read too when asked.</summary>
		public virtual void LoadFromXml(XmlDocument xmlDocument, bool loadDiagramProperties)
		{
			try
			{
				DiagramXmlFormat.Read(this, xmlDocument, loadDiagramProperties);
			}
			catch (Exception e) when (!(e is FileLoadException))
			{
				throw NotADiagram("The XML document", null, e);
			}
		}

		/// <summary>Saves in the one XML format; clearing a changed-flag is left to the callers.</summary>
		public void SaveToFile(string fileName, bool clearDirty)
		{
			SaveToXml(fileName);
		}

		public void LoadFromFile(string fileName)
		{
			LoadFromXml(fileName);
		}

		public string SaveToString(SaveToStringFormat format, bool clearDirty)
		{
			var document = new XmlDocument();
			SaveToXml(document);
			return document.OuterXml;
		}

		public void LoadFromString(string text)
		{
			var document = new XmlDocument();
			try
			{
				document.LoadXml(text ?? "");
			}
			catch (XmlException e)
			{
				throw NotADiagram("The text", null, e);
			}
			LoadFromXml(document);
		}

		private static XmlDocument ReadDocument(string fileName)
		{
			if (!File.Exists(fileName))
				throw new FileNotFoundException("Cannot find '" + fileName + "'.", fileName);
			var document = new XmlDocument();
			try
			{
				document.Load(fileName);
			}
			catch (XmlException e)
			{
				throw NotADiagram("The file '" + fileName + "'", fileName, e);
			}
			return document;
		}

		/// <summary>The error of every loader for content that is not a saved diagram.</summary>
		private static FileLoadException NotADiagram(string what, string fileName, Exception cause)
		{
			string message = what + " is not a diagram: " + cause.Message;
			return fileName != null ? new FileLoadException(message, fileName, cause) : new FileLoadException(message, cause);
		}
	}
}
