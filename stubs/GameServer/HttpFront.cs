// Part of the stand-in game server (stubs/GameServer): the HTTP side, GET /webhandler?mid=M&... and the store purchase check
// GET /iap?uid=U&productId=P, each answered with one JSON object.
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer {
	class HttpFront {
		readonly Server server;
		readonly HttpListener listener = new HttpListener();
		public readonly int Port;

		public HttpFront(Server server, int port) {
			this.server = server;
			Port = port == 0 ? Server.FreePort() : port;
			listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
			listener.Start();
		}

		public void Start() { Server.Background("http-accept", Loop); }

		public void Stop() {
			try { listener.Stop(); listener.Close(); } catch { }
		}

		void Loop() {
			while (listener.IsListening) {
				HttpListenerContext c;
				try { c = listener.GetContext(); } catch { break; }
				ThreadPool.QueueUserWorkItem(_ => Handle(c));
			}
		}

		void Handle(HttpListenerContext c) {
			var remote = c.Request.RemoteEndPoint.ToString();
			try {
				var raw = c.Request.RawUrl ?? "/";
				var q = raw.IndexOf('?');
				var path = (q < 0 ? raw : raw.Substring(0, q)).TrimEnd('/');
				var args = ParseQuery(q < 0 ? "" : raw.Substring(q + 1));
				int status;
				JObject reply;
				if (path == "/iap") {
					Server.Info("[http " + remote + "] <- " + raw);
					status = 200;
					reply = server.Module<ShopModule>().VerifyPurchase(args);
				} else if (path != "/webhandler") {
					Server.Info("[http " + remote + "] <- " + c.Request.HttpMethod + " " + raw + " (not found)");
					status = 404;
					reply = new JObject { ["mid"] = 0, ["code"] = 0, ["msg"] = "not found" };
				} else reply = server.DispatchHttp(remote, args, out status);
				var json = reply.ToString(Formatting.None);
				Server.Info("[http " + remote + "] -> " + status + " " + json);
				var body = Encoding.UTF8.GetBytes(json);
				c.Response.StatusCode = status;
				c.Response.ContentType = "application/json; charset=utf-8";
				c.Response.ContentLength64 = body.Length;
				c.Response.OutputStream.Write(body, 0, body.Length);
				c.Response.OutputStream.Close();
			} catch (Exception e) {
				Server.Warn("[http " + remote + "] " + e.Message);
				try { c.Response.Abort(); } catch { }
			}
		}

		public static Dictionary<string, string> ParseQuery(string query) {
			var args = new Dictionary<string, string>();
			foreach (var part in query.Split('&')) {
				if (part.Length == 0) continue;
				var eq = part.IndexOf('=');
				var k = Decode(eq < 0 ? part : part.Substring(0, eq));
				args[k] = eq < 0 ? "" : Decode(part.Substring(eq + 1));
			}
			return args;
		}

		static string Decode(string s) {
			try { return Uri.UnescapeDataString(s.Replace('+', ' ')); } catch { return s; }
		}
	}
}
