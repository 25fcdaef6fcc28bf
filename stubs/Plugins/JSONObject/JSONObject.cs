// Stand-in for the JSONObject plug-in: a mutable JSON tree that the game builds requests with and prints compactly.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Newtonsoft.Json;

public class JSONObject : IEnumerable
{
	public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL, BAKED }

	static readonly object sync = new object();

	public Type type = Type.NULL;
	public List<JSONObject> list;
	public List<string> keys;
	public string str;
	public bool useInt;
	public long i;
	public bool b;
	double num;

	public float n { get { return (float)num; } set { SetDouble(FromFloat(value)); } }
	public double d { get { return num; } set { SetDouble(value); } }

	public JSONObject() { }

	public JSONObject(Type t)
	{
		type = t;
		if (t == Type.ARRAY || t == Type.OBJECT)
			list = new List<JSONObject>();
		if (t == Type.OBJECT)
			keys = new List<string>();
	}

	public JSONObject(bool v) { type = Type.BOOL; b = v; }
	public JSONObject(int v) { SetInt(v); }
	public JSONObject(long v) { SetInt(v); }
	public JSONObject(double v) { SetDouble(v); }
	public JSONObject(float v) { SetDouble(FromFloat(v)); }

	public JSONObject(JSONObject[] items) : this(Type.ARRAY)
	{
		list.AddRange(items);
	}

	public JSONObject(Dictionary<string, string> dic) : this(Type.OBJECT)
	{
		foreach (KeyValuePair<string, string> kv in dic)
		{
			keys.Add(kv.Key);
			list.Add(CreateStringObject(kv.Value));
		}
	}

	public JSONObject(string json)
	{
		if (json == null)
			return;
		try
		{
			using (JsonTextReader reader = new JsonTextReader(new StringReader(json)))
			{
				reader.DateParseHandling = DateParseHandling.None;
				reader.FloatParseHandling = FloatParseHandling.Double;
				if (reader.Read())
					Read(reader, this);
			}
		}
		catch (JsonException)
		{
			type = Type.NULL;
			list = null;
			keys = null;
		}
	}

	static void Read(JsonTextReader reader, JSONObject o)
	{
		while (reader.TokenType == JsonToken.Comment)
			reader.Read();
		switch (reader.TokenType)
		{
			case JsonToken.StartObject:
				o.type = Type.OBJECT;
				o.list = new List<JSONObject>();
				o.keys = new List<string>();
				while (reader.Read() && reader.TokenType != JsonToken.EndObject)
				{
					if (reader.TokenType == JsonToken.Comment)
						continue;
					o.keys.Add((string)reader.Value);
					reader.Read();
					JSONObject child = new JSONObject();
					Read(reader, child);
					o.list.Add(child);
				}
				break;
			case JsonToken.StartArray:
				o.type = Type.ARRAY;
				o.list = new List<JSONObject>();
				while (reader.Read() && reader.TokenType != JsonToken.EndArray)
				{
					if (reader.TokenType == JsonToken.Comment)
						continue;
					JSONObject child = new JSONObject();
					Read(reader, child);
					o.list.Add(child);
				}
				break;
			case JsonToken.Integer:
				if (reader.Value is long)
					o.SetInt((long)reader.Value);
				else
					o.SetDouble(double.Parse(reader.Value.ToString(), CultureInfo.InvariantCulture));
				break;
			case JsonToken.Float:
				o.SetDouble(Convert.ToDouble(reader.Value, CultureInfo.InvariantCulture));
				break;
			case JsonToken.String:
				o.type = Type.STRING;
				o.str = (string)reader.Value;
				break;
			case JsonToken.Boolean:
				o.type = Type.BOOL;
				o.b = (bool)reader.Value;
				break;
			case JsonToken.Null:
			case JsonToken.Undefined:
				o.type = Type.NULL;
				break;
			default:
				throw new JsonReaderException("Unexpected token " + reader.TokenType);
		}
	}

	void SetInt(long v)
	{
		type = Type.NUMBER;
		useInt = true;
		i = v;
		num = v;
	}

	static double FromFloat(float v)
	{
		if (float.IsNaN(v) || float.IsInfinity(v))
			return v;
		return double.Parse(v.ToString("R", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
	}

	void SetDouble(double v)
	{
		type = Type.NUMBER;
		useInt = false;
		num = v;
		i = double.IsNaN(v) || double.IsInfinity(v) ? 0 : (long)v;
	}

	public static JSONObject Create() { return new JSONObject(); }
	public static JSONObject Create(Type t) { return new JSONObject(t); }
	public static JSONObject Create(bool v) { return new JSONObject(v); }
	public static JSONObject Create(int v) { return new JSONObject(v); }
	public static JSONObject Create(long v) { return new JSONObject(v); }
	public static JSONObject Create(float v) { return new JSONObject(v); }
	public static JSONObject Create(double v) { return new JSONObject(v); }
	public static JSONObject Create(string json) { return new JSONObject(json); }

	public static JSONObject CreateStringObject(string v)
	{
		JSONObject o = new JSONObject();
		if (v != null)
		{
			o.type = Type.STRING;
			o.str = v;
		}
		return o;
	}

	public static JSONObject StringObject(string v) { return CreateStringObject(v); }

	public static JSONObject nullJO { get { return new JSONObject(); } }
	public static JSONObject obj { get { return new JSONObject(Type.OBJECT); } }
	public static JSONObject arr { get { return new JSONObject(Type.ARRAY); } }

	public bool IsNumber { get { return type == Type.NUMBER; } }
	public bool IsNull { get { return type == Type.NULL; } }
	public bool IsString { get { return type == Type.STRING; } }
	public bool IsBool { get { return type == Type.BOOL; } }
	public bool IsArray { get { return type == Type.ARRAY; } }
	public bool IsObject { get { return type == Type.OBJECT; } }
	/// <summary>
	/// An instance with no list counts 0 here; the plug-in returns -1 when the list is null.
	/// </summary>
	public int Count { get { lock (sync) return list == null ? 0 : list.Count; } }

	void MakeObject()
	{
		if (type == Type.OBJECT)
			return;
		if (type == Type.ARRAY)
		{
			keys = new List<string>();
			for (int k = 0; k < list.Count; k++)
				keys.Add(k.ToString(CultureInfo.InvariantCulture));
		}
		else
		{
			list = new List<JSONObject>();
			keys = new List<string>();
		}
		type = Type.OBJECT;
	}

	/// <summary>
	/// A null item is stored as a JSON null, and an object takes the item under its index as the
	/// key; the plug-in skips a null item and turns an object into an array.
	/// </summary>
	public void Add(JSONObject o)
	{
		if (o == null)
			o = new JSONObject();
		lock (sync)
		{
			if (type != Type.ARRAY && type != Type.OBJECT)
			{
				type = Type.ARRAY;
				list = new List<JSONObject>();
			}
			if (type == Type.OBJECT)
				keys.Add(list.Count.ToString(CultureInfo.InvariantCulture));
			list.Add(o);
		}
	}

	public void Add(string v) { Add(CreateStringObject(v)); }
	public void Add(bool v) { Add(new JSONObject(v)); }
	public void Add(int v) { Add(new JSONObject(v)); }
	public void Add(long v) { Add(new JSONObject(v)); }
	public void Add(float v) { Add(new JSONObject(v)); }
	public void Add(double v) { Add(new JSONObject(v)); }

	/// <summary>
	/// A null value is stored as a JSON null here, where the plug-in adds nothing.
	/// </summary>
	public void AddField(string name, JSONObject o)
	{
		if (o == null)
			o = new JSONObject();
		lock (sync)
		{
			MakeObject();
			keys.Add(name);
			list.Add(o);
		}
	}

	public void AddField(string name, string v) { AddField(name, CreateStringObject(v)); }
	public void AddField(string name, bool v) { AddField(name, new JSONObject(v)); }
	public void AddField(string name, int v) { AddField(name, new JSONObject(v)); }
	public void AddField(string name, long v) { AddField(name, new JSONObject(v)); }
	public void AddField(string name, float v) { AddField(name, new JSONObject(v)); }
	public void AddField(string name, double v) { AddField(name, new JSONObject(v)); }

	/// <summary>
	/// An existing key keeps its place and takes the new value here; the plug-in removes the key
	/// and appends it at the end, so the printed order can differ.
	/// </summary>
	public void SetField(string name, JSONObject o)
	{
		if (o == null)
			o = new JSONObject();
		lock (sync)
		{
			MakeObject();
			int k = keys.IndexOf(name);
			if (k >= 0)
				list[k] = o;
			else
			{
				keys.Add(name);
				list.Add(o);
			}
		}
	}

	public void SetField(string name, string v) { SetField(name, CreateStringObject(v)); }
	public void SetField(string name, bool v) { SetField(name, new JSONObject(v)); }
	public void SetField(string name, int v) { SetField(name, new JSONObject(v)); }
	public void SetField(string name, long v) { SetField(name, new JSONObject(v)); }
	public void SetField(string name, float v) { SetField(name, new JSONObject(v)); }
	public void SetField(string name, double v) { SetField(name, new JSONObject(v)); }

	public JSONObject GetField(string name)
	{
		lock (sync)
		{
			if (type != Type.OBJECT)
				return null;
			int k = keys.IndexOf(name);
			return k >= 0 ? list[k] : null;
		}
	}

	public bool HasField(string name)
	{
		return GetField(name) != null;
	}

	public bool HasFields(string[] names)
	{
		foreach (string name in names)
			if (!HasField(name))
				return false;
		return true;
	}

	public void RemoveField(string name)
	{
		lock (sync)
		{
			if (type != Type.OBJECT)
				return;
			int k = keys.IndexOf(name);
			if (k >= 0)
			{
				keys.RemoveAt(k);
				list.RemoveAt(k);
			}
		}
	}

	public void Clear()
	{
		lock (sync)
		{
			type = Type.NULL;
			list = null;
			keys = null;
			str = null;
			b = false;
			num = 0;
			i = 0;
			useInt = false;
		}
	}

	public JSONObject Copy()
	{
		return new JSONObject(Print());
	}

	public JSONObject this[int index]
	{
		get { lock (sync) return list != null && index >= 0 && index < list.Count ? list[index] : null; }
		set { lock (sync) if (list != null && index >= 0 && index < list.Count) list[index] = value ?? new JSONObject(); }
	}

	public JSONObject this[string name]
	{
		get { return GetField(name); }
		set { SetField(name, value); }
	}

	/// <summary>
	/// Nested objects and arrays come out as their printed JSON, nulls as null and booleans as true
	/// or false; the plug-in omits such entries with a warning and writes booleans as True or
	/// False.
	/// </summary>
	public Dictionary<string, string> ToDictionary()
	{
		lock (sync)
		{
			if (type != Type.OBJECT)
				return null;
			Dictionary<string, string> result = new Dictionary<string, string>();
			for (int k = 0; k < list.Count; k++)
			{
				JSONObject v = list[k];
				switch (v.type)
				{
					case Type.STRING: result[keys[k]] = v.str; break;
					case Type.NULL: result[keys[k]] = null; break;
					default: result[keys[k]] = v.Print(); break;
				}
			}
			return result;
		}
	}

	public IEnumerator GetEnumerator()
	{
		lock (sync)
			return (list == null ? new List<JSONObject>() : new List<JSONObject>(list)).GetEnumerator();
	}

	public string Print(bool pretty = false)
	{
		StringBuilder sb = new StringBuilder();
		lock (sync)
			Write(sb, pretty, 0);
		return sb.ToString();
	}

	public override string ToString()
	{
		return Print();
	}

	public string ToString(bool pretty)
	{
		return Print(pretty);
	}

	void Write(StringBuilder sb, bool pretty, int depth)
	{
		switch (type)
		{
			case Type.STRING:
				WriteString(sb, str);
				break;
			// NaN and infinities print as null here; the plug-in writes them as quoted strings.
			case Type.NUMBER:
				if (useInt)
					sb.Append(i.ToString(CultureInfo.InvariantCulture));
				else if (double.IsNaN(num) || double.IsInfinity(num))
					sb.Append("null");
				else
					sb.Append(num.ToString("R", CultureInfo.InvariantCulture));
				break;
			case Type.BOOL:
				sb.Append(b ? "true" : "false");
				break;
			case Type.BAKED:
				sb.Append(str);
				break;
			case Type.OBJECT:
			case Type.ARRAY:
				bool isObject = type == Type.OBJECT;
				sb.Append(isObject ? '{' : '[');
				int count = list == null ? 0 : list.Count;
				for (int k = 0; k < count; k++)
				{
					if (k > 0)
						sb.Append(',');
					if (pretty)
						sb.Append('\n').Append('\t', depth + 1);
					if (isObject)
					{
						WriteString(sb, keys[k]);
						sb.Append(pretty ? ": " : ":");
					}
					JSONObject v = list[k];
					if (v == null)
						sb.Append("null");
					else
						v.Write(sb, pretty, depth + 1);
				}
				if (pretty && count > 0)
					sb.Append('\n').Append('\t', depth);
				sb.Append(isObject ? '}' : ']');
				break;
			default:
				sb.Append("null");
				break;
		}
	}

	static void WriteString(StringBuilder sb, string s)
	{
		sb.Append('"');
		if (s != null)
		{
			foreach (char c in s)
			{
				switch (c)
				{
					case '"': sb.Append("\\\""); break;
					case '\\': sb.Append("\\\\"); break;
					case '\b': sb.Append("\\b"); break;
					case '\f': sb.Append("\\f"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					default:
						if (c < ' ' || c == '\u2028' || c == '\u2029')
							sb.Append("\\u").Append(((int)c).ToString("x4"));
						else
							sb.Append(c);
						break;
				}
			}
		}
		sb.Append('"');
	}
}
