using System;
using System.IO;

// The first commit calls this decoder of the hidden string table but does not hold it. Only the
// member the part calls is here, so that the part compiles; it decodes nothing.
internal static class s
{
	public static Stream eg(Stream stream)
	{
		throw new NotSupportedException("The string table decoder is not part of this code.");
	}
}
