/*
 * Walks the menu scenes against accounts set up on the test server. It covers the top list sorted
 * by money and by level with its profile popup, the profile's password change and edits, friend
 * add and remove with the unread count, and the lucky spin's wheel, prize and daily limit. Most
 * checks read the scene dump from "show" and poll until the server's answers have been drawn.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using GameServer;
using UnityEngine;
using Xunit;

[Collection ("Player")]
public class MenuScenesTest {
	// The names on the cells of a list, in order.
	static string Names (GameSession game, string cell)
	{
		// Takes the UserName text of each clone of the given cell in dump order and joins the
		// names with commas, e.g. "rich,admin,carol,expert".
		return string.Join (",", Regex.Matches (game.Execute ("show"), cell + "\\(Clone\\)/UserName \\[Text \"([^\"]*)\"\\]").Cast<Match> ().Select (m => m.Groups [1].Value));
	}

	static bool Until (System.Func<bool> condition)
	{
		// Polls up to 100 times, 100 ms apart (about 10 seconds), then tests once more, so the
		// result is the condition's last state.
		for (int i = 0; i < 100 && !condition (); i++) {
			System.Threading.Thread.Sleep (100);
		}
		return condition ();
	}

	[Fact]
	public void TopListsThePlayersByMoneyThenByLevelAndARowOpensTheProfile ()
	{
		using (GameSession game = new GameSession ()) {
			AccountModule accounts = game.Server.Module<AccountModule> ();
			// Money order: rich with 900,000, then the server's own admin account, then carol with
			// the 50,000 of registration, then expert with 1,000.
			accounts.Add ("rich", "pw").Money = 900000;
			Account expert = accounts.Add ("expert", "pw");
			expert.Money = 1000;
			// Level 9 puts expert first in the level sort, though its money is the lowest.
			expert.Level = 9;
			expert.Win = 7;
			game.Register ("carol", "pw");
			game.Execute ("click OutGameAction 0");
			Assert.True (Until (() => Names (game, "TopCell") == "rich,admin,carol,expert"));
			game.Execute ("click TopLevel");
			game.Execute ("click SelectType");
			Assert.True (Until (() => Names (game, "TopCell") == "expert,rich,admin,carol"));
			Assert.Contains ("TopCell(Clone)/Level [Text \"Level 9\"]", game.Execute ("show"));

			// The first cell, expert's after the level sort, opens the profile popup with the 7
			// wins set above.
			game.Execute ("click TopCell(Clone)");
			Assert.True (game.WaitForShow ("PopupProfileUser(Clone)/Dialog/UserName [Text \"expert\"]"));
			string show = game.Execute ("show");
			Assert.Contains ("PopupProfileUser(Clone)/Dialog/WinMatches [Text \"7\"]", show);
			// The popup offers the add-friend button, since expert is not on carol's list.
			Assert.Contains ("PopupProfileUser(Clone)/Dialog/Banbe [Text \"Kết bạn\"]", show);
		}
	}

	[Fact]
	public void ProfileShowsTheServersDataChangesThePasswordAndEditsPhoneEmailAndBirthday ()
	{
		using (GameSession game = new GameSession ()) {
			game.Register ("dave", "old");
			game.Execute ("click OutGameAction 10");
			Assert.True (game.WaitForShow ("ProfileUI/UserName [Text \"dave\"]"));
			Assert.Contains ("ProfileUI/Money [Text \"50,000\"]", game.Execute ("show"));

			game.Execute ("click SelectPopupChangePassword");
			game.Execute ("set TxtPassOld wrong");
			game.Execute ("set TxtPassNew new");
			game.Execute ("set TxtRePass new");
			game.Execute ("click ChangePassWord(Clone)/Dialog/btn2");
			// The server refuses the wrong old password; with the right one the popup closes.
			Assert.True (game.WaitForShow ("Mật khẩu cũ không đúng."));
			game.Execute ("set TxtPassOld old");
			game.Execute ("click ChangePassWord(Clone)/Dialog/btn2");
			Assert.True (game.WaitForShow ("Đổi mật khẩu thành công."));
			Assert.DoesNotContain ("ChangePassWord(Clone)", game.Execute ("show"));

			game.Execute ("click SelectEditPhone");
			game.Execute ("set Input 0912345678");
			game.Execute ("click PopupEditProfile(Clone)/Dialog/btn2");
			Assert.True (game.WaitForShow ("Cập nhật thông tin thành công."));
			game.Execute ("click SelectEditEmail");
			game.Execute ("set Input dave@mail.vn");
			game.Execute ("click PopupEditProfile(Clone)/Dialog/btn2");
			// Each success leaves its notice in the dump, so the second and third edits are
			// counted as 2 and 3 matches.
			Assert.True (Until (() => Regex.Matches (game.Execute ("show"), "Cập nhật thông tin thành công.").Count == 2));
			game.Execute ("click SelectEditBirthday");
			game.Execute ("set Input 02/03/1990");
			game.Execute ("click PopupEditProfile(Clone)/Dialog/btn2");
			Assert.True (Until (() => Regex.Matches (game.Execute ("show"), "Cập nhật thông tin thành công.").Count == 3));
			game.Execute ("click BackAction");
			Assert.True (game.WaitForScene ("HomeScene"));
			game.Execute ("click OutGameAction 10");
			// Reopening the profile reads the edited values back from the server.
			Assert.True (game.WaitForShow ("ProfileUI/EmailAdress [Text \"dave@mail.vn\"]"));
			Assert.Contains ("ProfileUI/PhoneNumber [Text \"0912345678\"]", game.Execute ("show"));
			Assert.Contains ("ProfileUI/Birthday [Text \"02/03/1990\"]", game.Execute ("show"));

			game.Server.Kick ("dave", "Tài khoản đăng nhập nơi khác.");
			Assert.True (game.WaitForScene ("LoginScene"));
			// Logging in with "new" after the kick shows the server kept the changed password.
			game.LogIn ("dave", "new");
		}
	}

	[Fact]
	public void ChangePasswordChecksTheFieldsBeforeAskingTheServer ()
	{
		using (GameSession game = new GameSession ()) {
			game.Register ("ivy", "pw");
			game.Execute ("click OutGameAction 10");
			Assert.True (game.WaitForShow ("ProfileUI/UserName [Text \"ivy\"]"));
			game.Execute ("click SelectPopupChangePassword");
			game.Execute ("click ChangePassWord(Clone)/Dialog/btn2");
			// The client reports each empty or mismatched field in turn, and the change request
			// (mid 1123) never reaches the server.
			Assert.True (game.WaitForShow ("Mật khẩu cũ không được để trống"));
			game.Execute ("set TxtPassOld pw");
			game.Execute ("click ChangePassWord(Clone)/Dialog/btn2");
			Assert.True (game.WaitForShow ("Mật khẩu không được để trống"));
			game.Execute ("set TxtPassNew a");
			game.Execute ("set TxtRePass b");
			game.Execute ("click ChangePassWord(Clone)/Dialog/btn2");
			Assert.True (game.WaitForShow ("Mật khẩu không giống nhau"));
			Assert.DoesNotContain ("\"mid\":1123", game.ServerLog.ToString ());
		}
	}

	[Fact]
	public void FriendsAddAndRemoveOnTheServerAndReadingAMessageLowersTheUnreadCount ()
	{
		using (GameSession game = new GameSession ()) {
			AccountModule accounts = game.Server.Module<AccountModule> ();
			FriendModule friends = game.Server.Module<FriendModule> ();
			Account gina = accounts.Add ("gina", "pw"), erin = accounts.Add ("erin", "pw"), admin = accounts.Find ("admin");
			accounts.Add ("frank", "pw");
			// gina's only friend is erin; frank and admin are not on her list.
			friends.Friends [gina.Uid] = new List<int> { erin.Uid };
			friends.Send (gina, "erin", "Chào bạn");
			friends.Send (gina, "admin", "Chúc mừng năm mới");
			game.LogIn ("gina", "pw");
			// Both messages count as gina's unread, so the home shows 2.
			Assert.True (game.WaitForShow ("LblUnreadMsg [Text \"2\"]"));

			game.Execute ("click OutGameAction 5");
			Assert.True (game.WaitForShow ("FriendCell(Clone)/UserName [Text \"erin\"]"));
			game.Execute ("click SelectTab 2");
			// The second tab lists admin and frank, the accounts that are neither gina nor her
			// friend erin.
			Assert.True (Until (() => Names (game, "FriendCell") == "admin,frank"));
			game.Execute ("click UnFriend");
			// On this tab, UnFriend on the first cell, admin, adds admin to gina's friends.
			Assert.True (Until (() => friends.IsFriend (gina, admin)));
			game.Execute ("click SelectTab 1");
			// On the friends tab the same button removes the first cell, erin, which leaves only
			// admin.
			Assert.True (Until (() => Names (game, "FriendCell") == "erin,admin"));
			game.Execute ("click UnFriend");
			Assert.True (Until (() => !friends.IsFriend (gina, erin)));
			Assert.Equal (new[] { admin.Uid }, friends.Friends [gina.Uid]);

			game.Execute ("click SelectTab 3");
			Assert.True (game.WaitForShow ("MsgCell(Clone)/Msg [Text \"Chào bạn\"]"));
			game.Execute ("click ReadMsgAction");
			game.Execute ("click ReadMsgAction");
			// The two clicks lower the count from 2 to 1 on the client and then on the server, and
			// the message marked read is the new-year one.
			Assert.Equal (1, BaseGameController.myPlayer.UnreadMsg);
			Assert.True (Until (() => gina.Unread == 1));
			Assert.True (friends.Messages.Single (m => m.Text == "Chúc mừng năm mới").Read);
			game.Execute ("click BackAction");
			// Back on the home scene, the label shows the lowered count.
			Assert.True (game.WaitForShow ("LblUnreadMsg [Text \"1\"]"));
		}
	}

	[Fact]
	public void LuckySpinTurnsTheWheelThenTheServerGivesThePrizeUntilNoSpinsAreLeft ()
	{
		using (GameSession game = new GameSession ()) {
			// One spin a day, so the second press below is refused.
			game.Server.Module<SpinModule> ().SpinsPerDay = 1;
			game.Register ("hank", "pw");
			game.Execute ("click OutGameAction 6");
			Assert.True (game.WaitForShow ("txtNumbSpin [TextMesh \"1\"]"));
			game.Execute ("click btnspin");
			game.Execute ("wait 0.5");
			Transform wheel = ((LuckySpinController)Player.SceneController).Spin.transform;
			Assert.NotEqual (0f, wheel.localEulerAngles.z);
			Assert.Contains ("txtNumbSpin [TextMesh \"0\"]", game.Execute ("show"));
			// After half a second the wheel has turned and the count dropped, yet no spin request
			// (mid 1810) is in the log: the server is asked only after the wheel has turned.
			Assert.DoesNotContain ("\"mid\":1810", game.ServerLog.ToString ());

			Assert.True (game.WaitForShow ("Chúc mừng bạn nhận được"));
			long money = game.Server.Module<AccountModule> ().Find ("hank").Money;
			Assert.True (money > 50000);
			Assert.Equal (money, BaseGameController.myPlayer.Money);
			// The label uses a thousands comma, e.g. "50,500" for 50500.
			Assert.Contains ("LblMoney [Text \"" + money.ToString ("#,0", System.Globalization.CultureInfo.InvariantCulture) + "\"]", game.Execute ("show"));

			game.Execute ("click btnspin");
			Assert.True (game.WaitForShow ("Bạn đã hết lượt quay."));
			game.Execute ("click BackAction");
			Assert.True (game.WaitForScene ("HomeScene"));
			game.Execute ("click OutGameAction 6");
			// Reopening the scene with no spins left shows the day's limit notice instead.
			Assert.True (game.WaitForShow ("Bạn đã hết lượt quay hôm nay."));
		}
	}
}
