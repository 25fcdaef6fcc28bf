using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// One run of the player against the stand-in server on free loopback ports, with its own data
/// folder; disposing it stops both and clears the game's statics for the next test.
/// </summary>
public sealed class GameSession : IDisposable {
	public readonly GameServer.Server Server;
	public readonly StringWriter ServerLog = new StringWriter ();
	public readonly string DataPath;
	readonly bool ownsData;

	public GameSession (bool startServer = true, string dataPath = null, Action<GameServer.Server> setup = null)
	{
		ownsData = dataPath == null;
		DataPath = dataPath ?? Path.Combine (Path.GetTempPath (), "game-test-" + Guid.NewGuid ().ToString ("N"));
		GameServer.Server.Log = TextWriter.Synchronized (ServerLog);
		Server = new GameServer.Server (0, 0, 0);
		if (setup != null) {
			setup (Server);
		}
		Server.Start ();
		int port = Server.TcpPort, http = Server.HttpPort;
		if (!startServer) {
			Server.Stop ();
		}
		Player.Log = TextWriter.Null;
		Player.ClearLog ();
		Player.Start (new[] { "--server", "127.0.0.1:" + port, "--http", http.ToString (), "--data", DataPath });
	}

	public string Execute (string command)
	{
		return Player.Execute (command);
	}

	public string Scene ()
	{
		string scene = null;
		Player.Run (() => scene = SceneManager.GetActiveScene ().name);
		return scene;
	}

	public bool WaitForScene (string name, double seconds = 10)
	{
		DateTime end = DateTime.Now.AddSeconds (seconds);
		while (DateTime.Now < end) {
			if (Scene () == name) {
				return true;
			}
			Thread.Sleep (50);
		}
		return false;
	}

	public bool WaitForShow (string text, double seconds = 10)
	{
		DateTime end = DateTime.Now.AddSeconds (seconds);
		while (DateTime.Now < end) {
			if (Execute ("show").Contains (text)) {
				return true;
			}
			Thread.Sleep (100);
		}
		return false;
	}

	/// <summary>
	/// Registers a new account through the login scene's register view and captcha popup, as a
	/// player would, and waits for the home scene.
	/// </summary>
	public void Register (string name, string pass)
	{
		Assert.True (WaitForScene ("LoginScene"));
		Assert.True (WaitForShow ("1900 6868"));
		Execute ("click RegisterViewAction");
		Execute ("set TxtRegUserName " + name);
		Execute ("set TxtRegPass " + pass);
		Execute ("set TxtRegRePass " + pass);
		Execute ("click RegisterAccountAction");
		Assert.True (WaitForShow ("mã bảo mật"));
		Execute ("set TxtCapCha " + Captcha ());
		Execute ("click CapChaAction");
		Assert.True (WaitForScene ("HomeScene"));
	}

	/// <summary>
	/// Logs an account of the server in through the login scene's fields and waits for the home scene.
	/// </summary>
	public void LogIn (string name, string pass)
	{
		Assert.True (WaitForShow ("1900 6868"));
		Execute ("set TxtUserName " + name);
		Execute ("set TxtPass " + pass);
		Execute ("click LoginAction");
		Assert.True (WaitForScene ("HomeScene"));
	}

	/// <summary>
	/// The match the table scene shows, once its controller has taken the join reply (GlobalData's
	/// copy is read once and cleared).
	/// </summary>
	public MatchManager Match (double seconds = 10)
	{
		DateTime end = DateTime.Now.AddSeconds (seconds);
		MatchManager match = null;
		while (match == null && DateTime.Now < end) {
			Player.Run (() => {
				Component table = Player.SceneController;
				FieldInfo f = table == null ? null : table.GetType ().GetField ("_MatchManager");
				MatchManager m = f == null ? null : (MatchManager)f.GetValue (table);
				match = m != null && m.Match_id != null ? m : null;
			});
			if (match == null) {
				Thread.Sleep (50);
			}
		}
		return match;
	}

	/// <summary>
	/// Logs "lan" in and joins the seeded tier-1 table of the game with the tier's bet number bet from the room list.
	/// </summary>
	public GameServer.Table Join (int gameId, int bet, string scene)
	{
		GameServer.Table t = Server.Module<GameServer.RoomModule> ().Tables.First (x => x.GameId == gameId && x.Tier == 1 && x.MinBet == GameServer.RoomModule.TierBets [0] [bet]);
		Server.Module<GameServer.AccountModule> ().Add ("lan", "pw");
		LogIn ("lan", "pw");
		// The home's own request (the launcher's Tai Xiu time) is answered before the room list is asked for.
		Assert.True (WaitForShow ("TimeTaiXiu/CounterTime [Text \""));
		Execute ("click Game" + gameId);
		Assert.True (WaitForShow ("ListMatchUI/" + t.MatchId + " [Button]"));
		Execute ("click " + t.MatchId);
		Assert.True (WaitForScene (scene));
		Assert.NotNull (Match ());
		return t;
	}

	/// <summary>
	/// Makes the server push a reply (JSON, single quotes allowed) to the players at the table, as its table flow does.
	/// </summary>
	public void Push (GameServer.Table t, string reply)
	{
		lock (Server.Sync) {
			Server.Module<GameServer.TableModule> ().Push (t, Newtonsoft.Json.Linq.JObject.Parse (reply));
		}
	}

	public string Captcha ()
	{
		return Regex.Match (Execute ("show"), "mã bảo mật (\\d+)").Groups [1].Value;
	}

	public void Dispose ()
	{
		Player.Stop ();
		Server.Stop ();
		UDPConnection.applicationIsQuitting = false;
		BaseGameController.appConfig = null;
		BaseGameController.myPlayer = null;
		BaseGameController.topController = null;
		BaseGameController.popupLoading = null;
		BaseGameController.PopupTaiXiu = null;
		BaseGameController.MiniGame = null;
		BaseGameController.ListShop.Clear ();
		GlobalData.ListRespone.Clear ();
		GlobalData.matchManager = null;
		GlobalData.newGame = null;
		typeof (GameUIInstance).GetField ("s_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue (null, null);
		if (ownsData && Directory.Exists (DataPath)) {
			Directory.Delete (DataPath, true);
		}
	}
}
