/*
 * Runs the client side of one table: the start, turn and end of a round, plus the bet buttons and
 * the pot display. At load it waits for the base controller to finish loading. It then rebuilds
 * the buttons and dealt cards from the match manager's state and replays buffered responses
 * through pasterDataResponse. Server messages are parsed on Task.Run worker threads, and every
 * Unity object change is queued to the main thread through UnityMainThreadDispatcher. MinBet and
 * MaxBet are shared state: the parsing code writes them, and the button actions read them when
 * they send XiToCallAction requests over UDPConnection.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using System;
using UnityEngine.UI;
using BeardedManStudios;
using BeardedManStudios.Forge.Networking.Unity;
using BeardedManStudios.Threading;

public class PlayLiengController : BaseGamePlayController<IngamePlayerController>
{

    /// <summary>
    /// Pot display object; updateTotalBet toggles it and rewrites its child Text.
    /// </summary>
    [SerializeField] private GameObject TotalBet;
    /// <summary>
    /// Starts from the inspector value, then is overwritten by the match manager on resume, by
    /// GET_POKER and by each turn; ViewCardAction and UpboAction send it, and a positive value puts
    /// an amount on the BtnXemBai label.
    /// </summary>
    [SerializeField] private long MinBet;
    /// <summary>
    /// Amount sent by the all-in actions; a turn enables BtnTo only when MaxBet exceeds MinBet.
    /// </summary>
    [SerializeField] private long MaxBet;
    /// <summary>
    /// Panel holding the BetCallController; ToAction opens it, and the call actions, each turn and
    /// the match end close it.
    /// </summary>
    [SerializeField] private GameObject ToPopUp;

    protected override void Start()
    {
        base.Start();
        // The coroutine starts after base.Start so it can poll isFinishLoad, which the base
        // controller sets.
        StartCoroutine(UpdateMatchStatus());
    }
    protected override void Update()
    {
        base.Update();

    }

    IEnumerator UpdateMatchStatus()
    {

        // Yielding a plain value waits one frame, so this polls once per frame until loading
        // finishes.
        while (!isFinishLoad)
        {
            yield return false;
        }
        // On resume the pot stays hidden until the next turn or start message supplies its value.
        updateTotalBet(0, false);
		if (!_MatchManager.IsPlaying) {
			BtnAllIn.SetActive (false);
			BtnUpBo.SetActive (false);
			BtnTo.SetActive (false);
			BtnXemBai.SetActive (false);
		} else {
            //Check observer
            UserModel _myPlayer = _MatchManager.GetPlayerByUid(myPlayer.Uid);
            // A seated observer gets no buttons and a wait notice until the round ends.
            if (_myPlayer.IsObserve)
            {
                BtnAllIn.SetActive(false);
                BtnUpBo.SetActive(false);
                BtnTo.SetActive(false);
                BtnXemBai.SetActive(false);
                ShowNotificatonOnGame("Bàn đang chơi vui lòng đợi hết ván.");
            }
            else
            {
                BtnAllIn.SetActive(true);
                BtnUpBo.SetActive(true);
                BtnTo.SetActive(true);
                BtnXemBai.SetActive(true);
                //Playing
                if (_MatchManager.curTurnId == _myPlayer.Uid)
                {
                    _myPlayer.PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(true);
                    BtnAllIn.GetComponent<Button>().interactable = true;
                    BtnUpBo.GetComponent<Button>().interactable = true;
                    BtnTo.GetComponent<Button>().interactable = true;
                    BtnXemBai.GetComponent<Button>().interactable = true;
                }
                else
                {
                    BtnAllIn.GetComponent<Button>().interactable = false;
                    BtnUpBo.GetComponent<Button>().interactable = false;
                    BtnTo.GetComponent<Button>().interactable = false;
                    BtnXemBai.GetComponent<Button>().interactable = false;
                    UserModel currentPlayer = _MatchManager.GetPlayerByUid(_MatchManager.curTurnId);
                    // If the turn holder is not in the player list, no seat is marked as thinking.
                    if (currentPlayer != null)
                    {
                        currentPlayer.PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(true);
                    }
                }
            }

            //Draw lieng cards
            if (_MatchManager.XitoComponent.cards.Length > 0)
            {
                Debug.Log("Chia bài: " + _MatchManager.XitoComponent.cards);
                for (int i = 0; i < _MatchManager.ListPlayer.Count; i++)
                {
                    UserModel player = _MatchManager.ListPlayer[i];
                    if (!player.IsObserve)
                    {
                        if (player.Uid == myPlayer.Uid && !player.IsObserve)
                        {
                            player.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().DrawLiengCard(CenterCard, _MatchManager.XitoComponent.cards);
                        }
                        else if (!player.IsObserve)
                        {
                            Debug.Log("chia bài cho người chơi khác");
                            player.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().DrawLiengBlindCard(CenterCard, 3);
                        }
                    }
                }

            }
            // Cleared after use so a later pass over this state finds no cards to draw.
            _MatchManager.XitoComponent.cards = string.Empty;
            //Min
            if (_MatchManager.minOnBet > 0)
            {
                MinBet = _MatchManager.minOnBet;
            }
            //Max
            if (_MatchManager.maxOnbet > 0)
            {
                MaxBet = _MatchManager.maxOnbet;
            }

            // Example: MinBet 500 makes the label "THEO " plus the formatted 500, while 0 restores
            // "XEM BÀI".
            if (MinBet > 0)
            {
                BtnXemBai.GetComponentInChildren<Text>().text = "THEO " + MPHelper.FormatMoney(MinBet);
            }
            else
            {
                BtnXemBai.GetComponentInChildren<Text>().text = "XEM BÀI";
            }

        }


        // Responses buffered in listRespone are replayed in order, then the list is cleared so
        // none is handled twice.
        if (listRespone.Count > 0)
        {
            foreach (IDictionary _respone in listRespone)
            {
                pasterDataResponse(_respone);
            }
            listRespone.Clear();
        }

    }
    /// <summary>
    //Xem Bai
    /// </summary>
    public void ViewCardAction()
    {
        // Sends MinBet with the flag false and keeps a loading indicator up until the server
        // answers.
        showProgressLoadingIngame("Xem bài...");
        UDPConnection.getInstance().sendRequest(RequestDataModel.XiToCallAction(MinBet, _MatchManager.Match_id, false));
    }

    /// <summary>
    //To
    /// </summary>
    /// 
    public void ToAction()
    {
        // Sends nothing; it only opens the popup with the range MinBet to MaxBet and the table's
        // MinBet. CallPopupAction sends the chosen amount.
        ToPopUp.SetActive(true);
        BetCallController betCallController = ToPopUp.GetComponent<BetCallController>();
        betCallController.setBetValue(MinBet, MaxBet, _MatchManager.MinBet);
    }
    /// <summary>
    //Up Bo
    /// </summary>
    public void UpboAction()
    {
        // Same request as ViewCardAction but with the flag set to true, and with no loading
        // indicator.
        UDPConnection.getInstance().sendRequest(RequestDataModel.XiToCallAction(MinBet, _MatchManager.Match_id, true));
    }

    /// <summary>
    //Call
    /// </summary>
    /// 
    public void CallPopupAction()
    {
        showProgressLoadingIngame("Tố");
        BetCallController betCallController = ToPopUp.GetComponent<BetCallController>();
        ToPopUp.SetActive(false);
        // The amount is the popup's Curbet, read as it stands when the button is pressed.
        UDPConnection.getInstance().sendRequest(RequestDataModel.XiToCallAction(betCallController.Curbet, _MatchManager.Match_id, false));
    }
    /// <summary>
    //Call AllIn
    /// </summary>
    public void CallAllInPopupAction()
    {
        showProgressLoadingIngame("Tố Hết");
        ToPopUp.SetActive(false);
        // Sends MaxBet, the current upper limit, rather than any amount chosen in the popup.
        UDPConnection.getInstance().sendRequest(RequestDataModel.XiToCallAction(MaxBet, _MatchManager.Match_id, false));
    }

    /// <summary>
    //AllIn
    /// </summary>
    public void AllInAction()
    {
        showProgressLoadingIngame("Tố Hết");
        // Also reachable without the popup, so it closes the popup only when the popup is open.
        if (ToPopUp.activeSelf)
        {
            ToPopUp.SetActive(false);
        }
        UDPConnection.getInstance().sendRequest(RequestDataModel.XiToCallAction(MaxBet, _MatchManager.Match_id, false));
    }


    /// <summary>
    /// Each seat is reset first so the previous round's cards and status disappear. Every seat
    /// other than your own then gets three face-down cards, including observers, unlike the resume
    /// path in UpdateMatchStatus.
    /// </summary>
    public void drawCardGetPokerLieng(string Cards)
    {
        for (int i = 0; i < _MatchManager.ListPlayer.Count; i++)
        {
            _MatchManager.ListPlayer[i].PlayerUI.GetComponent<IngamePlayerController>().ResetUI();
        }

        Debug.Log("Chia bài: " + Cards);
        MPSoundManager.getInstance().PlaySound("cardPlace1", 3, 0.1f);

        for (int i = 0; i < _MatchManager.ListPlayer.Count; i++)
        {
            UserModel player = _MatchManager.ListPlayer[i];

            if (player.Uid == BaseGameController.myPlayer.Uid)
            {
                Debug.Log("chia bài cho mình: " + Cards);
                player.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().DrawLiengCard(CenterCard, Cards);
            }
            else
            {
                Debug.Log("chia bài cho người chơi khác");
                player.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().DrawLiengBlindCard(CenterCard, 3);
            }
        }
    }

    /// <summary>
    /// Runs on a worker thread. It writes only model fields, MinBet, MaxBet and curTurnId directly,
    /// and queues everything that touches Unity objects.
    /// </summary>
    private void LiengTurnAction(IDictionary response)
    {
        // A turn for another match is dropped; when match_id is missing the turn is processed.
        // Example: a match_id of 12 at table 15 returns here.
        if (response["match_id"] != null && int.Parse(response["match_id"].ToString()) != int.Parse(_MatchManager.Match_id))
        {
            return;
        }

        XiToTurnModel _turnModel = new XiToTurnModel();
        _turnModel.PasterData(response);
        // Action 10 only redraws your own hand from the turn's cards and shows the buttons again,
        // skipping the rest of the turn handling.
        if (_turnModel.action == 10)
        {
            UnityMainThreadDispatcher.Instance().Enqueue(() => RedrawLostCard(_turnModel));
            return;
        }

        UserModel _curPlayer = _MatchManager.GetPlayerByUid(_turnModel.CurID);
        UserModel _nextPlayer = _MatchManager.GetPlayerByUid(_turnModel.NextID);
        // An acting player who is not in the local list means the state is out of sync, so the
        // whole table is reloaded.
        if (_curPlayer == null)
        {
            UnityMainThreadDispatcher.Instance().Enqueue(() =>
            {
                RestartReload();
                showProgressLoading("Đang tải dữ liệu ...");
            });
            return;
        }
        // These fields are written before the lambda is queued, and the lambda reads MinBet and
        // MaxBet when it runs, so it sees the latest values.
        _MatchManager.curTurnId = _turnModel.NextID;
        MinBet = _turnModel.MinBet;
        MaxBet = _turnModel.MaxBet;
        UnityMainThreadDispatcher.Instance().Enqueue(() =>
    {
        updateTotalBet(_turnModel.TotalBet, true);
        _curPlayer.PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(false);
        _curPlayer.MoneyBet = _turnModel.CurBet;
        _curPlayer.Money = _turnModel.Cash;
        _curPlayer.IsFold = _turnModel.IsFold;
        _curPlayer.PlayerUI.GetComponent<IngamePlayerController>().UpdateData(_curPlayer);
        _curPlayer.PlayerUI.GetComponent<IngamePlayerController>().UpdateBetStatus(_turnModel.BetType);
        // Example: MinBet 1000 with MaxBet 1000 leaves BtnTo disabled, while MaxBet 5000 enables
        // it.
        checkMyTurn(_turnModel.NextID, MaxBet > MinBet);
        if (_nextPlayer != null)
        {
            _nextPlayer.PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(true);

        }

        // BetType values outside -1 to 3 play no sound.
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

    public override void pasterDataResponse(IDictionary response)
    {
        // The base class handles the message first; this override adds the table-specific cases.
        base.pasterDataResponse(response);
        if (response["code"] == null)
        {
            return;
        }
        string _mid = response["mid"].ToString();
        int _code = Convert.ToInt32(response["code"].ToString());
        // A missing code or a code of 0 stops handling here, so no table case runs.
        if (_code == 0)
        {
            return;
        }

        // A missing or non-numeric mid throws here, before any case runs.
        switch (int.Parse(_mid))
        {
            case MessageID.GET_POKER:
                //Begin
                Task.Run(() =>
                 {
                     _MatchManager.MatchNumb = int.Parse(response["matchNum"].ToString());
                     long potMoney = long.Parse(response["22"].ToString());
                     String cards = response["11"].ToString();
                     IList _listPlayerBegin = (IList)response["33"];

                     int beginUid = int.Parse(response["begin_uid"].ToString());

                     MinBet = long.Parse(response["28"].ToString());
                     MaxBet = long.Parse(response["29"].ToString());

                     for (int i = 0; i < _listPlayerBegin.Count; i++)
                     {
                         IDictionary _dataObj = (IDictionary)_listPlayerBegin[i];
                         int uid = int.Parse(_dataObj["uid"].ToString());
                         long Cash = long.Parse(_dataObj["30"].ToString());
                         UserModel player = _MatchManager.GetPlayerByUid(uid);
                         // Uids that are not in the local list are skipped.
                         if (player != null)
                         {
                             player.Money = Cash;
                             player.IsObserve = false;
                             player.IsFold = false;
                             player.IsOutGame = false;
                         }

                     }

                     IList _dataOrder = (IList)response["order"];
                     _MatchManager.IsPlaying = true;
                     _MatchManager.curTurnId = beginUid;

                     UnityMainThreadDispatcher.Instance().Enqueue(() =>
                    {
                        // Seats are re-sorted by the server order on the main thread, before
                        // UpdateUI runs, so the panels match the new order.
                        _MatchManager.ResortPlayerWithOrder(_dataOrder);
                        updateTotalBet(potMoney, true);
                        // The label is reset here; checkMyTurn then rewrites it from MinBet after
                        // its delay.
                        BtnXemBai.GetComponentInChildren<Text>().text = "XEM BÀI";
                        UpdateUI(_MatchManager);
                        updateMatchDetail();
                        drawCardGetPokerLieng(cards);
                        // Passing true enables BtnTo at the start of the round whatever the limits
                        // are.
                        checkMyTurn(beginUid, true);

                        UserModel _NextPlayer = _MatchManager.GetPlayerByUid(_MatchManager.curTurnId);

                        if (_NextPlayer != null)
                        {
                            _NextPlayer.PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(true);

                        }
                    });

                 }, 0);

                break;

            case MessageID.MATCH_TURN:
                //Turn
                Task.Run(() =>
                 {
                     // LiengTurnAction queues its own UI work; this extra queued step closes any
                     // open bet popup.
                     LiengTurnAction(response);
                     UnityMainThreadDispatcher.Instance().Enqueue(() =>
                    {
                        if (ToPopUp.activeSelf)
                        {
                            ToPopUp.SetActive(false);
                        }
                    });
                 }, 0);
                break;


            case MessageID.MATCH_END:
                //End game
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
               });

                Task.Run(() =>
                {
                    // Every fold is counted, including whether you folded, before any seat is
                    // updated, because the reveal rule below needs the totals.
                    bool myPlayerFold = false;
                    int numberFold = 0;
                    _MatchManager.IsPlaying = false;
                    long potMoney = long.Parse(response["22"].ToString());
                    IList _listPlayerEnd = (IList)response["33"];
                    List<XiToTurnUser> _endUserList = new List<XiToTurnUser>();
                    for (int i = 0; i < _listPlayerEnd.Count; i++)
                    {
                        XiToTurnUser _endUserData = new XiToTurnUser();
                        _endUserData.PasterDataMatchEnd((IDictionary)_listPlayerEnd[i]);
                        _endUserList.Add(_endUserData);
                        if (_endUserData.IsFold && _endUserData.Uid == myPlayer.Uid)
                        {
                            myPlayerFold = true;
                        }
                        if (_endUserData.IsFold)
                        {
                            numberFold++;
                        }
                    }
                    for (int i = 0; i < _listPlayerEnd.Count; i++)
                    {
                        // The variable is declared inside the loop, so each queued lambda captures
                        // its own player's data.
                        XiToTurnUser _endUserData = _endUserList[i];
                        UnityMainThreadDispatcher.Instance().Enqueue(() =>
                    {
                        updateTotalBet(potMoney, true);

                        UserModel PlayerEnd = _MatchManager.GetPlayerByUid(_endUserData.Uid);
                        // A player who already left has no seat to show a result on.
                        if (PlayerEnd == null)
                        {
                            return;
                        }
                        PlayerEnd.Money = _endUserData.Cash;
                        PlayerEnd.IsOutGame = _endUserData.OutGame;
                        PlayerEnd.PlayerUI.GetComponent<IngamePlayerController>().UpdateData(PlayerEnd);
                        PlayerEnd.PlayerUI.GetComponent<IngamePlayerController>().EndgameStatus(_endUserData);

                        //Update last player's card
                        if (numberFold < _listPlayerEnd.Count - 1 && !myPlayerFold && !_endUserData.IsFold && PlayerEnd.Uid != BaseGameController.myPlayer.Uid)
                        {
                            PlayerEnd.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().OpenCardEndGame(_endUserData.cards);
                        }
                        //Reset PLayer
                        PlayerEnd.Ready = false;
                        PlayerEnd.PlayerUI.GetComponent<IngamePlayerController>().ShowMoney(_endUserData.WinMoney);
                        if (_endUserData.Uid == myPlayer.Uid)
                        {
                            myPlayer.Money = _endUserData.Cash;
                            myPlayer.IsOutGame = _endUserData.OutGame;

                            // A positive result plays the win sound and a negative one the loss
                            // sound; zero plays nothing.
                            if (_endUserData.WinMoney > 0)
                            {
                                MPSoundManager.getInstance().PlaySound("thangroi");
                            }
                            else if (_endUserData.WinMoney < 0)
                            {
                                MPSoundManager.getInstance().PlaySound("thua");
                            }
                        }
                    });
                    }
                    // Queued after the per-player updates, so the final refresh and reset
                    // coroutines come after the results.
                    UnityMainThreadDispatcher.Instance().Enqueue(() =>
                     {
                         UpdateUI(_MatchManager);
                         StartCoroutine(ResetMatchUI());
                         StartCoroutine(UpdatePlayerEnd());
                         StartCoroutine(ResetTotalBet());
                     });
                }, 0);
                break;
        }
    }

    IEnumerator ResetTotalBet()
    {
        // The pot stays visible for two seconds, and it is hidden only if no new round has started
        // in that time.
        yield return new WaitForSeconds(2);
        if (!_MatchManager.IsPlaying)
        {
            updateTotalBet(0, false);
        }

    }
    void updateTotalBet(long potMoney, bool show)
    {
        TotalBet.SetActive(show);
        TotalBet.GetComponentInChildren<Text>().text = "Tổng: " + MPHelper.FormatMoney(potMoney);
    }

    /// <summary>
    /// Runs 0.1 seconds after the call and decides the button state from whether uid is your own
    /// player.
    /// </summary>
    IEnumerator checkMyTurn2(int uid, bool isTo)
    {
        yield return new WaitForSeconds(0.1f);
        MPHelper.DebugLog("check myturn: " + uid + "=====" + BaseGameController.myPlayer.Uid);
        if (uid == BaseGameController.myPlayer.Uid)
        {
            BtnXemBai.GetComponent<Button>().interactable = true;
            BtnTo.GetComponent<Button>().interactable = isTo;
            BtnAllIn.GetComponent<Button>().interactable = true;
            BtnUpBo.GetComponent<Button>().interactable = true;

            //Min
            if (MinBet > 0)
            {
                BtnXemBai.GetComponentInChildren<Text>().text = "THEO " + MPHelper.FormatMoney(MinBet);
            }
            else
            {
                BtnXemBai.GetComponentInChildren<Text>().text = "XEM BÀI";
            }
            // On your own turn, an empty hand triggers a full reload.
            ChecklostCard();
        }
        else
        {
            BtnXemBai.GetComponent<Button>().interactable = false;
            BtnTo.GetComponent<Button>().interactable = false;
            BtnUpBo.GetComponent<Button>().interactable = false;
            BtnAllIn.GetComponent<Button>().interactable = false;
        }
    }
    /// <summary>
    /// Must run on the main thread because it calls StartCoroutine; the callers invoke it from
    /// queued main-thread code.
    /// </summary>
    void checkMyTurn(int uid, bool isTo)
    {

        Debug.Log("check myturn: " + uid + "=====" + BaseGameController.myPlayer.Uid);
        StartCoroutine(checkMyTurn2(uid, isTo));

    }

    void ChecklostCard()
    {
        UserModel _myPlayer = _MatchManager.GetPlayerByUid(BaseGameController.myPlayer.Uid);
        int cardinHand = _myPlayer.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().ListCard.Count;
        // Zero cards in your own hand during your turn means the hand was never drawn, so the
        // table reloads and the start and ready buttons are hidden.
        if (cardinHand == 0)
        {
            showProgressLoading("Đang tải dữ liệu...");
            RestartReload();
            BtnStart.SetActive(false);
            BtnReady.SetActive(false);
        }
    }

    /// <summary>
    /// Handles turn action 10: it draws your own hand from the turn's card string and shows the
    /// four action buttons again.
    /// </summary>
    void RedrawLostCard(XiToTurnModel _turnModel)
    {
        UserModel _myPlayer = _MatchManager.GetPlayerByUid(BaseGameController.myPlayer.Uid);
        _myPlayer.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().DrawLiengCard(CenterCard, _turnModel.cards);

        BtnAllIn.SetActive(true);
        BtnUpBo.SetActive(true);
        BtnTo.SetActive(true);
        BtnXemBai.SetActive(true);

    }

}
