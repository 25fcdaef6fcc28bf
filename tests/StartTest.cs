/*
 * Starts the client with and without the in-process server and checks the first screen. With the
 * server, that is the login scene showing config data after a 1506 request; without it, the
 * client's connection error.
 */
using Xunit;

[Collection ("Player")]
public class StartTest {
	[Fact]
	public void StartLoadsTheConfigThenShowsTheLoginScreen ()
	{
		using (GameSession game = new GameSession ()) {
			Assert.True (game.WaitForScene ("LoginScene"));
			Assert.True (game.WaitForShow ("1900 6868"));
			string screen = game.Execute ("show");
			Assert.Contains ("\"1.0@9\"", screen);
			Assert.Contains ("\"mid\":1506", game.ServerLog.ToString ());
		}
	}

	[Fact]
	public void WithTheServerDownTheClientShowsItsConnectionError ()
	{
		using (GameSession game = new GameSession (false)) {
			Assert.True (game.WaitForShow ("Kết nối với máy chủ bị lỗi"));
			Assert.Contains ("scene:", game.Execute ("show"));
		}
	}
}
