namespace MindFusion.Scheduling.WinForms.Samples.CS.DragDrop.Properties
{
	/// <summary>
	/// The sample's strings, read from Resources.resx.
	/// </summary>
	internal class Resources
	{
		private static global::System.Resources.ResourceManager resourceMan;

		internal static global::System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if (resourceMan == null)
					resourceMan = new global::System.Resources.ResourceManager(
						"MindFusion.Scheduling.WinForms.Samples.CS.DragDrop.Properties.Resources",
						typeof(Resources).Assembly);
				return resourceMan;
			}
		}

		/// <summary>
		/// The HTML of the info strip at the top of the main window.
		/// </summary>
		internal static string Info
		{
			get { return ResourceManager.GetString("Info"); }
		}
	}
}
