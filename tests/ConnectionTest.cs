/*
 * Checks the client's link to the test server. It covers the keep-alive ping and its answer, how
 * reply frames are cut from the byte stream, a server kick, the idle logout, a stopped and
 * restarted server, and loss of internet. Private timers and fields are read and set by reflection
 * on the game's thread through Player.Run. The server log is read to count what the client sent.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using Xunit;

[Collection ("Player")]
public class ConnectionTest {
	/// <summary>
	/// Flags for the private instance fields reached by reflection below.
	/// </summary>
	const BindingFlags Field = BindingFlags.Instance | BindingFlags.NonPublic;

	// The scene's keep-alive timer (the controller's pingServer) is brought to its next tick.
	static void PingSoon ()
	{
		Player.Execute ("wait 0.5");
		Player.Run (() => ((SysazaTimer)typeof (BaseGameController).GetField ("pingServer", Field).GetValue (BaseGameController.topController)).timeRemaining = 0.2f);
	}

	static int Pings (GameSession game)
	{
		// N ping lines split the log into N+1 pieces, so one is taken off; a log with no ping
		// gives 0.
		return game.ServerLog.ToString ().Split (new[] { "-> {\"mid\":97,\"code\":1}" }, StringSplitOptions.None).Length - 1;
	}

	[Fact]
	public void AnIdlePlayerPingsTheServerWhichAnswers ()
	{
		using (GameSession game = new GameSession ()) {
			game.Register ("keeper", "pw");
			Assert.Equal (0, Pings (game));
			// The link check keeps a healthy link.
			bool ready = false;
			Player.Run (() => { UDPConnection.getInstance ().checkConnection (); ready = UDPConnection.getInstance ().Ready; });
			Assert.True (ready);
			// isDebug is static. The awaited response line appears only while it is on, and the
			// finally turns it off again before later tests run.
			MPHelper.isDebug = true;
			try {
				PingSoon ();
				Assert.True (Player.WaitForLog ("[UDPConnection]response: {\"res\":[{\"mid\":97,\"code\":1}]}", 5));
			} finally {
				MPHelper.isDebug = false;
			}
			// Exactly one ping went out, so registering sent none.
			Assert.Equal (1, Pings (game));
			Assert.Equal ("HomeScene", game.Scene ());
		}
	}

	[Fact]
	public void FramesJoinedInOneWriteSplitOverTwoOrOverTheReadSizeAreEachTaken ()
	{
		using (GameSession game = new GameSession ()) {
			game.Register ("framed", "pw");
			game.Execute ("wait 1");
			// 100 GUIDs of 32 hex digits each make a 3,200-character message, well over the 1,024
			// checked next.
			string big = string.Concat (Enumerable.Range (0, 100).Select (i => Guid.NewGuid ().ToString ("N")));
			byte[] split = Note ("split frame");
			Assert.True (Note (big).Length > 1024);
			// Four writes: two frames joined in one, the big frame alone, then the split frame's
			// first byte alone and its rest in a second write.
			game.Server.FindSession ("framed").Write (Note ("joined one").Concat (Note ("joined two")).ToArray (), Note (big), split.Take (1).ToArray (), split.Skip (1).ToArray ());
			foreach (string text in new[] { "joined one", "joined two", big, "split frame" }) {
				Assert.True (game.WaitForShow (text));
			}
		}
	}

	// A reply frame whose message the game shows.
	static byte[] Note (string msg)
	{
		// The message goes into the JSON unescaped, so it must hold no quote or backslash; the
		// texts used here hold neither.
		return GameServer.Frames.Reply ("{\"res\":[{\"mid\":97,\"code\":2,\"msg\":\"" + msg + "\"}]}");
	}

	[Fact]
	public void AServerKickShowsItsMessageAndLogsOut ()
	{
		using (GameSession game = new GameSession ()) {
			game.Register ("kicked", "pw");
			// Registration leaves the last login channel at 1; the kick sets it back to 0.
			Assert.Equal (1, BaseGameController.appConfig.LastChanelLogin);
			Assert.True (game.Server.Kick ("kicked", "Tài khoản đăng nhập ở nơi khác."));
			Assert.True (game.WaitForShow ("Tài khoản đăng nhập ở nơi khác."));
			Assert.True (game.WaitForScene ("LoginScene"));
			Assert.Equal (0, BaseGameController.appConfig.LastChanelLogin);
			Assert.Contains ("Tài khoản đăng nhập ở nơi khác.", game.Execute ("show"));
		}
	}

	[Fact]
	public void APingAfterFiveIdleMinutesLogsOut ()
	{
		using (GameSession game = new GameSession ()) {
			game.Register ("sleeper", "pw");
			// The home scene's own requests (shop list, launcher time) go out first.
			game.Execute ("wait 1");
			// 301 seconds back puts the last request one second past five minutes. It is set after
			// the wait above, once the home's own requests are done.
			Player.Run (() => typeof (UDPConnection).GetField ("mLast_Request_Time", Field).SetValue (UDPConnection.getInstance (), DateTime.Now.AddSeconds (-301)));
			PingSoon ();
			Assert.True (game.WaitForShow ("Bạn bị đẩy ra do quá lâu không có tương tác game."));
			Assert.True (game.WaitForScene ("LoginScene"));
			// No ping appears in the log: the idle check logged out without sending it.
			Assert.Equal (0, Pings (game));
		}
	}

	[Fact]
	public void AStoppedServerShowsTheConnectionErrorAndTheRestartedOneTakesTheLogin ()
	{
		const string Lost = "Kết nối với máy chủ bị lỗi, vui lòng đăng nhập lại để tiếp tục chơi.";
		using (GameSession game = new GameSession ()) {
			game.Register ("lost", "pw");
			game.Server.Stop ();
			// The first write after the server's close still goes into the socket; the next one fails.
			PingSoon ();
			game.Execute ("wait 1");
			PingSoon ();
			Assert.True (game.WaitForShow (Lost));
			Assert.True (game.WaitForScene ("LoginScene"));
			// Logging in while it is down: the connect fails with the same notice.
			game.Execute ("wait 0.5");
			game.Execute ("click LoginAction");
			// Lost is used as a pattern here. Two matches mean the ping's notice and the failed
			// connect's notice are both still shown.
			Assert.True (Until (() => Regex.Matches (game.Execute ("show"), Lost).Count == 2));
			// Once the server is back, the same login button reaches the home scene as the same
			// account.
			game.Server.Start ();
			game.Execute ("wait 0.5");
			game.Execute ("click LoginAction");
			Assert.True (game.WaitForScene ("HomeScene"));
			Assert.Equal ("lost", BaseGameController.myPlayer.UserName);
		}
	}

	[Fact]
	public void WithoutInternetTheNoticesShowAndTheGameTurnsToLogin ()
	{
		const string Offline = "[Text \"Không có kết nối internet, vui lòng kiểm tra lại kết nối mạng.\"]";
		using (GameSession game = new GameSession ()) {
			game.Register ("offline", "pw");
			// A ping to the server that gets no reply does not stop the check.
			Ping.Answers = false;
			try {
				// Reachability is set on the game's thread. The finally restores Ping.Answers
				// because it is static.
				Player.Run (() => Application.internetReachability = NetworkReachability.NotReachable);
				Assert.True (game.WaitForScene ("LoginScene"));
			} finally {
				Ping.Answers = true;
			}
			// PingToServer's notice (kept over the scene change) and SocketReceivedThread's, whose close reloads the login.
			Assert.True (game.WaitForShow ("notification(Clone)/Dialog/contentText " + Offline));
			Assert.True (game.WaitForShow ("Notification(Clone)/Dialog/contentText " + Offline));
			Player.Run (() => Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork);
			// The login controller is kept before the notice closes; a different one afterwards
			// shows the scene was loaded again.
			Component login = Player.SceneController;
			game.Execute ("click Notification(Clone)/Dialog/btnClose");
			Assert.True (Until (() => !game.Execute ("show").Contains ("Notification(Clone)")));
			Assert.Equal ("LoginScene", game.Scene ());
			Assert.NotSame (login, Player.SceneController);
		}
	}

	static bool Until (Func<bool> done)
	{
		// Polls the condition for up to 10 seconds and returns false if it never holds.
		return SpinWait.SpinUntil (done, 10000);
	}
}
