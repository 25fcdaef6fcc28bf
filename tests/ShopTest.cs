/*
 * Tests the shop popup, opened by OutGameAction 3, against the server's ShopModule. Card charges
 * and store purchases are sent to the server, which decides whether they were paid; afterwards the
 * client's money and the server account must agree. ShopModule's CardPaid and StorePaid set the
 * server's answer, and Stores.Store.Paid sets the client store's.
 */
using Xunit;

[Collection ("Player")]
public class ShopTest {
	[Fact]
	public void ShopListsTheServerItemsAndAnswersUnpaid ()
	{
		using (GameSession game = new GameSession ()) {
			game.Register ("shopper", "pw");
			game.Execute ("click OutGameAction 3");
			Assert.True (game.WaitForShow ("ListTab/Tab2 [Text \"Store\"]"));
			Assert.Contains ("ListItem/Item14/TxtRate [Text \"+10%\"]", game.Execute ("show"));

			// With a serial but no pin the client refuses by itself, so no 1601 charge request
			// reaches the server.
			game.Execute ("set TxtSerial 1234567890");
			game.Execute ("click ChargeCardAction");
			Assert.True (game.WaitForShow ("Vui lòng nhập số serial và mã thẻ."));
			Assert.DoesNotContain ("\"mid\":1601", game.ServerLog.ToString ());

			game.Execute ("set TxtPin 998877");
			game.Execute ("click ChargeCardAction");
			Assert.True (game.WaitForShow ("Thẻ không hợp lệ hoặc chưa được thanh toán."));
			// An unpaid card changes nothing: both the client and the server account keep the new
			// account's 50,000.
			Assert.Equal (50000, BaseGameController.myPlayer.Money);
			Assert.Equal (50000, game.Server.Module<GameServer.AccountModule> ().Find ("shopper").Money);

			game.Execute ("click Tab2");
			Assert.True (game.WaitForShow ("ListItem/Item1/btnClick"));
			// The Store tab has no card form, and buying Item1 without payment is refused by the
			// server.
			Assert.DoesNotContain ("TxtSerial", game.Execute ("show"));
			game.Execute ("click Item1/btnClick");
			Assert.True (game.WaitForShow ("Giao dịch chưa được thanh toán."));
			Assert.Equal (50000, BaseGameController.myPlayer.Money);
		}
	}

	[Fact]
	public void APaidCardRaisesTheMoneyByTheTabRateAndClearsTheForm ()
	{
		using (GameSession game = new GameSession ()) {
			// CardPaid is set on the server before the charge, so the card is accepted.
			game.Server.Module<GameServer.ShopModule> ().CardPaid = 50000;
			game.Register ("payer", "pw");
			game.Execute ("click OutGameAction 3");
			Assert.True (game.WaitForShow ("ListTab/Tab1 [Text \"Mobifone\"]"));
			game.Execute ("click Tab1");
			game.Execute ("set TxtSerial 1234567890");
			game.Execute ("set TxtPin 998877");
			game.Execute ("click ChargeCardAction");
			Assert.True (game.WaitForShow ("Nạp thẻ thành công"));
			Assert.Contains ("\"mid\":1601,\"t\":2", game.ServerLog.ToString ());
			// The 550,000 credit is what the server pays for this card on the Mobifone tab, sent
			// as t 2. Afterwards the serial field is emptied.
			Assert.Equal (50000 + 550000, BaseGameController.myPlayer.Money);
			Assert.Equal (600000, game.Server.Module<GameServer.AccountModule> ().Find ("payer").Money);
			Assert.Contains ("TxtSerial [InputField \"\"]", game.Execute ("show"));
		}
	}

	[Fact]
	public void APaidStorePurchaseIsVerifiedByTheServerBeforeTheMoneyIsRaised ()
	{
		// Stores.Store.Paid is static, so the finally block resets it for the collection's other
		// tests, which run one at a time.
		Stores.Store.Paid = true;
		try {
			using (GameSession game = new GameSession ()) {
				GameServer.ShopModule shop = game.Server.Module<GameServer.ShopModule> ();
				shop.StorePaid = true;
				game.Register ("buyer", "pw");
				game.Execute ("click OutGameAction 3");
				Assert.True (game.WaitForShow ("ListTab/Tab2 [Text \"Store\"]"));
				game.Execute ("click Tab2");
				Assert.True (game.WaitForShow ("ListItem/Item2/btnClick"));
				game.Execute ("click Item2/btnClick");
				Assert.True (game.WaitForShow ("Mua thành công"));
				Assert.Equal (50000 + 450000, BaseGameController.myPlayer.Money);
				Assert.Contains ("LblMoney [Text \"500,000\"]", game.Execute ("show"));
				Assert.Equal (500000, game.Server.Module<GameServer.AccountModule> ().Find ("buyer").Money);

				// With the server's StorePaid off, the client store still reports a purchase, but
				// the server refuses it and the money stays at 500,000.
				shop.StorePaid = false;
				game.Execute ("click Item1/btnClick");
				Assert.True (game.WaitForShow ("Giao dịch không hợp lệ hoặc chưa được thanh toán."));
				Assert.Equal (500000, BaseGameController.myPlayer.Money);
				Assert.Equal (500000, game.Server.Module<GameServer.AccountModule> ().Find ("buyer").Money);
			}
		} finally {
			Stores.Store.Paid = false;
		}
	}
}
