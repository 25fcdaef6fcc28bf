/*
 * Drives the player through the cash-out scene against the test server: the prize list, a refusal
 * for a prize the balance can't cover, a paid prize, and afterwards no entry to the shop.
 */
using Xunit;

[Collection ("Player")]
public class CashOutTest {
	[Fact]
	public void CashOutListsThePrizesAndPaysOneFromTheMoney ()
	{
		using (GameSession game = new GameSession ()) {
			game.Register ("winner", "pw");
			game.Execute ("click OutGameAction 9");
			Assert.True (game.WaitForScene ("CashOut"));
			Assert.True (game.WaitForShow ("CashOut3/Name [Text \"Thẻ cào 100.000\"]"));
			Assert.Contains ("LblCashOutText [Text \"Phần quà được gửi trong vòng 24 giờ.\"]", game.Execute ("show"));

			game.Execute ("click CashOut3");
			Assert.True (game.WaitForShow ("Bạn không đủ Xu để đổi phần quà này."));
			game.Execute ("click CashOut2");
			Assert.True (game.WaitForShow ("Bạn đã đổi Thẻ cào 30.000 thành công."));
			// A new account starts with 50,000, so the 30.000 card took 36,000. The client's copy
			// and the server's account must both show the 14,000 left.
			Assert.Equal (14000, BaseGameController.myPlayer.Money);
			Assert.Equal (14000, game.Server.Module<GameServer.AccountModule> ().Find ("winner").Money);

			game.Execute ("click BackAction");
			Assert.True (game.WaitForScene ("HomeScene"));
			game.Execute ("click OutGameAction 9");
			// 14,000 is below the 20,000 the notice asks for, so the same tag now leaves the
			// player on the home scene.
			Assert.True (game.WaitForShow ("Bạn cần 20.000 Xu để vào shop."));
			Assert.Equal ("HomeScene", game.Scene ());
		}
	}
}
