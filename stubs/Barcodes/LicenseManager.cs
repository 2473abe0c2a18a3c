// Stand-in for the licence manager of the component library, written from part 007's calls.
// No key is accepted here: every check refuses, so the trial paths stay in force.
using System;

namespace MindFusion.Licensing
{
	public enum KeyValidity
	{
		Valid,
		Invalid
	}

	public static class LicenseManager
	{
		/// <summary>Takes a key for every component of the process; none is kept, as none would be valid.</summary>
		public static void AddLicense(string key)
		{
		}

		/// <summary>Always Invalid: no registered key is taken as valid for any product or date.</summary>
		public static KeyValidity CheckLicense(DateTime releaseDate, string[] productNames)
		{
			return KeyValidity.Invalid;
		}
	}
}
