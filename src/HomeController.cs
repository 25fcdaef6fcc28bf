/*
 * Builds the lobby. Start creates the mini-game launcher only while MiniGame is null and keeps it
 * across scene loads. It then adds a button for each game id the config allows, in the order of
 * ListGameID. A button stores its game id and opens the room scene, except id 18, which calls
 * TaiXiuAction instead.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The lobby after login: the player, the games the config allows, unread messages, the menu and
/// the floating mini-game launcher.
/// </summary>
public class HomeController : BaseGameController {

	/// <summary>
	/// This order sets the button order.
	/// </summary>
	static readonly int[] ListGameID = { 8, 7, 3, 2, 13, 1, 4, 17, 12, 14, 10, 18 };

	[SerializeField]
	GameObject GameCell;

	[SerializeField]
	Transform ListGame;

	[SerializeField]
	Text LblUnreadMsg;

	protected override void Start ()
	{
		base.Start ();
		if (MiniGame == null) {
			MiniGame = Instantiate (Resources.Load ("UI/MiniGame") as GameObject);
			MiniGame.GetComponent<Canvas> ().worldCamera = camera_;
			DontDestroyOnLoad (MiniGame);
		}
		MiniGame.SetActive (true);

		GameCell.SetActive (false);
		for (int i = 0; i < ListGameID.Length; i++) {
			// A for loop shares i across iterations, so each listener captures this copy;
			// capturing i would give every button the loop's final value.
			int gameID = ListGameID [i];
			if (!appConfig.checkGameID (gameID)) {
				continue;
			}
			GameObject cell = Instantiate (GameCell, ListGame);
			cell.name = "Game" + gameID;
			cell.GetComponent<Text> ().text = gameID == 18 ? "Tài Xỉu" : MPHelper.getGameName (gameID);
			cell.GetComponent<Button> ().onClick.AddListener (() => SelectGame (gameID));
			cell.SetActive (true);
		}
		UpdateUnreadMSg ();
	}

	public void SelectGame(int gameID)
	{
		if (gameID == 18) {
			TaiXiuAction ();
			return;
		}
		appConfig.gameID = gameID;
		goToScecen ("RoomScene");
	}

	public void UpdateUnreadMSg()
	{
		LblUnreadMsg.text = myPlayer.UnreadMsg.ToString ();
		// The label is hidden while the count is zero or less.
		LblUnreadMsg.gameObject.SetActive (myPlayer.UnreadMsg > 0);
	}
}
