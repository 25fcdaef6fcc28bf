/*
 * Checks the room list and table joining against the in-process server's RoomModule. Tests look up
 * seeded tables by game, tier and bet index, and drive the client by clicks. They then compare the
 * screen dump's ListMatchUI buttons and the server log with the module's state. Tables are also
 * opened, filled, removed or invited to directly on the server, to see how the client reacts.
 */
using System.Linq;
using GameServer;
using Xunit;

[Collection ("Player")]
public class RoomTest {
	static RoomModule Rooms (GameSession game)
	{
		return game.Server.Module<RoomModule> ();
	}

	/// <summary>
	/// Finds a seeded table whose MinBet is the bet-th entry of its tier's list. Tiers count from
	/// 1, so Seeded(game, 8, 2, 1) looks for TierBets[1][1]. First throws when no such table
	/// exists, which fails the test.
	/// </summary>
	static Table Seeded (GameSession game, int gameId, int tier, int bet)
	{
		return Rooms (game).Tables.First (t => t.GameId == gameId && t.Tier == tier && t.MinBet == RoomModule.TierBets [tier - 1] [bet]);
	}

	/// <summary>
	/// The screen dump names each listed table's button by its match id.
	/// </summary>
	static string Cell (Table t)
	{
		return "ListMatchUI/" + t.MatchId + " [Button]";
	}

	// Logs a new account in and opens the room list of the game.
	static void EnterRooms (GameSession game, int gameId, string name = "erin")
	{
		// The account is created on the server before logging in. The default name erin is the one
		// the invite test later looks up by session.
		game.Server.Module<AccountModule> ().Add (name, "pw");
		game.LogIn (name, "pw");
		game.Execute ("click Game" + gameId);
		Assert.True (game.WaitForScene ("RoomScene"));
	}

	/// <summary>
	/// Finds each table's button in the screen text. No index may be -1, and the indexes must
	/// already be ascending, so the tables appear in the order given.
	/// </summary>
	static void AssertOrder (string screen, params Table[] tables)
	{
		int[] at = tables.Select (t => screen.IndexOf (Cell (t))).ToArray ();
		Assert.DoesNotContain (-1, at);
		Assert.Equal (at.OrderBy (i => i), at);
	}

	[Fact]
	public void EachTierListsItsTablesByPlayersThenBetAndReloadRefreshes ()
	{
		using (GameSession game = new GameSession ()) {
			EnterRooms (game, 8);
			Assert.True (game.WaitForShow (Cell (Seeded (game, 8, 1, 0))));
			// BtnDaiGia followed by SelectType switches to tier 2, and its tables replace the tier
			// 1 tables in the list.
			game.Execute ("click BtnDaiGia");
			game.Execute ("click SelectType");
			Table one = Seeded (game, 8, 2, 0), full = Seeded (game, 8, 2, 1), two = Seeded (game, 8, 2, 2);
			Assert.True (game.WaitForShow (Cell (full)));
			Assert.DoesNotContain (Cell (Seeded (game, 8, 1, 0)), game.Execute ("show"));

			Table added = Rooms (game).Open (8, 2, 15000);
			Rooms (game).SeatStandIns (added, 2);
			game.Execute ("click ReloadAction");
			Assert.True (game.WaitForShow (Cell (added)));
			AssertOrder (game.Execute ("show"), full, added, two, one);
			Assert.Contains ("[Text \"2/4\"]", game.Execute ("show"));

			game.Execute ("click BtnVip");
			game.Execute ("click SelectType");
			Assert.True (game.WaitForShow (Cell (Seeded (game, 8, 3, 2))));
			// No request carrying mid as the string "30" appears in the log while switching tiers.
			Assert.DoesNotContain ("\"mid\":\"30\"", game.ServerLog.ToString ());
		}
	}

	[Fact]
	public void JoiningAListedTableLoadsTheGameSceneAndAFullOrVanishedOneShowsTheServersMessage ()
	{
		using (GameSession game = new GameSession ()) {
			EnterRooms (game, 8);
			Table one = Seeded (game, 8, 1, 0), full = Seeded (game, 8, 1, 1), two = Seeded (game, 8, 1, 2);
			Assert.True (game.WaitForShow (Cell (two)));
			// Clicking a full table shows the server's TableFull text. A table removed on the
			// server after the list loaded shows Vanished, and the client stays in RoomScene.
			game.Execute ("click " + full.MatchId);
			Assert.True (game.WaitForShow (RoomModule.TableFull));
			Rooms (game).Remove (one);
			game.Execute ("click " + one.MatchId);
			Assert.True (game.WaitForShow (RoomModule.Vanished));
			Assert.Equal ("RoomScene", game.Scene ());

			game.Execute ("click " + two.MatchId);
			// Joining a free tier 1 table opens the game scene with the match id, bet and owner
			// taken from the server table. The player list holds erin first and three players in
			// all.
			Assert.True (game.WaitForScene ("PlayTienlenScene"));
			MatchManager match = game.Match ();
			Assert.Equal (two.MatchId.ToString (), match.Match_id);
			Assert.Equal (two.MinBet, match.MinBet);
			Assert.Equal (3, match.ListPlayer.Count);
			Assert.Equal ("erin", match.ListPlayer [0].UserName);
			Assert.Equal (two.OwnerUid, match.OwnerID);
		}
	}

	[Fact]
	public void QuickJoinSeatsThePlayerAtTheFirstFreeTable ()
	{
		using (GameSession game = new GameSession ()) {
			EnterRooms (game, 3);
			Table first = Seeded (game, 3, 1, 0);
			// Quick play seats the player at the first seeded tier 1 poker table, which then holds
			// two players, and the table's owner is the dealer.
			game.Execute ("click QuickPlayAction");
			Assert.True (game.WaitForScene ("Poker"));
			MatchManager match = game.Match ();
			Assert.Equal (first.MatchId.ToString (), match.Match_id);
			Assert.Equal (2, match.ListPlayer.Count);
			Assert.Equal (first.OwnerUid, match.pokerComponent.DealerId);
		}
	}

	[Fact]
	public void QuickJoinWithNoFreeTableOpensANewOneThePlayerOwns ()
	{
		using (GameSession game = new GameSession ()) {
			// Every non-full game 7 table is removed before entering, so quick play finds no free
			// table. The server opens one, appended last to Tables, at the lowest bet of the first
			// tier and owned by the player.
			Rooms (game).Tables.RemoveAll (t => t.GameId == 7 && !t.Full);
			EnterRooms (game, 7);
			game.Execute ("click QuickPlayAction");
			Assert.True (game.WaitForScene ("PlayTienlenScene"));
			Table opened = Rooms (game).Tables.Last ();
			Assert.Equal (opened.MatchId.ToString (), game.Match ().Match_id);
			Assert.Equal (RoomModule.TierBets [0] [0], game.Match ().MinBet);
			Assert.Equal (BaseGameController.myPlayer.Uid, opened.OwnerUid);
			Assert.True (BaseGameController.myPlayer.Owner);
		}
	}

	[Fact]
	public void AnInvitationShowsThePopupRefusingRemovesItAcceptingJoins ()
	{
		using (GameSession game = new GameSession ()) {
			EnterRooms (game, 8);
			Assert.True (game.WaitForShow (Cell (Seeded (game, 8, 1, 0))));
			Table refused = Seeded (game, 8, 2, 0), accepted = Seeded (game, 8, 3, 2);
			// Invite pushes the invitation to erin's session, and the popup text names the inviter
			// and the match id. CancelAction removes the popup; AgreeAction joins the table, and
			// the log marks that join as invited.
			Rooms (game).Invite (refused, "Tuấn", game.Server.FindSession ("erin"));
			Assert.True (game.WaitForShow ("Tuấn mời bạn vào bàn " + refused.MatchId));
			game.Execute ("click CancelAction");
			Assert.True (WaitGone (game, "mời bạn"));

			Rooms (game).Invite (accepted, "Lan", game.Server.FindSession ("erin"));
			Assert.True (game.WaitForShow ("Lan mời bạn vào bàn " + accepted.MatchId));
			game.Execute ("click AgreeAction");
			Assert.True (game.WaitForScene ("PlayTienlenScene"));
			Assert.Equal (accepted.MatchId.ToString (), game.Match ().Match_id);
			Assert.Contains ("\"invited\":true", game.ServerLog.ToString ());
		}
	}

	[Fact]
	public void AdminListsAllTablesSeesADetailAndCancelsATable ()
	{
		using (GameSession game = new GameSession ()) {
			// The admin account sees tables of all tiers together, tier 3 and tier 1 both listed,
			// without any 1201 request in the log.
			game.LogIn ("admin", "admin123");
			game.Execute ("click Game8");
			Table vip = Seeded (game, 8, 3, 2), two = Seeded (game, 8, 1, 2);
			Assert.True (game.WaitForShow (Cell (vip)));
			Assert.Contains (Cell (two), game.Execute ("show"));
			Assert.DoesNotContain ("\"mid\":1201", game.ServerLog.ToString ());

			// As admin, clicking a table shows its seat details instead of joining.
			// CancelMatchAction plus the confirming btn1 remove that table from the list and from
			// RoomModule, while other tables stay listed.
			game.Execute ("click " + two.MatchId);
			Assert.True (game.WaitForShow ("[Text \"ID: " + two.Seats [1].Account.Uid + "\"]"));
			Assert.Contains ("[Text \"" + two.Seats [0].Account.Name + "\"]", game.Execute ("show"));
			game.Execute ("click CancelMatchAction");
			Assert.True (game.WaitForShow ("Bạn có chắc chắn huỷ bàn không?"));
			game.Execute ("click btn1");
			Assert.True (WaitGone (game, Cell (two)));
			Assert.Null (Rooms (game).Find (two.MatchId.ToString ()));
			Assert.Contains (Cell (vip), game.Execute ("show"));
		}
	}

	/// <summary>
	/// Polls the screen up to 100 times, 100 ms apart (about ten seconds). Returns true as soon as
	/// the text is gone, or false if it is still there.
	/// </summary>
	static bool WaitGone (GameSession game, string text)
	{
		for (int i = 0; i < 100; i++) {
			if (!game.Execute ("show").Contains (text)) {
				return true;
			}
			System.Threading.Thread.Sleep (100);
		}
		return false;
	}
}
