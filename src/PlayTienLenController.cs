/*
 * Runs the client side of one card table: it restores the table once loading ends, turns server
 * replies for a deal, a turn and a match end into seat, card and button updates, and sends play
 * and pass requests. pasterDataResponse reads each reply's mid and code, runs parsing through
 * Task.Run and queues the scene work onto UnityMainThreadDispatcher, where a coroutine applies it.
 * _MatchManager holds the shared state: the player list, IsPlaying and curTurnId, which decides
 * who may press the play and pass buttons. After a deal, isDoneRespone stops base.Update for a
 * short fixed delay. resetMatchUI keeps the seat reset started at match end so the next deal can
 * stop it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BeardedManStudios.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Table controller whose seats use IngamePlayerController. Most actions find the local seat with
/// _MatchManager.GetPlayerByUid(myPlayer.Uid) and reach its hand through PlayerUI, then
/// OnHandCardView, then OnhandCardController.
/// </summary>
public class PlayTienLenController : BaseGamePlayController<IngamePlayerController>
{
    //Action Event Game
    [SerializeField]
    public GameObject BtnDanh;
    [SerializeField]
    public GameObject BtnXepBai;
    [SerializeField]
    public GameObject BtnBoLuot;
    [SerializeField]
    private GameObject BtnBoChon;
    //End

    private int turnCount = 0;

    // The seat reset started at the last match end.
    private Coroutine resetMatchUI;

    /// <summary>
    /// Update skips base.Update while this is false. It starts true so the first frames run
    /// normally, and pasterDataResponse2 lowers and raises it.
    /// </summary>
    private bool isDoneRespone = true;

    // Use this for initialization
    protected override void Start()
    {
        // base.Start runs first because UpdateMatchStatus waits on isFinishLoad before it reads
        // any match state.
        base.Start();
        StartCoroutine(UpdateMatchStatus());
    }

    // Update is called once per frame
    protected override void Update()
    {
        if (!isDoneRespone)
        {
            return;
        }
        base.Update();   
    }

    /// <summary>
    /// Closes the Update gate for the given seconds of scaled time. Overlapping calls are not
    /// counted, so the first to finish reopens it. For example, a 1.5 s call at t=0 and a 1.2 s
    /// call at t=1 leave the gate open from t=1.5 to t=2.2.
    /// </summary>
    IEnumerator pasterDataResponse2(float time)
    {
        isDoneRespone = false;
        yield return new WaitForSeconds(time);
        isDoneRespone = true;
    }

    /// <summary>
    /// Rebuilds the table: it polls until loading ends, then sets the four buttons from IsPlaying,
    /// the local observe flag and curTurnId. Next it replays any deal or last played cards held in
    /// TienLenComponent. Last it runs the buffered replies. It runs at start and again after each
    /// GET_POKER.
    /// </summary>
    IEnumerator UpdateMatchStatus()
    {
        while (!isFinishLoad)
        {
            // Waits one frame per loop; Unity ignores the yielded value.
            yield return false;
        }


        if (!_MatchManager.IsPlaying)
        {
            BtnDanh.SetActive(false);
            BtnBoLuot.SetActive(false);
            BtnXepBai.SetActive(false);
            BtnBoChon.SetActive(false);
        }
        else
        {
            // _myPlayer is used without a null check, so while a match is playing the local uid
            // must already be in the player list.
            UserModel _myPlayer = _MatchManager.GetPlayerByUid(myPlayer.Uid);
            if (_myPlayer.IsObserve)
            {
                BtnDanh.SetActive(false);
                BtnBoLuot.SetActive(false);
                BtnXepBai.SetActive(false);
                BtnBoChon.SetActive(false);
                ShowNotificatonOnGame("Bàn đang chơi vui lòng đợi hết ván.");
            }
            else
            {
                BtnDanh.SetActive(true);
                BtnBoLuot.SetActive(true);
                BtnXepBai.SetActive(true);
                BtnBoChon.SetActive(true);
                // Only the player whose uid equals curTurnId gets the thinking marker and usable
                // play and pass buttons.
                if (_MatchManager.curTurnId == _myPlayer.Uid)
                {
                    _myPlayer.PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(true);
                    BtnDanh.GetComponent<Button>().interactable = true;
                    BtnBoLuot.GetComponent<Button>().interactable = true;
                }
                else
                {
                    BtnDanh.GetComponent<Button>().interactable = false;
                    BtnBoLuot.GetComponent<Button>().interactable = false;
                    // The player whose turn it is may be missing from the local list, so the
                    // marker is only set when it is found.
                    UserModel currentPlayer = _MatchManager.GetPlayerByUid(_MatchManager.curTurnId);
                    if (currentPlayer != null)
                    {
                        currentPlayer.PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(true);
                    }
                }
            }
        }

        // TienLenComponent carries a deal and the last played cards for a table joined during a
        // match. Both strings are emptied after use, so the later run of this coroutine after
        // GET_POKER does not deal them again.
        if (_MatchManager.TienLenComponent != null)
        {
            if (_MatchManager.TienLenComponent.cards.Length > 0)
            {
                Debug.Log("Chia bài: " + _MatchManager.TienLenComponent.cards);
                // Holds base.Update for 1.2 s while the joining deal is drawn.
                StartCoroutine(pasterDataResponse2(1.2f));
                for (int i = 0; i < _MatchManager.ListPlayer.Count; i++)
                {
                    UserModel player = _MatchManager.ListPlayer[i];

                    // Only the local seated player gets real cards from the string. Other players
                    // who are not observing get face-down cards through DrawBlindCard, and
                    // observers get none.
                    if (player.Uid == myPlayer.Uid && !player.IsObserve)
                    {
                        Debug.Log("chia bài cho mình: " + _MatchManager.TienLenComponent.cards);
                        player.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>()
                            .DrawCard(CenterCard, _MatchManager.TienLenComponent.cards);
                    }
                    else
                    {
                        if (!player.IsObserve)
                        {
                            Debug.Log("chia bài cho người chơi khác");
                            player.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>()
                                .DrawBlindCard(CenterCard, 13);
                        }
                    }
                }
            }

            _MatchManager.TienLenComponent.cards = string.Empty;

            //Nếu có ván đánh trước đó
            if (_MatchManager.TienLenComponent.lastCards.Length > 0)
            {
                CenterPlayingCard.GetComponent<CenterCardPlaying>()
                    .SetPlayingCard(_MatchManager.TienLenComponent.lastCards, null, CenterCard.transform.position);
                _MatchManager.TienLenComponent.lastCards = string.Empty;
            }
        }

        // Buffered replies run in arrival order only after the table state above is drawn, and the
        // list is then emptied so none runs twice.
        if (listRespone.Count > 0)
        {
            foreach (IDictionary respone in listRespone)
            {
                pasterDataResponse(respone);
            }
            listRespone.Clear();
        }
    }

    /// <summary>
    /// Sends the selected cards as a play, and sends nothing if none are selected. sendData is
    /// raised before the request; pasterDataResponse lowers it when a reply arrives.
    /// </summary>
    public void DanhAction()
    {
        UserModel myPlayerModel = _MatchManager.GetPlayerByUid(myPlayer.Uid);
        string cardCodeSelect = myPlayerModel.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>()
            .GetListCardSelect();
        if (cardCodeSelect.Length == 0)
        {
            return;
        }
        sendData = true;
        StartCoroutine(TienLenShowLoading("Đánh bài"));
        // The false flag marks a play; BoLuotAction sends an empty card string with true to pass.
        UDPConnection.getInstance().sendRequest(RequestDataModel.PlayerPlayCard(_MatchManager.Match_id, cardCodeSelect, false));


    }

    /// <summary>
    /// Sends a pass straight away with no selection or turn check; the button's interactable state
    /// is the only gate.
    /// </summary>
    public void BoLuotAction()
    {
        sendData = true;
        StartCoroutine(TienLenShowLoading("Bỏ lượt"));
        UDPConnection.getInstance().sendRequest(RequestDataModel.PlayerPlayCard(_MatchManager.Match_id, string.Empty, true));
    }

    /// <summary>
    /// Deals a new hand from GET_POKER. It stops base.Update for 1.5 s and resets every seat to a
    /// player who is neither observing nor out. Then it gives the local seat the real card string
    /// and every other seat face-down cards. Unlike UpdateMatchStatus it skips no one, because the
    /// reset has just cleared IsObserve.
    /// </summary>
    void drawCardGetPokerTienLen(string Cards)
    {
        StartCoroutine(pasterDataResponse2(1.5f));
        //Reset ui Player
        for (int i = 0; i < _MatchManager.ListPlayer.Count; i++)
        {
            _MatchManager.ListPlayer[i].PlayerUI.GetComponent<IngamePlayerController>().ResetUI();
            _MatchManager.ListPlayer[i].PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(false);
            _MatchManager.ListPlayer[i].IsObserve = false;
            _MatchManager.ListPlayer[i].IsOutGame = false;
        }

        Debug.Log("Chia bài: " + Cards);
        for (int i = 0; i < _MatchManager.ListPlayer.Count; i++)
        {
            UserModel player = _MatchManager.ListPlayer[i];
            if (player.Uid == myPlayer.Uid)
            {
                Debug.Log("chia bài cho mình: " + Cards);
                player.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>()
                    .DrawCard(CenterCard, Cards);
            }
            else
            {
                Debug.Log("chia bài cho người chơi khác");
                player.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>()
                    .DrawBlindCard(CenterCard, 13);
            }
        }


    }

    /// <summary>
    /// The base handler sees every reply first. A reply with no code is ignored. Code 0 or 2 clears
    /// sendData and stops there, so for example a GET_MATCH_TURN with code 2 is never applied. Any
    /// other code clears sendData unless mid is a ping, and then goes on to the switch.
    /// </summary>
    public override void pasterDataResponse(IDictionary response)
    {
        base.pasterDataResponse(response);
        if (response["code"] == null)
        {
            return;
        }

        // When code is present, mid must be present and numeric, or ToString or int.Parse throws.
        string mid = response["mid"].ToString();
        int code = Convert.ToInt32(response["code"].ToString());

        if (code == 0 || code == 2)
        {
            sendData = false;
            return;
        }
        else
        {
            if (int.Parse(mid) != MessageID.PING)
            {
                sendData = false;
            }

        }

        switch (int.Parse(mid))
        {

            case (int)RequestID.GET_POKER:
                Debug.Log("GET_POKER: ");

                Task.Run(() =>
                {
                    // The values are read into locals inside the task, and the queued closure
                    // captures them. Key "11" holds the card string later drawn into the local
                    // hand.
                    _MatchManager.MatchNumb = int.Parse(response["matchNum"].ToString());
                    string cards = response["11"].ToString();
                    int begin_uid = int.Parse(response["begin_uid"].ToString());
                    IList orderList = (IList)response["order"];

                    UnityMainThreadDispatcher.Instance().Enqueue(() =>
                    {
                        // The seat reset started at the last match end must not clear the new deal.
                        if (resetMatchUI != null)
                        {
                            StopCoroutine(resetMatchUI);
                        }
                        // Order matters here. Seats are resorted by the server's order list before
                        // UpdateUI and dealing, so each hand lands on the right seat. curTurnId is
                        // set before UpdateMatchStatus reruns, so the buttons open for the first
                        // player.
                        MPSoundManager.getInstance().PlaySound("chiabai");
                        _MatchManager.ResortPlayerWithOrder(orderList);
                        _MatchManager.IsPlaying = true;
                        _MatchManager.curTurnId = begin_uid;
                        UpdateUI(_MatchManager);
                        drawCardGetPokerTienLen(cards);
                        //Cập nhật giao diện người chơi đang thực hiện
                        UserModel playerUpdateUI = _MatchManager.GetPlayerByUid(begin_uid);
                        if (playerUpdateUI != null)
                        {
                            playerUpdateUI.PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(true);
                        }
                        
                        // isFinishLoad is already true by now, so this rerun sets the buttons for
                        // the new match at once.
                        StartCoroutine(UpdateMatchStatus());
                        updateMatchDetail();
                    });
                }, 0);
                break;

            case (int)RequestID.GET_MATCH_TURN:

                Task.Run(() => {
                    // The turn is parsed off the scene; only the queued coroutine touches seats
                    // and cards.
                    TienLenTurnModel _turnModel = new TienLenTurnModel();
                    _turnModel.PasterdataMatchTurn(response);
                    UnityMainThreadDispatcher.Instance().Enqueue(() => {

                        StartCoroutine(TienLenMatchTurn(_turnModel));
                    });

                }, 0);
                break;

            case (int)RequestID.GET_MATCH_END:

                Task.Run(() => {
                    TienLenMatchEndModel _endModel = new TienLenMatchEndModel();
                    _endModel.PasterdataMatchEnd(response);
                    UnityMainThreadDispatcher.Instance().Enqueue(() => {

                        StartCoroutine(TienLenMatchEnd(_endModel));
                    });

                }, 0);

                break;


        }
    }

    /// <summary>
    /// Changes only whether the play and pass buttons are usable, not whether they are shown,
    /// following curTurnId.
    /// </summary>
    private void checkMyturn()
    {
        if (_MatchManager.curTurnId == myPlayer.Uid)
        {
            BtnDanh.GetComponent<Button>().interactable = true;
            BtnBoLuot.GetComponent<Button>().interactable = true;
        }
        else
        {
            BtnDanh.GetComponent<Button>().interactable = false;
            BtnBoLuot.GetComponent<Button>().interactable = false;
        }
    }

    /// <summary>
    /// Applies one turn a frame after it is queued. A turn with action 10 goes straight to
    /// RedrawLostCard without the match id check. Other turns for a different match id are dropped.
    /// curTurnId moves to nextId before the resync check, so even a skipped turn still advances the
    /// turn.
    /// </summary>
    IEnumerator TienLenMatchTurn(TienLenTurnModel _turnModel)
    {
        yield return true;
        if(_turnModel.action == 10)
        {
            RedrawLostCard(_turnModel);
        }
        else{
        
        // Match_id must be numeric, or int.Parse throws.
        if (_turnModel.matchID != int.Parse(_MatchManager.Match_id))
        {
            yield break;
        }
        //hide thinking
        UserModel currPlayerTurn = _MatchManager.GetPlayerByUid(_turnModel.currID);
        _MatchManager.curTurnId = _turnModel.nextId;

        //Check mình có bị out game ko
        UserModel _myplayer = _MatchManager.GetPlayerByUid(myPlayer.Uid);
        // If the player who acted is not in the local list and this client is seated, the local
        // table is out of step. A full reload is started, stopping one still running, and the
        // rest of the turn is skipped.
        if (currPlayerTurn == null && !_myplayer.IsObserve)
        {
            RestartReload();
            showProgressLoading("Đang tải dữ liệu ...");
            yield break;
        }

        if (currPlayerTurn != null)
        {
            currPlayerTurn.PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(false);
            if (_turnModel.cards.Length > 0)
            {
                // turnCount gives the number of turns since the last new round. It resets to 0 on
                // a new round and goes up by one on every other turn.
                _MatchManager.CheckCardPlaySound(_turnModel.cards, turnCount);
                //Nếu mình đánh bài, cần tìm trong list bài của mình

                if (_turnModel.currID == myPlayer.Uid)
                {
                    List<GameObject> _listCardPlaying = currPlayerTurn.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>()
                        .GetListCardPlay(_turnModel.cards);

                    CenterPlayingCard.GetComponent<CenterCardPlaying>()
                        .SetPlayingCard(_turnModel.cards, _listCardPlaying, currPlayerTurn.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.transform.position);
                }
                else
                {
                    CenterPlayingCard.GetComponent<CenterCardPlaying>()
                        .SetPlayingCard(_turnModel.cards, null, currPlayerTurn.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.transform.position);
                }

            }
        }

        UserModel nextPlayerTurn = _MatchManager.GetPlayerByUid(_turnModel.nextId);
        if (nextPlayerTurn != null)
        {
            nextPlayerTurn.PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(true);
            if (nextPlayerTurn.Uid == myPlayer.Uid)
            {
                // When the next turn is the local player's, the card count on screen is checked
                // against the server's count in nextNumbCard.
                ChecklostCard(_turnModel.nextNumbCard);
            }
        }

        // When this client is observing, the player who gave up can be missing from the list; it
        // then has no seat to mark.
        if (_turnModel.isGiveUp)
        {
            MPSoundManager.getInstance().PlaySound("fold");
            if (currPlayerTurn != null)
            {
                currPlayerTurn.PlayerUI.GetComponent<IngamePlayerController>().UpdateBetStatus(5);
            }
        }

        // A new round clears bet markers on every seat object in ListPlayerUI, including empty
        // seats. The center is cleared with RemoveCardTLMN if this turn played cards, and with
        // ResetCardPlay otherwise. For example, three turns without a new round leave turnCount at
        // 3, and the next new round sets it back to 0.
        if (_turnModel.isNewRound)
        {
            turnCount = 0;
            for (int i = 0; i < ListPlayerUI.Length; i++)
            {
                ListPlayerUI[i].GetComponent<IngamePlayerController>().RemoveBetStatus();
            }

            if (_turnModel.cards.Length > 0)
            {
                CenterPlayingCard.GetComponent<CenterCardPlaying>().RemoveCardTLMN();
            }
            else
            {
                CenterPlayingCard.GetComponent<CenterCardPlaying>().ResetCardPlay();
            }
        }
        else
        {
            turnCount++;
        }

        //Xử lí check thắng nếu có trên bàn
        if (_turnModel.toiList.Count > 0)
        {
            //NOTE: no người về rank nào.
            for (int i = 0; i < _turnModel.toiList.Count; i++)
            {
                TienLenToiListModel _toiListModel = _turnModel.toiList[i];
                UserModel _userFinish = _MatchManager.GetPlayerByUid(_toiListModel.uid);
                if (_userFinish != null)
                {
                    _userFinish.PlayerUI.GetComponent<IngamePlayerController>().TLMNEndRank(_toiListModel.rank);
                    _userFinish.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().ClearOnHandCard();
                }
            }
        }

        // Money is shown only when both players are found. The first gets +money and the second
        // -money; for example, 50 shows +50 and -50.
        if (_turnModel.isFight)
        {
            UserModel playerFight = _MatchManager.GetPlayerByUid(_turnModel.fighterID);
            UserModel playerBeFight = _MatchManager.GetPlayerByUid(_turnModel.beFightedId);
            if (playerFight != null && playerBeFight != null)
            {
                Debug.Log("Bị chặt + "+_turnModel.money+ "player chat: " + playerFight.UserName+ "  Player bi chat: " + playerBeFight.UserName);
                playerFight.PlayerUI.GetComponent<IngamePlayerController>().ShowMoney(_turnModel.money);
                playerBeFight.PlayerUI.GetComponent<IngamePlayerController>().ShowMoney(_turnModel.money * -1);
            }
        }


        // Runs last so the play and pass buttons follow the curTurnId set above.
        checkMyturn();
        }
    }

    /// <summary>
    /// Settles the match. It shows the last played cards and copies outGame and cash onto each
    /// found player, mirroring the local values into myPlayer. Then it shows each result and rank,
    /// makes everyone an unready observer, hides the buttons and starts UpdatePlayerEnd and
    /// ResetMatchUI. All of this runs in the first step; the final yield only ends the coroutine.
    /// </summary>
    IEnumerator TienLenMatchEnd(TienLenMatchEndModel _endModel)
    {
        //Update card for lastCard
        UserModel winner = _MatchManager.GetPlayerByUid((int)_endModel.uidWin);
        if (winner != null)
        {

            //hide thinking
            winner.PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(false);

            // The last cards come from uidTurn's hand when it is positive, and from the winner's
            // otherwise. lastTurnPlayer is used without a null check, so uidTurn must be in the
            // list.
            if (_endModel.lastCards.Length > 0)
            {
                if (_endModel.uidTurn > 0)
                {
                    UserModel lastTurnPlayer = _MatchManager.GetPlayerByUid(_endModel.uidTurn);
                    if (_endModel.uidTurn == myPlayer.Uid)
                    {
                        List<GameObject> _listCardPlaying = lastTurnPlayer.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>()
                                .GetListCardPlay(_endModel.lastCards);

                        CenterPlayingCard.GetComponent<CenterCardPlaying>()
                                .SetPlayingCard(_endModel.lastCards, _listCardPlaying, lastTurnPlayer.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.transform.position);
                    }
                    else
                    {
                        CenterPlayingCard.GetComponent<CenterCardPlaying>()
                                    .SetPlayingCard(_endModel.lastCards, null, lastTurnPlayer.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.transform.position);
                    }
                }
                else
                {
                    if (_endModel.uidWin == myPlayer.Uid)
                    {
                        List<GameObject> _listCardPlaying = winner.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>()
                                .GetListCardPlay(_endModel.lastCards);

                        CenterPlayingCard.GetComponent<CenterCardPlaying>()
                            .SetPlayingCard(_endModel.lastCards, _listCardPlaying, winner.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.transform.position);
                    }
                    else
                    {
                        CenterPlayingCard.GetComponent<CenterCardPlaying>()
                                    .SetPlayingCard(_endModel.lastCards, null, winner.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.transform.position);
                    }
                }
            }
        }

        //update status phe
        for (int i = 0; i < _endModel.ListEndPlayer.Count; i++)
        {
            EndPlayerModel _endData = _endModel.ListEndPlayer[i];
            UserModel playerData = _MatchManager.GetPlayerByUid((int)_endData.uid);
            if (playerData != null)
            {
                playerData.IsOutGame = _endData.outGame;
                // The server cash value is cast to long for Money.
                playerData.Money = (long)_endData.cash;
                playerData.PlayerUI.GetComponent<IngamePlayerController>().PlayerThingking(false);
                if (playerData.Uid == myPlayer.Uid)
                {
                    myPlayer.Money = playerData.Money;
                    myPlayer.IsOutGame = playerData.IsOutGame;
                }
            }
        }

        //Kiểm tra end Game
        if (_endModel.perfectType == -1)
        {
            for (int i = 0; i < _endModel.ListPlayerResult.Count; i++)
            {
                EndResultModel _endResult = _endModel.ListPlayerResult[i];
                //NOTE: show END GAME CARD - Luôn mở bài
                UserModel _userModel = _MatchManager.GetPlayerByUid((int)_endResult.uid);
                // A player who already left the table has no seat to show a result on.
                if (_userModel == null)
                {
                    continue;
                }
                Debug.Log("cards: " + _endResult.cards);
                if (_endResult.uid == myPlayer.Uid)
                {
                    // A result of exactly 0 plays the win sound.
                    if (_endResult.money >= 0)
                    {
                        MPHelper.DebugLog("Winnnnnnnnn");
                        MPSoundManager.getInstance().PlaySound("thangroi");
                    }
                    else
                    {
                        MPHelper.DebugLog("loseeeeeeeee");
                        MPSoundManager.getInstance().PlaySound("thua");
                    }

                    if (_endResult.cards.Length > 0)
                    {
                        _userModel.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>()
                            .DrawCard(CenterCard, _endResult.cards);
                    }



                }
                else
                {
                    if (_endResult.cards.Length > 0)
                    {
                        _userModel.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>()
                            .DrawCardEndGame(_endResult.cards, CenterCard);
                    }

                }
                //Cap nhat text thắng thua
                _userModel.PlayerUI.GetComponent<IngamePlayerController>().PlayerChat(_endResult.note);

                _userModel.PlayerUI.GetComponent<IngamePlayerController>().ShowMoney(_endResult.money);

                //Cap nhat rank hi  neu thang
                if (_userModel.Uid == _endModel.uidWin)
                {
                    _userModel.PlayerUI.GetComponent<IngamePlayerController>().TLMNEndRank(100);
                }
                else
                {
                    _userModel.PlayerUI.GetComponent<IngamePlayerController>().TLMNEndRank(101);
                }
            }
        }
        else
        {
            for (int i = 0; i < _endModel.ListPlayerResult.Count; i++)
            {
                EndResultModel _endResult = _endModel.ListPlayerResult[i];
                //NOTE: show END GAME CARD - Luôn mở bài
                UserModel _userModel = _MatchManager.GetPlayerByUid((int)_endResult.uid);
                // A player who already left the table has no seat to show a result on.
                if (_userModel == null)
                {
                    continue;
                }
                Debug.Log("cards: " + _endResult.cards);
                if (_endResult.uid == myPlayer.Uid)
                {
                    if (_endResult.money >= 0)
                    {
                        MPHelper.DebugLog("Winnnnnnnnn");
                        MPSoundManager.getInstance().PlaySound("thangroi");
                    }
                    else
                    {
                        MPHelper.DebugLog("loseeeeeeeee");
                        MPSoundManager.getInstance().PlaySound("thua");
                    }
                }
                else
                {
                    if (_endResult.cards.Length > 0)
                    {
                        _userModel.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>()
                            .DrawCardEndGame(_endResult.cards, CenterCard);
                    }
                    else
                    {
                        _userModel.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>()
                            .ClearOnHandCard();
                    }

                }
                //Cap nhat text thắng thua
                _userModel.PlayerUI.GetComponent<IngamePlayerController>().PlayerChat(_endResult.note);
                //Cap nhat tien bàn ko hiển thị ontop
                if (_MatchManager.GameId != 8)
                {
                    _userModel.PlayerUI.GetComponent<IngamePlayerController>().EndgameStatus(_endResult.money);
                }
                _userModel.PlayerUI.GetComponent<IngamePlayerController>().ShowMoney(_endResult.money);
            }
        }

        //cap nhat rank chi thi ko thua lan nao
        //Xử lí check thắng nếu có trên bàn
        if (_endModel.toiList.Count > 0 && _endModel.perfectType != -1)
        {
            for (int i = 0; i < _endModel.toiList.Count; i++)
            {
                TienLenToiListModel _toiListModel = _endModel.toiList[i];
                EndResultModel _endResult = _endModel.GetPlayByUID(_toiListModel.uid);
                UserModel _userFinish = _MatchManager.GetPlayerByUid(_toiListModel.uid);
                if (_userFinish != null)
                {
                    if (_toiListModel.rank == 0 && _endResult != null && _endResult.money < 0)
                    {
                        _toiListModel.rank = 4;
                    }
                    else if (_toiListModel.rank == 0 && _endResult != null && _endResult.money > 0)
                    {
                        _toiListModel.rank = 6;
                    }
                    if (_toiListModel.rank > 0)
                    {
                        _userFinish.PlayerUI.GetComponent<IngamePlayerController>().TLMNEndRank(_toiListModel.rank);

                    }
                }
            }
        }

        // Every player stays an unready observer until the next deal, where
        // drawCardGetPokerTienLen clears IsObserve again.
        _MatchManager.IsPlaying = false;
        for (int i = 0; i < _MatchManager.ListPlayer.Count; i++)
        {
            UserModel _userData = _MatchManager.ListPlayer[i];
            _userData.IsObserve = true;
            _userData.Ready = false;
        }
        UpdateUI(_MatchManager);

        BtnDanh.SetActive(false);
        BtnBoLuot.SetActive(false);
        BtnXepBai.SetActive(false);
        BtnBoChon.SetActive(false);

        StartCoroutine(UpdatePlayerEnd());

        // The handle is kept so that GET_POKER can stop this reset if a new deal arrives first.
        resetMatchUI = StartCoroutine(ResetMatchUI());

        yield return true;
    }

    /// <summary>
    /// Clears the local player's card selection.
    /// </summary>
    public void BoChonAction()
    {
        UserModel myPlayerModel = _MatchManager.GetPlayerByUid(myPlayer.Uid);
        myPlayerModel.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>()
            .DeSelectListCardSelect();
    }

    /// <summary>
    /// Re-sorts the local hand on screen; nothing is sent.
    /// </summary>
    public void ResortCardAction()
    {
        UserModel myPlayerModel = _MatchManager.GetPlayerByUid(myPlayer.Uid);
        myPlayerModel.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>()
            .ResortListCardPlayer();
    }

    /// <summary>
    /// Compares the number of cards on screen with the server's count. On a mismatch it shows
    /// loading, asks the server for the local hand, and hides the start and ready buttons; matching
    /// counts do nothing.
    /// </summary>
    private void ChecklostCard(int numCardOnHand)
    {
        UserModel myPlayerModel = _MatchManager.GetPlayerByUid(myPlayer.Uid);
        int numCardInListPlayer = myPlayerModel.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().ListCard.Count;
        if (numCardInListPlayer != numCardOnHand)
        {
            showProgressLoading("Đang tải dữ liệu...");
            UDPConnection.getInstance().sendRequest(RequestDataModel.GetOnHandCardPlayer(_MatchManager.Match_id));
            BtnStart.SetActive(false);
            BtnReady.SetActive(false);
        }
    }

    /// <summary>
    /// Syncs the local hand with the card list from a turn whose action is 10. The count on screen
    /// is read before UpdateMyPlayerStatus runs. The list is split on '#' with empty entries
    /// dropped, so three codes joined by '#' give 3, and an empty string gives 0.
    /// </summary>
    private void RedrawLostCard(TienLenTurnModel _turnModel)
    {
        UserModel myPlayerModel = _MatchManager.GetPlayerByUid(myPlayer.Uid);
        int numCardInListPlayer = myPlayerModel.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().ListCard.Count;
        UpdateMyPlayerStatus(_MatchManager);
        string[] _array = new string[] { "#" };
        string[] _turnCards = _turnModel.cards.Split(_array, StringSplitOptions.RemoveEmptyEntries);
        // Fewer cards on screen than in the server list means a full clear and redraw. For
        // example, 10 shown against 12 listed triggers a redraw, while 13 shown against 12 listed
        // goes to CheckTlmnCard.
        if (numCardInListPlayer < _turnCards.Length)
        {
            myPlayerModel.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().ClearOnHandCard();
            myPlayerModel.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().DrawCard(CenterCard, _turnModel.cards);
        }
        else
        {
            //Check on screen list cards
             myPlayerModel.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().CheckTlmnCard(_turnCards);
        }

        // All four buttons are shown again afterward, whatever state they were left in.
        BtnDanh.SetActive(true);
        BtnBoLuot.SetActive(true);
        BtnXepBai.SetActive(true);
        BtnBoChon.SetActive(true);
    }
}
