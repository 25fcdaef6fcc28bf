/*
 * Runs the poker table screen. Button handlers send bet requests through UDPConnection, and
 * pasterDataResponse turns server messages (join, leave, deal, turn, new round, match end) into
 * seat, card, pot and button updates. Each message is parsed on a BeardedManStudios task, and its
 * Unity object work is queued through UnityMainThreadDispatcher so it runs on the main thread.
 * MinBet and MaxBet are shared state: the message handlers overwrite them, and the action buttons
 * and checkMyTurn read them. On start, updateUIFirstTime waits for loading to finish, redraws any
 * match already in progress, then replays the responses buffered in listRespone.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PokerViewController : BaseGamePlayController<PokerPlayerControler>
{
    [SerializeField]
    UnityEngine.UI.Text MatchStatus;

    /// <summary>
    /// Pot display. Chips move into it from each acting seat and out of it to winners, and its
    /// child Text shows the formatted total.
    /// </summary>
    [SerializeField]
    GameObject TotalBet;

    /// <summary>
    /// Smallest amount to put in on the current turn. Deal, turn and new-round messages replace it
    /// (keys "l", "g", "e"), and so does pokerComponent.MinOnBet on rejoin, so the Inspector value
    /// only matters until the first of these.
    /// </summary>
    [SerializeField]
    Int64 MinBet;

    /// <summary>
    /// Largest amount allowed on the current turn, and the amount both all-in handlers send. It is
    /// updated by the same messages as MinBet, and checkMyTurn enables the raise button only when
    /// MaxBet &gt; MinBet.
    /// </summary>
    [SerializeField]
    Int64 MaxBet;

    /// <summary>
    /// Raise popup carrying a BetCallController. It is closed by a turn result for the local
    /// player, by a match end, and by checkMyTurn(null, ...).
    /// </summary>
    [SerializeField]
    GameObject ToPopUp;

    /// <summary>
    /// Container for the shared table cards. resetCardCenter clears its children together with its
    /// controller's ListCard.
    /// </summary>
    [SerializeField]
    GameObject GeneralCard;

    protected override void Start()
    {
        base.Start();
        // Runs as a coroutine because it has to wait frame by frame until isFinishLoad is set
        // before it reads match state.
        StartCoroutine(updateUIFirstTime());
    }

    protected override void Update()
    {
        base.Update();
    } 

    public void ViewCardAction()
    {
        showProgressLoadingIngame("Xem bài...");
        // Sends MinBet with the flag false. checkMyTurn changes this button's label depending on
        // whether MinBet is 0.
        UDPConnection.getInstance().sendRequest(RequestDataModel.XiToCallAction(MinBet, _MatchManager.Match_id, false));
    }

    public void UpboAction()
    {
        // Builds the same request as ViewCardAction but with the flag true, and shows no loading
        // indicator.
        UDPConnection.getInstance().sendRequest(RequestDataModel.XiToCallAction(MinBet, _MatchManager.Match_id, true));
    }

    public void ToAction()
    {
        ToPopUp.SetActive(true);
        BetCallController _betPopup = ToPopUp.GetComponent<BetCallController>();
        // Passes the turn's MinBet and MaxBet, plus the room's own MinBet from _MatchManager,
        // which is a separate value.
        _betPopup.setBetValue(MinBet, MaxBet, _MatchManager.MinBet);
    }

    public void CallPopupAction()
    {
        showProgressLoadingIngame("Tố");
        // The popup component is fetched before the popup is hidden. Its Curbet is the amount
        // sent, with the flag false as for a plain call.
        BetCallController _betPopup = ToPopUp.GetComponent<BetCallController>();
        ToPopUp.SetActive(false);
        UDPConnection.getInstance().sendRequest(RequestDataModel.XiToCallAction(_betPopup.Curbet, _MatchManager.Match_id, false));
    }

    public void CallAllInPopupAction()
    {
        showProgressLoadingIngame("Tất Tay...");
        ToPopUp.SetActive(false);
        // Sends MaxBet, the same request ALlInAction builds.
        UDPConnection.getInstance().sendRequest(RequestDataModel.XiToCallAction(MaxBet, _MatchManager.Match_id, false));
    }

    public void ALlInAction()
    {
        showProgressLoadingIngame("Tất Tay...");
        // The popup is closed only if it is open, so the all-in button works whether or not the
        // raise popup was shown.
        if (ToPopUp.activeSelf)
        {
            ToPopUp.SetActive(false);
        }
        UDPConnection.getInstance().sendRequest(RequestDataModel.XiToCallAction(MaxBet, _MatchManager.Match_id, false));
    }

    #region PASTER DATA RESPONE
    public override void pasterDataResponse(IDictionary response)
    {
        base.pasterDataResponse(response);
        // The base class still sees every response. Here, responses with no code are dropped, and
        // a code of 0 is dropped below, so only nonzero codes reach the switch.
        if (response["code"] == null)
        {
            return;
        }
        string _mid = response["mid"].ToString();
        int codeRequest = Convert.ToInt32(response["code"].ToString());
        if (codeRequest == 0)
        {
            return;
        }
        switch (Int32.Parse(_mid))
        {
            case MessageID.MATCH_JOINED:
                // The uid lookup runs on the task, and only the GameObject change is queued to the
                // main thread. An unknown uid ends the task with no UI change.
                BeardedManStudios.Threading.Task.Run(delegate
                {
                    int uid = Int32.Parse(response["uid"].ToString());
                    UserModel _userJoinCheck = _MatchManager.GetPlayerByUid(uid);
                    if (_userJoinCheck == null)
                    {
                        return;
                    }
                    UnityMainThreadDispatcher.Instance().Enqueue(delegate
                    {
                        // A newly joined seat starts with its dealer/blind marker hidden.
                        // updateDealer shows it again at the next deal if the seat holds a role.
                        _userJoinCheck.PlayerUI.GetComponent<PokerPlayerControler>().Dealer.SetActive(false);
                    });
                }, 0);
                break;
            case MessageID.MATCH_CANCEL: case MessageID.KICK_OUT: // Có người châu vào hoăc out khỏi phòng
                int uidChau = Int32.Parse(response["uid"].ToString());
                // The local player's own leave is not handled here. For anyone else, the status
                // text is refreshed, and it is only shown when no match is in progress.
                if (uidChau != BaseGameController.myPlayer.Uid)
                {
                    BeardedManStudios.Threading.Task.Run(delegate
                    {
                        UnityMainThreadDispatcher.Instance().Enqueue(delegate
                        {
                            UpdateMatchStatus(!_MatchManager.IsPlaying);
                        });
                    }, 0);
                }
                break;
            case MessageID.GET_POKER: // Start match marxix
                BeardedManStudios.Threading.Task.Run(delegate
                {
                    _MatchManager.MatchNumb = Int32.Parse(response["a"].ToString());//Số trận đấu
                    string Cards = response["b"].ToString();// Bài trên tay của mng chơi trong trận
                    IList _listPlayer = (IList)response["d"];
                    // IsPlaying is set on the task thread before the UI job is queued. So if a new
                    // deal arrives during UpdatePlayerEndMatch's 4-second wait, that coroutine
                    // sees true and skips its table reset.
                    _MatchManager.IsPlaying = true;
                    int curTurnIDTurn = Int32.Parse(response["e"].ToString());//Trả uuid người đang tới lượt chơi nếu không phải người rút
                    _MatchManager.updateDataPoker(response);
                    MinBet = Int64.Parse(response["l"].ToString());
                    MaxBet = Int64.Parse(response["m"].ToString());
                    IList betMoneyList = (IList)response["k"];

                    UserModel playerTurn = _MatchManager.GetPlayerByUid(curTurnIDTurn);
                    UnityMainThreadDispatcher.Instance().Enqueue(delegate
                    {
                        // Reorders the seats from list "d", on the main thread, before anything
                        // else reads ListPlayer. The reset loop and the dealing below walk that order.
                        _MatchManager.ResortPlayerWithOrder(_listPlayer);
                        resetCardCenter();
                        UpdateMatchStatus(false);
                        // Every seat, observers and folded ones included, is reset, unhighlighted
                        // and has its card type set to 0 before any cards are dealt.
                        for (int i = 0; i < _MatchManager.ListPlayer.Count; i++)
                        {
                            UserModel _playerTmp = _MatchManager.ListPlayer[i];
                            _playerTmp.PlayerUI.GetComponent<PokerPlayerControler>().ResetUI();
                            _playerTmp.PlayerUI.GetComponent<PokerPlayerControler>().PlayerThingking(false);
                            _playerTmp.PlayerUI.GetComponent<PokerPlayerControler>().OnHandCardView.GetComponent<PokerOnhandCardController>().updateTypeCard(0);
                        }
                        UpdateUI(_MatchManager);//Cập nhật thông tin phòng chơi.
                        // Cards go only to seats that are neither observing nor folded, in the
                        // seat order just set by ResortPlayerWithOrder.
                        drawCardGetPokerPoker(Cards); // Phát bài
                        updateMatchDetail();
                        // A deal where MaxBet equals MinBet, e.g. both 500, leaves the raise
                        // button disabled for the first player to act.
                        checkMyTurn(playerTurn, MaxBet > MinBet);
                        updateDealer();
                        // Money and bet amounts from "k" are applied after the markers are placed,
                        // and the pot label starts at 0 for the new match.
                        updateBetMoney(betMoneyList);
                        updateTotalBet(0, true);
                    });
                }, 0);
                break;
            case MessageID.MATCH_TURN: // Trạng thái đặt tiền
                BeardedManStudios.Threading.Task.Run(delegate
                {
                    int currentUserId = Int32.Parse(response["c"].ToString());
                    int curTurnId = Int32.Parse(response["k"].ToString());
                    MinBet = Int64.Parse(response["g"].ToString());
                    MaxBet = Int64.Parse(response["h"].ToString());
                    int betType = Int32.Parse(response["f"].ToString());//trả về các trạng thái thao tác của người chơi 1: check, 2 :cược, 3: cược and tố, -2 bỏ
                    bool isFold = bool.Parse(response["m"].ToString());
                    // Only the local player's IsFold is stored. POKER_MATCH_END reads it to decide
                    // whether any hands are revealed on this client.
                    if (currentUserId == BaseGameController.myPlayer.Uid)
                    {
                        BaseGameController.myPlayer.IsFold = isFold;
                    }
                    // A fold flag overrides whatever action code "f" carried, so a folding seat
                    // always shows the fold status.
                    if (isFold)
                    {
                        betType = IngamePlayerController.BET_TYPE_FOLD;
                    }
                    Debug.Log("Type bet bet: " + betType + " Max :" + MaxBet);
                    Int64 money = Int64.Parse(response["e"].ToString());// Thàng tiền ở vòng chơi này
                    Int64 moneyBet = Int64.Parse(response["d"].ToString());
                    UserModel player = _MatchManager.GetPlayerByUid(currentUserId);
                    // A uid "c" missing from ListPlayer (a player who just left) has no seat to
                    // update; the turn is still passed on.
                    if (player != null)
                    {
                        player.Money = money;
                        player.MoneyBet = moneyBet;
                    }
                    UserModel playerTurn = _MatchManager.GetPlayerByUid(curTurnId);
                    UnityMainThreadDispatcher.Instance().Enqueue(delegate
                    {
                        // The next player's highlight and buttons are updated first. Then the
                        // acting seat gets its money, bet status, and a chip move from that seat
                        // to the pot.
                        checkMyTurn(playerTurn, MaxBet > MinBet);
                        if (player != null)
                        {
                            player.PlayerUI.GetComponent<PokerPlayerControler>().UpdateData(player);
                            player.PlayerUI.GetComponent<PokerPlayerControler>().UpdateBetStatus(betType);
                            moveChip(player.PlayerUI, TotalBet);
                        }
                        // Once the server reports the local player's own action, any raise popup
                        // still open is closed.
                        if (currentUserId == BaseGameController.myPlayer.Uid)
                        {
                            ToPopUp.SetActive(false);
                        }
                    });
                }, 0);
                break;
            case MessageID.POKER_MATCH_END: // kết thúc ván
                BeardedManStudios.Threading.Task.Run(delegate
                {
                    _MatchManager.IsPlaying = false;
                    long _potmonney = Int64.Parse(response["k"].ToString());
                    IList listPlayer = (IList)response["h"];
                    // One main-thread job is queued per result entry. Every job repeats the popup
                    // close, pot text and button disabling; pokerComponent is reset after the last.
                    for (int i = 0; i < listPlayer.Count; i++)
                    {
                        // A new PokerEndModel is created inside the loop, so each queued job
                        // captures its own entry and not the last one.
                        PokerEndModel _endUserData = new PokerEndModel();
                        _endUserData.PasterDataMatchEnd((IDictionary)listPlayer[i]);
                        UnityMainThreadDispatcher.Instance().Enqueue(delegate
                        {
                            ToPopUp.SetActive(false);
                            // A null user disables all four action buttons and closes the popup.
                            checkMyTurn(null, false);
                            updateTotalBet(_potmonney, true);
                            UserModel _user = _MatchManager.GetPlayerByUid(_endUserData.Uid);
                            if (_user != null)
                            {
                                _user.PlayerUI.GetComponent<PokerPlayerControler>().PlayerThingking(false);
                                _user.Money = _endUserData.Cash;
                                _user.IsOutGame = _endUserData.OutGame;
                                _user.Ready = false;
                                _user.PlayerUI.GetComponent<PokerPlayerControler>().UpdateData(_user);
                                _user.PlayerUI.GetComponent<PokerPlayerControler>().EndgamePokerStatus(_endUserData);

                                if (_endUserData.Uid == BaseGameController.myPlayer.Uid)
                                {
                                    BaseGameController.myPlayer.Money = _endUserData.Cash;
                                    BaseGameController.myPlayer.IsOutGame = _endUserData.OutGame;
                                }

                                // Hands are revealed only when neither this entry's player nor the
                                // local player folded. A local player who folded therefore sees no
                                // one's hand at the end.
                                if (_endUserData.IsFold == false && BaseGameController.myPlayer.IsFold == false)
                                {
                                    // The local seat was already drawn with its real card string
                                    // by drawCardGetPokerPoker, so only other seats call
                                    // OpenCardEndGame.
                                    if (_endUserData.Uid != BaseGameController.myPlayer.Uid)
                                    {
                                        _user.PlayerUI.GetComponent<PokerPlayerControler>().OnHandCardView.GetComponent<PokerOnhandCardController>().OpenCardEndGame(_endUserData.CardPlayer);
                                    }
                                    // When WinMoney > 0, the cards listed in the entry's cards
                                    // field are marked in both the seat's hand and the shared
                                    // cards, and chips move from the pot to that seat. Other seats
                                    // get the fixed "-1#-1" string with the first flag set to
                                    // true.
                                    if (_endUserData.WinMoney > 0)
                                    {
                                        _user.PlayerUI.GetComponent<PokerPlayerControler>().OnHandCardView.GetComponent<PokerOnhandCardController>().updateCardPokerEndMatch(_endUserData.CardPlayer, _endUserData.cards, false, false);
                                        GeneralCard.GetComponent<PokerOnhandCardController>().updateCardPokerEndMatch(_MatchManager.pokerComponent.GeneralCard, _endUserData.cards, false, true);
                                        moveChip(TotalBet, _user.PlayerUI);
                                    }
                                    else
                                    {
                                        _user.PlayerUI.GetComponent<PokerPlayerControler>().OnHandCardView.GetComponent<PokerOnhandCardController>().updateCardPokerEndMatch(_endUserData.CardPlayer, "-1#-1", true, false);
                                    }
                                    Debug.Log("Type bet bet end: " + _endUserData.CardType);

                                    _user.PlayerUI.GetComponent<PokerPlayerControler>().OnHandCardView.GetComponent<PokerOnhandCardController>().updateTypeCard(_endUserData.CardType);
                                }
                            }
                        });

                    }
                    UnityMainThreadDispatcher.Instance().Enqueue(delegate
                    {
                        // pokerComponent is cleared here at once, and UpdatePlayerEndMatch clears
                        // it again after its delay.
                        _MatchManager.pokerComponent.reset();
                        StartCoroutine(UpdatePlayerEndMatch());
                        StartCoroutine(ResetMatchUI());
                        // Puts back the label that checkMyTurn may have replaced with the call
                        // amount.
                        BtnXemBai.GetComponentInChildren<UnityEngine.UI.Text>().text = "Xem Bài";
                    });
                }, 0);
                break;
            case MessageID.POKER_NEW_ROUND:
                BeardedManStudios.Threading.Task.Run(delegate
                {
                    // Draw cards action.
                    string Cards = response["b"].ToString();// Bài trên tay của mng chơi trong trận
                    // The new shared cards are added to pokerComponent on the task thread. The
                    // queued job then animates the same card string from CenterCard onto
                    // GeneralCard.
                    _MatchManager.pokerComponent.addCard(Cards);
                    int _curTurnIDTurn = Int32.Parse(response["c"].ToString());//Trả uuid người đang tới lượt chơi nếu không phải người rút
                    MinBet = Int64.Parse(response["e"].ToString());
                    MaxBet = Int64.Parse(response["f"].ToString());
                    Int64 totalBet = Int64.Parse(response["g"].ToString());
                    UserModel playerTurn = _MatchManager.GetPlayerByUid(_curTurnIDTurn);
                    UnityMainThreadDispatcher.Instance().Enqueue(delegate
                    {
                        GeneralCard.GetComponent<PokerOnhandCardController>().PokerAddNewCard(CenterCard,Cards, 1f);
                        UpdateMyPlayerStatus(_MatchManager);
                        checkMyTurn(playerTurn, MaxBet > MinBet);
                        // Last round's bet views are zeroed before the new pot total is shown, and
                        // each seat's bet-type status is reset after that.
                        resetRoundBetView();
                        updateTotalBet(totalBet, true);
                        ResetBetTypeWithRound();
                    });
                }, 0);
                break;
        }
    }
    #endregion 

    #region update info match pocker
    /// <summary>
    /// Deals one hand per seat that is neither observing nor folded. The local seat gets the real
    /// card string with timing arguments (1.1f, 0f). Every other seat gets the fixed "-1#-1" string
    /// with (0.6f, 10f), so other hands' real values don't reach their views until OpenCardEndGame.
    /// </summary>
    void drawCardGetPokerPoker(string Cards)
    {
        for (int i = 0; i < _MatchManager.ListPlayer.Count; i++)
        {
            UserModel _player = _MatchManager.ListPlayer[i];
            if (_player.IsObserve || _player.IsFold)
            {
                continue;
            }
            if (_player.Uid == BaseGameController.myPlayer.Uid)
            {
                _player.PlayerUI.GetComponent<PokerPlayerControler>().OnHandCardView.GetComponent<PokerOnhandCardController>().DrawCardBacayDealer(CenterCard, Cards, 1.1f, false, 0f);
            }
            else
            {
                _player.PlayerUI.GetComponent<PokerPlayerControler>().OnHandCardView.GetComponent<PokerOnhandCardController>().DrawCardBacayDealer(CenterCard, "-1#-1", 0.6f, false, 10f);
            }
        }
    }
    /// <summary>
    /// Destroys every child of the shared-card container and empties the controller's ListCard, so
    /// the list keeps no references to destroyed cards. Does nothing when GeneralCard is unset.
    /// </summary>
    void resetCardCenter()
    {
        if (GeneralCard != null)
        {
            foreach (Transform child in GeneralCard.transform)
            {
                Destroy(child.gameObject);
            }
            GeneralCard.GetComponent<PokerOnhandCardController>().ListCard.Clear();
        }
    }
    /// <summary>
    /// Sets turn highlights and the four action buttons. With null, e.g. at match end, every button
    /// is disabled, the popup is closed and highlights are left as they are. Otherwise only the
    /// seat with user's uid shows as thinking, buttons are enabled only when that seat is the local
    /// player, and isTo affects the raise button alone.
    /// </summary>
    void checkMyTurn(UserModel user, bool isTo)
    {
        if (user == null)
        {
            BtnXemBai.GetComponent<UnityEngine.UI.Button>().interactable = false;
            BtnTo.GetComponent<UnityEngine.UI.Button>().interactable = false;
            BtnAllIn.GetComponent<UnityEngine.UI.Button>().interactable = false;
            BtnUpBo.GetComponent<UnityEngine.UI.Button>().interactable = false;
            ToPopUp.SetActive(false);
            return;
        }

        for (int i = 0; i < _MatchManager.ListPlayer.Count; i++)
        {
            UserModel _player = _MatchManager.ListPlayer[i];
            _player.PlayerUI.GetComponent<PokerPlayerControler>().PlayerThingking(_player.Uid == user.Uid);
        }
        if (user.Uid == BaseGameController.myPlayer.Uid)
        {
            BtnXemBai.GetComponent<UnityEngine.UI.Button>().interactable = true;
            BtnTo.GetComponent<UnityEngine.UI.Button>().interactable = isTo;
            BtnAllIn.GetComponent<UnityEngine.UI.Button>().interactable = true;
            BtnUpBo.GetComponent<UnityEngine.UI.Button>().interactable = true;
            // When there is something to match, e.g. MinBet 2000, the label is "THEO " followed by
            // MPHelper.FormatMoney(2000). With MinBet 0 it shows the fixed view text.
            if (MinBet > 0) {
                BtnXemBai.GetComponentInChildren<UnityEngine.UI.Text>().text = "THEO " + MPHelper.FormatMoney(MinBet);
            }else
            {
                BtnXemBai.GetComponentInChildren<UnityEngine.UI.Text>().text = "XEM BÀI";
            }
        }
        else
        {
            BtnXemBai.GetComponent<UnityEngine.UI.Button>().interactable = false;
            BtnTo.GetComponent<UnityEngine.UI.Button>().interactable = false;
            BtnAllIn.GetComponent<UnityEngine.UI.Button>().interactable = false;
            BtnUpBo.GetComponent<UnityEngine.UI.Button>().interactable = false;
        }
    }
     
    /// <summary>
    /// Creates and resets pokerComponent if it is missing, so the role ids can be read even before
    /// any match data arrives. Every seat's marker is hidden first, then shown for the D, SB and BB
    /// ids. If one uid holds several roles, the later check overwrites the text: a seat that is
    /// both dealer and SB shows "SB", and BB overrides both.
    /// </summary>
    void updateDealer()
    {
        if (_MatchManager.pokerComponent == null) {
            _MatchManager.pokerComponent = new PokerComponent();
            _MatchManager.pokerComponent.reset();
        }
        foreach (UserModel player in _MatchManager.ListPlayer)
        {
            player.PlayerUI.GetComponent<PokerPlayerControler>().Dealer.SetActive(false);
            if (player.Uid == _MatchManager.pokerComponent.DealerId)
            {
                player.PlayerUI.GetComponent<PokerPlayerControler>().Dealer.SetActive(true);
                player.PlayerUI.GetComponent<PokerPlayerControler>().Dealer.GetComponent<DealerPokerControler>().updateText("D");
            }
            if (player.Uid == _MatchManager.pokerComponent.SBId)
            {
                player.PlayerUI.GetComponent<PokerPlayerControler>().Dealer.SetActive(true);
                player.PlayerUI.GetComponent<PokerPlayerControler>().Dealer.GetComponent<DealerPokerControler>().updateText("SB");
            }
            if (player.Uid == _MatchManager.pokerComponent.BBId)
            {
                player.PlayerUI.GetComponent<PokerPlayerControler>().Dealer.SetActive(true);
                player.PlayerUI.GetComponent<PokerPlayerControler>().Dealer.GetComponent<DealerPokerControler>().updateText("BB");
            }
        }
    }
    /// <summary>
    /// Each entry carries the uid under key "3", money under "n" and the current bet under "i".
    /// Entries whose uid has no seat are skipped, and each matched seat is redrawn from its updated
    /// model.
    /// </summary>
    void updateBetMoney(IList betMoneyList)
    {
        for (int i = 0; i < betMoneyList.Count; i++)
        {
            IDictionary item = (IDictionary)betMoneyList[i];
            int uid = Int32.Parse(item["3"].ToString());
            UserModel user = _MatchManager.GetPlayerByUid(uid);
            // A uid missing from ListPlayer has no seat to update.
            if (user == null)
            {
                continue;
            }
            user.Money = Int64.Parse(item["n"].ToString());
            user.MoneyBet = Int64.Parse(item["i"].ToString());
            user.PlayerUI.GetComponent<PokerPlayerControler>().UpdateData(user);
        }
    }
    /// <summary>
    /// Hides each seat's bet view and sets its amount to 0, so the previous round's bets don't
    /// carry into the new one.
    /// </summary>
    void resetRoundBetView()
    {
        for(int i = 0; i< _MatchManager.ListPlayer.Count; i++)
        {
            _MatchManager.ListPlayer[i].PlayerUI.GetComponent<PokerPlayerControler>().BetView.SetActive(false);
            _MatchManager.ListPlayer[i].PlayerUI.GetComponent<PokerPlayerControler>().BetView.GetComponent<BetViewComponent>().UpdateBetMoney(0);
        }
    }
    /// <summary>
    /// isActive controls only visibility, and the text is rewritten either way; updateTotalBet(0,
    /// false) hides a pot that reads 0.
    /// </summary>
    void updateTotalBet(long money, bool isActive)
    {
        TotalBet.SetActive(isActive);
        TotalBet.GetComponentInChildren<UnityEngine.UI.Text>().text = "Tổng: "+ MPHelper.FormatMoney(money);
    }
    #endregion

    #region UPDATE INFO PLAYER IN MATCH
    IEnumerator updateUIFirstTime()
    {
        // yield return false just waits one frame, so this loop checks isFinishLoad once per
        // frame.
        while (!isFinishLoad)
        {
            yield return false;
        }
        // When joining a match in progress, the pot, markers, shared cards, local hand and current
        // turn highlight are rebuilt from pokerComponent and match data, and MinBet and MaxBet are
        // taken from it as well.
        if(_MatchManager.IsPlaying)
        {
            PokerComponent pokerData = _MatchManager.pokerComponent;
            updateTotalBet(pokerData.TotalBet, true);
            updateDealer();
            GeneralCard.GetComponent<PokerOnhandCardController>().PokerAddNewCard(CenterCard, pokerData.GeneralCard, 1f);
            UserModel _myPlayer = _MatchManager.GetPlayerByUid(BaseGameController.myPlayer.Uid);
            if(_myPlayer.Cards != null)
            {
                drawCardGetPokerPoker(_myPlayer.Cards);
            }
            if(_MatchManager.curTurnId > 0 && _MatchManager.GetPlayerByUid(_MatchManager.curTurnId) != null)
            {
                _MatchManager.GetPlayerByUid(_MatchManager.curTurnId).PlayerUI.GetComponent<PokerPlayerControler>().PlayerThingking(true);
            }
            MinBet = pokerData.MinOnBet;
            MaxBet = pokerData.MaxOnBet;
        }else
        {
            updateTotalBet(0, false);
            updateDealer();
        }
        // Responses buffered before loading finished are replayed in order, after the stored state
        // is drawn, so the newer messages override it.
        if (listRespone.Count > 0)
        {
            for (int i = 0; i < listRespone.Count; i++)
            {
                pasterDataResponse(listRespone[i]);
            }
        }
        UpdateMatchStatus(!_MatchManager.IsPlaying);
        // Runs after the replay, so the local seat ends with card type 101 whatever the replayed
        // messages set.
        _MatchManager.GetPlayerByUid(BaseGameController.myPlayer.Uid).PlayerUI.GetComponent<PokerPlayerControler>().OnHandCardView.GetComponent<PokerOnhandCardController>().updateTypeCard(101);
        
    }

    /// <summary>
    /// Clears each seat's bet-type status; called when a new round begins.
    /// </summary>
    void ResetBetTypeWithRound()
    {
        for(int i = 0; i< _MatchManager.ListPlayer.Count; i++)
        {
            UserModel _player = _MatchManager.ListPlayer[i];
            _player.PlayerUI.GetComponent<PokerPlayerControler>().resetBetType();
        }
    }
    /// <summary>
    /// Started by the match-end handler. After 4 seconds it clears the table only if IsPlaying is
    /// still false, so a deal that arrived during the wait keeps its cards and status.
    /// UpdatePlayerEnd is started in both cases.
    /// </summary>
    public IEnumerator UpdatePlayerEndMatch()
    {
        yield return new WaitForSeconds(4);
        if (_MatchManager.IsPlaying == false)
        {
            UnityMainThreadDispatcher.Instance().Enqueue(delegate
            {
                resetCardCenter();
                if (_MatchManager.pokerComponent != null)
                {
                    _MatchManager.pokerComponent.reset();
                }
                for (int i = 0; i < _MatchManager.ListPlayer.Count; i++)
                {
                    UserModel _player = _MatchManager.ListPlayer[i];
                    _player.PlayerUI.GetComponent<PokerPlayerControler>().OnHandCardView.GetComponent<PokerOnhandCardController>().updateTypeCard(0);
                }
                UpdateUI(_MatchManager);
                updateMatchDetail();
                updateDealer();
                updateTotalBet(0, false);
                UpdateMatchStatus(true);
            });
        }
        StartCoroutine(UpdatePlayerEnd());
    }

    /// <summary>
    /// With show false the text is cleared. Otherwise only the seat count decides: 2 or more
    /// players get the wait-for-next-match text, 1 gets the wait-for-players text.
    /// </summary>
    void UpdateMatchStatus(bool show)
    {
        if (show == false)
        {
            MatchStatus.text = string.Empty;
        }
        else
        {
            int count = _MatchManager.ListPlayer.Count;
            string _txtStatus = string.Empty;
            if (count > 1)
            {
                _txtStatus = "CHỜ VÁN MỚI BẮT ĐẦU.";
            }
            else
            {
                _txtStatus = "ĐỢI NGƯỜI CHƠI.";
            }
            MatchStatus.text = _txtStatus;
        }
    }
    #endregion
}
