/*
 * Checks the home scene after registration: the player's name and 50,000 balance, which game tags
 * the server's config lists, that Tien Len opens its room list, and that each menu tag reaches its
 * scene or popup.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[Collection ("Player")]
public class HomeTest {
	[Fact]
	public void HomeShowsThePlayerAndTheConfigsGamesAndTienLenOpensItsRooms ()
	{
		using (GameSession game = new GameSession ()) {
			game.Register ("dave", "secret");
			Assert.True (game.WaitForShow ("Game8 [Text \"TLMN\"]"));
			string home = game.Execute ("show");
			Assert.Contains ("LblUserName [Text \"dave\"]", home);
			Assert.Contains ("LblMoney [Text \"50,000\"]", home);
			foreach (int id in new[] { 1, 2, 7, 8, 13, 17, 3, 4, 18 }) {
				// The space before "[Text" keeps one id from matching a longer one, such as 1
				// inside 13.
				Assert.Contains ("/Game" + id + " [Text", home);
			}
			// The trailing space likewise matches only the Game12 and Game10 nodes, which the
			// config leaves out.
			Assert.DoesNotContain ("/Game12 ", home);
			Assert.DoesNotContain ("/Game10 ", home);

			game.Execute ("click Game8");
			Assert.True (game.WaitForScene ("RoomScene"));
			Assert.Equal (8, BaseGameController.appConfig.gameID);
			Assert.Contains ("LblGameName [Text \"TLMN\"]", game.Execute ("show"));
		}
	}

	[Fact]
	public void EachMenuTagReachesItsSceneOrPopup ()
	{
		using (GameSession game = new GameSession ()) {
			// 10,000 is below the 20,000 cash-out needs, so the last tag below keeps the player on
			// the home scene.
			game.Server.Module<GameServer.AccountModule> ().Add ("poor", "pw").Money = 10000;
			game.LogIn ("poor", "pw");
			foreach (object[] tag in new[] {
				new object[] { GameTagAction.TagTop, "TopScene" }, new object[] { GameTagAction.TagMessages, "Friends" },
				new object[] { GameTagAction.TagFriends, "Friends" }, new object[] { GameTagAction.TagFreeChip, "LuckySpinScene" },
				new object[] { GameTagAction.TagEvent, "EventScene" }, new object[] { GameTagAction.TagMyProfile, "Profile" } }) {
				game.Execute ("click OutGameAction " + (int)tag [0]);
				Assert.True (game.WaitForScene ((string)tag [1]));
				// MsgTab is true only after the messages tag, although that tag and the friends
				// tag open the same scene.
				Assert.Equal ((GameTagAction)tag [0] == GameTagAction.TagMessages, BaseGameController.appConfig.MsgTab);
				// These scenes' controllers (and their back buttons) come with later issues.
				Player.Run (() => SceneManager.LoadScene ("HomeScene"));
				Assert.True (game.WaitForScene ("HomeScene"));
			}
			game.Execute ("click OutGameAction " + (int)GameTagAction.TagSetting);
			Assert.True (game.WaitForShow ("Popup Settings(Clone)/Dialog"));
			game.Execute ("click OutGameAction " + (int)GameTagAction.TagMoney);
			Assert.True (game.WaitForShow ("ShopPopup(Clone)/"));
			game.Execute ("click OutGameAction " + (int)GameTagAction.TagCashOut);
			Assert.True (game.WaitForShow ("Bạn cần 20.000 Xu để vào shop."));
			Assert.Equal ("HomeScene", game.Scene ());
		}
	}
}
