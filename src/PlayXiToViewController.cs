/*
 * Runs the client side of one card table: server responses come in through pasterDataResponse, are
 * sorted by message id, and go to handlers for the deal, a card being opened, a new betting round,
 * a bet turn and the match end. Those handlers update the match model, the seat controllers, the
 * pot label and the four action buttons. Parsing runs inside Task.Run, and changes to the scene
 * are queued through UnityMainThreadDispatcher. MinBet and MaxBet are written by the server
 * handlers and read by the button actions to build each XiToCallAction request. When the seats'
 * cards or player list stop matching the messages, the handlers call RestartReload instead of
 * drawing. UpdateMatchStatus rebuilds a match in progress once loading has finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;
using BeardedManStudios.SimpleJSON;
using System.Text.RegularExpressions;
using UnityEngine.EventSystems;

public class PlayXiToViewController : BaseGamePlayController<IngamePlayerController> {
    /// <summary>
    /// Card-choice dialog host. Its CanvasManager's Dialog carries both the DialogManager and the
    /// XitoSelectCardController used after a deal.
    /// </summary>
    [SerializeField]
    GameObject SelectCard;

    /// <summary>
    /// Pot label. Each turn message sets it to "Tổng: " plus the formatted total, and it goes back
    /// to "0" once no match is playing.
    /// </summary>
    [SerializeField]
    Text TotalBet;

    /// <summary>
    /// The current call amount and the top amount allowed. Server turn messages overwrite both, and
    /// on rejoin they are copied from the match manager only when its values are above zero. Every
    /// betting request sends one of them, except the popup raise.
    /// </summary>
    [SerializeField]
    long MinBet, MaxBet;
	
    /// <summary>
    /// Raise popup. Its BetCallController is loaded with the bet range in ToAction and read back in
    /// CallPopupAction. The turn, open-card and match-end handlers close it.
    /// </summary>
    [SerializeField]
    GameObject ToPopUp;

	/// <summary>
	/// Becomes true the first time a mismatch in seat card counts forces a reload in
	/// XitoTurnAction. While it stays true, later mismatches do not reload again.
	/// </summary>
	bool _checkLostCard;

    /// <summary>
    /// When false, Update skips base.Update. pasterDataResponse2 clears it for a fixed delay so the
    /// base class's per-frame work waits while cards are being laid out.
    /// </summary>
    bool isDoneRespone = true;
	
	protected override void Start () {
		base.Start();
		// Set after base.Start so this value replaces whatever the base class chose.
		responeWaittingTime = 0.15f;
		// Starts the rebuild pass, which waits for isFinishLoad before it touches the match model.
		StartCoroutine(UpdateMatchStatus());
	}

    protected override void Update()
    {
        // Every frame of base work is held off while a pasterDataResponse2 delay is running.
        if (!isDoneRespone)
        {
            return;
        }

        base.Update();
    }
	
	/// <summary>
	///Update Match Status 
	/// </summary>	
	IEnumerator UpdateMatchStatus() {
		while(!isFinishLoad) yield return false;		
		// With no match playing, all four action buttons are hidden, the per-player redraw is
		// skipped, and only the queued responses below are handled.
		if(!_MatchManager.IsPlaying){
			BtnAllIn.SetActive(false);
			BtnUpBo.SetActive(false);
			BtnTo.SetActive(false);
			BtnXemBai.SetActive(false);
		} else {
            // Pauses base Update for one second while the cards of a running match are redrawn.
            StartCoroutine(pasterDataResponse2(1f));
			UserModel _myPlayer = _MatchManager.GetPlayerByUid(BaseGameController.myPlayer.Uid);
			
			// An observer who joined mid-match sees no action buttons and gets a notice to wait
			// for the match to end.
			if(_myPlayer.IsObserve) {
				BtnAllIn.SetActive(false);
				BtnUpBo.SetActive(false);
				BtnTo.SetActive(false);
				BtnXemBai.SetActive(false);
				ShowNotificatonOnGame("Bàn đang chơi vui lòng đợi hết ván.");
			} else {
				BtnAllIn.SetActive(true);
				BtnUpBo.SetActive(true);
				BtnTo.SetActive(true);
				BtnXemBai.SetActive(true);
				// The buttons are shown for a seated player but only clickable on their own turn.
				// Either way, the seat whose turn it is gets the thinking indicator.
				if(_MatchManager.curTurnId == _myPlayer.Uid) {
                    _myPlayer.PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(true);
                    BtnAllIn.GetComponent<Button>().interactable = true;
					BtnUpBo.GetComponent<Button>().interactable = true;
					BtnTo.GetComponent<Button>().interactable = true;
					BtnXemBai.GetComponent<Button>().interactable = true;
					
				}else {					
					BtnAllIn.GetComponent<Button>().interactable = false;
					BtnUpBo.GetComponent<Button>().interactable = false;
					BtnTo.GetComponent<Button>().interactable = false;
					BtnXemBai.GetComponent<Button>().interactable = false;
                    UserModel currentPlayer = _MatchManager.GetPlayerByUid(_MatchManager.curTurnId);
                    if (currentPlayer != null)
                    {
                        currentPlayer.PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(true);
                    }
				}
			}
			// Rejoin redraw for each seated player. Observers are skipped. isOpenCard is set true
			// so that checkOpencard does not force a reload on the next new round.
			for(int i = 0; i < _MatchManager.ListPlayer.Count; i++){
				UserModel _userData = _MatchManager.ListPlayer[i];
                if (!_userData.IsObserve) {
                    _userData.isOpenCard = true;
                    _userData.PlayerUI.GetComponent<IngamePlayerController>().UpdateBetMoney(_userData);
                    if (_MatchManager.minOnBet > 0) {
                        MinBet = _MatchManager.minOnBet;
                    }
                    if (_MatchManager.maxOnbet > 0) {
                        MaxBet = _MatchManager.maxOnbet;
                    }
                    // Only a model that still holds a card string is drawn. The string is emptied
                    // at the end of this block, so a later pass over the same model skips it.
                    if (_userData.Cards.Length > 0) {
						// A lone "-1#" becomes "-1#-1" so the hidden hand counts as two entries
						// when split on '#'.
						if(_userData.Cards.Equals("-1#")){
							_userData.Cards = "-1#-1";
						}						
                        if (_userData.IsFold) {
							var separators = new[] { "#" };											
							// Empty pieces are dropped, so "-1#-1" gives two entries and a folded
							// seat is shown with two face-down cards.
							string[] _onhand = _userData.Cards.Split(separators, StringSplitOptions.RemoveEmptyEntries);
                            _userData.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().DrawXitoBlindCard(CenterCard, _onhand.Length);
                            _userData.PlayerUI.GetComponent<IngamePlayerController>().UpdateBetStatus(IngamePlayerController.BET_TYPE_FOLD);
                        } else if (_userData.Uid == BaseGameController.myPlayer.Uid) {
                            if (MinBet > 0) {
                                BtnXemBai.GetComponentInChildren<Text>().text = "THEO " + MPHelper.FormatMoney(MinBet);
                            } else {
                                BtnXemBai.GetComponentInChildren<Text>().text = "XEM BÀI";
                            }
                            _userData.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().DrawXitoCard(CenterCard, _MatchManager.XitoComponent.cards);
                            _userData.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().XitoRejoindDrawCard(_userData.Cards);
                        } else {
                            // Other seats that have not folded draw straight from their stored
                            // card string.
                            _userData.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().DrawXitoCard(CenterCard, _userData.Cards);
                        }
                        _userData.Cards = string.Empty;
                    }
                }
			}			
			MPSoundManager.getInstance().PlaySound("cardPlace1",2,0.2f);
		}
		
		// Check đáp ứng 
		if(listRespone.Count > 0){
			foreach(IDictionary respone in listRespone) {
				pasterDataResponse(respone);
			}
			listRespone.Clear();
		}
	}
	
	#region Button Event Action

    /// <summary>
    /// Check or call: sends MinBet with the third flag false. When MinBet is above zero the button
    /// label shows that amount.
    /// </summary>
    public void ViewCardAction()
    {
        StartCoroutine(TienLenShowLoading("Xem bài..."));
        UDPConnection.getInstance().sendRequest(RequestDataModel.XiToCallAction(MinBet, _MatchManager.Match_id, false));
    }

    /// <summary>
    /// Opens the raise popup with the current call, the maximum and the match's base bet. Nothing
    /// is sent until CallPopupAction or CallAllInPopupAction runs.
    /// </summary>
    public void ToAction()
    {
        ToPopUp.SetActive(true);
        BetCallController _bController = ToPopUp.GetComponent<BetCallController>();
        _bController.setBetValue(MinBet, MaxBet, _MatchManager.MinBet);
    }

    /// <summary>
    /// The only action that passes true as the third XiToCallAction argument. It shows no loading
    /// indicator, unlike the other sends.
    /// </summary>
    public void UpboAction()
    {
        UDPConnection.getInstance().sendRequest(RequestDataModel.XiToCallAction(MinBet, _MatchManager.Match_id, true));
    }

    /// <summary>
    /// Reads Curbet from the popup's controller before hiding it, so the amount sent is whatever
    /// the popup holds at the click.
    /// </summary>
    public void CallPopupAction()
    {
        StartCoroutine(TienLenShowLoading("Tố"));
        BetCallController _bController = ToPopUp.GetComponent<BetCallController>();
        ToPopUp.SetActive(false);
        UDPConnection.getInstance().sendRequest(RequestDataModel.XiToCallAction(_bController.Curbet, _MatchManager.Match_id, false));
    }

    /// <summary>
    /// Same request as AllInAction, MaxBet with the flag false, sent from inside the popup.
    /// </summary>
    public void CallAllInPopupAction()
    {
        StartCoroutine(TienLenShowLoading("Tố Hết"));
        ToPopUp.SetActive(false);
        UDPConnection.getInstance().sendRequest(RequestDataModel.XiToCallAction(MaxBet, _MatchManager.Match_id, false));
    }

    /// <summary>
    /// Hides the popup only if it is open, so the all-in button works with or without the popup
    /// shown.
    /// </summary>
    public void AllInAction()
    {
        showProgressLoadingIngame("Tố Hết");
        if (ToPopUp.activeSelf)
        {
            ToPopUp.SetActive(false);
        }
        UDPConnection.getInstance().sendRequest(RequestDataModel.XiToCallAction(MaxBet, _MatchManager.Match_id, false));
    }

    public void SelectCardAction()
    {
        // The card code is taken from the name of the clicked object, so each card button in the
        // dialog must be named with the code the server expects.
        string _cards = EventSystem.current.currentSelectedGameObject.name;
        showProgressLoadingIngame("Chọn bài...");
        UDPConnection.getInstance().sendRequest(RequestDataModel.OpenXiToCard(_cards, _MatchManager.Match_id));
        DialogManager _dManager = SelectCard.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>();
        // The dialog closes as soon as the request is sent. The MATCH_TURN open-card reply closes
        // it again only if it is still active.
        _dManager.CloseAction();
    }
	#endregion
		

	/// <summary>
	/// Deal handler for GET_POKER. It pauses base Update for 0.5 s, clears every seat and marks
	/// them all thinking. Then the player's own seat draws the dealt card string face up, and each
	/// other seat gets two face-down cards.
	/// </summary>
	private void drawCardGetPokerXito(string Cards) {
        StartCoroutine(pasterDataResponse2(0.5f));
		for(int i = 0; i < _MatchManager.ListPlayer.Count; i++){
			_MatchManager.ListPlayer[i].PlayerUI.GetComponent<IngamePlayerController>().ResetUI();
            _MatchManager.ListPlayer[i].PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(true);
		}
		Debug.Log("Chia bài: " + Cards);
		MPSoundManager.getInstance().PlaySound("cardPlace1",2,0.5f);
		
		for(int i = 0; i < _MatchManager.ListPlayer.Count; i++){
			UserModel _userData = _MatchManager.ListPlayer[i];
            // Every seat starts the match with isOpenCard false. checkOpencard then reports true
            // until the open-card replies (or a rejoin) set it again for every seated player.
            _userData.isOpenCard = false;
            if (_userData.Uid == BaseGameController.myPlayer.Uid) {
                Debug.Log("chia bài cho mình: "+Cards);
                _userData.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().DrawXitoCard(CenterCard, Cards);
			} else {
                Debug.Log("chia bài cho người chơi khác");
                _userData.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().DrawXitoBlindCard(CenterCard, 2);
			}
		}
	}

    /// <summary>
    /// Waits 0.2 s and then sets the buttons for the turn owner. The check, all-in and UpBo buttons
    /// are enabled for the player's own turn, and isTO alone decides the raise button.
    /// </summary>
    private IEnumerator checkMyTurn2(int uid, bool isTO) {
        yield return new WaitForSeconds(0.2f);
        if (uid == BaseGameController.myPlayer.Uid)
        {
            BtnXemBai.GetComponent<Button>().interactable = true;
            // Callers pass MaxBet > MinBet. With MinBet 500 and MaxBet 500, for example, raising
            // is disabled and only check/call, all-in and UpBo stay clickable.
            BtnTo.GetComponent<Button>().interactable = isTO;
            BtnAllIn.GetComponent<Button>().interactable = true;
            BtnUpBo.GetComponent<Button>().interactable = true;
            // Same label rule as the rejoin path: "THEO" plus the amount when MinBet is positive,
            // otherwise the view label.
            if (MinBet > 0)
            {
                BtnXemBai.GetComponentInChildren<Text>().text = "THEO " + MPHelper.FormatMoney(MinBet);
            }
            else
            {
                BtnXemBai.GetComponentInChildren<Text>().text = "XEM BÀI";
            }
        }
        else
        {
            BtnXemBai.GetComponent<Button>().interactable = false;
            BtnTo.GetComponent<Button>().interactable = false;
            BtnUpBo.GetComponent<Button>().interactable = false;
            BtnAllIn.GetComponent<Button>().interactable = false;
        }
    }

    private void checkMyTurn(int uid, bool isTO) {
        Debug.Log("check myturn: " + uid + "=====" + BaseGameController.myPlayer.Uid);
        // The button change is applied by the coroutine, so it lands 0.2 s after this call
        // returns.
        StartCoroutine(checkMyTurn2(uid, isTO));
    }
	
    /// <summary>
    /// True while any seated player (observers excluded) still has isOpenCard false, meaning the
    /// server's open-card reply for that seat has not been applied.
    /// </summary>
    private bool checkOpencard(){
        for (int i = 0; i < _MatchManager.ListPlayer.Count; i++)
        {
            if (!_MatchManager.ListPlayer[i].IsObserve && !_MatchManager.ListPlayer[i].isOpenCard)
            {
                return true;
            }
        }
        return false;
    }
    private void XiToNewRound(IDictionary response)
    {
        // A new round that arrives while the static dealing flag is set is dropped entirely.
        if (OnhandCardController.IsChiaBai)
        {
            return;
        }
        // If some seated player has not opened a card, this client's view is behind the server, so
        // it reloads instead of adding cards.
        if (checkOpencard())
        {
            RestartReload();
            showProgressLoading("Đang tải dữ liệu ...");
            return;
        }
        // Keys are read in order 28, 29, nextID, 34. Each is parsed with long, int or bool Parse,
        // so a missing or malformed value throws before any state changes.
        IList _ListPlayer = (IList)response["33"];
        MinBet = long.Parse(response["28"].ToString());
        MaxBet = long.Parse(response["29"].ToString());
        int nextId = int.Parse(response["nextID"].ToString());
        // Decides below whether the new card is drawn face up on every seat or only on the
        // player's own.
        bool cardVisible = bool.Parse(response["34"].ToString());
        // curTurnId is set before the queued UI work below runs.
        _MatchManager.curTurnId = nextId;
        UnityMainThreadDispatcher.Instance().Enqueue(() =>
        {
            // Raising is allowed only when MaxBet is above MinBet. Every seat's bet-type marker is
            // cleared for the new round, and then only the next player is marked thinking.
            checkMyTurn(nextId, MaxBet > MinBet);
            MPSoundManager.getInstance().PlaySound("myturn");
            BtnXemBai.GetComponentInChildren<Text>().text = "XEM BÀI";
            for (int i = 0; i < ListPlayerUI.Length; i++)
            {
                ListPlayerUI[i].GetComponent<IngamePlayerController>().PlayerThingking(false);
                ListPlayerUI[i].GetComponent<IngamePlayerController>().resetBetType();
            }

            UserModel currentPlayer = _MatchManager.GetPlayerByUid(nextId);
            if (currentPlayer != null)
            {
                currentPlayer.PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(true);
            }

            MPSoundManager.getInstance().PlaySound("cardPlace1");
            // Each entry is parsed into an XiToTurnUser. A uid with no player in the match stops
            // the loop and reloads, so seats after it get no card this round. Folded seats are
            // skipped and keep their hand.
            for (int i = 0; i < _ListPlayer.Count; i++)
            {
                XiToTurnUser _player = new XiToTurnUser();
                _player.PasterData((IDictionary)_ListPlayer[i]);
                UserModel _playerData = _MatchManager.GetPlayerByUid(_player.Uid);
                if (_playerData == null)
                {
                    RestartReload();
                    showProgressLoading("Đang tải dữ liệu ...");
                    return;
                }
                if (_playerData != null && _playerData.IsFold)
                {
                    continue;
                }
                if (_playerData != null)
                {
                    _playerData.Money = _player.Cash;
                    _playerData.CardType = _player.CardType;
                    _playerData.ForcusCard = _player.ForcusCards;
                    // Face-up round: every non-folded seat adds the card from its entry, and only
                    // the player's own seat highlights its ForcusCards when any are given.
                    if (cardVisible)
                    {
                        _playerData.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().XiToAddNewCard(CenterCard, _player.cards);
                        if (_player.ForcusCards.Length > 0 && _playerData.Uid == BaseGameController.myPlayer.Uid)
                        {
                            _playerData.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().ShowForcusCard(_player.ForcusCards);
                        }
                    }
                    else
                    {
                        // Hidden round: the player's own seat adds and opens its card, and other
                        // seats only get one face-down card.
                        if (_playerData.Uid == BaseGameController.myPlayer.Uid)
                        {
                            _playerData.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().XiToAddNewCard(CenterCard, _player.cards);
                            _playerData.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().OpenCard(_player.cards);
                        }
                        else
                        {
                            _playerData.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().DrawXitoBlindCard(CenterCard, 1);
                        }
                    }
                }
            }
        });
        
    }
    /// <summary>
    /// True when two seated, non-folded players hold different card counts. The count starts at -1
    /// and a comparison is made only once a positive count has been seen. Counts 3, 3, 2 return
    /// true at the third seat. Counts 0, 3 return false, because the zero is stored but never
    /// compared. The dealing flag makes it return false at once.
    /// </summary>
    private bool CheckLostCard() {
        if (OnhandCardController.IsChiaBai)
        {
            return false;
        }
        int nOfCards = -1;
        for (int i = 0; i < _MatchManager.ListPlayer.Count; i++) {
            if (!_MatchManager.ListPlayer[i].IsObserve && !_MatchManager.ListPlayer[i].IsFold) {
                UserModel player = _MatchManager.ListPlayer[i];
                if (nOfCards > 0 && nOfCards != player.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().ListCard.Count) {
                    return true;
                }
                nOfCards = player.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().ListCard.Count;
            }
        }
        return false;
    }

    private void XitoTurnAction(IDictionary response)
    {
        // The reload here runs only once while _checkLostCard stays true. After that, mismatches
        // fall through to normal turn handling.
        if (CheckLostCard() && !_checkLostCard)
        {
            _checkLostCard = true;
            RestartReload();
            showProgressLoading("Đang tải dữ liệu ...");
            return;
        }

        XiToTurnModel _turnModel = new XiToTurnModel();
        _turnModel.PasterData(response);
        UserModel _curPlayer = _MatchManager.GetPlayerByUid(_turnModel.CurID);
        UserModel _nextPlayer = _MatchManager.GetPlayerByUid(_turnModel.NextID);
        // Only the acting player is required. A missing next player just means no thinking
        // indicator is shown.
        if (_curPlayer == null)
        {
            RestartReload();
            showProgressLoading("Đang tải dữ liệu ...");
            return;
        }
        // Turn owner and bet range are updated before the UI work is queued. minOnBet is also
        // stored on the match manager, which is where UpdateMatchStatus reads the call amount
        // after a rejoin.
        _MatchManager.curTurnId = _turnModel.NextID;
        MinBet = _turnModel.MinBet;
        MaxBet = _turnModel.MaxBet;
        _MatchManager.minOnBet = MinBet;
        UnityMainThreadDispatcher.Instance().Enqueue(() =>
        {
            if (ToPopUp.activeSelf)
            {
                ToPopUp.SetActive(false);
            }
            TotalBet.text = "Tổng: " + MPHelper.FormatMoney(_turnModel.TotalBet);
            _curPlayer.PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(false);
            _curPlayer.MoneyBet = _turnModel.CurBet;
            _curPlayer.Money = _turnModel.Cash;
            _curPlayer.IsFold = _turnModel.IsFold;
            if (_turnModel.IsFold)
            {
                // A fold in this turn turns off that seat's cards before its data and bet status
                // are redrawn.
                _curPlayer.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().OffOnCard();
            }
            _curPlayer.PlayerUI.GetComponent<IngamePlayerController>().UpdateData(_curPlayer);
            _curPlayer.PlayerUI.GetComponent<IngamePlayerController>().UpdateBetStatus(_turnModel.BetType);
            // The next player's buttons follow the new range, for example MinBet 200 and MaxBet
            // 1000 leaves raising enabled.
            checkMyTurn(_turnModel.NextID, MaxBet > MinBet);
            if (_nextPlayer != null)
            {
                _nextPlayer.PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(true);
            }

            // Sound depends on BetType. Values 0 and 1 share the call sound, and any value outside
            // -1 to 3 plays nothing.
            switch (_turnModel.BetType)
            {
                case -1:
                    MPSoundManager.getInstance().PlaySound("fold");
                    break;
                case 1:
                    MPSoundManager.getInstance().PlaySound("onActCall");
                    break;
                case 2:
                    MPSoundManager.getInstance().PlaySound("Click");
                    break;
                case 0:
                    MPSoundManager.getInstance().PlaySound("onActCall");
                    break;
                case 3:
                    MPSoundManager.getInstance().PlaySound("onActAllIn");
                    break;
            }
        });
    }

    /// <summary>
    /// Waits one second so the highlight appears after the end-game status and revealed cards set
    /// up in MATCH_END.
    /// </summary>
    private IEnumerator ShowForcusCardMatchEnd(XiToTurnUser _endUserData, UserModel _playerData) {
        yield return new WaitForSeconds(1f);
        if (_endUserData.ForcusCards.Length > 0)
        {
            _playerData.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().ShowForcusCard(_endUserData.ForcusCards);
        }
    }

    /// <summary>
    /// Each call clears isDoneRespone, then sets it again after delayTime seconds of scaled game
    /// time.
    /// </summary>
    private IEnumerator pasterDataResponse2(float delayTime)
    {
        isDoneRespone = false;
        yield return new WaitForSeconds(delayTime);
        isDoneRespone = true;
    }

    public override void pasterDataResponse(IDictionary response) {
        // The base class sees every response first. This class acts only when "code" is present
        // and not 0, and mid must parse as an int.
        base.pasterDataResponse(response);
        if (response["code"] == null)
        {
            return;
        }
        string mid = response["mid"].ToString();
        int code = Convert.ToInt32(response["code"].ToString());
        if (code == 0)
        {
            return;
        }
        switch (int.Parse(mid))
        {
            // Bắt đầu ván
            case MessageID.GET_POKER:
                // Match numbers and pot are parsed and IsPlaying is set inside the task. The seat
                // order and any scene object are touched only in the queued block.
                BeardedManStudios.Threading.Task.Run(() => {
                    _MatchManager.MatchNumb = int.Parse(response["matchNum"].ToString());
                long potMoney = long.Parse(response["22"].ToString());
                string cards = response["11"].ToString();
                IList _order = (IList)response["order"];
                _MatchManager.IsPlaying = true;
                UnityMainThreadDispatcher.Instance().Enqueue(() =>
                {
                    // Seats are reordered to the server's order, on the main thread, before the UI
                    // is redrawn and the cards are dealt.
                    _MatchManager.ResortPlayerWithOrder(_order);
                        TotalBet.text = "Tổng: " + MPHelper.FormatMoney(potMoney);
                    BtnXemBai.GetComponentInChildren<Text>().text = "XEM BÀI";
                    UpdateUI(_MatchManager);
                    drawCardGetPokerXito(cards);
                    updateMatchDetail();
                    // The select dialog is activated and filled with the same dealt card string
                    // before showDialog. The player's card choice goes out through
                    // SelectCardAction.
                    SelectCard.SetActive(true);
                    DialogManager _dManager = SelectCard.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>();
                    XitoSelectCardController _xsController = SelectCard.GetComponent<CanvasManager>().Dialog.GetComponent<XitoSelectCardController>();
                    _xsController.SetSelectCard(cards);
                    _dManager.showDialog(true);
                });
                    }, 0);
                break;
            // Trả kết quả ván
            case MessageID.MATCH_TURN:
                BeardedManStudios.Threading.Task.Run(() => {
                    // A turn for another match id is ignored. When match_id is absent the message
                    // is accepted.
                    if (response["match_id"] != null && int.Parse(response["match_id"].ToString()) != int.Parse(_MatchManager.Match_id))
                {
                    return;
                }
                // Key 20 separates two replies. True means a player revealed a chosen card. False
                // means a betting step, which key 14 then splits into a new round or a single
                // turn.
                bool _isOpenCard = bool.Parse(response["20"].ToString());

                if (_isOpenCard) {
                    string _openCard = response["21"].ToString();
                    long _money = long.Parse(response["2"].ToString());
                    int _uid = int.Parse(response["3"].ToString());
                    long _betMoney = long.Parse(response["23"].ToString());
                    UserModel playerTurn = _MatchManager.GetPlayerByUid(_uid);
                    // Setting isOpenCard here is what lets checkOpencard return false once every
                    // seated player has revealed. The model is updated inside the task, before the
                    // queued UI work.
                    playerTurn.isOpenCard = true;
                    playerTurn.Money = _money;
                    playerTurn.MoneyBet = _betMoney;
                    long potMoney = long.Parse(response["22"].ToString());
                    UnityMainThreadDispatcher.Instance().Enqueue(() =>
                    {
                            playerTurn.PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(false);
                        playerTurn.PlayerUI.GetComponent<IngamePlayerController>().UpdateBetMoney(playerTurn);
                        playerTurn.PlayerUI.GetComponent<IngamePlayerController>().UpdatePlayerMoney(playerTurn);
                        TotalBet.text = "Tổng: " + MPHelper.FormatMoney(potMoney);
                        if (playerTurn.Uid == BaseGameController.myPlayer.Uid)
                        {
                            playerTurn.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().OpenCard(_openCard);

                            DialogManager _dManager = SelectCard.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>();
                            if (SelectCard.activeSelf)
                            {
                                _dManager.CloseAction();
                            }
                            // Passing uid 0 takes the else branch of checkMyTurn2 (unless the
                            // player's own Uid is 0), so the player's buttons are disabled after
                            // revealing until a turn message arrives.
                            checkMyTurn(0, false);
                        }
                        else
                        {
                            // Other seats turn one face-down card to show the revealed card.
                            playerTurn.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().OpenBlind(1, _openCard);
                        }
                        if (ToPopUp.activeSelf)
                        {
                            ToPopUp.SetActive(false);
                        }
                    });
                } else {
                        bool _isNewRound = bool.Parse(response["14"].ToString());

                    // Both the new round and the bet turn check the seats' cards and may start a
                    // reload, so they run on the main thread.
                    if (_isNewRound) {
                        UnityMainThreadDispatcher.Instance().Enqueue(() =>
                        {
                            // Base Update is paused 0.5 s while the new cards are added. The
                            // select dialog, if still open, is hidden for the betting round.
                            StartCoroutine(pasterDataResponse2(0.5f));
                            XiToNewRound(response);
                            if (SelectCard.activeSelf)
                            {
                                SelectCard.SetActive(false);
                            }
                        });
                    } else {
                        UnityMainThreadDispatcher.Instance().Enqueue(() => XitoTurnAction(response));
                    }
                }
                }, 0);
                break;
            // Trả kết quả tính toán ván chơi
            case MessageID.MATCH_END:                
                // Thinking indicators and the raise popup are cleared on the main thread first.
                // The task inside this block does the parsing.
                UnityMainThreadDispatcher.Instance().Enqueue(() =>
                {
                    for (int i = 0; i < _MatchManager.ListPlayer.Count; i++)
                    {
                        _MatchManager.ListPlayer[i].PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(false);
                    }
                    if (ToPopUp.activeSelf)
                    {
                        ToPopUp.SetActive(false);
                    }
                    bool myPlayerFold = false;
                    // Both counters are filled by the parsing loop before any per-seat block is
                    // queued, so each queued block reads their final values.
                    int numberFold = 0;
                    BeardedManStudios.Threading.Task.Run(() => {
                        // IsPlaying becomes false here, which ResetTotalBet checks two seconds
                        // later.
                        _MatchManager.IsPlaying = false;
                    IList _listPlayerEnd = (IList)response["33"];
                    
                    List<XiToTurnUser> listTurnUser = new List<XiToTurnUser>();
                    for (int i = 0; i < _listPlayerEnd.Count; i++)
                    {
                        XiToTurnUser _endUserData = new XiToTurnUser();
                        _endUserData.PasterDataMatchEnd((IDictionary)_listPlayerEnd[i]);
                        listTurnUser.Add(_endUserData);
                        if (_endUserData.IsFold && _endUserData.Uid == BaseGameController.myPlayer.Uid) {
                            myPlayerFold = true;
                        }
                        if (_endUserData.IsFold) {
                            numberFold++;
                        }
                    }
                    // One main-thread block is queued per entry. Each copies its own _endUserData
                    // so the lambda does not capture the loop variable.
                    for (int i = 0; i < _listPlayerEnd.Count; i++)
                        {
                            XiToTurnUser _endUserData = listTurnUser[i];
                            UnityMainThreadDispatcher.Instance().Enqueue(() =>
                            {
                                UserModel _playerData = _MatchManager.GetPlayerByUid(_endUserData.Uid);
                                // A player who already left has no seat to show a result on.
                                if (_playerData == null)
                                {
                                    return;
                                }
                                _playerData.Money = _endUserData.Cash;
                                _playerData.IsOutGame = _endUserData.OutGame;
                                _playerData.PlayerUI.GetComponent<IngamePlayerController>().UpdateData(_playerData);
                                _playerData.PlayerUI.GetComponent<IngamePlayerController>().EndgameStatus(_endUserData);
                                // Clearing Ready, and IsFold at the end of the block, leaves each
                                // seat's model set up for the next deal.
                                _playerData.Ready = false;
                                StartCoroutine(ShowForcusCardMatchEnd(_endUserData, _playerData));
                                _playerData.PlayerUI.GetComponent<IngamePlayerController>().ShowMoney(_endUserData.WinMoney);
                                if (_endUserData.Uid == BaseGameController.myPlayer.Uid) {
                                    // The global player record takes the server's cash and
                                    // out-game flag too, and the win or loss sound plays only for
                                    // the player's own result.
                                    BaseGameController.myPlayer.Money = _endUserData.Cash;
                                    BaseGameController.myPlayer.IsOutGame = _endUserData.OutGame;

                                    if (_endUserData.WinMoney > 0) {
                                        MPSoundManager.getInstance().PlaySound("thangroi");
                                    } else if (_endUserData.WinMoney < 0) {
                                        MPSoundManager.getInstance().PlaySound("thua");
                                    }
                                }
                                    // Hands are revealed only when at least two players stayed in
                                    // and the player did not fold. With four players and two
                                    // folds, 2 < 3 so the remaining hands open. With three folds,
                                    // 3 < 3 is false and no hand is shown.
                                    if (numberFold < (_listPlayerEnd.Count - 1) && !myPlayerFold && !_endUserData.IsFold)
                                {
                                    _playerData.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().OpenCardXitoEndGame(CenterCard, _endUserData.cards);
                                    _playerData.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().UpdateXiToTypeCard(_endUserData.CardType);
                                }
                                _playerData.IsFold = false;
                            });
                        }
                        // Queued after all per-seat blocks, so the table refresh and reset
                        // coroutines run after every result is applied.
                        UnityMainThreadDispatcher.Instance().Enqueue(() =>
                        {
                            UpdateUI(_MatchManager);
                            StartCoroutine(ResetMatchUI());
                            StartCoroutine(UpdatePlayerEnd());
                            StartCoroutine(ResetTotalBet());
                        });
                    }, 0);
                    
                });
                break;
        }
    }

    /// <summary>
    /// The pot label is cleared after two seconds only if no new match has started. A GET_POKER
    /// arriving first sets IsPlaying true and keeps the new pot.
    /// </summary>
    IEnumerator ResetTotalBet() {
        yield return new WaitForSeconds(2f);
        if (!_MatchManager.IsPlaying)
        {
            TotalBet.text = "0";
        }
    }
	
	/// <summary>
	/// Seats are cleared on the current _MatchManager before it is replaced by _match. The new
	/// model is then drawn, and UpdateMatchStatus runs again, waiting on isFinishLoad before it
	/// redraws cards and replays queued responses.
	/// </summary>
	public void ReDrawXiToGame(MatchManager _match){
		for(int i = 0; i < _MatchManager.ListPlayer.Count; i++){
			_MatchManager.ListPlayer[i].PlayerUI.GetComponent<IngamePlayerController>().ResetUI();
			_MatchManager.ListPlayer[i].PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(false);
		}
		if(CenterPlayingCard != null){
			CenterPlayingCard.GetComponent<CenterCardPlaying>().ResetCardPlay();
		}
		if(!_match.IsPlaying)
		{
			TotalBet.text = "0";
		}
		_MatchManager = _match;		
		UpdateUI(_MatchManager);
		StartCoroutine(UpdateMatchStatus());
	}
}
