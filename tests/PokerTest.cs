using System;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

[Collection ("Player")]
public class PokerTest {
	/// <summary>
	/// Counts the server log lines that record a request from the client with the given mid. The
	/// comma after the number keeps mid 1104 from also matching a longer id such as 11040.
	/// </summary>
	static int Requests (GameSession game, int mid)
	{
		return game.ServerLog.ToString ().Split ('\n').Count (l => l.Contains ("<- {\"req\":[{\"mid\":" + mid + ","));
	}

	[Fact]
	public void APlayerBetsEveryRoundOfAPokerHandToTheEndAndFoldsTheNext ()
	{
		using (GameSession game = new GameSession ()) {
			TableModule tables = game.Server.Module<TableModule> ();
			tables.StandInDelay = TimeSpan.FromSeconds (1);
			// The stand-in (dealt first) holds 3 and 4, the player two aces; the board is A, 8, 9, 10, J.
			tables.Shuffle = x => new[] { 3, 17, 1, 14, 27, 8, 22, 36, 50 }.ToList ();
			Table t = game.Join (3, 0, "Poker");
			Assert.True (game.WaitForShow ("BtnReady [Button]"));
			game.Execute ("click BtnReady");

			// The player is the small blind and acts first; the stand-in's cards are face down.
			Assert.True (game.WaitForShow ("ListPlayerUI[0]/OnHandCardView/c14 [Image c14]"));
			string deal = game.Execute ("show");
			Assert.Contains ("ListPlayerUI[0]/OnHandCardView/c1 [Image c1]", deal);
			Assert.Contains ("ListPlayerUI[1]/OnHandCardView/card [Image card_default]", deal);
			Assert.Contains ("ListPlayerUI[1]/Dealer/data [Text \"BB\"]", deal);
			Assert.Contains ("BtnXemBai [Button] [Text \"THEO 50\"]", deal);
			game.Execute ("click BtnXemBai");
			// Once the bet is sent, the call button must turn disabled and refuse a second click,
			// so exactly one 1104 request is logged.
			Assert.True (game.WaitForShow ("BtnXemBai [Button disabled]"));
			Assert.StartsWith ("not interactable", game.Execute ("click BtnXemBai"));
			Assert.Equal (1, Requests (game, 1104));

			// The flop; the player raises through the popup (a fifth of its range, capped at 50 minimum bets).
			Assert.True (game.WaitForShow ("GeneralCard/c22 [Image c22]"));
			Assert.True (game.WaitForShow ("BtnXemBai [Button] [Text \"XEM BÀI\"]"));
			// BtnTo opens the raise popup, and one SelectBtnPlus step moves the amount to 1,000
			// before CallPopupAction sends the raise.
			game.Execute ("click BtnTo");
			game.Execute ("click SelectBtnPlus");
			Assert.Contains ("ToPopUp/BetText/LblMoneyBet [Text \"1,000\"]", game.Execute ("show"));
			game.Execute ("click CallPopupAction");
			Assert.True (game.WaitForShow ("GeneralCard/c36 [Image c36]"));
			// The test waits for BtnAllIn after the turn card is shown, so the all-in click lands
			// on the player's next turn.
			Assert.True (game.WaitForShow ("PokerViewController/BtnAllIn [Button]"));
			game.Execute ("click BtnAllIn");

			// The stand-in calls, the river comes and the hands are shown: the player's three aces win.
			Assert.True (game.WaitForShow ("ListPlayerUI[0]/LblMoneyChange [Text \"+50,000\"]"));
			Assert.True (game.WaitForShow ("GeneralCard/c50 [Image c50]"));
			Assert.True (game.WaitForShow ("ListPlayerUI[1]/OnHandCardView/c17 [Image c17]"));
			string end = game.Execute ("show");
			Assert.Contains ("ListPlayerUI[0]/OnHandCardView/CardType/ImgCardType [Image text_sam_co]", end);
			Assert.Contains ("ListPlayerUI[1]/OnHandCardView/CardType/ImgCardType [Image text_bai_cao]", end);
			Assert.Contains ("ListPlayerUI[1]/LblMoneyChange [Text \"-50,000\"]", end);
			Assert.Contains ("TotalBet [Text \"Tổng: 100K\"]", end);
			// Three 1104 requests in all: the call, the raise and the all-in.
			Assert.Equal (3, Requests (game, 1104));
			Assert.True (game.WaitForShow ("BtnReady [Button]"));
			// After the payout the seat's money reads 100K, and the board cards are cleared before
			// the next hand.
			Assert.Contains ("ListPlayerUI[0]/UserUI/LblMoney [Text \"100K\"]", game.Execute ("show"));
			Assert.DoesNotContain ("GeneralCard/c", game.Execute ("show"));

			// The next hand the button moves to the player; the stand-in calls and the player folds.
			game.Execute ("click BtnReady");
			Assert.True (game.WaitForShow ("ListPlayerUI[0]/Dealer/data [Text \"BB\"]"));
			Assert.True (game.WaitForShow ("BtnXemBai [Button] [Text \"XEM BÀI\"]"));
			game.Execute ("click BtnUpBo");
			Assert.True (game.WaitForShow ("ListPlayerUI[1]/LblMoneyChange [Text \"+100\"]"));
			Assert.Equal (99900, game.Server.Module<AccountModule> ().Find ("lan").Money);
			Assert.True (game.WaitForShow ("BtnReady [Button]"));
		}
	}

	[Fact]
	public void ABetOfAPlayerWhoLeftStillPassesTheTurn ()
	{
		using (GameSession game = new GameSession ()) {
			game.Server.Module<TableModule> ().StandInDelay = TimeSpan.FromSeconds (1);
			Table t = game.Join (3, 0, "Poker");
			Assert.True (game.WaitForShow ("BtnReady [Button]"));
			game.Execute ("click BtnReady");
			// Waiting for THEO 50 makes sure the hand has started and the player's turn is shown
			// before the foreign bet is pushed.
			Assert.True (game.WaitForShow ("BtnXemBai [Button] [Text \"THEO 50\"]"));
			// Uid 999 is no longer at the table when its raise comes; the turn comes back with 300 to call.
			game.Push (t, "{'mid':1104,'code':1,'c':999,'k':" + BaseGameController.myPlayer.Uid + ",'g':300,'h':5000,'f':2,'m':false,'e':0,'d':300}");
			Assert.True (game.WaitForShow ("BtnXemBai [Button] [Text \"THEO 300\"]"));
		}
	}

	[Fact]
	public void TheBoardAddsTheFlopThenEachCard ()
	{
		// reset clears the board first. addCard returns the whole board: it takes the three flop
		// cards as one string, then appends each later card after a '#'.
		PokerComponent poker = new PokerComponent ();
		poker.reset ();
		Assert.Equal ("3#17#40", poker.addCard ("3#17#40"));
		Assert.Equal ("3#17#40#5", poker.addCard ("5"));
		Assert.Equal ("3#17#40#5#52", poker.addCard ("52"));
	}

	[Fact]
	public void TheRaisePopupRangesFromTheCallToTheMaximumCappedAtFiftyMinimumBets ()
	{
		BetCallController popup = ((GameObject)Resources.Load ("test/RaisePopup")).GetComponent<BetCallController> ();
		// Call 200, maximum 1200, minimum bet 100. Each plus step is a fifth of the 1000 range, so
		// 200 becomes 400. Five more steps stop at the 1200 maximum, and minus goes back one step
		// to 1000.
		popup.setBetValue (200, 1200, 100);
		Assert.Equal (200, popup.Curbet);
		popup.SelectBtnPlus ();
		Assert.Equal (400, popup.Curbet);
		for (int i = 0; i < 5; i++) {
			popup.SelectBtnPlus ();
		}
		Assert.Equal (1200, popup.Curbet);
		popup.SelectBtnMinus ();
		Assert.Equal (1000, popup.Curbet);
		// With a 50,000 maximum the range is capped by the 100 minimum bet. One step from 500
		// therefore lands on 1,500, not a fifth of 49,500.
		popup.setBetValue (500, 50000, 100);
		popup.SelectBtnPlus ();
		Assert.Equal (1500, popup.Curbet);
		// ListMajorTick is private, so it is read by reflection; its first label reads 1,000, the
		// same as the step just taken.
		Assert.Equal ("1,000", ((UnityEngine.UI.Text[])typeof (BetCallController).GetField ("ListMajorTick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue (popup)) [0].text);
	}
}
