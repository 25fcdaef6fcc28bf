// Part of the stand-in game server (stubs/GameServer): the console entry point, mono GameServer.exe [--port 6668] [--http 8181] [--client-port 8868].
using System;
using System.Threading;

namespace GameServer {
	static class Program {
		static int Main(string[] args) {
			int port = 6668, http = 8181, client = 8868;
			try {
				for (int i = 0; i < args.Length; i++) {
					switch (args[i]) {
						case "--port": port = int.Parse(args[++i]); break;
						case "--http": http = int.Parse(args[++i]); break;
						case "--client-port": client = int.Parse(args[++i]); break;
						case "-h": case "--help": Usage(); return 0;
						default: throw new ArgumentException("unknown argument " + args[i]);
					}
				}
			} catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException || e is OverflowException) {
				Console.Error.WriteLine(e.Message);
				Usage();
				return 2;
			}
			var server = new Server(port, http, client);
			server.Start();
			var done = new ManualResetEvent(false);
			Console.CancelKeyPress += (s, e) => { e.Cancel = true; done.Set(); };
			done.WaitOne();
			server.Stop();
			return 0;
		}

		static void Usage() { Console.Error.WriteLine("usage: mono GameServer.exe [--port 6668] [--http 8181] [--client-port 8868]"); }
	}
}
