/*
 * Runs the client side of a three-card betting match. It reacts to server messages, updates the
 * shared _MatchManager and player models, and redraws seats, cards and action buttons.
 * pasterDataResponse switches on the message id and parses most fields on a Task.Run worker, then
 * queues its Unity UI work through UnityMainThreadDispatcher. The betting buttons send
 * XiToCallAction requests over UDPConnection and return early unless _MatchManager.IsPlaying is
 * set. Two flags gate input: isDoneRespone pauses base Update for a second after a match ends, and
 * isFinishUpdateEndMatch blocks BackAction from the deal until the delayed end-of-match reset
 * runs. On start, updateUIFirstTime waits for loading, replays buffered responses and rebuilds a
 * match already in progress.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections.Generic;
using BeardedManStudios.Threading;
using System;

public class BacayViewController : BaseGamePlayController<BacayPlayControler>
{
    /// <summary>
    /// MinBet and MaxBet start from the inspector but are overwritten by every GET_POKER message
    /// (keys "28" and "29"). MinBet is also reset from _MatchManager.MinBet when a running match is
    /// rebuilt. They bound the raise popup and are sent as the all-in and Upbo amounts.
    /// </summary>
    [SerializeField]
    private long MinBet;

    [SerializeField]
    private long MaxBet;

    [SerializeField]
    private GameObject ToPopUp;

    [SerializeField]
    private GameObject WinOwner;

    [SerializeField]
    private GameObject TimerPlay;

    [SerializeField]
    private Text Message;

    [SerializeField]
    private Text MatchStatus;

    /// <summary>
    /// While false, Update skips base.Update entirely; only pasterDataResponse2 clears and restores
    /// it.
    /// </summary>
    bool isDoneRespone = true;

    /// <summary>
    /// True while the back button may open the quit dialog; GET_POKER sets it false and
    /// UpdatePlayerEndMatch sets it back five seconds after MATCH_END.
    /// </summary>
    bool isFinishUpdateEndMatch = true;

    /// <summary>
    /// The local player's cards as the server string; set on GET_POKER or from XitoComponent on
    /// rebuild, emptied on MATCH_END, and used to draw and reveal the local hand.
    /// </summary>
    string myCard
    {
        get;
        set;
    }

    protected override void Start()
    {
        base.Start();
        // The first UI build is a coroutine because it must wait for isFinishLoad before replaying
        // buffered responses.
        StartCoroutine(updateUIFirstTime());
    }
    
    protected override void Update()
    {
        // Base per-frame processing is suspended while the pause window opened by
        // pasterDataResponse2 is active.
        if (!isDoneRespone)
        {
            return;
        }
        base.Update();
    }

    IEnumerator pasterDataResponse2(float delayTime)
    {
        // With delayTime 1 (the MATCH_END case) base.Update is skipped for about one second of
        // scaled time; if two pauses overlap, the first to finish re-enables it.
        isDoneRespone = false;
        yield return new WaitForSeconds(delayTime);
        isDoneRespone = true;
    }

    public override void BackAction()
    {
        // Ignored from the deal until the end-of-match reset, so the player cannot leave mid-hand
        // from here; each accepted call instantiates a new popup whose first button calls
        // QuitMatch.
        if (!isFinishUpdateEndMatch)
        {
            return;
        }
        GameObject logOutComponent = Instantiate(GameUIInstance.GetPopup());
        logOutComponent.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().setNotificationText("Bạn có muốn thoát game không?");
        logOutComponent.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().showDialog(true);
        var button = logOutComponent.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().btn1.GetComponent<Button>();
        button.onClick.AddListener(delegate { QuitMatch(); });
    }

    public void ViewCardAction()
    {
        if (!_MatchManager.IsPlaying)
        {
            return;
        }
        showProgressLoadingIngame("Xem bài...");
        // Viewing cards is sent as XiToCallAction with an amount of 0 and the last flag false.
        UDPConnection.getInstance().sendRequest(RequestDataModel.XiToCallAction(0, _MatchManager.Match_id, false));
    }

    public void ToAction()
    {
        if (!_MatchManager.IsPlaying)
        {
            return;
        }
        // Only opens the raise popup with the MinBet/MaxBet range and the match's base bet; the
        // request is sent later by CallPopupAction or CallAllInPopupAction.
        ToPopUp.SetActive(true);
        BetCallController toPopupController = ToPopUp.GetComponent<BetCallController>();
        toPopupController.setBetValue(MinBet, MaxBet, _MatchManager.MinBet);
    }
    public void CallPopupAction()
    {
        if (!_MatchManager.IsPlaying)
        {
            return;
        }
        showProgressLoadingIngame("Tố");
        BetCallController toPopupController = ToPopUp.GetComponent<BetCallController>();
        ToPopUp.SetActive(false);
        // The amount sent is the popup's Curbet, the value chosen in the popup.
        UDPConnection.getInstance().sendRequest(RequestDataModel.XiToCallAction(toPopupController.Curbet, _MatchManager.Match_id, false));
    }

    public void CallAllInPopupAction()
    {
        if (!_MatchManager.IsPlaying)
        {
            return;
        }
        showProgressLoadingIngame("Tố Hết");
        ToPopUp.SetActive(false);
        // All-in sends MaxBet, the last limit received from the server, not the player's balance.
        UDPConnection.getInstance().sendRequest(RequestDataModel.XiToCallAction(MaxBet, _MatchManager.Match_id, false));
    }

    public void ALlInAction()
    {
        if (!_MatchManager.IsPlaying)
        {
            return;
        }
        showProgressLoadingIngame("Tố Hết");
        // Same request as CallAllInPopupAction but triggered from the main button, so the popup is
        // hidden only if it happens to be open.
        if (ToPopUp.activeSelf)
        {
            ToPopUp.SetActive(false);
        }
        UDPConnection.getInstance().sendRequest(RequestDataModel.XiToCallAction(MaxBet, _MatchManager.Match_id, false));
    }

    public void UpboAction()
    {
        if (!_MatchManager.IsPlaying)
        {
            return;
        }
        // The only action that passes true as the last XiToCallAction argument, with MinBet as the
        // amount; unlike the others it shows no progress text.
        UDPConnection.getInstance().sendRequest(RequestDataModel.XiToCallAction(MinBet, _MatchManager.Match_id, true));
    }
    /// <summary>
    /// Doc thong tin nhan duoc tu server
    /// </summary>
    /// <param name="response"></param>
    public override void pasterDataResponse(IDictionary response)
    {
        // Base handling runs first for every message; this override then drops messages with no
        // "code" or with code 0 and dispatches the rest on "mid".
        base.pasterDataResponse(response);
        if(response["code"] == null)
        {
            return;
        }
        string msgId = response["mid"].ToString();
        int statusCode = Convert.ToInt32(response["code"].ToString());
        if (statusCode == 0)
        {
            return;
        }
        switch (int.Parse(msgId))
        {
            // KICK_OUT and MATCH_CANCEL share handling: when "uid" is another player, ownership
            // moves to "newOwner"; when it is the local player nothing is done here.
            case MessageID.KICK_OUT:
            case MessageID.MATCH_CANCEL:
                //up bo thanh cong
                int uid = int.Parse(response["uid"].ToString());
                if (uid != myPlayer.Uid)
                {
                    //chuyen chuong
                    int newOwnerId = int.Parse(response["newOwner"].ToString());
                    // changeDealer is a no-op when newOwner equals the current OwnerID, but the
                    // redraw and dealer check are queued either way.
                    changeDealer(_MatchManager.OwnerID, newOwnerId);
                    Task.Run(delegate () { UnityMainThreadDispatcher.Instance().Enqueue(delegate () {
                        UpdateUI(_MatchManager);
                        checkDealer();
                    }); }, 0);
                }
                break;
            //chia bài cho mình
            case MessageID.GET_POKER:
                Task.Run(delegate ()
                {
                    // Blocks BackAction until UpdatePlayerEndMatch; the model fields are written
                    // on the worker, and updateBetMoney fills balances before the queued UI pass
                    // reads them.
                    isFinishUpdateEndMatch = false;
                    _MatchManager.MatchNumb = int.Parse(response["matchNum"].ToString());
                    myCard = response["11"].ToString();
                    IList orderList = (IList)(response["order"]);
                    _MatchManager.IsPlaying = true;
                    _MatchManager.curTurnId = int.Parse(response["uid"].ToString());
                    MinBet = long.Parse(response["28"].ToString());
                    MaxBet = long.Parse(response["29"].ToString());
                    IList betMoneyList = (IList)(response["33"]);
                    updateBetMoney(betMoneyList);
                    UnityMainThreadDispatcher.Instance().Enqueue(delegate ()
                    {
                        // Seats are resorted by "order" before UpdateUI so the redraw uses the new
                        // order; Started status also starts the 15-second counter.
                        _MatchManager.ResortPlayerWithOrder(orderList);
                        UpdateMatchStatus((int)BaseGameController.MatchState.Started);
                        UpdateMessage(string.Empty);
                        UpdateUI(_MatchManager);
                        updateMatchDetail();
                        drawCardGetPokerBacay();
                        // checkMyTurn(myPlayer) always takes the enabling branch, so all four
                        // buttons turn on; checkDealer right after turns them off again when the
                        // local player is the dealer.
                        checkMyTurn(myPlayer);
                        checkDealer();
                    });
                }, 0);
                break;
            case MessageID.MATCH_TURN:
                Task.Run(delegate ()
                {
                    int currentUserId = int.Parse(response["3"].ToString());
                    int betType = int.Parse(response["25"].ToString());
                    Debug.Log("Type bet bet: " + betType);
                    long callerBalance = long.Parse(response["2"].ToString());
                    long moneyBet = long.Parse(response["23"].ToString());
                    // Fields come from keys "3" (uid), "25" (bet type), "2" (balance) and "23"
                    // (bet).
                    var player = _MatchManager.GetPlayerByUid(currentUserId);
                    // A bet from a uid that is not in the player list means local state is stale,
                    // so the match is reloaded (on the main thread) instead of applied.
                    if (player == null)
                    {
                        UnityMainThreadDispatcher.Instance().Enqueue(delegate ()
                        {
                            RestartReload();
                            showProgressLoading("Đang tải dữ liệu ...");
                        });
                        return;
                    }
                    // The models are updated on the worker; the seat redraw that reads them is
                    // queued below.
                    player.Money = callerBalance;
                    player.MoneyBet = moneyBet;
                    UnityMainThreadDispatcher.Instance().Enqueue(delegate ()
                    {
                        player.PlayerUI.GetComponent<BacayPlayControler>().UpdateData(player);
                        player.PlayerUI.GetComponent<BacayPlayControler>().UpdateBetStatus(betType);
                        player.PlayerUI.GetComponent<BacayPlayControler>().PlayerThingking(false);
                        // When the acting uid is the local player, the buttons are disabled and
                        // their own cards are revealed from myCard, so a non-dealer sees their
                        // hand only after acting.
                        if (currentUserId == myPlayer.Uid)
                        { 
                            checkMyTurn(null);
                            player.PlayerUI.GetComponent<BacayPlayControler>().OnHandCardView.GetComponent<PokerOnhandCardController>().OpenCardBacayWhenCall(myCard, 0.07f);
                        }
                    });
                }, 0);
                break;
            case MessageID.MATCH_END:
                Debug.Log ("chia bài cho mình end match");
                Task.Run(delegate ()
                {
                    // Clearing IsPlaying first makes every betting action return early from here
                    // on.
                    myCard = string.Empty;
                    _MatchManager.IsPlaying = false;
                    int newOwner = int.Parse(response["newOwner"].ToString());
                    string msg = response["msg"].ToString();
                    IList listPlayerInGame = (IList)response["33"];
                    List<BacayEndModel> endMatchData = new List<BacayEndModel>();
                    // Counts entries with positive WinMoney; for example entries with 500, 0, -200
                    // and 300 give 2, which is passed with the entry count 4 to
                    // EndgameBacayStatus.
                    int countPlayerWIn = 0;
                    for (int i = 0; i < listPlayerInGame.Count; i++)
                    {
                        BacayEndModel user = new BacayEndModel();
                        user.PasterDataMatchEnd((IDictionary)listPlayerInGame[i]);
                        endMatchData.Add(user);
                        if (user.WinMoney > 0)
                        {
                            countPlayerWIn++;
                        }
                        if (user.Uid == myPlayer.Uid)
                        {
                            myPlayer.Money = user.Cash;
                        }
                    }
                    UnityMainThreadDispatcher.Instance().Enqueue(delegate ()
                    {
                        // For each entry the seat model is reset (MoneyBet 0, Ready false) and
                        // redrawn; the local hand opens with a 0.8 delay and shows the win banner
                        // when WinMoney is positive, while other hands open scaled at 1.9.
                        for (int i = 0; i < endMatchData.Count; i++)
                        {
                            BacayEndModel user = endMatchData[i];
                            ToPopUp.SetActive(false);
                            UpdateMessage(msg);
                            UpdateMatchStatus((int)BaseGameController.MatchState.End);
                            UserModel gamePlayer = _MatchManager.GetPlayerByUid(user.Uid);
                            gamePlayer.PlayerUI.GetComponent<BacayPlayControler>().PlayerThingking(false);
                            gamePlayer.Money = user.Cash;
                            gamePlayer.IsOutGame = user.OutGame;
                            gamePlayer.MoneyBet = 0;
                            gamePlayer.PlayerUI.GetComponent<BacayPlayControler>().UpdateData(gamePlayer);
                            gamePlayer.PlayerUI.GetComponent<BacayPlayControler>().EndgameBacayStatus(user, _MatchManager.OwnerID, countPlayerWIn, endMatchData.Count);
                            if (gamePlayer.Uid == myPlayer.Uid)
                            {
                                myPlayer.IsOutGame = user.OutGame;
                                gamePlayer.PlayerUI.GetComponent<BacayPlayControler>().OnHandCardView.GetComponent<PokerOnhandCardController>().OpenCardBacayEndGame(user.cards, 0.8f);
                                updateUIWinMyplayer(user.WinMoney, -1);
                            }
                            else {
                                gamePlayer.PlayerUI.GetComponent<BacayPlayControler>().OnHandCardView.GetComponent<PokerOnhandCardController>().OpenCardEndGameScale(user.cards, 1.9f);
                            }
                            gamePlayer.Ready = false;
                            if (user.Uid == myPlayer.Uid)
                            {
                                myPlayer.Money = user.Cash;
                                // A win plays one sound, a loss another, and zero win money plays
                                // none.
                                if (user.WinMoney > 0)
                                {
                                    MPSoundManager.getInstance().PlaySound("thangroi");
                                }
                                else if (user.WinMoney < 0)
                                {
                                    MPSoundManager.getInstance().PlaySound("thua");
                                }
                            }
                        }
                    });
                    // Queued as a separate item after the per-player pass, starting the one-second
                    // Update pause, the five-second owner change and reset, and the ResetMatchUI
                    // and UpdatePlayerEnd coroutines.
                    UnityMainThreadDispatcher.Instance().Enqueue(delegate () {
                        StartCoroutine(pasterDataResponse2(1f));
                        StartCoroutine(UpdatePlayerEndMatch(newOwner));
                        StartCoroutine(ResetMatchUI());
                        StartCoroutine(UpdatePlayerEnd());
                    });
                }, 0);
                break;
            //doi chuong
            case MessageID.BACAY_CHANGE_DEALER:
                Task.Run(delegate () {
                    // Owner flags are set directly rather than through changeDealer, so the
                    // dealer-selection message is not queued here; the "33" list is then dealt and
                    // the seats reset after two seconds.
                    int ownerId = int.Parse(response["ownerId"].ToString());
                    _MatchManager.OwnerID = ownerId;
                    myPlayer.Owner = myPlayer.Uid == ownerId;
                    for (int i = 0; i < _MatchManager.ListPlayer.Count; i++)
                    {
                        _MatchManager.ListPlayer[i].Owner = _MatchManager.ListPlayer[i].Uid == ownerId;
                    }
                    IList _listPlayerCard = (IList)(response["33"]);
                    UnityMainThreadDispatcher.Instance().Enqueue(delegate () {
                        ChiaBaiTImChuong(_listPlayerCard);
                        StartCoroutine(UpdatePlayerChangeDealer());
                    });
                }, 0);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Set tien cho nguoi choi
    /// </summary>
    /// <param name="betMoneyList"></param>
    private void updateBetMoney(IList betMoneyList)
    {
        // Each entry carries a uid with its balance under "30" and its bet under "23"; a uid
        // missing from the match is skipped.
        for (int i = 0; i < betMoneyList.Count; i++)
        {
            // Each entry carries "uid", and the balance and bet under "30" and "23".
            IDictionary obj = (IDictionary)betMoneyList[i];
            int uid = int.Parse(obj["uid"].ToString());
            UserModel player = _MatchManager.GetPlayerByUid(uid);
            if (player == null)
            {
                continue;
            }
            player.Money = long.Parse(obj["30"].ToString());
            player.MoneyBet = long.Parse(obj["23"].ToString());
        }
    }
    /// <summary>
    /// chia bài tìm chương
    /// </summary>
    /// <param name="_listPlayerCard"></param>
    private void ChiaBaiTImChuong(IList _listPlayerCard)
    {
        // Hides Ready and Start, then gives each listed player one blind card from CenterCard and
        // reveals the cards under "21"; every listed uid is expected to be seated.
        BtnReady.SetActive(false);
        BtnStart.SetActive(false);
        for (int i = 0; i < _listPlayerCard.Count; i++)
        {
            IDictionary obj = (IDictionary)_listPlayerCard[i];
            int _uid = int.Parse(obj["uid"].ToString());
            string _cards = obj["21"].ToString();
            UserModel user = _MatchManager.GetPlayerByUid(_uid);
            user.Ready = false;
            user.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<PokerOnhandCardController>().DrawBaCayBlindCard(CenterCard, 1, 1f);
            user.PlayerUI.GetComponent<BacayPlayControler>().OnHandCardView.GetComponent<PokerOnhandCardController>().OpenCardEndGame(_cards);
        }
    }

    /// <summary>
    /// Chia bài cho player
    /// </summary>
    public void drawCardGetPokerBacay()
    {
        for(int i = 0; i < _MatchManager.ListPlayer.Count; i++)
        {
            // First pass resets every seat and shows its thinking state before any card is dealt.
            _MatchManager.ListPlayer[i].PlayerUI.GetComponent<IngamePlayerController>().ResetUI();
            _MatchManager.ListPlayer[i].PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(true);
        }
        MPSoundManager.getInstance().PlaySound("cardPlace1", 3, 0.1f);
        for (int i = 0; i < _MatchManager.ListPlayer.Count; i++)
        {
            UserModel user = _MatchManager.ListPlayer[i];
            // Only a local player who is dealer gets face-up cards from myCard at a 0.07 step;
            // everyone else, including a local non-dealer, gets three hidden cards "-1#-1#-1" at
            // 0.5.
            if (user.Uid == myPlayer.Uid && user.Owner)
            {
                user.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<PokerOnhandCardController>().DrawCardBacayDealer(CenterCard, myCard, 0.07f, true);
            }
            else
            {
                user.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<PokerOnhandCardController>().DrawCardBacayDealer(CenterCard, "-1#-1#-1", 0.5f, false, 10);
            }
        }
    }

    /// <summary>
    /// Update message
    /// </summary>
    /// <param name="msg"></param>
    private void UpdateMessage(string msg)
    {
        Message.text = msg;
    }

    /// <summary>
    /// update thong tin nguoi choi
    /// </summary>
    /// <param name="matchStatus"></param>
    private void UpdateMatchStatus(int matchStatus)
    {
        string strMatchStatus = string.Empty;
        // Maps a MatchState to header text and timer; any other value leaves the text empty and
        // the timer untouched.
        switch (matchStatus)
        {
            case (int)BaseGameController.MatchState.Waitting:
                strMatchStatus = string.Empty;
                TimerPlay.SetActive(false);
                break;
            case (int)BaseGameController.MatchState.Started:
                strMatchStatus = "ĐẶT CƯỢC";
                TimerPlay.SetActive(true);
                TimerPlay.GetComponent<CounterLabel>().CounterToGameStart(15);
                break;
            case (int)BaseGameController.MatchState.End:
                strMatchStatus = "KẾT QUẢ";
                TimerPlay.SetActive(false);
                break;
        }
        MatchStatus.text = strMatchStatus;
    }

    private void checkMyTurn(UserModel user)
    {
        // null disables all four buttons; the local player enables them; any other player disables
        // them.
        if (user == null)
        {
            BtnXemBai.GetComponent<Button>().interactable = false;
            BtnTo.GetComponent<Button>().interactable = false;
            BtnAllIn.GetComponent<Button>().interactable = false;
            BtnUpBo.GetComponent<Button>().interactable = false;
            return;
        }
        if (user.Uid == myPlayer.Uid)
        {
            BtnXemBai.GetComponent<Button>().interactable = true;
            BtnTo.GetComponent<Button>().interactable = true;
            BtnAllIn.GetComponent<Button>().interactable = true;
            BtnUpBo.GetComponent<Button>().interactable = true;
        }
        else
        {
            BtnXemBai.GetComponent<Button>().interactable = false;
            BtnTo.GetComponent<Button>().interactable = false;
            BtnAllIn.GetComponent<Button>().interactable = false;
            BtnUpBo.GetComponent<Button>().interactable = false;
        }
    }

    private void checkDealer()
    {
        UserModel dealer = _MatchManager.GetPlayerByUid(_MatchManager.OwnerID);
        // No-op when the owner is not seated, such as an OwnerID of zero or below during dealer
        // selection.
        if(dealer == null)
        {
            return;
        }

        if (dealer.Uid == myPlayer.Uid)
        {
            BtnXemBai.GetComponent<Button>().interactable = false;
            BtnTo.GetComponent<Button>().interactable = false;
            BtnAllIn.GetComponent<Button>().interactable = false;
            BtnUpBo.GetComponent<Button>().interactable = false;
        }
        // The dealer does not bet, so their thinking indicator is cleared and, if that is the
        // local player, the buttons are disabled.
        dealer.PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(false);
    }

    public IEnumerator UpdatePlayerChangeDealer()
    {
        // The two-second wait keeps the dealer-selection cards visible before seats are reset and
        // redrawn.
        yield return new WaitForSeconds(2f);
        UpdateMessage(string.Empty);
        for(int i = 0; i < _MatchManager.ListPlayer.Count; i++)
        {
            _MatchManager.ListPlayer[i].PlayerUI.GetComponent<IngamePlayerController>().ResetUI();
        }
        UpdateUI(_MatchManager);
    }

    public IEnumerator UpdatePlayerEndMatch(int ownerId)
    {
        yield return new WaitForSeconds(5f);
        // Re-enables BackAction, then queues the owner change to the MATCH_END owner, the redraw,
        // Waitting status (timer hidden), an empty message and a hidden win banner.
        isFinishUpdateEndMatch = true;
        UnityMainThreadDispatcher.Instance().Enqueue(delegate () {
            changeDealer(_MatchManager.OwnerID, ownerId);
            UpdateUI(_MatchManager);
            UpdateMatchStatus((int)BaseGameController.MatchState.Waitting);
            UpdateMessage(string.Empty);
            updateUIWinMyplayer(-1, -1);
        });
    }

    /// <summary>
    /// Update UI lan dau tien
    /// </summary>
    /// <returns></returns>
    private IEnumerator updateUIFirstTime()
    {
        while (!isFinishLoad)
        {
            // Waits one frame per loop until isFinishLoad is set.
            yield return false;
        }
        if (listRespone.Count > 0)
        {
            for (int i = 0; i < listRespone.Count; i++)
            {
                // Buffered responses are replayed in their stored order through the same handler
                // as live messages.
                pasterDataResponse(listRespone[i]);
            }
        }
        //Load ui game dang choi
        if (_MatchManager.IsPlaying)
        {
            UpdateMatchStatus((int)BaseGameController.MatchState.Started);
            MinBet = _MatchManager.MinBet;
            UserModel myPlay = _MatchManager.GetPlayerByUid(myPlayer.Uid);
            // An observer or a player not found in the match gets no hand or button state rebuilt.
            if (myPlay != null && !myPlay.IsObserve)
            {
                if (_MatchManager.XitoComponent != null && _MatchManager.XitoComponent.cards != null)
                {
                    myCard = _MatchManager.XitoComponent.cards;
                }
                // A bet above MinBet or being dealer means the player already acted: with MinBet
                // 100, MoneyBet 200 shows face-up cards and disables buttons, while MoneyBet 100
                // shows three blind cards and enables them.
                if (myPlay.MoneyBet > MinBet || myPlay.Owner)
                {
                    myPlay.PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(false);
                    if (_MatchManager.XitoComponent != null && _MatchManager.XitoComponent.cards != null)
                    {
                        myPlay.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<PokerOnhandCardController>().DrawCardBacayDealer(CenterCard, myCard, 0.1f, true);
                    }                    
                    checkMyTurn(null);
                }
                else
                {
                    myPlay.PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(true);
                    checkMyTurn(myPlay);
                    myPlay.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<PokerOnhandCardController>().DrawBaCayBlindCard(CenterCard, 3, 0.6f);
                }
            }
        }
        // The win banner is hidden at the end of every rebuild.
        updateUIWinMyplayer(-1, -1);
    }
    private void changeDealer(int oldId, int newId)
    {
        // The same id changes nothing, so no flags are rewritten and no message is shown.
        if (oldId == newId)
        {
            return;
        }
        _MatchManager.OwnerID = newId;
        myPlayer.Owner = myPlayer.Uid == newId;
        for (int i = 0; i < _MatchManager.ListPlayer.Count; i++)
        {
            _MatchManager.ListPlayer[i].Owner = _MatchManager.ListPlayer[i].Uid == newId;
        }
        // An OwnerID of zero or below means no dealer yet, so the dealer-selection message shows
        // and Ready/Start are hidden on the main thread.
        if (_MatchManager.OwnerID <= 0)
        {
            UnityMainThreadDispatcher.Instance().Enqueue(delegate ()
            {
                UpdateMessage("ĐANG CHỌN CHƯƠNG");
                BtnReady.SetActive(false);
                BtnStart.SetActive(false);
            });
        }
    }

    private void updateUIWinMyplayer(long money, long exp)
    {
        // The banner shows only for positive money, so callers pass -1 to hide it; updateMoney
        // still receives the values either way.
        WinOwner.SetActive(false);
        if (money > 0)
        {
            WinOwner.SetActive(true);
        }
        WinOwner.GetComponent<OwnerWinComponent>().updateMoney(money, exp);
    }
}
