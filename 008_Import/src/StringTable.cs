/*
 * Serves strings by integer id from a table that is read once from a resource embedded in this
 * assembly. GetString forwards to the single ResourceStrings instance. Its constructor reads the
 * stream as a run of length-prefixed strings and files each one under an id computed from the byte
 * offset where that string starts.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;

internal sealed class StringTable
{
    public static string GetString(int id)
    {
        return ResourceStrings.Instance.Lookup(id);
    }

    public static string DecodeString(int key)
    {
        var result = "";
        char[] charArray = result.ToCharArray();
        int i = charArray.Length;
        while ((i -= 1) >= 0)
        {
            charArray[i] = (char)(charArray[i] ^ 116 ^ key);
        }

        return new string(charArray);
    }

    private delegate string StringResolver(int id);

    private sealed class ResourceStrings
    {
        private static readonly StringResolver resolver = DecodeString;

        public static readonly ResourceStrings Instance = new ResourceStrings();

        private Dictionary<int, string> strings;

        private ResourceStrings()
        {
            Stream stream = s.eg(Assembly.GetExecutingAssembly().GetManifestResourceStream(resolver(0)));
            long length = stream.Length;
            BinaryReader binaryReader = new BinaryReader(stream);

            strings = new Dictionary<int, string>();
            // BinaryReader.ReadString consumes one length-prefixed string, so each pass moves the
            // position forward until the stream's end.
            while (stream.Position < length)
            {
                strings.Add(((int)stream.Position + 87) ^ 25559, binaryReader.ReadString());
            }
        }

        public string Lookup(int id)
        {
            // The dictionary indexer throws KeyNotFoundException for an id that is not in the
            // table.
            return strings[id];
        }
    }
}
