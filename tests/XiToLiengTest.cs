/*
 * Plays full Xi To and Lieng matches against the server with a rigged deck and one other seat,
 * checking cards, buttons, pot and money as the scene shows them. Join does the shared setup and
 * must run before any click; See waits for a line and, on failure, dumps the screen and the player
 * log; Seat builds the path of one seat's UI. Each test chains several matches at the same table,
 * starting each with BtnReady, so money carries over between them.
 */
using System;
using System.Linq;
using GameServer;
using Xunit;

[Collection ("Player")]
public class XiToLiengTest {
	// Logs "tam" in and joins the game's seeded table with one stand-in; the player sits after its owner and bets first. The
	// deck deals the owner's hand first: in both games the owner gets a pair of twos (so it bets) and the player three fours.
	static void Join (GameSession game, int gameId, string scene, params int[] deck)
	{
		TableModule tables = game.Server.Module<TableModule> ();
		tables.StandInDelay = TimeSpan.FromMilliseconds (300);
		// The given cards come first in order and the rest of 1 to 52 follows, so every card
		// appears and the listed ones are dealt first.
		tables.Shuffle = t => deck.Concat (Enumerable.Range (1, 52).Except (deck)).ToList ();
		// The table is picked before logging in so its MatchId is known for the lobby click.
		Table table = game.Server.Module<RoomModule> ().Tables.First (x => x.GameId == gameId && x.Tier == 1 && x.Seats.Count == 1);
		game.Server.Module<AccountModule> ().Add ("tam", "pw");
		game.LogIn ("tam", "pw");
		// The home scene's own requests (shop list, launcher time) go out first.
		game.Execute ("wait 1");
		game.Execute ("click Game" + gameId);
		// The lobby entry is named by the MatchId, which is also the name clicked next.
		See (game, "ListMatchUI/" + table.MatchId + " [Button]");
		game.Execute ("click " + table.MatchId);
		Assert.True (game.WaitForScene (scene));
		See (game, "BtnReady [Button]");
	}

	static void See (GameSession game, string text)
	{
		// On failure the message carries the whole show output and the player's log.
		Assert.True (game.WaitForShow (text), "not shown: " + text + "\n" + game.Execute ("show") + string.Join ("\n", UnityEngine.Player.GetLog ()));
	}

	static string Seat (int i, string what)
	{
		// For example, Seat (1, "card") gives "ListPlayerUI[1]/card".
		return "ListPlayerUI[" + i + "]/" + what;
	}

	[Fact]
	public void APlayerOpensACardAndBetsXiToRoundsToTheEndWithTheHandsAndMoneyThenFolds ()
	{
		using (GameSession game = new GameSession ()) {
			Join (game, 2, "Xi To", 2, 15, 5, 9, 11, 4, 17, 30, 6, 10);
			game.Execute ("click BtnReady");
			See (game, "SelectCard/Dialog/17 [Image c17]");
			Assert.Contains ("SelectCard/Dialog/4 [Image c4]", game.Execute ("show"));
			Assert.Contains (Seat (1, "OnHandCardView/card [Image card_default]"), game.Execute ("show"));
			// Picks 17 from the choice dialog to open it; the other seat's hand stays face down
			// until its c2 shows.
			game.Execute ("click 17");
			game.Execute ("click SelectCardAction");
			See (game, Seat (1, "OnHandCardView/c2 [Image c2]"));

			See (game, Seat (0, "OnHandCardView/c30 [Image c30]"));
			Assert.Contains (Seat (1, "OnHandCardView/c5 [Image c5]"), game.Execute ("show"));
			See (game, "BtnXemBai [Button] [Text \"XEM BÀI\"]");
			game.Execute ("click BtnXemBai");
			See (game, "BtnXemBai [Button] [Text \"THEO 100\"]");
			game.Execute ("click BtnXemBai");
			See (game, Seat (0, "OnHandCardView/c6 [Image c6]"));
			See (game, "BtnTo [Button]");
			game.Execute ("click BtnTo");
			game.Execute ("click SelectBtnPlus");
			// One press of plus sets the raise shown in the popup to 1,000.
			Assert.Contains ("ToPopUp/BetText/LblMoneyBet [Text \"1,000\"]", game.Execute ("show"));
			game.Execute ("click BtnCall");
			See (game, "TotalBet [Text \"Tổng: 2,400\"]");
			See (game, Seat (0, "OnHandCardView/c10 [Image c10]"));
			See (game, "BtnAllIn [Button]");
			// Two of seat 1's cards are still face down before the all-in.
			Assert.Equal (2, game.Execute ("show").Split ('\n').Count (l => l.Contains (Seat (1, "OnHandCardView/card ["))));
			game.Execute ("click BtnAllIn");

			See (game, Seat (0, "LblMoneyChange [Text \"+50,000\"]"));
			See (game, Seat (1, "OnHandCardView/c11 [Image c11]"));
			string end = game.Execute ("show");
			Assert.Contains (Seat (0, "OnHandCardView/CardType/ImgCardType [Image text_sam_co]"), end);
			Assert.Contains (Seat (1, "OnHandCardView/CardType/ImgCardType [Image text_doi]"), end);
			Assert.Contains (Seat (1, "LblMoneyChange [Text \"-50,000\"]"), end);
			// A 50,000 starting balance plus the 50,000 won shows as 100K.
			See (game, Seat (0, "UserUI/LblMoney [Text \"100K\"]"));
			Assert.Contains ("BtnReady [Button]", game.Execute ("show"));

			game.Execute ("click BtnReady");
			See (game, "SelectCard/Dialog/4 [Image c4]");
			game.Execute ("click 4");
			game.Execute ("click SelectCardAction");
			See (game, "BtnUpBo [Button]");
			game.Execute ("click BtnUpBo");
			// Folding loses the 100 already in the pot.
			See (game, Seat (0, "LblMoneyChange [Text \"-100\"]"));
			Assert.Contains (Seat (0, "OnHandCardView/card [Image card_default]"), game.Execute ("show"));
			Assert.Contains (Seat (1, "LblMoneyChange [Text \"+100\"]"), game.Execute ("show"));
			See (game, "BtnReady [Button]");
			// 50,000 + 50,000 − 100 = 99,900.
			Assert.Equal (99900, BaseGameController.myPlayer.Money);
		}
	}

	[Fact]
	public void APlayerGetsThreeLiengCardsAndChecksRaisesGoesAllInAndFoldsOnTheirTurns ()
	{
		using (GameSession game = new GameSession ()) {
			Join (game, 13, "Lieng", 2, 15, 5, 4, 17, 30);
			game.Execute ("click BtnReady");
			See (game, Seat (0, "OnHandCardView/c30 [Image c30]"));
			Assert.Contains (Seat (0, "OnHandCardView/c17 [Image c17]"), game.Execute ("show"));
			// Lieng deals three cards each, all face down at seat 1 until the showdown.
			Assert.Equal (3, game.Execute ("show").Split ('\n').Count (l => l.Contains (Seat (1, "OnHandCardView/card ["))));
			See (game, "BtnXemBai [Button] [Text \"XEM BÀI\"]");
			game.Execute ("click BtnXemBai");
			See (game, "BtnXemBai [Button] [Text \"THEO 100\"]");
			game.Execute ("click BtnTo");
			game.Execute ("click SelectBtnPlus");
			game.Execute ("click BtnCall");
			See (game, Seat (0, "LblMoneyChange [Text \"+1,200\"]"));
			See (game, Seat (1, "OnHandCardView/c15 [Image c15]"));
			string end = game.Execute ("show");
			Assert.Contains ("TotalBet [Text \"Tổng: 2,400\"]", end);
			Assert.Contains (Seat (1, "LblMoneyChange [Text \"-1,200\"]"), end);

			See (game, "BtnReady [Button]");
			game.Execute ("click BtnReady");
			See (game, "BtnAllIn [Button]");
			game.Execute ("click BtnAllIn");
			See (game, Seat (0, "LblMoneyChange [Text \"+51,200\"]"));
			// 50,000 + 1,200 + 51,200 = 102,400, shown as 102K.
			See (game, Seat (0, "UserUI/LblMoney [Text \"102K\"]"));

			See (game, "BtnReady [Button]");
			game.Execute ("click BtnReady");
			See (game, "BtnUpBo [Button]");
			game.Execute ("click BtnUpBo");
			See (game, Seat (0, "LblMoneyChange [Text \"-100\"]"));
			Assert.Contains (Seat (1, "OnHandCardView/card [Image card_default]"), game.Execute ("show"));
			// 102,400 − 100 for the fold = 102,300.
			Assert.Equal (102300, BaseGameController.myPlayer.Money);
		}
	}
}
