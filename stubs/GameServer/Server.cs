// Part of the stand-in game server (stubs/GameServer): the server, its listeners, dispatch tables and test hooks.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer {
	public delegate IEnumerable<JObject> TcpHandler(Session session, JObject req);
	public delegate JObject HttpHandler(IDictionary<string, string> args);

	public interface IModule {
		void Register(Server server);
	}

	public class Server {
		static readonly object logLock = new object();
		public static TextWriter Log { get; set; } = Console.Out;

		public readonly Dictionary<int, TcpHandler> TcpHandlers = new Dictionary<int, TcpHandler>();
		public readonly Dictionary<int, HttpHandler> HttpHandlers = new Dictionary<int, HttpHandler>();
		// Handlers of a shared mid that take only the requests `when` accepts (the Tai Xiu join among the table joins), tried before the mid's plain handler.
		public readonly List<Tuple<int, Func<JObject, bool>, TcpHandler>> TcpFilters = new List<Tuple<int, Func<JObject, bool>, TcpHandler>>();
		public readonly object Sync = new object();
		public readonly Config Config = new Config();
		public TimeSpan FrameGap = TimeSpan.FromMilliseconds(100);
		public Func<string, string> ClientPortAnswer = req => "{\"res\":[{\"mid\":1000,\"code\":1,\"msg\":\"ok\"}]}";
		public event Action Started, Stopping;
		public event Action<Session> SessionOpened, SessionClosed;

		public int TcpPort { get; private set; }
		public int HttpPort { get; private set; }
		public int ClientPort { get; private set; }
		public bool Running { get { return running; } }

		readonly List<Session> sessions = new List<Session>();
		readonly List<IModule> modules = new List<IModule>();
		readonly HashSet<TcpClient> others = new HashSet<TcpClient>();
		TcpListener tcp, client;
		HttpFront http;
		volatile bool running;

		public Server(int tcpPort, int httpPort, int clientPort) {
			TcpPort = tcpPort; HttpPort = httpPort; ClientPort = clientPort;
			var types = typeof(Server).Assembly.GetTypes().Where(t => t.IsClass && !t.IsAbstract && typeof(IModule).IsAssignableFrom(t)).OrderBy(t => t.FullName);
			foreach (var t in types) modules.Add((IModule)Activator.CreateInstance(t));
			foreach (var m in modules) m.Register(this);
		}

		public T Module<T>() where T : IModule { return modules.OfType<T>().FirstOrDefault(); }

		public void On(int mid, TcpHandler handler) {
			lock (Sync) {
				if (TcpHandlers.ContainsKey(mid)) Warn("tcp handler for mid " + mid + " replaced");
				TcpHandlers[mid] = handler;
			}
		}

		public void On(int mid, Func<JObject, bool> when, TcpHandler handler) {
			lock (Sync) TcpFilters.Add(Tuple.Create(mid, when, handler));
		}

		public void OnHttp(int mid, HttpHandler handler) {
			lock (Sync) {
				if (HttpHandlers.ContainsKey(mid)) Warn("http handler for mid " + mid + " replaced");
				HttpHandlers[mid] = handler;
			}
		}

		public void Start() {
			if (running) return;
			tcp = Listen(TcpPort);
			TcpPort = ((IPEndPoint)tcp.LocalEndpoint).Port;
			client = Listen(ClientPort);
			ClientPort = ((IPEndPoint)client.LocalEndpoint).Port;
			http = new HttpFront(this, HttpPort);
			HttpPort = http.Port;
			Config.VerifyInAppUrl = "http://127.0.0.1:" + HttpPort + "/iap?";
			running = true;
			Background("tcp-accept", () => AcceptLoop(tcp, OnGameClient));
			Background("client-accept", () => AcceptLoop(client, OnClientPort));
			http.Start();
			Info("listening on 127.0.0.1: game tcp " + TcpPort + ", http " + HttpPort + ", client port " + ClientPort);
			Started?.Invoke();
		}

		public void Stop() {
			if (!running) return;
			running = false;
			try { Stopping?.Invoke(); } catch (Exception e) { Warn("Stopping: " + e); }
			tcp.Stop();
			client.Stop();
			http.Stop();
			foreach (var s in Sessions) s.Close();
			lock (others) { foreach (var c in others) c.Close(); others.Clear(); }
			Info("stopped");
		}

		public IList<Session> Sessions { get { lock (sessions) return sessions.ToList(); } }

		public Session FindSession(string userName) {
			return Sessions.FirstOrDefault(s => s.UserName != null && string.Equals(s.UserName, userName, StringComparison.OrdinalIgnoreCase));
		}

		public void Push(Session s, object reply) { s.Send(ToJObject(reply)); }

		public void Push(IEnumerable<Session> to, object reply) {
			var r = ToJObject(reply);
			foreach (var s in to) s.Send(r);
		}

		public void Broadcast(object reply) { Push(Sessions, reply); }

		public void Kick(Session s, string msg) {
			s.Send(new JObject { ["mid"] = Mid.DIS_CONNECT_SERVER, ["code"] = 0, ["error_msg"] = msg, ["msg"] = msg });
			s.Close(true);
		}

		public bool Kick(string userName, string msg) {
			var s = FindSession(userName);
			if (s == null) return false;
			Kick(s, msg);
			return true;
		}

		public static JObject ToJObject(object reply) {
			if (reply is JObject) return (JObject)reply;
			if (reply is string) return JObject.Parse((string)reply);
			return JObject.FromObject(reply);
		}

		public static void Info(string msg) {
			lock (logLock) {
				var w = Log;
				if (w == null) return;
				w.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff") + " " + msg);
				w.Flush();
			}
		}

		public static void Warn(string msg) { Info("WARNING " + msg); }

		internal void Dispatch(Session s, string json) {
			Info("[tcp " + s + "] <- " + json);
			JArray reqs;
			try { reqs = JObject.Parse(json)["req"] as JArray; } catch (JsonException e) { Warn("[tcp " + s + "] bad JSON: " + e.Message); return; }
			if (reqs == null) { Warn("[tcp " + s + "] no \"req\" array"); return; }
			foreach (var req in reqs.OfType<JObject>()) {
				int mid;
				if (!int.TryParse(req["mid"]?.ToString() ?? "", out mid)) { Warn("[tcp " + s + "] request without mid: " + req.ToString(Formatting.None)); continue; }
				lock (Sync) {
					TcpHandler h = TcpFilters.Where(f => f.Item1 == mid && f.Item2(req)).Select(f => f.Item3).FirstOrDefault();
					if (h == null && !TcpHandlers.TryGetValue(mid, out h)) { Info("[tcp " + s + "] unknown mid " + mid + ", no reply"); continue; }
					try {
						var replies = h(s, req);
						if (replies != null) foreach (var r in replies.ToList()) s.Send(r);
					} catch (Exception e) {
						Warn("[tcp " + s + "] handler for mid " + mid + " failed: " + e);
					}
				}
			}
		}

		internal JObject DispatchHttp(string remote, IDictionary<string, string> args, out int status) {
			Info("[http " + remote + "] <- " + JsonConvert.SerializeObject(args));
			int mid;
			string smid;
			args.TryGetValue("mid", out smid);
			if (!int.TryParse(smid ?? "", out mid)) {
				status = 400;
				return new JObject { ["mid"] = 0, ["code"] = 0, ["msg"] = "missing mid" };
			}
			lock (Sync) {
				HttpHandler h;
				if (!HttpHandlers.TryGetValue(mid, out h)) {
					Info("[http " + remote + "] unknown mid " + mid);
					status = 404;
					return new JObject { ["mid"] = mid, ["code"] = 0, ["msg"] = "unknown mid " + mid };
				}
				try {
					status = 200;
					return h(args) ?? new JObject { ["mid"] = mid, ["code"] = 0, ["msg"] = "no reply" };
				} catch (Exception e) {
					Warn("[http " + remote + "] handler for mid " + mid + " failed: " + e);
					status = 500;
					return new JObject { ["mid"] = mid, ["code"] = 0, ["msg"] = "server error" };
				}
			}
		}

		internal void Closed(Session s) {
			bool removed;
			lock (sessions) removed = sessions.Remove(s);
			if (!removed) return;
			Info("[tcp " + s + "] closed");
			try { lock (Sync) SessionClosed?.Invoke(s); } catch (Exception e) { Warn("SessionClosed: " + e); }
		}

		void OnGameClient(TcpClient c) {
			var s = new Session(this, c);
			lock (sessions) sessions.Add(s);
			Info("[tcp " + s + "] connected");
			try { lock (Sync) SessionOpened?.Invoke(s); } catch (Exception e) { Warn("SessionOpened: " + e); }
			s.Start();
		}

		void OnClientPort(TcpClient c) {
			lock (others) others.Add(c);
			Background("client-port", () => {
				try { ClientPortService.Serve(this, c); } finally { lock (others) others.Remove(c); c.Close(); }
			});
		}

		void AcceptLoop(TcpListener l, Action<TcpClient> accepted) {
			while (running) {
				TcpClient c;
				try { c = l.AcceptTcpClient(); } catch (Exception e) {
					if (!running) break;
					Warn("accept failed: " + e.Message);
					Thread.Sleep(100);
					continue;
				}
				if (!running) { c.Close(); break; }
				accepted(c);
			}
		}

		static TcpListener Listen(int port) {
			var l = new TcpListener(IPAddress.Loopback, port);
			l.Start();
			return l;
		}

		internal static int FreePort() {
			var l = Listen(0);
			var port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			return port;
		}

		internal static Thread Background(string name, ThreadStart body) {
			var t = new Thread(body) { IsBackground = true, Name = name };
			t.Start();
			return t;
		}
	}
}
