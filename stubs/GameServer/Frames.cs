// Part of the stand-in game server (stubs/GameServer): the wire format of the game socket (also usable by tests as a client).
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace GameServer {
	public static class Frames {
		public const int MaxFrame = 1024;

		public static byte[] Request(string json) {
			var body = Encoding.UTF8.GetBytes(json);
			if (body.Length > 0xFFFF) throw new ArgumentException("request over 65535 bytes");
			var f = new byte[body.Length + 2];
			f[0] = (byte)(body.Length >> 8);
			f[1] = (byte)body.Length;
			Buffer.BlockCopy(body, 0, f, 2, body.Length);
			return f;
		}

		public static byte[] Reply(string json) {
			var z = Gzip(Encoding.UTF8.GetBytes(json));
			var len = z.Length + 2;
			if (len > 0xFFFF) throw new ArgumentException("reply over 65535 bytes");
			var f = new byte[len];
			f[0] = (byte)(len >> 8);
			f[1] = (byte)len;
			Buffer.BlockCopy(z, 0, f, 2, z.Length);
			return f;
		}

		public static string DecodeReply(byte[] data, int offset = 0) {
			var len = (data[offset] << 8) | data[offset + 1];
			return Encoding.UTF8.GetString(Gunzip(data, offset + 2, len - 2));
		}

		public static string ReadReply(Stream s) {
			var head = ReadExactly(s, 2);
			if (head == null) return null;
			var len = (head[0] << 8) | head[1];
			var body = ReadExactly(s, len - 2);
			return body == null ? null : Encoding.UTF8.GetString(Gunzip(body, 0, body.Length));
		}

		public static byte[] ReadExactly(Stream s, int count) {
			var b = new byte[count];
			for (int got = 0; got < count; ) {
				var n = s.Read(b, got, count - got);
				if (n <= 0) return null;
				got += n;
			}
			return b;
		}

		public static byte[] Gzip(byte[] raw) {
			using (var ms = new MemoryStream()) {
				using (var gz = new GZipStream(ms, CompressionMode.Compress, true)) gz.Write(raw, 0, raw.Length);
				return ms.ToArray();
			}
		}

		public static byte[] Gunzip(byte[] data, int offset, int count) {
			using (var gz = new GZipStream(new MemoryStream(data, offset, count), CompressionMode.Decompress))
			using (var ms = new MemoryStream()) {
				gz.CopyTo(ms);
				return ms.ToArray();
			}
		}
	}

	public class FrameReader {
		byte[] buf = new byte[4096];
		int count;

		public void Add(byte[] data, int n) {
			if (count + n > buf.Length) Array.Resize(ref buf, Math.Max(buf.Length * 2, count + n));
			Buffer.BlockCopy(data, 0, buf, count, n);
			count += n;
		}

		public bool Next(out string json) {
			json = null;
			if (count < 2) return false;
			var len = (buf[0] << 8) | buf[1];
			if (count < len + 2) return false;
			json = Encoding.UTF8.GetString(buf, 2, len);
			count -= len + 2;
			Buffer.BlockCopy(buf, len + 2, buf, 0, count);
			return true;
		}
	}
}
