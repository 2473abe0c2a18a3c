using System.Reflection;
using MindFusion.Barcodes.WinForms;

[assembly: AssemblyTitle("Barcodes for Windows Forms")]
[assembly: AssemblyVersion("1.0.0.0")]

// The original release date is not known; this is the date of the part's first commit.
[assembly: ReleaseDate(2026, 8, 1)]
