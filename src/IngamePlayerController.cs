using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UIWidgetsSamples;

/// <summary>
/// One seat at a card table: the player's info under UserUI, the hand (OnHandCardView), the turn
/// timer, the chat bubble, the bet, bet-type and end-of-match marks.
/// </summary>
public class IngamePlayerController : MonoBehaviour
{
	public const int BET_TYPE_NONE = -100;
	public const int BET_TYPE_FOLD = -1;

	[SerializeField]
	public GameObject UserUI;
	[SerializeField]
	public GameObject OnHandCardView;
	[SerializeField]
	public GameObject BetView;

	[SerializeField]
	protected Text LblUserName;
	[SerializeField]
	protected Text LblMoney;
	[SerializeField]
	protected GameObject Avatar;
	[SerializeField]
	protected GameObject Owner;
	[SerializeField]
	protected GameObject ReadyStatus;

	[SerializeField]
	protected GameObject TimeCounter;
	[SerializeField]
	protected GameObject ChatBubble;
	[SerializeField]
	protected GameObject BetStatus;
	[SerializeField]
	protected GameObject EndStatus;
	[SerializeField]
	protected GameObject CardType;
	[SerializeField]
	protected Text LblMoneyChange;

	private GameObject _betTypeImage;
	private int _betType = BET_TYPE_NONE;
	private GameObject _endImage;
	private string _avatarUrl = string.Empty;
	private Coroutine _hideMoneyRoutine;
	private int _uid;

	protected virtual void Awake ()
	{
		if (ChatBubble != null) {
			ChatBubble.SetActive (false);
		}
		if (TimeCounter != null) {
			TimeCounter.SetActive (false);
		}
		if (CardType != null) {
			CardType.SetActive (false);
		}
		if (LblMoneyChange != null) {
			LblMoneyChange.gameObject.SetActive (false);
		}
	}

	public virtual void UpdateData (UserModel userData)
	{
		_uid = userData.Uid;
		if (LblUserName != null) {
			LblUserName.text = userData.UserName;
		}
		UpdatePlayerMoney (userData);
		UpdateBetMoney (userData);
		if (Owner != null) {
			Owner.SetActive (userData.Owner);
		}
		// The ready mark is shown while waiting for a match, that is with no cards on hand.
		if (ReadyStatus != null) {
			ReadyStatus.SetActive (userData.Ready && !userData.Owner && CountOnHandCard () == 0);
		}
		UpdateAvatar (userData.Avatar);
	}

	/// <summary>
	/// The avatar's button: asks for the seated player's profile (mid 1210); the table shows the popup.
	/// </summary>
	public void ProfileAction ()
	{
		UDPConnection.getInstance ().sendRequest (RequestDataModel.GetProfile (_uid));
	}

	void UpdateAvatar (string avatar)
	{
		if (Avatar == null || avatar == null || avatar.Equals (_avatarUrl)) {
			return;
		}
		// Avatars are loaded only on a local-area connection; otherwise the old image stays.
		if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork) {
			ListViewImagesComponent avt = Avatar.GetComponent<ListViewImagesComponent> ();
			if (avt != null) {
				ListViewImagesItem item = new ListViewImagesItem ();
				avt.isCycleImage = true;
				item.Url = MPHelper.GetAvatarUrl (avatar);
				item.Height = 70;
				avt.SetData (item);
				_avatarUrl = avatar;
			}
		}
	}

	public void UpdatePlayerMoney (UserModel userData)
	{
		if (LblMoney != null) {
			LblMoney.text = MPHelper.FormatMoney (userData.Money);
		}
	}

	public void UpdateBetMoney (UserModel userData)
	{
		if (BetView == null) {
			return;
		}
		BetView.SetActive (userData.MoneyBet > 0);
		BetView.GetComponent<BetViewComponent> ().UpdateBetMoney (userData.MoneyBet);
	}

	protected OnhandCardController GetOnHandCard ()
	{
		return OnHandCardView != null ? OnHandCardView.GetComponent<OnhandCardController> () : null;
	}

	int CountOnHandCard ()
	{
		OnhandCardController hand = GetOnHandCard ();
		return hand != null ? hand.ListCard.Count : 0;
	}

	/// <summary>
	/// Clears what a match left on the seat: cards, bet, bet type, end marks and the money text.
	/// The player's info and the turn timer stay.
	/// </summary>
	public virtual void ResetUI ()
	{
		OnhandCardController hand = GetOnHandCard ();
		if (hand != null) {
			hand.ClearOnHandCard ();
		}
		RemoveBetStatus ();
		RemoveEndStatus ();
		if (BetView != null) {
			BetView.SetActive (false);
		}
		if (ReadyStatus != null) {
			ReadyStatus.SetActive (false);
		}
		if (LblMoneyChange != null) {
			LblMoneyChange.text = string.Empty;
			LblMoneyChange.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Starts or stops the turn timer ring; its length depends on the game.
	/// </summary>
	public virtual void PlayerThingking (bool isThinking)
	{
		if (TimeCounter == null) {
			return;
		}
		CircularProgressImage progress = TimeCounter.GetComponent<CircularProgressImage> ();
		if (isThinking) {
			TimeCounter.SetActive (true);
			progress.startCounter ();
		} else {
			progress.StopCounter ();
			TimeCounter.SetActive (false);
		}
	}

	public void PlayerChat (string msg)
	{
		if (ChatBubble == null || string.IsNullOrEmpty (msg)) {
			return;
		}
		// Each message gets its own bubble, which removes itself a few seconds after showing.
		GameObject bubble = (GameObject)Instantiate (ChatBubble, ChatBubble.transform.parent);
		bubble.name = "ChatBubble";
		bubble.SetActive (true);
		bubble.GetComponent<ChatBubbleController> ().ShowChatMsg (msg);
	}

	/// <summary>
	/// Shows a money change such as "+1,000" or "-500" for a few seconds.
	/// </summary>
	public void ShowMoney (long money)
	{
		if (LblMoneyChange == null) {
			return;
		}
		LblMoneyChange.gameObject.SetActive (true);
		LblMoneyChange.text = MPHelper.FormatMoney2 (money);
		if (_hideMoneyRoutine != null) {
			StopCoroutine (_hideMoneyRoutine);
		}
		_hideMoneyRoutine = StartCoroutine (HideMoneyChange ());
	}

	IEnumerator HideMoneyChange ()
	{
		yield return new WaitForSeconds (4f);
		LblMoneyChange.text = string.Empty;
		LblMoneyChange.gameObject.SetActive (false);
		_hideMoneyRoutine = null;
	}

	/// <summary>
	/// Shows the player's last action (TextBetTypeComponent codes: -1 fold, 0 check, 1 call,
	/// 2 raise, 3 all-in, 4 report, 5 pass).
	/// </summary>
	public virtual void UpdateBetStatus (int betType)
	{
		RemoveBetStatus ();
		GameObject prefab = GameUIInstance.GetImgBetType ();
		if (prefab == null || BetStatus == null) {
			return;
		}
		_betTypeImage = (GameObject)Instantiate (prefab, BetStatus.transform.position, Quaternion.identity);
		_betTypeImage.transform.SetParent (BetStatus.transform);
		_betTypeImage.SetActive (true);
		_betTypeImage.GetComponent<TextBetTypeComponent> ().UpdateStatusBet (betType);
		_betType = betType;
	}

	public void RemoveBetStatus ()
	{
		if (_betTypeImage != null) {
			Destroy (_betTypeImage);
		}
		_betTypeImage = null;
		_betType = BET_TYPE_NONE;
	}

	/// <summary>
	/// A new betting round clears the last action, except a fold, which lasts the match.
	/// </summary>
	public void resetBetType ()
	{
		if (_betType != BET_TYPE_FOLD) {
			RemoveBetStatus ();
		}
	}

	void ShowEndImage (GameObject prefab)
	{
		RemoveEndStatus ();
		if (prefab == null || EndStatus == null) {
			return;
		}
		_endImage = (GameObject)Instantiate (prefab, EndStatus.transform.position, Quaternion.identity);
		_endImage.transform.SetParent (EndStatus.transform);
		_endImage.transform.localScale = new Vector3 (1f, 1f, 1f);
		_endImage.SetActive (true);
	}

	void RemoveEndStatus ()
	{
		if (_endImage != null) {
			Destroy (_endImage);
		}
		_endImage = null;
		if (CardType != null) {
			CardType.SetActive (false);
		}
	}

	/// <summary>
	/// Win, lose or draw mark from the money the match gave the player.
	/// </summary>
	public void EndgameStatus (long money)
	{
		RemoveBetStatus ();
		if (money > 0) {
			ShowEndImage (GameUIInstance.GetImgEndGameWin ());
		} else if (money < 0) {
			ShowEndImage (GameUIInstance.GetImgEndGameLose ());
		} else {
			ShowEndImage (GameUIInstance.GetImgEndGameHoa ());
		}
	}

	public void EndgameStatus (XiToTurnUser _endUserData)
	{
		EndgameStatus (_endUserData.WinMoney);
	}

	/// <summary>
	/// Tien Len finishing place: 1 to 3 first to third, 4 last, 6 a win; 100 (white win) and 101
	/// (stuck with all cards) show as a hand-type label.
	/// </summary>
	public void TLMNEndRank (int rank)
	{
		switch (rank) {
		case 1:
			ShowEndImage (GameUIInstance.GetImgEndGameNhat ());
			break;
		case 2:
			ShowEndImage (GameUIInstance.GetImgEndGameNhi ());
			break;
		case 3:
			ShowEndImage (GameUIInstance.GetImgEndGameBa ());
			break;
		case 4:
			ShowEndImage (GameUIInstance.GetImgEndGameBet ());
			break;
		case 6:
			ShowEndImage (GameUIInstance.GetImgEndGameWin ());
			break;
		case 100:
		case 101:
			RemoveEndStatus ();
			if (CardType != null) {
				CardType.SetActive (true);
				CardType.GetComponent<CardTypeComponent> ().SetCardType (rank);
			}
			break;
		}
	}
}
