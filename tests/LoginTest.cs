/*
 * Covers the login scene: registration with a captcha, then automatic login on a later run with
 * the same data folder. It also covers name-and-password login with empty and wrong passwords,
 * register errors caught by the client or by the server, the captcha-gated guest quick play, and
 * Facebook login through its OpenID request.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[Collection ("Player")]
public class LoginTest {
	[Fact]
	public void RegisterWithCaptchaThenLogInAndAutoLogIn ()
	{
		// The data folder is passed in, so the sessions don't delete it and the second one reads
		// the first one's saved prefs; the test deletes the folder itself at the end.
		string data = Path.Combine (Path.GetTempPath (), "game-test-" + Guid.NewGuid ().ToString ("N"));
		using (GameSession game = new GameSession (dataPath: data)) {
			game.Register ("alice", "secret");
			GameServer.Account account = game.Server.Module<GameServer.AccountModule> ().Find ("alice");
			Assert.Equal (account.Uid, BaseGameController.myPlayer.Uid);
			Assert.Equal (50000, BaseGameController.myPlayer.Money);
			Assert.Contains ("\"alice\"", game.Execute ("show"));
		}
		// The saved prefs must not hold the password as plain text.
		Assert.DoesNotContain ("secret", File.ReadAllText (Path.Combine (data, "prefs.txt")));
		using (GameSession game = new GameSession (dataPath: data)) {
			// Each session has a fresh server, so the account is added again. No click follows:
			// the saved login alone reaches the home scene.
			game.Server.Module<GameServer.AccountModule> ().Add ("alice", "secret");
			Assert.True (game.WaitForScene ("HomeScene"));
			Assert.Equal ("alice", BaseGameController.myPlayer.UserName);
		}
		Directory.Delete (data, true);
	}

	[Fact]
	public void LogInWithNameAndPassword ()
	{
		using (GameSession game = new GameSession ()) {
			game.Server.Module<GameServer.AccountModule> ().Add ("bob", "pw");
			Assert.True (game.WaitForShow ("1900 6868"));
			game.Execute ("set TxtUserName bob");
			game.Execute ("click LoginAction");
			game.Execute ("wait 0.3");
			// With the password still empty, no login request (mid 1000) reached the server.
			Assert.DoesNotContain ("\"mid\":1000", game.ServerLog.ToString ());
			game.Execute ("set TxtPass wrong");
			game.Execute ("click LoginAction");
			Assert.True (game.WaitForShow ("Tên đăng nhập hoặc mật khẩu không đúng."));
			game.Execute ("click Notification(Clone)/Dialog/btnClose");
			game.Execute ("wait 0.3");
			Assert.DoesNotContain ("Notification(Clone)", game.Execute ("show"));
			game.Execute ("set TxtPass pw");
			game.Execute ("click LoginAction");
			Assert.True (game.WaitForScene ("HomeScene"));
			Assert.Equal ("bob", BaseGameController.myPlayer.UserName);
		}
	}

	[Fact]
	public void RegisterErrorsStayOnTheLoginScene ()
	{
		using (GameSession game = new GameSession ()) {
			game.Server.Module<GameServer.AccountModule> ().Add ("taken", "pw");
			Assert.True (game.WaitForShow ("1900 6868"));
			game.Execute ("click RegisterViewAction");
			game.Execute ("set TxtRegUserName taken");
			game.Execute ("set TxtRegPass a");
			game.Execute ("set TxtRegRePass b");
			game.Execute ("click RegisterAccountAction");
			Assert.True (game.WaitForShow ("Mật khẩu nhập lại không đúng."));

			game.Execute ("set TxtRegRePass a");
			game.Execute ("click RegisterAccountAction");
			Assert.True (game.WaitForShow ("mã bảo mật"));
			// A wrong captcha is caught by the client: no register request (mid 1115) reaches the
			// server.
			game.Execute ("set TxtCapCha 0");
			game.Execute ("click CapChaAction");
			Assert.True (game.WaitForShow ("Mã nhập không đúng."));
			Assert.DoesNotContain ("\"mid\":1115", game.ServerLog.ToString ());

			game.Execute ("set TxtCapCha " + game.Captcha ());
			game.Execute ("click CapChaAction");
			// Only the server knows the name is taken, so this error comes after a correct
			// captcha.
			Assert.True (game.WaitForShow ("Tên đăng nhập đã tồn tại."));
			Assert.Equal ("LoginScene", game.Scene ());
		}
	}

	[Fact]
	public void QuickPlayAsksTheCaptchaOnTheFirstRunThenLogsInAGuest ()
	{
		using (GameSession game = new GameSession ()) {
			Assert.True (game.WaitForShow ("1900 6868"));
			game.Execute ("click QuickPlayAction");
			Assert.True (game.WaitForShow ("mã bảo mật"));
			game.Execute ("set TxtCapCha " + game.Captcha ());
			game.Execute ("click CapChaAction");
			Assert.True (game.WaitForScene ("HomeScene"));
			// The account the server made for the quick play is a guest, and the first-run flag is
			// cleared.
			Assert.True (game.Server.Module<GameServer.AccountModule> ().Find (BaseGameController.myPlayer.UserName).Guest);
			Assert.False (BaseGameController.appConfig.FirstAppRunning);
		}
	}

	[Fact]
	public void FacebookLoginGoesThroughTheOpenIdLogin ()
	{
		using (GameSession game = new GameSession ()) {
			Assert.True (game.WaitForShow ("1900 6868"));
			// The session ends after the sign-in's answer and before the name query's: the error shows
			// and the loading closes.
			Player.Run (() => {
				((LoginController)Player.SceneController).LoginWithFbAction ();
				UnityMainThreadDispatcher.Instance ().Update ();
				Facebook.Unity.FB.LogOut ();
			});
			Assert.True (game.WaitForShow ("Login cancelled by Player"));
			game.Execute ("wait 1");
			Assert.DoesNotContain ("PopUpLoading", game.Execute ("show"));
			game.Execute ("click btnClose");

			game.Execute ("click LoginWithFbAction");
			Assert.True (game.WaitForScene ("HomeScene"));
			// The new account is the last one the server holds, and its OpenId matches the
			// signed-in Facebook user.
			GameServer.Account account = game.Server.Module<GameServer.AccountModule> ().Accounts.Last ();
			Assert.Equal (Facebook.Unity.AccessToken.CurrentAccessToken.UserId, account.OpenId);
			// The Facebook login leaves 3 as the last login channel.
			Assert.Equal (3, BaseGameController.appConfig.LastChanelLogin);
		}
	}
}
