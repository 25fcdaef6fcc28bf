/*
 * Plays Ba Cay through a GameSession, clicking controls by name and checking the shown UI as text
 * lines. The first test fixes both decks through TableModule.Shuffle and follows the player
 * through a won bet, a fold and the way back to RoomScene. The second pushes a deal naming a
 * departed uid, and the third clears the table of others. The last calls EndgameBacayStatus
 * directly over a table of cases.
 */
using System;
using System.Linq;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection ("Player")]
public class BacayTest {
	[Fact]
	public void APlayerBetsAgainstTheDrawnDealerFoldsTheNextMatchAndQuits ()
	{
		using (GameSession game = new GameSession ()) {
			TableModule tables = game.Server.Module<TableModule> ();
			tables.StandInDelay = TimeSpan.FromSeconds (0.5);
			// Seats: the owner, a second stand-in, the player. The draw gives the owner the top card (41); then 5, 4 and 8
			// points; the next match the dealer holds 8 points, the stand-in 4.
			tables.Shuffle = x => (x.MatchNum == 1 ? new[] { 41, 5, 6, 2, 3, 10, 4, 13, 26, 8, 23, 24 } : new[] { 8, 23, 24, 4, 13, 26, 41, 5, 6 }).ToList ();
			Table t = game.Join (1, 2, "Ba Cay");
			string dealer = t.Seats [0].Account.Name;
			Assert.True (game.WaitForShow ("BtnReady [Button]"));
			game.Execute ("click BtnReady");

			Assert.True (game.WaitForShow ("ListPlayerUI[1]/OnHandCardView/c41 [Image c41]"));
			Assert.Contains ("ListPlayerUI[0]/OnHandCardView/c6 [Image c6]", game.Execute ("show"));
			Assert.Equal (t.Seats [0].Account.Uid, game.Match ().OwnerID);
			Assert.True (game.WaitForShow ("MatchStatus [Text \"ĐẶT CƯỢC\"]"));
			// Nine card_default images: three cards for each of three seats.
			Assert.Equal (9, game.Execute ("show").Split ('\n').Count (l => l.Contains ("/OnHandCardView/card [Image card_default]")));
			game.Execute ("click BtnTo");
			game.Execute ("click SelectBtnPlus");
			Assert.Contains ("ToPopUp/BetText/LblMoneyBet [Text \"1,400\"]", game.Execute ("show"));
			game.Execute ("click CallPopupAction");
			Assert.True (game.WaitForShow ("ListPlayerUI[0]/OnHandCardView/c8 [Image c8]"));

			Assert.True (game.WaitForShow ("MatchStatus [Text \"KẾT QUẢ\"]"));
			string end = game.Execute ("show");
			Assert.Contains ("Message [Text \"Chương " + dealer + " thua 900\"]", end);
			Assert.Contains ("WinOwner/Money [Text \"THẮNG 1,400 Xu\"]", end);
			string[] results = { "[0]/Point [Text \"8\"]", "[0]/MoneyWin [Text \"+1,400\"]", "[1]/Point [Text \"5\"]", "[1]/MoneyWin [Text \"-900\"]",
				"[1]/EndGame/Win [Image thua]", "[2]/Point [Text \"4\"]", "[2]/MoneyWin [Text \"-500\"]" };
			foreach (string r in results) {
				Assert.Contains ("ListPlayerUI" + r, end);
			}
			Assert.True (game.WaitForShow ("ListPlayerUI[2]/OnHandCardView/c13 [Image c13]"));

			// The dealer stays; the player folds and loses the minimum bet, the dealer wins from everyone.
			Assert.True (game.WaitForShow ("BtnReady [Button]"));
			game.Execute ("click BtnReady");
			Assert.True (game.WaitForShow ("BacayViewController/BtnUpBo [Button]"));
			game.Execute ("click BtnUpBo");
			// The dealer's 1,000 is 500 from each of the other two, the player's share showing as
			// -500 below.
			Assert.True (game.WaitForShow ("Message [Text \"Chương " + dealer + " thắng 1,000\"]"));
			end = game.Execute ("show");
			Assert.Contains ("ListPlayerUI[1]/EndGame/Win [Image ca_lang_sang_tien]", end);
			Assert.Contains ("ListPlayerUI[0]/MoneyWin [Text \"-500\"]", end);

			Assert.True (game.WaitForShow ("BtnReady [Button]"));
			game.Execute ("click BackAction");
			game.Execute ("click btn1");
			Assert.True (game.WaitForScene ("RoomScene"));
			// 50,900 carries the +1,400 of the first match and the -500 of the fold.
			Assert.True (game.WaitForShow ("PlayerUI/LblMoney [Text \"50,900\"]"));
		}
	}

	[Fact]
	public void ADealListingAPlayerWhoLeftDealsTheOthers ()
	{
		using (GameSession game = new GameSession ()) {
			// A one-minute StandInDelay, against half a second in the first test, keeps that delay
			// from running out during this test.
			game.Server.Module<TableModule> ().StandInDelay = TimeSpan.FromMinutes (1);
			Table t = game.Join (1, 2, "Ba Cay");
			int a = t.Seats [0].Account.Uid, b = t.Seats [1].Account.Uid, me = BaseGameController.myPlayer.Uid;
			// Uid 999 left between the deal and its arrival.
			game.Push (t, "{'mid':1112,'code':1,'matchNum':1,'11':'3#4#5','uid':" + me + ",'28':100,'29':5000,'order':[{'id':" + a + "},{'id':999},{'id':" + b
				+ "},{'id':" + me + "}],'33':[{'uid':" + a + ",'30':900,'23':0},{'uid':999,'30':0,'23':0},{'uid':" + me + ",'30':50000,'23':0}]}");
			// The nine card_default images are three cards for each seat still held, so uid 999,
			// listed in order and in the second list, gets none.
			Assert.True (game.WaitForShow ("MatchStatus [Text \"ĐẶT CƯỢC\"]"));
			Assert.Equal (9, game.Execute ("show").Split ('\n').Count (l => l.Contains ("/OnHandCardView/card [Image card_default]")));
		}
	}

	[Fact]
	public void ADealerWhoDoesNotStartIsPutOutWithoutAnError ()
	{
		using (GameSession game = new GameSession ()) {
			TableModule tables = game.Server.Module<TableModule> ();
			tables.OwnerWait = TimeSpan.FromSeconds (1);
			Table t = game.Join (1, 2, "Ba Cay");
			// Seats[0] is read afresh for each call, so the two calls name whoever sits first at
			// that moment.
			tables.Leave (t, t.Seats [0].Account.Uid);
			tables.Leave (t, t.Seats [0].Account.Uid);
			Assert.True (game.WaitForShow ("BtnStart [Button]"));
			game.Server.Module<RoomModule> ().SeatStandIns (t, 1);
			Assert.True (game.WaitForShow ("Bạn đã bị đuổi vì không bắt đầu trận đấu."));
			game.Execute ("wait 1");
			// The player's own seat is gone from the match, so its buttons are left as they are.
			Assert.DoesNotContain (Player.GetLog (), l => l.Contains ("].UpdateMyPlayerStatus ("));
		}
	}

	[Fact]
	public void TheEndMarkShowsTheDealerWinningOrLosingAgainstEveryoneAndThePoints ()
	{
		BacayPlayControler seat = ((GameObject)Resources.Load ("test/BacaySeat")).GetComponent<BacayPlayControler> ();
		// Dealer 7 with WinMoney and countWin, all of 4 players: the mark shown.
		object[][] cases = { new object[] { 7, 900L, 1, "ca_lang_sang_tien" }, new object[] { 7, 900L, 2, "thang" }, new object[] { 7, -900L, 3, "Icon_Phat-luong" },
			new object[] { 7, -900L, 2, "thua" }, new object[] { 8, 500L, 3, "thang" }, new object[] { 8, -500L, 1, "thua" } };
		// For the dealer, uid 7, +900 gives ca_lang_sang_tien with countWin 1 but thang with 2,
		// and -900 gives Icon_Phat-luong with 3 but thua with 2; for uid 8 only the sign of
		// WinMoney decides in these cases.
		foreach (object[] c in cases) {
			BacayEndModel end = new BacayEndModel { Uid = (int)c [0], WinMoney = (long)c [1], Point = "5 điểm" };
			seat.EndgameBacayStatus (end, 7, (int)c [2], 4);
			Assert.Equal ((string)c [3], seat.EndGame.GetComponent<EndMatchImageComponent> ().Win.GetComponentInChildren<Image> ().sprite.name);
		}
		// The seat is reused, so these read the last case: "5 điểm" shows as 5 and WinMoney -500
		// as -500.
		Assert.Equal ("5", seat.Point.GetComponentInChildren<Text> ().text);
		Assert.Equal ("-500", seat.MoneyWin.text);
	}
}
