using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayPhomController : BaseGamePlayController<PhomPlayerController>
{
	/// <summary>
	/// isHaBai: the player has taken a card in its lay-down round; isGuiBai: it has laid a meld down
	/// and may send cards to others' melds. Either lets the hand select more than one card.
	/// </summary>
	public static bool isHaBai = false;
	public static bool isGuiBai = false;

	//Action Event Game
	[SerializeField]
	public GameObject BtnBocBai;
	[SerializeField]
	public GameObject BtnAnBai;
	[SerializeField]
	public GameObject BtnDanh;
	[SerializeField]
	public GameObject BtnHaBai;
	[SerializeField]
	public GameObject BtnGuiBai;
	[SerializeField]
	public GameObject BtnU;
	[SerializeField]
	public GameObject BtnXepBai;
	//End

	// On the player's turn: it has drawn or eaten (the first player's tenth card counts), and the
	// turn is its lay-down round.
	private bool isBocBai = false;
	private bool isVongHa = false;

	protected override void Start ()
	{
		base.Start ();
		StartCoroutine (UpdateMatchStatus ());
	}

	/// <summary>
	/// A meld (phỏm): three or four cards of a rank, or three or more cards in a row of one suit with
	/// the ace low (A-2-3, not Q-K-A). Cards are the server's codes, 1 to 52, thirteen to a suit.
	/// </summary>
	public static bool IsPhom (List<int> cards)
	{
		if (cards.Count < 3) {
			return false;
		}
		List<int> _cards = new List<int> (cards);
		_cards.Sort ((a, b) => ((a - 1) % 13).CompareTo ((b - 1) % 13));
		bool sameRank = true;
		bool straight = true;
		for (int i = 1; i < _cards.Count; i++) {
			sameRank = sameRank && (_cards [i] - 1) % 13 == (_cards [0] - 1) % 13;
			straight = straight && (_cards [i] - 1) / 13 == (_cards [0] - 1) / 13 && (_cards [i] - 1) % 13 == (_cards [i - 1] - 1) % 13 + 1;
		}
		return sameRank || straight;
	}

	IEnumerator UpdateMatchStatus ()
	{
		while (!isFinishLoad) {
			yield return false;
		}
		UserModel _myPlayer = _MatchManager.GetPlayerByUid (myPlayer.Uid);
		if (_MatchManager.IsPlaying && _myPlayer != null && _myPlayer.IsObserve) {
			ShowNotificatonOnGame ("Bàn đang chơi vui lòng đợi hết ván.");
		}
		UpdatePhomButtons ();

		if (listRespone.Count > 0) {
			foreach (IDictionary respone in listRespone) {
				pasterDataResponse (respone);
			}
			listRespone.Clear ();
		}
	}

	/// <summary>
	/// During a match a player dealt in sees draw, eat, discard and sort (the server judges the turn);
	/// once it has taken on its turn, draw and eat give way to U, to laying down in its lay-down round
	/// and to sending once a meld is down.
	/// </summary>
	void UpdatePhomButtons ()
	{
		UserModel _myPlayer = _MatchManager.GetPlayerByUid (myPlayer.Uid);
		bool playing = _MatchManager.IsPlaying && _myPlayer != null && !_myPlayer.IsObserve;
		bool taken = playing && _MatchManager.curTurnId == myPlayer.Uid && isBocBai;
		BtnBocBai.SetActive (playing && !taken);
		BtnAnBai.SetActive (playing && !taken);
		BtnDanh.SetActive (playing);
		BtnXepBai.SetActive (playing);
		BtnU.SetActive (taken);
		BtnHaBai.SetActive (taken && isHaBai);
		BtnGuiBai.SetActive (taken && isGuiBai);
	}

	OnhandCardController HandOf (UserModel player)
	{
		return player.PlayerUI.GetComponent<IngamePlayerController> ().OnHandCardView.GetComponent<OnhandCardController> ();
	}

	PhomPlayerController SeatOf (UserModel player)
	{
		return player.PlayerUI.GetComponent<PhomPlayerController> ();
	}

	string MySelectCard ()
	{
		return HandOf (_MatchManager.GetPlayerByUid (myPlayer.Uid)).GetListCardSelect ();
	}

	static List<int> CardValues (string cards)
	{
		List<int> _values = new List<int> ();
		string[] _cards = OnhandCardController.SplitCards (cards);
		for (int i = 0; i < _cards.Length; i++) {
			_values.Add (int.Parse (_cards [i]));
		}
		return _values;
	}

	public void BocBaiAction ()
	{
		UDPConnection.getInstance ().sendRequest (RequestDataModel.PhomBocBai (_MatchManager.Match_id));
	}

	public void AnBaiAction ()
	{
		UDPConnection.getInstance ().sendRequest (RequestDataModel.PhomAnBai (_MatchManager.Match_id));
	}

	public void DanhAction ()
	{
		string cards = MySelectCard ();
		if (cards.Length == 0) {
			return;
		}
		UDPConnection.getInstance ().sendRequest (RequestDataModel.PhomDanhBai (_MatchManager.Match_id, cards));
	}

	/// <summary>
	/// Lays the selected cards down as one meld.
	/// </summary>
	public void HaBaiAction ()
	{
		string cards = MySelectCard ();
		if (cards.Length == 0) {
			return;
		}
		if (!IsPhom (CardValues (cards))) {
			ShowNotificatonOnGame ("Các lá bài chọn không tạo thành phỏm.");
			return;
		}
		UDPConnection.getInstance ().sendRequest (RequestDataModel.PhomHaBai (_MatchManager.Match_id, cards));
	}

	/// <summary>
	/// Sends the selected cards to the first meld of another player they extend.
	/// </summary>
	public void GuiBaiAction ()
	{
		string cards = MySelectCard ();
		if (cards.Length == 0) {
			return;
		}
		for (int i = 0; i < _MatchManager.ListPlayer.Count; i++) {
			UserModel player = _MatchManager.ListPlayer [i];
			EndPhomCardController endPhom = player.Uid == myPlayer.Uid ? null : SeatOf (player).GetEndPhomCard ();
			for (int j = 0; endPhom != null && j < endPhom.ListPhom.Count; j++) {
				List<GameObject> _phom = endPhom.ListPhom [j].GetComponent<PhomPlayCardController> ().ListCard;
				List<int> _values = CardValues (cards);
				for (int k = 0; k < _phom.Count; k++) {
					_values.Add (_phom [k].GetComponent<CardController> ()._cardValue);
				}
				if (_phom.Count > 0 && IsPhom (_values)) {
					UDPConnection.getInstance ().sendRequest (RequestDataModel.PhomGuiBai (_MatchManager.Match_id, cards, player.Uid, j));
					return;
				}
			}
		}
		ShowNotificatonOnGame ("Không có phỏm nào gửi được các lá bài này.");
	}

	public void UAction ()
	{
		UDPConnection.getInstance ().sendRequest (RequestDataModel.PhomU (_MatchManager.Match_id));
	}

	public void ResortCardAction ()
	{
		HandOf (_MatchManager.GetPlayerByUid (myPlayer.Uid)).ResortListCardPlayer ();
	}

	public override void pasterDataResponse (IDictionary response)
	{
		// A response queued while loading is replayed by UpdateMatchStatus.
		bool queued = !isFinishLoad;
		base.pasterDataResponse (response);
		if (queued || response ["code"] == null) {
			return;
		}
		int code = Convert.ToInt32 (response ["code"].ToString ());
		if (code == 0 || code == 2) {
			return;
		}

		switch (int.Parse (response ["mid"].ToString ())) {
		case MessageID.GET_POKER_NEW:
			PhomGetPoker (response);
			break;
		case MessageID.PHOM_BOC_BAI:
			{
				UserModel player = _MatchManager.GetPlayerByUid (int.Parse (response ["uid"].ToString ()));
				_MatchManager.phomComponent.RemainCard = int.Parse (response ["o"].ToString ());
				// Only the player who draws is told the card.
				if (player != null) {
					HandOf (player).PhomAddCard (CenterCard, response ["11"] != null ? response ["11"].ToString () : OnhandCardController.BLIND_CARD);
					TakeCard (player);
				}
				break;
			}
		case MessageID.PHOM_AN_BAI:
			{
				UserModel player = _MatchManager.GetPlayerByUid (int.Parse (response ["uid"].ToString ()));
				CenterPlayingCard.GetComponent<CenterCardPlaying> ().ResetCardPlay ();
				_MatchManager.phomComponent.lastCard = string.Empty;
				if (player != null) {
					MPSoundManager.getInstance ().PlaySound ("myturn");
					HandOf (player).PhomAddCard (CenterCard, response ["11"].ToString ());
					TakeCard (player);
				}
				break;
			}
		case MessageID.PHOM_HA_BAI:
			{
				UserModel player = _MatchManager.GetPlayerByUid (int.Parse (response ["uid"].ToString ()));
				string cards = response ["11"].ToString ();
				int phomID = int.Parse (response ["phom"].ToString ());
				if (player == null) {
					break;
				}
				List<GameObject> _listCard = HandOf (player).PhomPlayCard (cards);
				if (player.Uid == myPlayer.Uid) {
					SeatOf (player).GetEndPhomCard ().AddPhomCard (_listCard, phomID);
					isGuiBai = true;
					UpdatePhomButtons ();
				} else {
					SeatOf (player).GetEndPhomCard ().AddPhomCardOtherPlayer (cards, phomID, null, HandOf (player).transform.position);
				}
				break;
			}
		case MessageID.PHOM_GUI_BAI:
			{
				UserModel player = _MatchManager.GetPlayerByUid (int.Parse (response ["uid"].ToString ()));
				UserModel target = _MatchManager.GetPlayerByUid (int.Parse (response ["to"].ToString ()));
				string cards = response ["11"].ToString ();
				int phomID = int.Parse (response ["phom"].ToString ());
				if (player == null || target == null) {
					break;
				}
				List<GameObject> _listCard = HandOf (player).PhomPlayCard (cards);
				if (player.Uid == myPlayer.Uid) {
					SeatOf (target).GetEndPhomCard ().AddGuiPhomCard (_listCard, phomID);
				} else {
					SeatOf (target).GetEndPhomCard ().AddGuiPhomCardOtherPlayer (cards, phomID, null, HandOf (player).transform.position);
				}
				break;
			}
		case MessageID.MATCH_TURN_NEW:
			PhomMatchTurn (response);
			break;
		case MessageID.PHOM_U:
		case MessageID.MATCH_END:
			PhomMatchEnd (response);
			break;
		}
	}

	/// <summary>
	/// The deal: ten cards to the first player, who begins by discarding, nine to the others.
	/// </summary>
	void PhomGetPoker (IDictionary response)
	{
		_MatchManager.MatchNumb = int.Parse (response ["matchNum"].ToString ());
		string cards = response ["11"].ToString ();
		int begin_uid = int.Parse (response ["begin_uid"].ToString ());

		MPSoundManager.getInstance ().PlaySound ("chiabai");
		_MatchManager.ResortPlayerWithOrder ((IList)response ["order"]);
		_MatchManager.IsPlaying = true;
		_MatchManager.curTurnId = begin_uid;
		_MatchManager.phomComponent = new PhomComponent ();
		_MatchManager.phomComponent.RemainCard = int.Parse (response ["o"].ToString ());
		// For Phom UpdateUI clears the seats, melds included.
		UpdateUI (_MatchManager);
		CenterPlayingCard.GetComponent<CenterCardPlaying> ().ResetCardPlay ();

		for (int i = 0; i < _MatchManager.ListPlayer.Count; i++) {
			UserModel player = _MatchManager.ListPlayer [i];
			SeatOf (player).PlayerThingking (false);
			if (player.Uid == myPlayer.Uid) {
				HandOf (player).DrawCard (CenterCard, cards);
			} else {
				HandOf (player).DrawBlindCard (CenterCard, player.Uid == begin_uid ? 10 : 9);
			}
		}
		isBocBai = true;
		isVongHa = false;
		isHaBai = false;
		isGuiBai = false;
		UserModel firstPlayer = _MatchManager.GetPlayerByUid (begin_uid);
		if (firstPlayer != null) {
			SeatOf (firstPlayer).PlayerThingking (true);
		}
		UpdatePhomButtons ();
		updateMatchDetail ();
	}

	/// <summary>
	/// A player drew or ate: its ring now times the discard.
	/// </summary>
	void TakeCard (UserModel player)
	{
		SeatOf (player).PlayerThingking (true);
		if (player.Uid == myPlayer.Uid) {
			isBocBai = true;
			isHaBai = isVongHa;
		}
		UpdatePhomButtons ();
	}

	/// <summary>
	/// A discard ("11", empty when the player on turn left) and the next turn ("nextID", 0 after the
	/// last discard); "ha" tells that the next turn is that player's lay-down round.
	/// </summary>
	void PhomMatchTurn (IDictionary response)
	{
		if (response ["match_id"].ToString () != _MatchManager.Match_id) {
			return;
		}
		UserModel player = _MatchManager.GetPlayerByUid (int.Parse (response ["uid"].ToString ()));
		string card = response ["11"].ToString ();
		int nextId = int.Parse (response ["nextID"].ToString ());
		_MatchManager.phomComponent.RemainCard = int.Parse (response ["o"].ToString ());
		if (player != null) {
			SeatOf (player).PlayerThingking (false);
			if (card.Length > 0) {
				MPSoundManager.getInstance ().PlaySound ("myturn");
				List<GameObject> _listCard = HandOf (player).PhomPlayCard (card);
				CenterPlayingCard.GetComponent<CenterCardPlaying> ().SetPlayingCard (card, _listCard, HandOf (player).transform.position);
				_MatchManager.phomComponent.lastCard = card;
				_MatchManager.phomComponent.lastPlayerTurn = player.Uid;
			}
		}

		_MatchManager.curTurnId = nextId;
		isBocBai = false;
		isVongHa = nextId == myPlayer.Uid && bool.Parse (response ["ha"].ToString ());
		isHaBai = false;
		isGuiBai = false;
		UserModel nextPlayer = _MatchManager.GetPlayerByUid (nextId);
		if (nextPlayer != null) {
			SeatOf (nextPlayer).PhomBocBaiThinking ();
		}
		UpdatePhomButtons ();
	}

	/// <summary>
	/// The end, by U (89) or after the last round (1114): each entry of "33" has the player's money,
	/// result and the cards left in hand.
	/// </summary>
	void PhomMatchEnd (IDictionary response)
	{
		IList players = (IList)response ["33"];
		for (int i = 0; i < players.Count; i++) {
			IDictionary data = (IDictionary)players [i];
			EndPlayerModel _endPlayer = new EndPlayerModel ();
			_endPlayer.PasterData (data);
			EndResultModel _endResult = new EndResultModel ();
			_endResult.PasterData (data);
			UserModel _userModel = _MatchManager.GetPlayerByUid ((int)_endResult.uid);
			if (_userModel == null) {
				continue;
			}
			_userModel.IsOutGame = _endPlayer.outGame;
			_userModel.Money = (long)_endPlayer.cash;
			PhomPlayerController seat = SeatOf (_userModel);
			seat.PlayerThingking (false);
			if (_userModel.Uid == myPlayer.Uid) {
				myPlayer.Money = _userModel.Money;
				myPlayer.IsOutGame = _userModel.IsOutGame;
				MPSoundManager.getInstance ().PlaySound (_endResult.money >= 0 ? "thangroi" : "thua");
			} else if (_endResult.cards.Length > 0) {
				HandOf (_userModel).DrawCardEndGame (_endResult.cards, CenterCard);
			}
			seat.PlayerChat (_endResult.note);
			seat.EndgameStatus (_endResult.money);
			seat.ShowMoney (_endResult.money);
		}

		// Everyone waits for the next match: not ready, not dealt in.
		_MatchManager.IsPlaying = false;
		isBocBai = false;
		isVongHa = false;
		isHaBai = false;
		isGuiBai = false;
		for (int i = 0; i < _MatchManager.ListPlayer.Count; i++) {
			_MatchManager.ListPlayer [i].IsObserve = true;
			_MatchManager.ListPlayer [i].Ready = false;
		}
		UpdateMyPlayerStatus (_MatchManager);
		UpdatePhomButtons ();

		StartCoroutine (UpdatePlayerEnd ());
		StartCoroutine (ResetMatchUI ());
	}
}
