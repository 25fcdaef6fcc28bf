/*
 * Drives the leaderboard screen. Start and a tab change run LoadTopUser, which shows a loading
 * message and, after half a second, sends the request built by GetTopUserList. pasterDataResponse
 * receives server replies: a top-list reply is parsed on a worker thread, then swapped in and
 * redrawn on the main thread. Tapping a cell sends a profile request over UDP, and the profile
 * reply opens a popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using BeardedManStudios.Threading;
using System.Linq;


public class TopController : BaseGameController
{
    //Top user
    [SerializeField] List<TopUserModel> _ListTopUser = new List<TopUserModel>();
    [SerializeField] private GameObject TopCell;
    [SerializeField] private GameObject ListTopUserUI;
    [SerializeField] List<RoomModel> ListUser = new List<RoomModel>();
    /// <summary>
    /// Sent as the request's "a" field and also passed to each TopUserModel when a reply is parsed.
    /// </summary>
    [SerializeField] TopType CurrentType = TopType.TypeMoney;
    [SerializeField] GameObject[] BtnTypes;
    [SerializeField] Scrollbar _Scrollbar;

    protected override void Start()
    {
        base.Start();
        StartCoroutine(LoadTopUser());
    }

    protected override void Update()
    {
        base.Update();
    }

    public void ActionBack()
    {
    }

    public void SelectType()
    {
        // The clicked button's name selects the tab; unknown names fall back to TypeMoney.
        var selectedBtnName = EventSystem.current.currentSelectedGameObject.name;
        var selectedBtn = EventSystem.current.currentSelectedGameObject;
        TopType newTopType = TopType.TypeMoney;
        switch (selectedBtnName)
        {
            case "TopDaiGia":
                newTopType = TopType.TypeMoney;
                break;
            case "TopLevel":
                newTopType = TopType.TypeLevel;
                break;
        }

        if (CurrentType == newTopType) return;
        // StartCoroutine runs only up to the coroutine's first wait. The request is built after
        // the 0.5 s delay, so it already sees the CurrentType assigned on the next line.
        StartCoroutine(LoadTopUser());
        CurrentType = newTopType;
        // The selected tab gets a fully opaque background and yellow text, and the others get a
        // transparent background and cyan text.
        for (int i = 0; i < BtnTypes.Length; i++)
        {
            GameObject Btn = BtnTypes[i];
            if (Btn == selectedBtn)
            {
                Image imgObject = Btn.GetComponent<Image>();
				Color temp_color = imgObject.color;
				temp_color.a = 1f;
				imgObject.color = temp_color;
				Text[] allChildren = Btn.GetComponentsInChildren<Text>();
				foreach (var child in allChildren)
				{
					child.color = new Color(244f / 255f, 248f / 255f, 0f);
				}
            }
            else
            {
                Image imgObject = Btn.GetComponent<Image>();
				Color temp_color = imgObject.color;
				temp_color.a = 0f;
				imgObject.color = temp_color;
				Text[] allChildren = Btn.GetComponentsInChildren<Text>();
				foreach (var child in allChildren)
				{
					child.color = new Color(0f, 237f / 255f, 248f / 255f);
				}
            }
        }

    }

    IEnumerator LoadTopUserUI()
    {
        // Destroy takes effect at the end of the frame, so the old cells vanish by the next frame
        // while the new ones are added now.
        foreach (Transform child in ListTopUserUI.transform)
        {
            Destroy(child.gameObject);
        }

        for (int i = 0; i < _ListTopUser.Count; i++)
        {
            GameObject _topcellUI = Instantiate(TopCell);
            MPHelper.DebugLog("topuser: " + _ListTopUser[i].UserName);
            _topcellUI.GetComponent<TopCellComponent>().setDataTopUser(_ListTopUser[i]);
            _topcellUI.transform.SetParent(ListTopUserUI.transform);
            // The scale is reset to 1 after parenting, because the cell kept its world transform
            // when it was attached.
            _topcellUI.transform.localScale = new Vector3(1, 1, 1);
            Button tempButton = _topcellUI.GetComponent<Button>();
            // The listener captures nothing; SelectItemList finds the tapped cell through the
            // EventSystem's selected object.
            tempButton.onClick.AddListener(delegate
            {
                SelectItemList();
            });
        }
        yield return new WaitForSeconds(0.2f);
        // After a 0.2 s wait, the scrollbar is moved to its 1 end.
        _Scrollbar.value = 1f;
    }

    public void SelectItemList()
    {
        GameObject selectedObject = EventSystem.current.currentSelectedGameObject;
        TopCellComponent selectedCell = selectedObject.GetComponent<TopCellComponent>();
        // Only the request is sent here; the popup appears when the SM_GET_PROFILE reply arrives
        // in pasterDataResponse.
        UDPConnection.getInstance().sendRequest(RequestDataModel.GetProfile(selectedCell.Id));
    }

    public void ShowProfile(ProfileModel profileModel)
    {
        // The UI instance is initialised first, so the profile prefab can be fetched from it.
        GameUIInstance.InitInstance();
        GameObject profileUI = Instantiate(GameUIInstance.GetPopupUserProfile()) as GameObject;
        profileUI.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().showDialog(true);
        profileUI.GetComponent<CanvasManager>().Dialog.GetComponent<ProfileCompoment>().setDataProfile(profileModel);
    }

    #region Top RequestData

    //Top User
    public static JSONObject GetTopUserList(int type)
    {
        // The request carries the SM_GET_TOP_WEEK message id, the top type under "a" and the
        // player's Uid under "3".
        JSONObject jsonModel = new JSONObject(JSONObject.Type.OBJECT);
        jsonModel.AddField("mid", MessageID.SM_GET_TOP_WEEK);
        jsonModel.AddField("a", type); //TOP FIND TYPE 1|2 
        jsonModel.AddField("3", myPlayer.Uid);
        return jsonModel;
    }
    #endregion

    IEnumerator LoadTopUser()
    {
        showProgressLoading("Đang tải dữ liệu...");
        yield return new WaitForSeconds(0.5f);

        StartCoroutine(WaitForHttpRequest(GetTopUserList((int)CurrentType)));
    }

    #region Json
    public override void pasterDataResponse(IDictionary response)
    {
        base.pasterDataResponse(response);
        // The base handler still sees every reply. Here, replies without a code are ignored, and
        // code 0 is dropped as a failure.
        if (response[LobbyStrings.Code] == null) return;
        String _mid = response[LobbyStrings.Mid].ToString();
        int _code = Convert.ToInt32(response[LobbyStrings.Code].ToString());
        if (_code == 0)
        {
            // failt
            return;
        }
        switch (int.Parse(_mid))
        {
            case MessageID.SM_GET_PROFILE:
                // The profile is parsed on a worker thread, and the popup is created on the main
                // thread through the dispatcher.
                BeardedManStudios.Threading.Task.Run(() =>
                {
                    ProfileModel profileModel = new ProfileModel();
                    profileModel.PasterDataInGame(response);
                    UnityMainThreadDispatcher.Instance().Enqueue(() =>
                    {
                        ShowProfile(profileModel);
                    });
                });
                break;
            case MessageID.SM_GET_TOP_WEEK: //Receive Top User Week
                BeardedManStudios.Threading.Task.Run(() =>
                {
                    // The list is built on a worker thread, and CurrentType is read there as well.
                    // It replaces the shown list on the main thread, where the UI rebuild is queued.
                    List<TopUserModel> _list = new List<TopUserModel>();
                    IList _listUser = (IList)response[LobbyStrings.List];
                    MPHelper.DebugLog("_listUser: " + _listUser.Count);
                    for (int i = 0; i < _listUser.Count; i++)
                    {
                        IDictionary _userDataDic = (IDictionary)_listUser[i];
                        TopUserModel topUserModel = new TopUserModel();
                        topUserModel.PasterDataInGame(_userDataDic, (int)CurrentType);
                        _list.Add(topUserModel);
                    }
                    MPHelper.DebugLog("_ListTopUser: "+_list.Count);

                    UnityMainThreadDispatcher.Instance().Enqueue(() =>
                    {
                        // The field is replaced in a single assignment on the main thread, so the
                        // LoadTopUserUI coroutine started next draws the complete new list.
                        _ListTopUser = _list;
                        StartCoroutine(LoadTopUserUI());
                    });
                });
                break;

        }
    }
    #endregion
}
