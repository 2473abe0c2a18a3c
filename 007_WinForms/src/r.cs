using System;
using System.IO;

/// <summary>
/// The decoder of the part's hidden string table is missing, and so is the table itself. This
/// member only lets the part compile: it decodes nothing, so every string of the table (the trial
/// notices) stays unavailable, and what needs one stops here.
/// </summary>
internal static class r
{
	internal static Stream ew(Stream stream)
	{
		throw new NotSupportedException("The part's hidden string table is not decoded here.");
	}
}
