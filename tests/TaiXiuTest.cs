/*
 * Tests the Tai Xiu mini game popup against the server's TaiXiuModule, which runs rounds on a
 * timer and records each round's result. Each test starts a session with short rounds and a
 * freshly named account, opens the popup and bets through clicks. It then polls the module's round
 * number, results and dice. The outcome is read from the server, so the expected money and images
 * follow whichever side won.
 */
using System;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using Xunit;

[Collection ("Player")]
public class TaiXiuTest {
	/// <summary>
	/// Prefix of every popup line in the screen dump.
	/// </summary>
	const string Popup = "PopupTaiXiu(Clone)/Dialog/";

	// Short rounds: 3 s of betting (unless told), 1 s for the dealer, 1 s before the next round.
	static GameSession Start (int betting = 3)
	{
		GameSession game = new GameSession (setup: server => {
			GameServer.GameTime t = server.Config.TimeOf (18);
			t.Duration = betting;
			t.DealerTime = 1;
			t.EndTime = 1;
		});
		// Eight hex characters of a new Guid make each test register a new account with the
		// starting money.
		game.Register ("tx" + Guid.NewGuid ().ToString ("N").Substring (0, 8), "pw");
		return game;
	}

	static GameServer.TaiXiuModule Table (GameSession game)
	{
		return game.Server.Module<GameServer.TaiXiuModule> ();
	}

	/// <summary>
	/// Opening the game and waiting for the start message puts the test at the beginning of a
	/// round, so a bet counts in the round read from MatchNum.
	/// </summary>
	static void OpenAtRoundStart (GameSession game)
	{
		game.Execute ("click Game18");
		Assert.True (game.WaitForShow ("Trận đấu bắt đầu, mời đặt cược."));
	}

	// An object of the popup's controller that shows nothing by itself (the win animations).
	static GameObject PopupObject (string field)
	{
		GameObject found = null;
		// The field is private, so it is read by reflection from the controller on the popup's
		// Dialog, inside Player.Run.
		Player.Run (() => found = (GameObject)typeof (TaiXiuPopupController).GetField (field, BindingFlags.NonPublic | BindingFlags.Instance)
			.GetValue (BaseGameController.PopupTaiXiu.GetComponent<CanvasManager> ().Dialog.GetComponent<TaiXiuPopupController> ()));
		return found;
	}

	/// <summary>
	/// Polls done every 100 ms until it holds or the deadline (10 s by default) passes. done is
	/// checked before the deadline, so a condition that is already true returns at once.
	/// </summary>
	static bool WaitFor (Func<bool> done, double seconds = 10)
	{
		DateTime end = DateTime.Now.AddSeconds (seconds);
		while (!done ()) {
			if (DateTime.Now > end) {
				return false;
			}
			Thread.Sleep (100);
		}
		return true;
	}

	[Fact]
	public void OpeningFromHomeJoinsTheRunningRound ()
	{
		using (GameSession game = Start ()) {
			// Waiting for a first result means the popup opens into a later round that has history
			// to show.
			Assert.True (WaitFor (() => Table (game).Results.Count > 0));
			game.Execute ("click Game18");
			Assert.True (game.WaitForShow (Popup + "MatchID [Text \"#"));
			string screen = game.Execute ("show");
			Assert.Matches ("Counter(GameTime|TimeWaiting)/CounterTime \\[Text \"\\d+\"\\]", screen);
			Assert.Contains (Popup + "TotalBetTai [Text \"0\"]", screen);
			Assert.Contains (Popup + "TotalBetXiu [Text \"0\"]", screen);
			Assert.True (game.WaitForShow (Popup + "HistoryList/ItemHistoryXD(Clone) [Image Dot_"));
			// The client's 1105 join request for game 18 is logged.
			Assert.Contains ("\"mid\":1105,\"code\":1,\"v\":18", game.ServerLog.ToString ());
		}
	}

	[Fact]
	public void BettingOnTaiThenXiuUpdatesTheTotalsAndTheMoney ()
	{
		// Opened in the running first round: no round start has set the keypad's labels yet.
		using (GameSession game = Start (60)) {
			game.Execute ("click Game18");
			Assert.True (game.WaitForShow (Popup + "MatchID [Text \"#1\"]"));
			// Chip1000 and selectBetAction set the stake, then SelectBetView 1 bets it on Tai and
			// -1 on Xiu; each bet takes 1,000 from the 50,000.
			game.Execute ("click Chip1000");
			game.Execute ("click selectBetAction 1000");
			game.Execute ("click SelectBetView 1");
			Assert.True (game.WaitForShow (Popup + "BetTai [Text \"1,000\"]"));
			Assert.Contains (Popup + "TotalBetTai [Text \"1,000\"]", game.Execute ("show"));
			Assert.True (game.WaitForShow ("LblMoney [Text \"49,000\"]"));

			game.Execute ("click SelectBetView -1");
			Assert.True (game.WaitForShow (Popup + "BetXiu [Text \"1,000\"]"));
			Assert.Contains (Popup + "NumbXiuPlayer [Text \"1\"]", game.Execute ("show"));
			Assert.True (game.WaitForShow ("LblMoney [Text \"48,000\"]"));

			// The keypad types an amount for the side chosen last (Xiu), which the footer then bets.
			game.Execute ("click SelectNumber 5");
			game.Execute ("click SelectNumber 0");
			game.Execute ("click SelectNumber 0");
			Assert.Contains (Popup + "BetXiuClient [Text \"500\"]", game.Execute ("show"));
			// FooterBetAction 2 bets the typed 500 on Xiu, raising that side to 1,500 and lowering
			// the money to 47,500.
			game.Execute ("click FooterBetAction 2");
			Assert.True (game.WaitForShow (Popup + "BetXiu [Text \"1,500\"]"));
			Assert.True (game.WaitForShow ("LblMoney [Text \"47,500\"]"));

			// A 100,000 stake exceeds the 47,500 left, so the bet is refused and the money is
			// unchanged.
			game.Execute ("click Chip100000");
			game.Execute ("click selectBetAction 100000");
			game.Execute ("click SelectBetView 1");
			Assert.True (game.WaitForShow ("Bạn không đủ tiền để đặt cược."));
			Assert.Equal (47500, BaseGameController.myPlayer.Money);
		}
	}

	[Fact]
	public void TheResultShowsTheDiceTheWinningSideAndTheWinnings ()
	{
		using (GameSession game = Start ()) {
			OpenAtRoundStart (game);
			int round = Table (game).MatchNum;
			// No chip was chosen, so the bet is 100.
			game.Execute ("click SelectBetView 1");
			Assert.True (game.WaitForShow (Popup + "BetTai [Text \"100\"]"));
			// Results holds one entry per finished round. The round is therefore settled once
			// Count reaches it, and its result is Results[round - 1].
			Assert.True (WaitFor (() => Table (game).Results.Count >= round));
			int[] dice = Table (game).Dice;
			bool tai = Table (game).Results [round - 1] == GameServer.TaiXiuModule.Tai;
			// Tai must mean a dice sum of at least 11. The dice faces, the 100 money change, the
			// win text and the side animation all follow the recorded side.
			Assert.Equal (tai, dice [0] + dice [1] + dice [2] >= 11);
			string faces = Popup + "XiNgau1/ImgDice [Image Face" + dice [0] + "]\n" + Popup + "XiNgau2/ImgDice [Image Face" + dice [1] + "]\n" + Popup + "XiNgau3/ImgDice [Image Face" + dice [2] + "]";
			Assert.True (game.WaitForShow (faces));
			Assert.True (game.WaitForShow ("LblMoney [Text \"" + (tai ? "50,100" : "49,900") + "\"]"));
			Assert.True (game.WaitForShow ("_WinText(Clone) [Text \"" + (tai ? "+ 100" : "- 100") + "\"]"));
			Assert.True (WaitFor (() => PopupObject (tai ? "TaiAnim" : "XiuAnim").activeSelf));
			// The history shows one dot per finished round, including a dot of the result's
			// colour: black for Tai, white for Xiu.
			Assert.True (WaitFor (() => Regex.Matches (game.Execute ("show"), "HistoryList/ItemHistoryXD\\(Clone\\) \\[Image Dot_").Count == round));
			Assert.Contains ("HistoryList/ItemHistoryXD(Clone) [Image " + (tai ? "Dot_Black" : "Dot_White") + "]", game.Execute ("show"));
		}
	}

	[Fact]
	public void TheHistoryPopupListsThePlayersBetsWithTheirResults ()
	{
		using (GameSession game = Start ()) {
			OpenAtRoundStart (game);
			int round = Table (game).MatchNum;
			game.Execute ("click SelectBetView -1");
			Assert.True (game.WaitForShow (Popup + "BetXiu [Text \"100\"]"));
			// Once MatchNum moves past round, the bet's round is settled. The history popup then
			// shows the stake, the dice as d-d-d with their sum, and 100 or -100.
			Assert.True (WaitFor (() => Table (game).MatchNum > round));
			game.Execute ("click PopupAction 2");
			Assert.True (game.WaitForShow ("ItemHistory(Clone)/Pot [Text \"Xỉu\"]"));
			string screen = game.Execute ("show");
			Assert.Contains ("ItemHistory(Clone)/MatchNumb [Text \"" + round + "\"]", screen);
			Assert.Contains ("ItemHistory(Clone)/PotMoney [Text \"100\"]", screen);
			Assert.Matches ("ItemHistory\\(Clone\\)/Result \\[Text \"\\d-\\d-\\d \\(\\d+\\)\"\\]", screen);
			Assert.Contains ("ItemHistory(Clone)/WinMoney [Text \"" + (Table (game).Results [round - 1] == GameServer.TaiXiuModule.Xiu ? "100" : "-100") + "\"]", screen);
		}
	}

	[Fact]
	public void TheLauncherCountsDownAndOpensThePopup ()
	{
		using (GameSession game = Start ()) {
			Assert.True (game.WaitForShow ("MiniGame(Clone)/TimeTaiXiu/CounterTime [Text \""));
			// The launcher's counter must change, and at least two 12 messages must be logged,
			// before MiniGameAction 1 opens the popup.
			string first = Regex.Match (game.Execute ("show"), "TimeTaiXiu/CounterTime \\[Text \"(\\d+)\"").Groups [1].Value;
			Assert.True (WaitFor (() => Regex.Match (game.Execute ("show"), "TimeTaiXiu/CounterTime \\[Text \"(\\d+)\"").Groups [1].Value != first));
			Assert.True (WaitFor (() => Regex.Matches (game.ServerLog.ToString (), "\"mid\":12,\"code\":1").Count >= 2));
			game.Execute ("click MiniGameAction 1");
			Assert.True (game.WaitForShow (Popup + "MatchID [Text \"#"));
		}
	}

	[Fact]
	public void ClosingThePopupQuitsTheTableAndTheResultStillPaysOut ()
	{
		using (GameSession game = Start ()) {
			OpenAtRoundStart (game);
			int round = Table (game).MatchNum;
			// 100 on Tai then 1,000 on Xiu leaves 48,900. Closing the popup quits the table, but
			// the round still settles: a Tai win returns 200 for 49,100, and a Xiu win returns
			// 2,000 for 50,900.
			game.Execute ("click SelectBetView 1");
			game.Execute ("click Chip1000");
			game.Execute ("click selectBetAction 1000");
			game.Execute ("click SelectBetView -1");
			Assert.True (game.WaitForShow ("LblMoney [Text \"48,900\"]"));
			game.Execute ("click CloseAction");
			Assert.True (WaitFor (() => Table (game).MatchNum > round));
			bool tai = Table (game).Results [round - 1] == GameServer.TaiXiuModule.Tai;
			Assert.True (game.WaitForShow ("LblMoney [Text \"" + (tai ? "49,100" : "50,900") + "\"]"));
			// After the close, the log holds no 101 message carrying the next round's number.
			Assert.DoesNotContain ("\"mid\":101,\"code\":1,\"a\":" + (round + 1), game.ServerLog.ToString ());
		}
	}
}
