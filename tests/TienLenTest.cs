/*
 * Drives the running player through Tien Len table flows against the in-process game server and
 * asserts on what the scene shows. The first test rigs TableModule.Shuffle so the dealt hand is
 * known, then sorts, selects, plays and wins. The second starts a table directly, joins it as an
 * observer and pushes server messages by hand. Hand reads card values from the scene through
 * Player.Run, Requests counts logged requests of one mid, and Click selects cards by their object
 * names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

[Collection ("Player")]
public class TienLenTest {
	// The player's hand on the table, read on the engine thread.
	static List<int> Hand (GameSession game, bool selected = false)
	{
		List<int> cards = null;
		Player.Run (() => {
			PlayTienLenController table = (PlayTienLenController)Player.SceneController;
			OnhandCardController hand = table._MatchManager.GetPlayerByUid (BaseGameController.myPlayer.Uid).PlayerUI
				.GetComponent<IngamePlayerController> ().OnHandCardView.GetComponent<OnhandCardController> ();
			cards = hand.ListCard.Select (c => c.GetComponent<CardController> ()).Where (c => !selected || c.IsSelect).Select (c => c._cardValue).ToList ();
		});
		return cards;
	}

	/// <summary>
	/// Counts server log lines prefixed "&lt;-" whose first request entry carries this mid. The
	/// trailing comma in the pattern stops mid 110 from also matching lines for 1104.
	/// </summary>
	static int Requests (GameSession game, int mid)
	{
		return game.ServerLog.ToString ().Split ('\n').Count (l => l.Contains ("<- {\"req\":[{\"mid\":" + mid + ","));
	}

	/// <summary>
	/// Clicks each card object in the given order, named "c" plus its value, as "c4".
	/// </summary>
	static void Click (GameSession game, params int[] cards)
	{
		foreach (int c in cards) {
			game.Execute ("click c" + c);
		}
	}

	/// <summary>
	/// Prefix of the show line for a card lying in the centre pile; Pile + "3]" is the full line
	/// for card 3.
	/// </summary>
	const string Pile = "CenterPlayingCard/_TienLenCardPlaying(Clone)/Card(Clone) [Image c";

	[Fact]
	public void APlayerPlaysATienLenMatchToTheEndAndTheTableWaitsAgain ()
	{
		using (GameSession game = new GameSession ()) {
			TableModule tables = game.Server.Module<TableModule> ();
			// Keeps the server's StandInDelay short so the other seat's answers (16, then 17)
			// arrive within the test's waits.
			tables.StandInDelay = TimeSpan.FromSeconds (1);
			// The stand-in owner (dealt first) holds the second suit; the player holds 3 to A of the first suit and the top two.
			int[] mine = { 9, 3, 41, 13, 5, 1, 7, 4, 11, 6, 12, 8, 10 };
			// The deck order is 14 to 26, then mine, then 27 to 39; with the other seat dealt
			// first and 13 cards each, the player's hand is exactly mine in this order.
			tables.Shuffle = t => Enumerable.Range (14, 13).Concat (mine).Concat (Enumerable.Range (27, 13)).ToList ();
			game.Server.Module<AccountModule> ().Add ("tam", "pw");
			game.LogIn ("tam", "pw");
			game.Execute ("click Game8");
			Assert.True (game.WaitForScene ("RoomScene"));
			game.Execute ("click QuickPlayAction");
			Assert.True (game.WaitForScene ("PlayTienlenScene"));
			Assert.True (game.WaitForShow ("BtnReady [Button]"));
			game.Execute ("click BtnReady");
			// Waits for one of mine in the hand view before reading the whole hand.
			Assert.True (game.WaitForShow ("OnHandCardView/c41 [Image c41]"));
			Assert.Equal (mine, Hand (game));

			// BtnXepBai sorts the hand: 3 to 13, then 1, then 41 last.
			game.Execute ("click BtnXepBai");
			Assert.Equal (new[] { 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 1, 41 }, Hand (game));
			// BtnDanh with nothing selected, then selecting and clearing 4 and 5, must send no
			// 1104 request at all.
			game.Execute ("click BtnDanh");
			Click (game, 4, 5);
			Assert.Equal (new[] { 4, 5 }, Hand (game, true));
			game.Execute ("click BtnBoChon");
			Assert.Empty (Hand (game, true));
			Assert.Equal (0, Requests (game, 1104));

			// Leads with 3; the other seat answers with 16.
			Click (game, 3);
			game.Execute ("click BtnDanh");
			Assert.True (game.WaitForShow (Pile + "3]"));
			// A lone 4 cannot be played on 16 here, so Execute reports the button as not
			// interactable instead of clicking it.
			Click (game, 4);
			Assert.StartsWith ("not interactable", game.Execute ("click BtnDanh"));
			game.Execute ("click BtnBoChon");
			Assert.True (game.WaitForShow (Pile + "16]"));
			game.Execute ("click BtnBoLuot");
			Assert.True (game.WaitForShow (Pile + "17]"));
			Click (game, 41);
			game.Execute ("click BtnDanh");
			Assert.True (game.WaitForShow (Pile + "41]"));
			// Three 1104 requests by now: the play of 3, the pass and the play of 41; the blocked
			// click sent none.
			Assert.Equal (3, Requests (game, 1104));

			Assert.True (game.WaitForShow ("BtnDanh [Button]"));
			// The eleven remaining cards go out in one play, emptying the hand.
			Click (game, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 1);
			game.Execute ("click BtnDanh");
			Assert.True (game.WaitForShow ("LblMoneyChange [Text \"+100\"]"));
			Assert.Contains ("[Text \"Thắng\"]", game.Execute ("show"));
			// The +100 change takes the balance from 50,000 to 50,100, both on the seat label and
			// in myPlayer.Money.
			Assert.True (game.WaitForShow ("ListPlayerUI[0]/UserUI/LblMoney [Text \"50,100\"]"));
			string end = game.Execute ("show");
			// After the match the table waits again: Ready is back and the play button is gone.
			Assert.Contains ("BtnReady [Button]", end);
			Assert.DoesNotContain ("BtnDanh", end);
			Assert.Equal (50100, BaseGameController.myPlayer.Money);
		}
	}

	[Fact]
	public void AnObserverFollowsAMatchWhoseTurnAndEndNameAPlayerWhoLeft ()
	{
		using (GameSession game = new GameSession ()) {
			TableModule tables = game.Server.Module<TableModule> ();
			// A one-minute StandInDelay keeps the server's own moves out of the test's window, so
			// only the pushed messages move the match.
			tables.StandInDelay = TimeSpan.FromMinutes (1);
			// Picks the seeded tier-1 table of game 8 with two seats taken and starts its match
			// under the server lock before the client joins.
			Table t = game.Server.Module<RoomModule> ().Tables.First (x => x.GameId == 8 && x.Tier == 1 && x.Seats.Count == 2);
			lock (game.Server.Sync) {
				tables.Start (t);
			}
			game.Join (8, 2, "PlayTienlenScene");
			Assert.True (game.WaitForShow ("Bàn đang chơi vui lòng đợi hết ván."));
			int a = t.Seats [0].Account.Uid, b = t.Seats [1].Account.Uid;
			// Shared head of each pushed message; the uid after '3' is who acted and nextID who
			// acts next.
			string turn = "{'mid':1104,'code':1,'match_id':" + t.MatchId + ",'numCards':12,'3':";
			// Player a puts 16 on the pile with b next.
			game.Push (t, turn + a + ",'nextID':" + b + ",'skip':false,'14':false,'11':'16'}");
			Assert.True (game.WaitForShow (Pile + "16]"));
			// Uid 999, not at the table for this observer, passes and the round starts again.
			game.Push (t, turn + "999,'nextID':" + a + ",'skip':true,'14':true,'11':''}");
			Assert.True (TableTest.WaitGone (game, Pile + "16]"));

			// Result list with an entry for uid 999 marked out; the -100 must still land at seat
			// index 2 and the table return to Ready.
			game.Push (t, "{'mid':1114,'code':1,'winner':" + a + ",'perfect':0,'33':[{'uid':" + a + ",'30':200,'out':false,'win':200,'note':'Thắng'},"
				+ "{'uid':999,'30':0,'out':true,'win':-100},{'uid':" + b + ",'30':900,'out':false,'win':-100,'note':'Thua'}]}");
			Assert.True (game.WaitForShow ("ListPlayerUI[2]/LblMoneyChange [Text \"-100\"]"));
			Assert.True (game.WaitForShow ("BtnReady [Button]"));
		}
	}
}
