using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GameServer;
using Xunit;

[Collection ("Player")]
public class PhomTest {
	/// <summary>
	/// Dump prefix of the card on the discard pile; the card number and "]" complete it.
	/// </summary>
	const string Pile = "CenterPlayingCard/_TienLenCardPlaying(Clone)/Card(Clone) [Image c";
	/// <summary>
	/// Dump prefix of a card in the player's own hand; the card number follows it.
	/// </summary>
	const string MyHand = "ListPlayerUI[0]/OnHandCardView/c";

	static void Click (GameSession game, params string[] names)
	{
		foreach (string name in names) {
			game.Execute ("click " + name);
		}
	}

	[Fact]
	public void APlayerDrawsEatsLaysDownAndSendsThroughAPhomMatchToTheEndAndTheTableWaitsAgain ()
	{
		using (GameSession game = new GameSession ()) {
			TableModule tables = game.Server.Module<TableModule> ();
			tables.StandInDelay = TimeSpan.FromSeconds (1.5);
			// The stand-in owner (ten cards) holds 5-6-7 of the second suit and discards its highest loose card, K Q J 10 in
			// turn; the player holds two queens (eating the third), the 4 to send and loose cards. Then the draws.
			int[] standIn = { 18, 19, 20, 13, 38, 50, 10, 36, 41, 29 }, mine = { 12, 25, 17, 1, 15, 30, 44, 47, 9 }, draws = { 5, 33, 2, 22, 40, 3 };
			List<int> deck = standIn.Concat (mine).Concat (draws).ToList ();
			// The fixed deck goes first and the remaining cards of 1 to 52 follow, so the deal and
			// the draws come in the order set above.
			tables.Shuffle = t => deck.Concat (Enumerable.Range (1, 52).Except (deck)).ToList ();
			Table table = game.Server.Module<RoomModule> ().Tables.First (x => x.GameId == 4 && x.Tier == 1 && x.MinBet == RoomModule.TierBets [0] [0]);
			game.Server.Module<AccountModule> ().Add ("tam", "pw");
			game.LogIn ("tam", "pw");
			game.Execute ("click Game4");
			Assert.True (game.WaitForShow ("ListMatchUI/" + table.MatchId + " [Button]"));
			game.Execute ("click " + table.MatchId);
			Assert.True (game.WaitForScene ("Phom"));
			Assert.True (game.WaitForShow ("BtnReady [Button]"));
			game.Execute ("click BtnReady");
			Assert.True (game.WaitForShow (MyHand + "47 ["));
			Assert.Equal (10, game.Execute ("show").Split ('\n').Count (l => l.Contains ("ListPlayerUI[1]/OnHandCardView/card [")));
			game.Execute ("click BtnBocBai");
			Assert.True (game.WaitForShow ("Chưa đến lượt của bạn."));

			Assert.True (game.WaitForShow (Pile + "13]"));
			game.Execute ("click BtnAnBai");
			// The king 13 makes no meld with the hand: Q-K-A doesn't count because the ace is low,
			// as {12,13,1} in the last test shows.
			Assert.True (game.WaitForShow ("Lá bài này không tạo thành phỏm với bài của bạn, không ăn được."));
			game.Execute ("click BtnBocBai");
			Assert.True (game.WaitForShow (MyHand + "5 [Image"));
			Click (game, "c47", "BtnDanh");
			Assert.True (game.WaitForShow (Pile + "47]"));

			Assert.True (game.WaitForShow (Pile + "38]"));
			game.Execute ("click BtnAnBai");
			Assert.True (game.WaitForShow (MyHand + "38 [Image"));
			// Eating takes 38 off the pile and leaves it empty.
			Assert.DoesNotContain (Pile, game.Execute ("show"));
			Click (game, "c44", "BtnDanh");
			Assert.True (game.WaitForShow (Pile + "50]"));
			game.Execute ("click BtnBocBai");
			Assert.True (game.WaitForShow (MyHand + "22 [Image"));
			// 22 is drawn and discarded at once.
			Click (game, "c22", "BtnDanh");

			// The stand-in's fourth turn lays its meld down; then the player's.
			Assert.True (game.WaitForShow ("ListPlayerUI[1]/PhomCardView/Phom0/c18 [Image c18]"));
			Assert.True (game.WaitForShow (Pile + "36]"));
			game.Execute ("click BtnBocBai");
			Assert.True (game.WaitForShow ("BtnHaBai [Button]"));
			// 12, 25 and the eaten 38 are the three queens laid down.
			Click (game, "c12", "c25", "c38", "BtnHaBai");
			Assert.True (game.WaitForShow ("ListPlayerUI[0]/PhomCardView/Phom0/c38 [Image c38]"));
			Click (game, "c17", "BtnGuiBai");
			Assert.True (game.WaitForShow ("ListPlayerUI[1]/PhomCardView/Phom0/c17 [Image c17]"));
			Click (game, "c30", "BtnDanh");

			Assert.True (game.WaitForShow ("ListPlayerUI[0]/LblMoneyChange [Text \"+100\"]"));
			string end = game.Execute ("show");
			Assert.Contains ("ListPlayerUI[0]/ChatBubble/ChatText [Text \"Nhất\"]", end);
			Assert.Contains ("ListPlayerUI[1]/ChatBubble/ChatText [Text \"25 điểm\"]", end);
			Assert.Contains ("ListPlayerUI[1]/LblMoneyChange [Text \"-100\"]", end);
			Assert.True (game.WaitForShow ("ListPlayerUI[1]/OnHandCardView/c10 [Image c10]"));
			// 50,000 plus the 100 won gives 50,100.
			Assert.True (game.WaitForShow ("ListPlayerUI[0]/UserUI/LblMoney [Text \"50,100\"]"));
			end = game.Execute ("show");
			Assert.Contains ("BtnReady [Button]", end);
			Assert.DoesNotContain ("BtnDanh", end);
			Assert.Equal (50100, BaseGameController.myPlayer.Money);
			// The server's table has left play.
			Assert.False (table.Playing);
		}
	}

	[Fact]
	public void AcceptingAnInvitationToAPhomTableJoinsItThroughItsOwnJoin ()
	{
		using (GameSession game = new GameSession ()) {
			RoomModule rooms = game.Server.Module<RoomModule> ();
			// A tier-2 Phom table, while the player waits in Game8's room list, so the join can
			// only come through the invitation.
			Table t = rooms.Tables.First (x => x.GameId == 4 && x.Tier == 2 && x.MinBet == RoomModule.TierBets [1] [2]);
			game.Server.Module<AccountModule> ().Add ("lan", "pw");
			game.LogIn ("lan", "pw");
			game.Execute ("click Game8");
			Assert.True (game.WaitForScene ("RoomScene"));
			// The invitation comes a while after the room's own requests are answered.
			for (int i = 0; i < 100 && !game.ServerLog.ToString ().Contains ("\"mid\":1201,\"code\""); i++) {
				Thread.Sleep (100);
			}
			Thread.Sleep (1000);
			rooms.Invite (t, "Tuấn", game.Server.FindSession ("lan"));
			Assert.True (game.WaitForShow ("Tuấn mời bạn vào bàn " + t.MatchId));
			game.Execute ("click AgreeAction");
			Assert.True (game.WaitForScene ("Phom"));
			Assert.Equal (t.MatchId.ToString (), game.Match ().Match_id);
			// The table's seat 1 player shows at ListPlayerUI[2], and the player at
			// ListPlayerUI[0].
			Assert.True (game.WaitForShow ("ListPlayerUI[2]/UserUI/LblUserName [Text \"" + t.Seats [1].Account.Name + "\"]"));
			Assert.Contains ("ListPlayerUI[0]/UserUI/LblUserName [Text \"lan\"]", game.Execute ("show"));
			// The join request the client sent (mid 96) carries the invited flag.
			Assert.Contains (game.ServerLog.ToString ().Split ('\n'), l => l.Contains ("\"mid\":96,") && l.Contains ("\"invited\":true"));
		}
	}

	[Fact]
	public void AMeldIsThreeOrFourOfARankOrARunOfOneSuitWithTheAceLowOnTheTableAsOnTheServer ()
	{
		int[][] melds = { new[] { 12, 25, 38 }, new[] { 1, 14, 27, 40 }, new[] { 20, 17, 19, 18 }, new[] { 1, 2, 3 } };
		int[][] others = { new[] { 12, 13, 1 }, new[] { 5, 6, 20 }, new[] { 5, 6, 8 }, new[] { 12, 25 } };
		foreach (int[] m in melds.Concat (others)) {
			// The first four hands are melds and the last four are not; the client's IsPhom and
			// the server's IsMeld must both agree on every hand.
			bool meld = melds.Contains (m);
			Assert.Equal (meld, PlayPhomController.IsPhom (m.ToList ()));
			Assert.Equal (meld, PhomRules.IsMeld (m.ToList ()));
		}
	}
}
