using System;
using System.Drawing;
using System.Xml.Serialization;

namespace MindFusion.Diagramming.WinForms.Samples.VB.Genealogy
{
	/// <summary>A person of the family tree, kept as the tag of its node and saved with the diagram
	/// (the photo is kept in the database instead).</summary>
	[Serializable]
	public class Person
	{
		public int Id { get; set; }
		public string Name { get; set; }
		public DateTime BirthDate { get; set; }
		/// <summary>True for a man, false for a woman.</summary>
		public bool MaleOrFemale { get; set; }

		[field: NonSerialized]
		[XmlIgnore]
		public Image Photo { get; set; }
	}
}
