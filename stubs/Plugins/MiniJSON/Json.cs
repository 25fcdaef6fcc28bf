// Stand-in for the MiniJSON plug-in: Json.Deserialize/Serialize over Newtonsoft.Json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using Newtonsoft.Json;

namespace MiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json)
		{
			if (json == null)
				return null;
			try
			{
				using (JsonTextReader reader = new JsonTextReader(new StringReader(json)))
				{
					reader.DateParseHandling = DateParseHandling.None;
					reader.FloatParseHandling = FloatParseHandling.Double;
					if (!reader.Read())
						return null;
					return ReadValue(reader);
				}
			}
			catch (JsonException)
			{
				return null;
			}
		}

		static object ReadValue(JsonTextReader reader)
		{
			while (reader.TokenType == JsonToken.Comment)
				reader.Read();
			switch (reader.TokenType)
			{
				case JsonToken.StartObject:
					Dictionary<string, object> obj = new Dictionary<string, object>();
					while (reader.Read() && reader.TokenType != JsonToken.EndObject)
					{
						if (reader.TokenType == JsonToken.Comment)
							continue;
						string key = (string)reader.Value;
						reader.Read();
						obj[key] = ReadValue(reader);
					}
					return obj;
				case JsonToken.StartArray:
					List<object> list = new List<object>();
					while (reader.Read() && reader.TokenType != JsonToken.EndArray)
					{
						if (reader.TokenType != JsonToken.Comment)
							list.Add(ReadValue(reader));
					}
					return list;
				case JsonToken.Integer:
					if (reader.Value is long)
						return (long)reader.Value;
					return double.Parse(reader.Value.ToString(), CultureInfo.InvariantCulture);
				case JsonToken.Float:
					return Convert.ToDouble(reader.Value);
				case JsonToken.String:
					return (string)reader.Value;
				case JsonToken.Boolean:
					return (bool)reader.Value;
				case JsonToken.Null:
				case JsonToken.Undefined:
					return null;
				default:
					throw new JsonReaderException("Unexpected token " + reader.TokenType);
			}
		}

		/// <summary>
		/// Newtonsoft writes any other object as a JSON object of its public members. MiniJSON
		/// writes an object it does not know as the string its ToString gives.
		/// </summary>
		public static string Serialize(object obj)
		{
			return JsonConvert.SerializeObject(obj, Formatting.None);
		}
	}
}
