// Part of the stand-in game server (stubs/GameServer): the port of the AsynchronousClient program (one framed request, a plain JSON answer, then close).
using System;
using System.Net.Sockets;
using System.Text;

namespace GameServer {
	static class ClientPortService {
		public static void Serve(Server server, TcpClient c) {
			var remote = c.Client.RemoteEndPoint.ToString();
			try {
				c.ReceiveTimeout = 10000;
				var stream = c.GetStream();
				var head = Frames.ReadExactly(stream, 2);
				if (head == null) { Server.Info("[client-port " + remote + "] closed before a request"); return; }
				var body = Frames.ReadExactly(stream, (head[0] << 8) | head[1]);
				if (body == null) { Server.Info("[client-port " + remote + "] closed in the middle of a request"); return; }
				var req = Encoding.UTF8.GetString(body);
				Server.Info("[client-port " + remote + "] AsynchronousClient request: " + req);
				var answer = server.ClientPortAnswer(req) ?? "";
				Server.Info("[client-port " + remote + "] -> " + answer);
				var bytes = Encoding.UTF8.GetBytes(answer);
				stream.Write(bytes, 0, bytes.Length);
				c.Client.Shutdown(SocketShutdown.Send);
			} catch (Exception e) {
				Server.Warn("[client-port " + remote + "] " + e.Message);
			}
		}
	}
}
