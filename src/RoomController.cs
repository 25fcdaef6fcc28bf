/*
 * Runs the room-list lobby. It asks the server for rooms of the selected RoomType, or in admin
 * builds fetches an admin list over HTTP, turns the reply into sorted RoomModel entries and builds
 * one table cell per room under ListMatchUI. Clicking a cell or quick play sends a join request
 * and shows LoadingScene, guarded by a 15-second watchdog coroutine that closes it with an error
 * unless a join reply stops it first. The play scene for the current game is preloaded in the
 * background with activation held back. Replies arrive in pasterDataResponse, are parsed on worker
 * threads, and UI changes are queued to the main thread.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using BeardedManStudios.Threading;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class RoomController : BaseGameController 
{
    /// <summary>
    /// Room tier whose list is shown. SelectType changes it, and LoadWaitingRoom sends it as an
    /// int.
    /// </summary>
    [SerializeField]private RoomType    		CurrentType     =   RoomType.TypeTapSu;
    /// <summary>
    /// Tab buttons for the tiers; SelectType highlights the clicked one and dims the rest.
    /// </summary>
    [SerializeField]private GameObject[] 		BtnTypes;

    /// <summary>
    /// Rooms from the latest list reply, already sorted. The whole list is replaced on the main
    /// thread and rendered by LoadUIListMatch.
    /// </summary>
    [SerializeField]private List<RoomModel> 	ListMatch       =   new List<RoomModel>();
	[SerializeField]private GameObject   	ListMatchUI;
    [SerializeField]private GameObject RoomCell4Player;
    [SerializeField]private GameObject Roomcell6Player;
    [SerializeField]private GameObject Roomcell8Player;
    [SerializeField]private GameObject Roomcell32Player;

	private AsyncOperation async;
    [SerializeField]private GameObject HeaderView;
    [SerializeField]private GameObject FooterView;
    [SerializeField]private GameObject Temd1;
    [SerializeField]private GameObject Temd2;

    [SerializeField]private GameObject detailMatchPopup;
    [SerializeField]private GameObject LoadingScene;
	/// <summary>
	/// Match chosen in selectCell; it is later passed, along with the admin detail reply, to the
	/// detail popup.
	/// </summary>
	private string  				    MatchID;
    [SerializeField]private Text LblGameName;
    /// <summary>
    /// Handle of the running watchdog, kept so that a new join attempt can stop the old one and
    /// only one runs at a time.
    /// </summary>
    private Coroutine autoHideRoutine;
	protected override void Start()
	{
		base.Start ();
        // Background music follows appConfig.BackGroundSound and is toggled only when its current
        // state differs.
        if (MusicBg != null) 
        {

            if (appConfig.BackGroundSound) 
            {
                if (MusicBg.activeSelf == false) 
                {
                    MusicBg.SetActive (true);
                }
            } 
            else 
            {
                if (MusicBg.activeSelf == true) 
                {
                    MusicBg.SetActive (false);
                }
            }
        }
		StartCoroutine (LoadWaitingRoom());

		// A player flagged IsOutGame gets a popup whose btn1 calls MoneyPopupAction. The flag is
		// cleared right after, so the popup shows once per flagging.
		if (myPlayer.IsOutGame) 
		{
			GameObject pNotification = Instantiate (GameUIInstance.GetPopup ()) as GameObject;
			pNotification.GetComponent<CanvasManager> ().Dialog.GetComponent<DialogManager> ().setNotificationText ("Bạn bị kick ra vì hết tiền, bạn có muốn nạp thêm tiền không?");
			pNotification.GetComponent<CanvasManager> ().Dialog.GetComponent<DialogManager> ().showDialog (true);
			var _btnConfirm  = pNotification.GetComponent<CanvasManager> ().Dialog.GetComponent<DialogManager>().btn1.GetComponent<Button>();
			_btnConfirm.onClick.AddListener (() => {
				MoneyPopupAction();
			});
			myPlayer.IsOutGame = false;
		}
        // Starts preloading the play scene while the lobby is on screen.
        StartCoroutine(PrepareLoadScene());

        if (MiniGame != null)
        {

            MiniGame.SetActive(true);
        }
        if (LblGameName != null)
        {
            LblGameName.text = MPHelper.getGameName(appConfig.gameID);
        }
	}
	
	protected override void Update () 
	{
		base.Update ();
	}
    IEnumerator StartSceneAnimation()
    {
         // After a 0.3-second delay, header and footer slide over 0.4 seconds to the local
         // positions of the Temd1 and Temd2 markers. Clearing onFinished drops any callbacks left
         // on the tweens.
         yield return new WaitForSeconds(0.3f);
        TweenPosition _tpos1 = TweenPosition.Begin(HeaderView, 0.4f, Temd1.transform.localPosition);
        _tpos1.onFinished.Clear();
        TweenPosition _tpos2 = TweenPosition.Begin(FooterView, 0.4f, Temd2.transform.localPosition);
        _tpos2.onFinished.Clear();
    }
    private IEnumerator PrepareLoadScene()
    {
        // Waits half a second, then starts loading the play scene named for appConfig.gameID. With
        // allowSceneActivation false it loads but does not switch until activation is allowed; the
        // second wait only logs progress.
        yield return new WaitForSeconds(0.5f);
        Task.Run(delegate() {
            Debug.Log("PrepareLoadScene");
            string nameScene = MPHelper.getNameScenePlay(appConfig.gameID);
            loadSceneAsync = SceneManager.LoadSceneAsync(nameScene);
            loadSceneAsync.allowSceneActivation = false;
        });
        yield return new WaitForSeconds(1f);
        Debug.Log("PrepareLoadScene"+ loadSceneAsync.progress);
    }
	private IEnumerator loadScene(string levelName)
	{
		async = SceneManager.LoadSceneAsync(levelName);
		async.allowSceneActivation = false;
		yield return async;
	}

    

    public void SelectType()
    {
        // The tier is taken from the clicked button's name: BtnTapSu, BtnDaiGia or BtnVip. Any
        // other name falls back to TypeTapSu.
        string _btnName = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.name;
        GameObject _selectedBtn = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;
        RoomType _selectedType = RoomType.TypeTapSu;
        Debug.Log ("roomType" + _btnName);
        switch (_btnName) {
            case "BtnTapSu":
            {
                _selectedType   =   RoomType.TypeTapSu;
                break;
            }
            case "BtnDaiGia":
            {
                _selectedType   =   RoomType.TypeDaiGia;
                break;
            }
            case "BtnVip":
            {
                _selectedType   =   RoomType.TypeVip;
                break;
            }
        }
        // Clicking the tab already shown does nothing, so no request is sent.
        if (CurrentType == _selectedType) 
        {
            return;
        }
        // The coroutine runs only up to its first wait here, so CurrentType is assigned below
        // before the request reads it, and the request uses the new tier.
        StartCoroutine (LoadWaitingRoom());
        CurrentType     =   _selectedType;
        int countType = BtnTypes.Length;
        for (int i = 0; i < countType; i++) 
        {
            GameObject _btn = BtnTypes [i];

            // The selected tab gets a fully opaque image and text colour RGB 58,2,2. Every other
            // tab gets image alpha 0, so only its label shows, in RGB 238,222,7.
            if (_btn == _selectedBtn) 
            {
                //set selected btn are enable
                Image _imgBtn;
                Color _color;
                _imgBtn = _btn.GetComponent<Image> ();
                _color = _imgBtn.color;
                _color.a = 1f;
                _imgBtn.color = _color;
                Text[] temp = _btn.GetComponentsInChildren<Text> ();
                foreach (Text item in temp) 
                {
                    item.color = new Color(58f/255,2f/255,2f/255,1f);
                }
            }
            else 
            {
                //set non selected btn are disable
                Image _imgBtn;
                Color _color;
                _imgBtn = _btn.GetComponent<Image> ();
                _color = _imgBtn.color;
                _color.a = 0f;
                _imgBtn.color = _color;
                Text[] temp = _btn.GetComponentsInChildren<Text> ();
                foreach (Text item in temp) 
                {
                    item.color = new Color(238f/255,222/255f,7/255f,1f);
                }
            }
        }

    }
  
    IEnumerator LoadWaitingRoom()
    {
        showProgressLoading("Đang tải dữ liệu...");
        // The short wait lets the loading indicator appear, and lets SelectType set CurrentType
        // before it is read.
        yield return new WaitForSeconds(0.1f);
        // Admin builds fetch the admin room list through an HTTP coroutine; others send the
        // waiting-list request for CurrentType over UDPConnection.
        if (appConfig.admin) 
        {
            base.StartCoroutine (WaitForHttpRequest (RequestDataModel.GetListRoomAdmin (appConfig.gameID)));
        } 
        else 
        {
            UDPConnection.getInstance().sendRequest (RequestDataModel.GetWaitingList ((int)CurrentType, appConfig.gameID));
        }
    }

    public void ReloadAction()
    {
        StartCoroutine (LoadWaitingRoom());
    }

    IEnumerator LoadUIListMatch()
    {
		//clear list
		foreach (Transform child in ListMatchUI.transform) 
		{
			GameObject.Destroy (child.gameObject);
		}
        if (ListMatch.Count > 0)
        {
            
			// Only the first room's capacity picks the prefab, and every cell uses it. Capacities
			// 4, 6 and 8 map to their own tables; any other value, for example 5 or 32, gets the
			// 32-seat table.
			RoomModel _match = ListMatch[0];
            GameObject _MatchCellCached;
            if (_match.Capacity == 4)
            {
                _MatchCellCached = (GameObject)Resources.Load("UI/Win52/Table4Player");
            }
            else if (_match.Capacity == 6)
            {
                _MatchCellCached = (GameObject)Resources.Load("UI/Win52/Table6Player");
            }
            else if (_match.Capacity == 8)
            {
                _MatchCellCached = (GameObject)Resources.Load("UI/Win52/Table8Player");
            }
            else
            {
                _MatchCellCached = (GameObject)Resources.Load("UI/Win52/Table32Player");
            }
            for (int i = 0; i < ListMatch.Count; i++)
            {
                RoomModel _matchData = ListMatch[i];
                GameObject _matchCell = Instantiate(_MatchCellCached);
                _matchCell.GetComponent<TableCellItemController>().LoadDataMatch(_matchData);
                _matchCell.transform.SetParent(ListMatchUI.transform);
                _matchCell.transform.localScale = new Vector3(1f, 1f, 1f);

                UnityEngine.UI.Button bt = _matchCell.GetComponent<Button>();
                // Copied to a local on each pass so each listener keeps its own room ID. The
                // button name is set to this ID too, and selectCell reads it back.
                int cellMatchID = _matchData.MatchID;
                bt.name = cellMatchID.ToString();
                bt.onClick.AddListener(() =>
                {
                    selectCell(cellMatchID.ToString());
                });
            }
        }
        yield return true;
    }

    public void selectCell(string _MatchID)
    {
        // The match ID is read from the name of the clicked object, which LoadUIListMatch set to
        // the room's MatchID.
        MatchID = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.name;
        MPHelper.DebugLog("select Match: " + MatchID);
      
        // Admin builds request match details over HTTP instead of joining. Other builds show
        // LoadingScene, start the watchdog and send a join request: NewJoinGame for ZingSlot39K
        // and JoinGame for every other game.
        if (appConfig.admin)
        {
            StartCoroutine(WaitForHttpRequest(RequestDataModel.GetDetailMatchAdmin(MatchID, appConfig.gameID)));
            showProgressLoading("Đang tải dữ liệu...");
        }
        else {
            LoadingScene.SetActive(true);
            LoadingScene.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().showDialog(true);
            RestartAutoHideLoadingScene();
            if(appConfig.gameID == (int)GameName.ZingSlot39K)
                UDPConnection.getInstance().sendRequest(RequestDataModel.NewJoinGame(false,MatchID, appConfig.gameID));
            else
            UDPConnection.getInstance().sendRequest(RequestDataModel.JoinGame(false,MatchID, appConfig.gameID));
        }
    }

    public void QuickPlayAction()
    {
        // Quick play for ZingSlot39K sends QuickPlayGame with an empty match ID. Other games send
        // JoinGame with the quick flag true and match ID "0".
        if(appConfig.gameID == (int)GameName.ZingSlot39K)
            UDPConnection.getInstance().sendRequest(RequestDataModel.QuickPlayGame(true, string.Empty, appConfig.gameID));
        else
            UDPConnection.getInstance().sendRequest(RequestDataModel.JoinGame(true, "0",appConfig.gameID));
        LoadingScene.SetActive(true);
        LoadingScene.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().showDialog(true);
        RestartAutoHideLoadingScene();
    }

    private void StopAutoHideLoadingScene()
    {
        // Does nothing when no watchdog is running; otherwise it stops the watchdog and clears the
        // handle.
        if (autoHideRoutine != null)
        {
            StopCoroutine(autoHideRoutine);
            autoHideRoutine = null;
        }
    }

    private void RestartAutoHideLoadingScene()
    {
        // Stopping first means repeated clicks replace the timer rather than stacking several.
        StopAutoHideLoadingScene();
        autoHideRoutine = StartCoroutine(AutoHideLoadingScene());
    }

    IEnumerator AutoHideLoadingScene()
    {
        // If no join reply has stopped this within 15 seconds and LoadingScene is still visible,
        // the dialog is closed and an error notification is shown.
        yield return new WaitForSeconds(15f);
        if (LoadingScene.activeSelf)
        {
            LoadingScene.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().CloseAction();
            showNotificationmsg("Có lỗi xảy ra, vui lòng thử lại sau.");
        }
    }
    public override void pasterDataResponse (IDictionary response)
	{
		base.pasterDataResponse (response);
		// Replies without a code are ignored.
		if (response ["code"] == null) 
		{
			return;
		}
		string mid = response ["mid"].ToString ();
		int rCode = Convert.ToInt32 (response ["code"].ToString ());
        // Codes 0 and 2 are treated as join results. For MATCH_NEW, MATCH_JOIN and MATCH_JOIN_NEW
        // they stop the watchdog and close LoadingScene if it is showing. Any code-0 or code-2
        // reply returns here without reaching the list handling below.
        if (rCode == 0 || rCode == 2)
        {
            switch (int.Parse(mid))
            {
                case MessageID.MATCH_NEW:
                case MessageID.MATCH_JOIN:
                case MessageID.MATCH_JOIN_NEW:
                    {
                        StopAutoHideLoadingScene();
                        if (LoadingScene.activeSelf)
                            LoadingScene.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().CloseAction();
                        break;
                    }
            }
            return;
        }
		switch(int.Parse(mid))
		{
		case MessageID.GET_WAITING_LIST:
			{
				Task.Run (delegate()
					{
						// The list is parsed on a worker thread; each entry is a string read by
						// pasterDataMatch.
						List<RoomModel> _listMatch = new List<RoomModel>();
						IList listMatch = (IList)response["list"];
						for (int i = 0; i < listMatch.Count; i++)
						{
							RoomModel _match = new RoomModel();
							_match.pasterDataMatch((string)listMatch[i]);
							_listMatch.Add(_match);
						}
						// Sorted by MinBet, then stably by NumberPlayer descending, so fuller
						// rooms come first and ties keep bet order. Example: (bet 100, 2 players),
						// (bet 50, 2), (bet 200, 3) becomes 200/3, 50/2, 100/2.
						_listMatch = _listMatch.OrderBy(go => go.MinBet).ToList<RoomModel>();
						_listMatch = _listMatch.OrderByDescending(go => go.NumberPlayer).ToList<RoomModel>();
						// ListMatch and the cells change only on the main thread, through the
						// dispatcher queue.
						UnityMainThreadDispatcher.Instance().Enqueue(()=>{
							ListMatch = _listMatch;
							StartCoroutine(LoadUIListMatch());
						});
					});
				break;
            }
            case MessageID.MATCH_INVITED:
                {
                    Task.Run(delegate ()
                    {
                        
                        // Invitation data is parsed off the main thread, and the popup is shown on
                        // it.
                        InvitedModel _invited = new InvitedModel();
                        _invited.PasterDataRespone(response);
                        UnityMainThreadDispatcher.Instance().Enqueue(()=>
                        {
                            showPopupInvited(_invited);
                        });
                    });
                    break;
                }
                case MessageID.GET_LIST_ADMIN_ROOM: 
				{
					Task.Run (delegate()
					{
						List<RoomModel> _listMatch = new List<RoomModel>();
						// Admin entries come under "l" as dictionaries rather than strings.
						IList listMatch = (IList)response["l"];
						for (int i = 0; i < listMatch.Count; i++)
						{
							RoomModel _match = new RoomModel();
							_match.PasterDataAdminTool((IDictionary)listMatch[i]);
                            // A capacity of 0 is replaced by the configured capacity for the
                            // current game, which then decides the table prefab.
                            if (_match.Capacity == 0)
                            {
                                _match.Capacity = appConfig.GetCapacityGame(appConfig.gameID);
                            }
                            _listMatch.Add(_match);
						}
						_listMatch = _listMatch.OrderBy(go => go.MinBet).ToList<RoomModel>();
						_listMatch = _listMatch.OrderByDescending(go => go.NumberPlayer).ToList<RoomModel>();
						UnityMainThreadDispatcher.Instance().Enqueue(()=>{
							ListMatch = _listMatch;
							StartCoroutine(LoadUIListMatch());
						});
					});
					break;
				}
			case MessageID.GET_DETAIL_MATCH_ADMIN:
				{
					Task.Run (delegate()
					{
						UnityMainThreadDispatcher.Instance().Enqueue(()=>{
							if(detailMatchPopup != null)
							{
								detailMatchPopup.SetActive(true);
								// MatchID is the one stored by the last selectCell, so the popup
								// pairs this reply with the room that was clicked.
								detailMatchPopup.GetComponent<DetailMatchComponent>().SetMatchData(response,MatchID);
								detailMatchPopup.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().showDialog(true);
							}
						});
					});
				break;
			}
			case MessageID.CANCEL_MATCH_ADMIN:
				{
					if(detailMatchPopup != null)
					{
						detailMatchPopup.SetActive(true);
						detailMatchPopup.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().CloseAction();

					}
				// After the detail popup closes, ReloadAction is queued so the room list is
				// requested again.
				UnityMainThreadDispatcher.Instance().Enqueue(()=>{
					ReloadAction();
				});
				break;
			}
		}
	}
    
	void OnDisable()
	{
		StopCoroutine (PrepareLoadScene ());
	}

}
