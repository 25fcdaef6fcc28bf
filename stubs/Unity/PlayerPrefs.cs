// Engine stand-in: UnityEngine.PlayerPrefs, kept in prefs.txt in the player's data folder (written through on each change).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine {
	public static class PlayerPrefs {
		static Dictionary<string, object> values;
		static readonly object sync = new object();

		static string FilePath { get { return Path.Combine(Player.DataPath, "prefs.txt"); } }

		static Dictionary<string, object> Values {
			get {
				if (values != null) return values;
				values = new Dictionary<string, object>();
				if (!File.Exists(FilePath)) return values;
				foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8)) {
					string[] p = line.Split(new[] { '\t' }, 3);
					if (p.Length < 3) continue;
					string key = Unescape(p[0]), v = Unescape(p[2]);
					if (p[1] == "i") values[key] = int.Parse(v, CultureInfo.InvariantCulture);
					else if (p[1] == "f") values[key] = float.Parse(v, CultureInfo.InvariantCulture);
					else values[key] = v;
				}
				return values;
			}
		}

		static void Put(string key, object value) {
			lock (sync) {
				Values[key] = value;
				Save();
			}
		}
		static T Get<T>(string key, T defaultValue) {
			lock (sync) {
				object v;
				return Values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
			}
		}

		public static void SetInt(string key, int value) { Put(key, value); }
		public static void SetFloat(string key, float value) { Put(key, value); }
		public static void SetString(string key, string value) { Put(key, value ?? ""); }
		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static string GetString(string key) { return Get(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
		public static bool HasKey(string key) { lock (sync) return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { lock (sync) { Values.Remove(key); Save(); } }
		public static void DeleteAll() { lock (sync) { Values.Clear(); Save(); } }

		public static void Save() {
			lock (sync) {
				StringBuilder sb = new StringBuilder();
				foreach (KeyValuePair<string, object> kv in Values) {
					string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
					string v = kv.Value is float ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture) : System.Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
					sb.Append(Escape(kv.Key)).Append('\t').Append(type).Append('\t').Append(Escape(v)).Append('\n');
				}
				Directory.CreateDirectory(Player.DataPath);
				File.WriteAllText(FilePath, sb.ToString(), new UTF8Encoding(false));
			}
		}

		internal static void Reset() { lock (sync) values = null; }

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s) {
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++) {
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length) {
					char n = s[++i];
					sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
				} else sb.Append(c);
			}
			return sb.ToString();
		}
	}
}
