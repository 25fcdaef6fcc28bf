// Part of the stand-in game server (stubs/GameServer): helpers to build reply objects {"mid":M,"code":C,...}.
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace GameServer {
	public static class Reply {
		public const int FAIL = 0, OK = 1, NOTICE = 2;
		public static readonly IEnumerable<JObject> None = new JObject[0];

		public static JObject Make(int mid, int code) { return new JObject { ["mid"] = mid, ["code"] = code }; }
		public static JObject Ok(int mid) { return Make(mid, OK); }
		public static JObject Fail(int mid, string msg) { return Make(mid, FAIL).With("msg", msg); }
		public static JObject Notice(int mid, string msg) { return Make(mid, NOTICE).With("msg", msg); }
		public static IEnumerable<JObject> One(JObject reply) { return new[] { reply }; }

		public static JObject With(this JObject o, string key, object value) {
			o[key] = value == null ? JValue.CreateNull() : value as JToken ?? JToken.FromObject(value);
			return o;
		}
	}
}
