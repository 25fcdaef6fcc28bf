// Engine stand-in: the player, the host's part of the engine (argument parsing, the frame loop on the engine thread, typed commands, the log).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine {
	public static partial class Player {
		public const int FrameRate = 60;

		static TextWriter log = Console.Out;
		static readonly object logLock = new object();
		static readonly List<string> logLines = new List<string>();
		static readonly Queue<Action> work = new Queue<Action>();
		static Thread thread;
		static volatile bool quitRequested;
		static bool exitProcessOnQuit;

		public static TextWriter Log { get { return log; } set { lock (logLock) log = value; } }
		public static int LogLimit = 10000;
		public static string DataPath = Path.Combine(Environment.CurrentDirectory, "PlayerData");
		public static bool Running { get { return thread != null && thread.IsAlive; } }
		internal static bool OnEngineThread { get { return Thread.CurrentThread == thread; } }

		public static int Main(string[] args) {
			exitProcessOnQuit = true;
			List<string> all = new List<string>(args);
			if (!all.Contains("--server")) all.AddRange(new[] { "--server", "127.0.0.1" });
			try {
				Start(all.ToArray());
			} catch (ArgumentException e) {
				Console.Error.WriteLine(e.Message);
				Console.Error.WriteLine("usage: mono Game.exe --server HOST[:PORT] [--http PORT] [--data DIR]");
				return 2;
			}
			string line;
			while ((line = Console.In.ReadLine()) != null) {
				line = line.Trim();
				if (line.Length == 0) continue;
				Print("> " + line + "\n");
				if (line == "quit") break;
				Print(Execute(line));
				if (!Running) break;
			}
			Stop();
			Console.Out.Flush();
			Environment.Exit(0);
			return 0;
		}

		public static void Start(string[] args) {
			if (Running) throw new InvalidOperationException("The player is already running.");
			Stop();
			ParseArgs(args);
			quitRequested = false;
			thread = new Thread(Loop) { Name = "Engine main thread", IsBackground = true };
			thread.Start();
		}

		public static void Stop() {
			Thread t = thread;
			if (t == null) return;
			quitRequested = true;
			if (Thread.CurrentThread != t) t.Join(30000);
			lock (work) work.Clear();
			Resources.Reset();
			PlayerPrefs.Reset();
			SceneManager.Reset();
			Time.Reset();
			EventSystem.current = null;
			GUI.BeginFrame();
			GUI.EndFrame();
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			SceneRoot = null;
			SceneController = null;
			thread = null;
		}

		public static string Execute(string command) {
			string line = command.Trim();
			string word = line.Split(' ')[0];
			if (word == "wait") {
				float seconds;
				if (!float.TryParse(line.Substring(4).Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) return "usage: wait SECONDS\n";
				Thread.Sleep(TimeSpan.FromSeconds(Math.Max(0, seconds)));
				return "";
			}
			if (word == "quit") {
				Stop();
				return "";
			}
			string result = null;
			if (!Running) return "not running\n";
			if (!Run(() => result = Command(line))) return "timeout: the engine thread is busy\n";
			return result;
		}

		// Runs the action on the engine thread between frames and waits for it (false when the player is not running or stays busy for a minute).
		public static bool Run(Action action) {
			if (Thread.CurrentThread == thread) {
				action();
				return true;
			}
			DateTime end = DateTime.UtcNow.AddSeconds(60);
			using (ManualResetEventSlim done = new ManualResetEventSlim()) {
				lock (work) work.Enqueue(() => { try { action(); } finally { done.Set(); } });
				while (!done.Wait(50))
					if (!Running || DateTime.UtcNow > end) return false;
			}
			return true;
		}

		public static void SendPause(bool paused) { Run(() => Engine.SendToAll("OnApplicationPause", paused)); }

		internal static void RequestQuit() { quitRequested = true; }

		static void ParseArgs(string[] args) {
			string host = null;
			int port = 6668, http = 8181;
			for (int i = 0; i < args.Length; i++) {
				string a = args[i];
				if (i + 1 >= args.Length) throw new ArgumentException("missing value after " + a);
				string v = args[++i];
				if (a == "--server") {
					int colon = v.LastIndexOf(':');
					host = colon > 0 ? v.Substring(0, colon) : v;
					if (colon > 0 && !int.TryParse(v.Substring(colon + 1), out port)) throw new ArgumentException("bad port in " + v);
				} else if (a == "--http") {
					if (!int.TryParse(v, out http)) throw new ArgumentException("bad port " + v);
				} else if (a == "--data") {
					DataPath = Path.GetFullPath(v);
				} else throw new ArgumentException("unknown option " + a);
			}
			if (host == null) return;
			AppConfig.SERVER_IP = host;
			AppConfig.SERVER_PORT = port;
			AppConfig.SERVER_URL_HTTP = "http://" + host + ":" + http + "/webhandler?";
		}

		static void Loop() {
			Time.Reset();
			SceneManager.Load(0);
			TimeSpan frame = TimeSpan.FromSeconds(1.0 / FrameRate);
			DateTime next = DateTime.UtcNow;
			while (!quitRequested) {
				try {
					Engine.StartPending();
					RunWork();
					Engine.Frame();
				} catch (Exception e) {
					Debug.LogException(e);
				}
				next += frame;
				TimeSpan wait = next - DateTime.UtcNow;
				if (wait > TimeSpan.Zero) Thread.Sleep(wait);
				else next = DateTime.UtcNow;
			}
			RunWork();
			Engine.SendToAll("OnApplicationQuit");
			Engine.Reset();
			if (exitProcessOnQuit) {
				Console.Out.Flush();
				Environment.Exit(0);
			}
		}

		static void RunWork() {
			while (true) {
				Action a;
				lock (work) {
					if (work.Count == 0) return;
					a = work.Dequeue();
				}
				a();
			}
		}

		// Log

		internal static void WriteLog(string line) {
			lock (logLock) {
				logLines.Add(line);
				if (logLines.Count > LogLimit) logLines.RemoveRange(0, logLines.Count - LogLimit);
				if (log != null) log.WriteLine(line);
			}
		}

		static void Print(string text) {
			lock (logLock) Console.Out.Write(text);
		}

		public static string[] GetLog() { lock (logLock) return logLines.ToArray(); }
		public static void ClearLog() { lock (logLock) logLines.Clear(); }
		public static bool WaitForLog(string text, double seconds) {
			DateTime end = DateTime.UtcNow.AddSeconds(seconds);
			do {
				foreach (string l in GetLog()) if (l.Contains(text)) return true;
				Thread.Sleep(20);
			} while (DateTime.UtcNow < end);
			return false;
		}
	}
}
