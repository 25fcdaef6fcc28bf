// Engine stand-in: UnityEngine.WWW, a real HTTP GET run on a background thread.
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace UnityEngine {
	public class WWW : CustomYieldInstruction, IDisposable {
		volatile bool done;
		volatile string m_Error;
		byte[] m_Bytes = new byte[0];

		public WWW(string url) {
			Thread t = new Thread(() => Fetch(url));
			t.IsBackground = true;
			t.Start();
		}

		public bool isDone { get { return done; } }
		public string error { get { return m_Error; } }
		public byte[] bytes { get { return m_Bytes; } }
		public string text { get { return done ? Encoding.UTF8.GetString(m_Bytes) : ""; } }
		public override bool keepWaiting { get { return !done; } }
		public void Dispose() { }

		// HTTP/1.0 GET on this thread's own blocking socket (no thread-pool work, as a native request would be).
		void Fetch(string address) {
			try {
				Uri uri = new Uri(address);
				// An https address gets a plain connection with no TLS here; Unity's WWW fetches
				// https.
				using (TcpClient client = new TcpClient(uri.Host, uri.Port))
				using (NetworkStream stream = client.GetStream()) {
					byte[] request = Encoding.ASCII.GetBytes("GET " + uri.PathAndQuery + " HTTP/1.0\r\nHost: " + uri.Authority + "\r\nConnection: close\r\n\r\n");
					stream.Write(request, 0, request.Length);
					MemoryStream m = new MemoryStream();
					stream.CopyTo(m);
					byte[] all = m.ToArray();
					int end = IndexOf(all, Encoding.ASCII.GetBytes("\r\n\r\n"));
					string head = Encoding.ASCII.GetString(all, 0, end < 0 ? all.Length : end);
					string status = head.Split('\n')[0].Trim();
					string[] parts = status.Split(new[] { ' ' }, 3);
					m_Bytes = end < 0 ? new byte[0] : SubArray(all, end + 4);
					if (parts.Length < 2 || parts[1] != "200") m_Error = parts.Length < 2 ? "bad response" : parts[1] + (parts.Length > 2 ? " " + parts[2] : "");
				}
			} catch (Exception e) {
				m_Error = e.Message;
			}
			done = true;
		}

		static int IndexOf(byte[] data, byte[] what) {
			for (int i = 0; i + what.Length <= data.Length; i++) {
				int j = 0;
				while (j < what.Length && data[i + j] == what[j]) j++;
				if (j == what.Length) return i;
			}
			return -1;
		}

		static byte[] SubArray(byte[] data, int from) {
			byte[] r = new byte[data.Length - from];
			Buffer.BlockCopy(data, from, r, 0, r.Length);
			return r;
		}
	}
}
