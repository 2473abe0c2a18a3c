/*
 * Looks up strings by numeric id from a table that is loaded once from an assembly manifest
 * resource. The static constructor builds the table on first use, and GetString reads from it.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;

internal sealed class ResourceStrings
{
	public static string GetString(int id)
	{
		return ResourceTable.Instance.GetEntry(id);
	}

	public static string DecryptString(int key)
	{
		char[] chars = "4\u0017<\u001B\u000F".ToCharArray();
		int i = chars.Length;

		while (--i >= 0)
		{
			chars[i] = (char)(chars[i] ^ 86 ^ key);
		}

		return new string(chars);
	}

	private delegate string StringDecryptor(int key);

	private sealed class ResourceTable
	{
		private static readonly StringDecryptor decryptor;

		public static readonly ResourceTable Instance;

		private Dictionary<int, string> entries;

		static ResourceTable()
		{
			decryptor = new StringDecryptor(DecryptString);
			Instance = new ResourceTable();
		}

		private ResourceTable()
		{
			Stream stream = r.ew(Assembly.GetExecutingAssembly().
				GetManifestResourceStream(decryptor(0)));

			long length = stream.Length;
			BinaryReader reader = new BinaryReader(stream);
			entries = new Dictionary<int, string>();

			while (stream.Position < length)
			{
				// The key is computed from the stream position before ReadString advances it, so
				// each entry's id depends on its offset.
				entries.Add(((int)stream.Position + 32) ^ 23462, reader.ReadString());
			}
		}

		public string GetEntry(int id)
		{
			// An unknown id throws KeyNotFoundException.
			return entries[id];
		}
	}
}
