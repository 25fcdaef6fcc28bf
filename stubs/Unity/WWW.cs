// Engine stand-in: UnityEngine.WWW, a real HTTP GET run on a background thread.
using System;
using System.IO;
using System.Net;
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

		void Fetch(string address) {
			try {
				HttpWebRequest request = (HttpWebRequest)WebRequest.Create(address);
				using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
					m_Bytes = Read(response);
			} catch (WebException e) {
				HttpWebResponse response = e.Response as HttpWebResponse;
				m_Error = response == null ? e.Message : (int)response.StatusCode + " " + response.StatusDescription;
				try {
					if (response != null) using (response) m_Bytes = Read(response);
				} catch (Exception) { }
			} catch (Exception e) {
				m_Error = e.Message;
			}
			done = true;
		}

		static byte[] Read(HttpWebResponse response) {
			using (Stream s = response.GetResponseStream())
			using (MemoryStream m = new MemoryStream()) {
				s.CopyTo(m);
				return m.ToArray();
			}
		}
	}
}
