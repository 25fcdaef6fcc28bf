/*
 * Covers play at a joined table. Tests seat the player with game.Join, change the table on the
 * server through TableModule, RoomModule or pushed raw messages, and wait for the client's screen
 * dump to follow. In that dump the player's own seat is ListPlayerUI[0] and other players follow.
 * Seat builds the expected line for an index and a name, and WaitGone waits for such a line to
 * disappear.
 */
using System;
using System.Linq;
using GameServer;
using Xunit;

[Collection ("Player")]
public class TableTest {
	static string Seat (int i, string name)
	{
		return "ListPlayerUI[" + i + "]/UserUI/LblUserName [Text \"" + name + "\"]";
	}

	/// <summary>
	/// Sleeps in 100 ms steps while the text is still shown, at most 100 times, then checks once
	/// more, so a removal that lands during the last sleep still counts.
	/// </summary>
	internal static bool WaitGone (GameSession game, string text)
	{
		for (int i = 0; i < 100 && game.Execute ("show").Contains (text); i++) {
			System.Threading.Thread.Sleep (100);
		}
		return !game.Execute ("show").Contains (text);
	}

	[Fact]
	public void QuittingTheTableReturnsToTheRoomListWithTheMoneyTheServerReports ()
	{
		using (GameSession game = new GameSession ()) {
			Table t = game.Join (8, 2, "PlayTienlenScene");
			// The server money is changed after joining. The room list must then show 43,210, the
			// value the server reports on leaving, not the client's own.
			game.Server.Module<AccountModule> ().Find ("lan").Money = 43210;
			game.Execute ("click BackAction");
			Assert.True (game.WaitForShow ("Bạn có muốn thoát game không?"));
			game.Execute ("click btn1");
			Assert.True (game.WaitForScene ("RoomScene"));
			Assert.True (game.WaitForShow ("PlayerUI/LblMoney [Text \"43,210\"]"));
			// After the player leaves, the server table keeps its two seeded players.
			Assert.Equal (2, t.Seats.Count);
		}
	}

	[Fact]
	public void AXocDiaTableSeatsTheJoinAndFollowsPlayersComingAndGoing ()
	{
		using (GameSession game = new GameSession ()) {
			Table t = game.Join (17, 2, "Xoc Dia");
			// A Xoc Dia match holds six pots.
			Assert.Equal (6, game.Match ().XocdiaComponent.ListPot.Count);
			string first = t.Seats [0].Account.Name, second = t.Seats [1].Account.Name;
			// Seat 0 is the player, so the server's second seated player shows at index 2 and the
			// first at index 1.
			Assert.True (game.WaitForShow (Seat (2, second)));
			Assert.Contains (Seat (0, "lan"), game.Execute ("show"));

			game.Server.Module<RoomModule> ().SeatStandIns (t, 1);
			Assert.True (game.WaitForShow (Seat (3, t.Seats [3].Account.Name)));
			game.Server.Module<TableModule> ().Leave (t, t.Seats [0].Account.Uid);
			Assert.True (WaitGone (game, Seat (1, first)));
			Assert.True (game.Match ().GetPlayerByUid (t.Seats [0].Account.Uid).Owner);

			game.Execute ("click BackAction");
			game.Execute ("click btn1");
			Assert.True (game.WaitForScene ("RoomScene"));
			Assert.True (game.WaitForShow ("LblGameName [Text \"Xóc Đĩa\"]"));
		}
	}

	[Fact]
	public void AChatMessageAndAnEmojiShowInTheChatListAndOverTheSeat ()
	{
		using (GameSession game = new GameSession ()) {
			game.Join (8, 2, "PlayTienlenScene");
			// The sent text shows both in the chat list and as a bubble over the player's own
			// seat. ChatEmojiAction 3 shows emoticon3 under the name lan.
			game.Execute ("click ChatAction");
			game.Execute ("set _txtChat xin chào");
			game.Execute ("click SendChatAction");
			Assert.True (game.WaitForShow ("ListChat/RoomChatItem(Clone)/TxtMessage [Text \"xin chào\"]"));
			Assert.Contains ("ListPlayerUI[0]/ChatBubble/ChatText [Text \"xin chào\"]", game.Execute ("show"));
			game.Execute ("click ChatEmojiAction 3");
			Assert.True (game.WaitForShow ("ListChat/RoomChatItem(Clone)/ImgEmoji [Image emoticon3]"));
			Assert.Contains ("RoomChatItem(Clone)/TxtUserName [Text \"lan:\"]", game.Execute ("show"));
		}
	}

	[Fact]
	public void TheInvitePopupListsTheWaitingPlayersAndAnInvitedOneJoins ()
	{
		using (GameSession game = new GameSession ()) {
			game.Join (8, 2, "PlayTienlenScene");
			// The invite popup lists the waiting players. InvitedAction sends a 1101 request with
			// the match id, the client confirms the invitation to Hà, and Hà is then seated at
			// index 3.
			game.Execute ("click ShowPopupInvited");
			Assert.True (game.WaitForShow ("ItemMoiChoiCell(Clone)/TxtUserName [Text \"Quân\"]"));
			Assert.Contains ("ItemMoiChoiCell(Clone)/TxtUserName [Text \"Hà\"]", game.Execute ("show"));
			game.Execute ("click InvitedAction");
			Assert.True (game.WaitForShow ("Đã gửi lời mời tới Hà."));
			Assert.True (game.WaitForShow (Seat (3, "Hà")));
			Assert.Contains ("\"mid\":1101,\"match_id\"", game.ServerLog.ToString ());
		}
	}

	[Fact]
	public void TheOwnerSeesASeatedPlayersProfileAddsThemAsFriendAndKicksThem ()
	{
		using (GameSession game = new GameSession ()) {
			RoomModule rooms = game.Server.Module<RoomModule> ();
			// Non-full game 8 tables are removed, so quick play opens a new table, the last in
			// Tables, owned by lan.
			rooms.Tables.RemoveAll (x => x.GameId == 8 && !x.Full);
			game.Server.Module<AccountModule> ().Add ("lan", "pw");
			game.LogIn ("lan", "pw");
			game.Execute ("click Game8");
			Assert.True (game.WaitForScene ("RoomScene"));
			game.Execute ("click QuickPlayAction");
			Assert.True (game.WaitForScene ("PlayTienlenScene"));
			Assert.NotNull (game.Match ());
			Table t = rooms.Tables.Last ();
			rooms.SeatStandIns (t, 1);
			Account other = t.Seats [1].Account;
			Assert.True (game.WaitForShow (Seat (1, other.Name)));

			// Clicking seat 1's avatar opens that player's profile. btnKetBan makes the two
			// friends on the server, and btnKick removes the player, leaving lan alone at the
			// table.
			game.Execute ("click ListPlayerUI[1]/UserUI/Avatar");
			Assert.True (game.WaitForShow ("Dialog/UserName [Text \"" + other.Name + "\"]"));
			Assert.Contains ("Dialog/Level [Text \"" + other.Level + "\"]", game.Execute ("show"));
			game.Execute ("click btnKetBan");
			Assert.True (game.WaitForShow ("Đã kết bạn với " + other.Name + "."));
			Assert.True (game.Server.Module<FriendModule> ().IsFriend (game.Server.Module<TableModule> ().FindAccount (BaseGameController.myPlayer.Uid), other));
			game.Execute ("click btnKick");
			Assert.True (game.WaitForShow ("Người chơi " + other.Name + " bị kick ra khỏi bàn."));
			Assert.DoesNotContain (Seat (1, other.Name), game.Execute ("show"));
			Assert.Single (t.Seats);
		}
	}

	[Fact]
	public void OwnershipPassesWhenTheOwnerLeavesAndWhenAPlayerOwningTheTableDoesNotStart ()
	{
		using (GameSession game = new GameSession ()) {
			TableModule tables = game.Server.Module<TableModule> ();
			// One second is how long an owner may go without starting; the loss message awaited
			// below relies on it.
			tables.OwnerWait = TimeSpan.FromSeconds (1);
			Table t = game.Join (8, 2, "PlayTienlenScene");
			Account first = t.Seats [0].Account, second = t.Seats [1].Account;
			// Each leave passes ownership to the next seat: first to second, then second to the
			// player, who is then shown BtnStart.
			tables.Leave (t, first.Uid);
			Assert.True (game.WaitForShow ("Người chơi " + second.Name + " đã trở thành chủ bàn."));
			Assert.Equal (second.Uid, game.Match ().OwnerID);
			tables.Leave (t, second.Uid);
			Assert.True (game.WaitForShow ("Bạn trở thành chủ bàn mới."));
			Assert.True (game.WaitForShow ("BtnStart [Button]"));
			Assert.True (BaseGameController.myPlayer.Owner);

			// Once a second player is seated, the owner must start. Not starting within OwnerWait
			// hands the table to that player, and the button goes back to BtnReady.
			game.Server.Module<RoomModule> ().SeatStandIns (t, 1);
			Assert.True (game.WaitForShow ("Bạn đã mất quyền chủ bàn vì không bắt đầu trận đấu."));
			Assert.True (game.WaitForShow ("BtnReady [Button]"));
			Assert.Equal (t.Seats [1].Account.Uid, game.Match ().OwnerID);
			Assert.False (BaseGameController.myPlayer.Owner);
		}
	}

	[Fact]
	public void AnOwnerLeavingForAPlayerNotSeatedHereFreesItsSeatAndAnOwnerIsToldWhenItLosesTheTable ()
	{
		using (GameSession game = new GameSession ()) {
			Table t = game.Join (8, 2, "PlayTienlenScene");
			Account first = t.Seats [0].Account;
			Assert.True (game.WaitForShow (Seat (1, first.Name)));
			// The owner leaves and its table passes to uid 999, whose join has not come yet.
			game.Push (t, "{'mid':1103,'code':1,'uid':" + first.Uid + ",'newOwner':999}");
			// The leaving owner's seat is freed even though the new owner, uid 999, is not at the
			// table.
			Assert.True (WaitGone (game, Seat (1, first.Name)));
			// mid 112 names the owner by uid a. The player's uid makes it owner; another seated
			// uid takes ownership away with its own message.
			game.Push (t, "{'mid':112,'code':1,'a':" + BaseGameController.myPlayer.Uid + "}");
			Assert.True (game.WaitForShow ("Bạn trở thành chủ bàn mới."));
			game.Push (t, "{'mid':112,'code':1,'a':" + t.Seats [1].Account.Uid + "}");
			Assert.True (game.WaitForShow ("Bạn đã mất quyền chủ bàn."));
			Assert.False (BaseGameController.myPlayer.Owner);
		}
	}
}
