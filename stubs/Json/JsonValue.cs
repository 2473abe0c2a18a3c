// Stand-in for the JSON library's JsonValue and JsonObject, written from part 008's calls:
// a value holds the plain .NET value read by the Parser (JsonObject, ArrayList, string,
// number, bool or null) and converts to what the importer asks for.
using System;
using System.Collections;
using System.Collections.Generic;

namespace MindFusion.Json
{
	/// <summary>A JSON object: member names and their values.</summary>
	public class JsonObject : Dictionary<string, JsonValue>
	{
	}

	/// <summary>One JSON value.</summary>
	public class JsonValue
	{
		private readonly object value;

		public JsonValue(object value)
		{
			this.value = value;
		}

		/// <summary>The elements of a JSON array as plain values (JsonObject, string, number...).</summary>
		public ArrayList ToArrayList()
		{
			if (value is ArrayList list)
				return new ArrayList(list);
			throw new InvalidCastException("The JSON value is not an array.");
		}

		public static explicit operator string(JsonValue v)
		{
			if (v == null || v.value == null)
				return null;
			if (v.value is string s)
				return s;
			throw new InvalidCastException("The JSON value is not a string.");
		}

		public static explicit operator JsonObject(JsonValue v)
		{
			if (v == null || v.value == null)
				return null;
			if (v.value is JsonObject o)
				return o;
			throw new InvalidCastException("The JSON value is not an object.");
		}
	}
}
