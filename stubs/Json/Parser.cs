// Stand-in for the JSON library's Parser and JsonContext, written from part 008's calls.
// The text is read by Newtonsoft.Json and turned into JsonObject / JsonValue trees.
using System;
using System.Collections;
using System.IO;
using Newtonsoft.Json;

namespace MindFusion.Json
{
	/// <summary>State of one parse; the importer passes a fresh one to each call.</summary>
	public class JsonContext
	{
	}

	/// <summary>Reads JSON text into JsonObject and JsonValue trees.</summary>
	public class Parser
	{
		/// <summary>Reads a JSON text whose root is an object.</summary>
		public JsonObject ReadJsonObject(string json, JsonContext context)
		{
			using (var reader = new JsonTextReader(new StringReader(json)))
			{
				// Date-like strings stay strings: the importer parses them itself.
				reader.DateParseHandling = DateParseHandling.None;
				reader.FloatParseHandling = FloatParseHandling.Double;
				if (!reader.Read() || reader.TokenType != JsonToken.StartObject)
					throw new FormatException("The JSON text does not start with an object.");
				JsonObject result = ReadObject(reader);
				if (reader.Read())
					throw new FormatException("Unexpected text after the JSON object.");
				return result;
			}
		}

		private static JsonObject ReadObject(JsonTextReader reader)
		{
			var result = new JsonObject();
			while (reader.Read())
			{
				if (reader.TokenType == JsonToken.EndObject)
					return result;
				if (reader.TokenType != JsonToken.PropertyName)
					throw new FormatException("Property name expected at " + reader.Path + ".");
				string name = (string)reader.Value;
				if (!reader.Read())
					break;
				result[name] = new JsonValue(ReadValue(reader));
			}
			throw new FormatException("Unterminated JSON object.");
		}

		private static ArrayList ReadArray(JsonTextReader reader)
		{
			var result = new ArrayList();
			while (reader.Read())
			{
				if (reader.TokenType == JsonToken.EndArray)
					return result;
				result.Add(ReadValue(reader));
			}
			throw new FormatException("Unterminated JSON array.");
		}

		// Returns the plain .NET value of the token at the reader: JsonObject, ArrayList,
		// string, long, double, bool or null.
		private static object ReadValue(JsonTextReader reader)
		{
			switch (reader.TokenType)
			{
				case JsonToken.StartObject: return ReadObject(reader);
				case JsonToken.StartArray: return ReadArray(reader);
				case JsonToken.String:
				case JsonToken.Integer:
				case JsonToken.Float:
				case JsonToken.Boolean:
				case JsonToken.Null:
					return reader.Value;
				default:
					throw new FormatException("Unexpected " + reader.TokenType + " at " + reader.Path + ".");
			}
		}
	}
}
