// Part of the stand-in game server (stubs/GameServer): one game client connection, its reader and its paced send queue.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer {
	public class Session {
		static int lastId;
		public readonly int Id;
		public readonly Server Server;
		public readonly string Remote;
		public readonly DateTime ConnectedAt = DateTime.Now;
		public string UserName;
		public object Account;
		public readonly Dictionary<string, object> Items = new Dictionary<string, object>();

		readonly TcpClient client;
		readonly NetworkStream stream;
		readonly BlockingCollection<byte[]> outbox = new BlockingCollection<byte[]>();
		int closed;

		internal Session(Server server, TcpClient client) {
			Id = Interlocked.Increment(ref lastId);
			Server = server;
			this.client = client;
			client.NoDelay = true;
			Remote = client.Client.RemoteEndPoint.ToString();
			stream = client.GetStream();
		}

		public bool IsOpen { get { return closed == 0; } }

		public override string ToString() { return "#" + Id + " " + Remote + (UserName != null ? " " + UserName : ""); }

		internal void Start() {
			Server.Background("session-" + Id + "-read", ReadLoop);
			Server.Background("session-" + Id + "-send", SendLoop);
		}

		public void Send(JObject reply) {
			var json = reply.ToString(Formatting.None);
			var frame = Frames.Reply("{\"res\":[" + json + "]}");
			lock (outbox) {
				if (outbox.IsAddingCompleted) { Server.Info("[tcp " + this + "] closed, dropped " + json); return; }
				Server.Info("[tcp " + this + "] -> " + json);
				if (frame.Length > Frames.MaxFrame) Server.Warn("[tcp " + this + "] reply frame is " + frame.Length + " bytes, over the client's " + Frames.MaxFrame + "-byte read");
				outbox.Add(frame);
			}
		}

		// A test's raw pieces, each sent as one write of its own: two frames joined, or a piece of one.
		public void Write(params byte[][] pieces) {
			lock (outbox) foreach (var p in pieces) outbox.Add(p);
		}

		public void Close(bool flush = false) {
			lock (outbox) { if (!outbox.IsAddingCompleted) outbox.CompleteAdding(); }
			if (!flush) Shutdown();
		}

		void Shutdown() {
			if (Interlocked.Exchange(ref closed, 1) == 1) return;
			try { client.Client.Shutdown(SocketShutdown.Both); } catch { }
			try { client.Close(); } catch { }
			Server.Closed(this);
		}

		void ReadLoop() {
			var reader = new FrameReader();
			var buf = new byte[4096];
			try {
				int n;
				while ((n = stream.Read(buf, 0, buf.Length)) > 0) {
					reader.Add(buf, n);
					string json;
					while (reader.Next(out json)) Server.Dispatch(this, json);
				}
			} catch (Exception e) {
				if (IsOpen) Server.Info("[tcp " + this + "] read ended: " + e.Message);
			} finally {
				Close();
			}
		}

		void SendLoop() {
			var last = DateTime.MinValue;
			try {
				foreach (var frame in outbox.GetConsumingEnumerable()) {
					var wait = Server.FrameGap - (DateTime.UtcNow - last);
					if (wait > TimeSpan.Zero) Thread.Sleep(wait);
					stream.Write(frame, 0, frame.Length);
					last = DateTime.UtcNow;
				}
			} catch (Exception e) {
				if (IsOpen) Server.Info("[tcp " + this + "] write failed: " + e.Message);
			} finally {
				Shutdown();
			}
		}
	}
}
