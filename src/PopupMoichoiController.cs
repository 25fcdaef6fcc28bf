/*
 * Shows the invite popup, whose two tabs (1 and 2) are switched by toggles. Start and each real
 * tab switch show a loading indicator and request GetListInvitedPlayer for the current tab. The
 * LIST_INVITED_PLAY response replaces listPlayerInvited, tagging each entry with the given
 * matchID, and loadListPlayerUI rebuilds one cell per entry under ListPlayerUI.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopupMoichoiController : MonoBehaviour {


    [SerializeField]
    GameObject ListPlayerUI;

    [SerializeField]
    GameObject ItemMoiChoiCell;

    /// <summary>
    /// Currently loaded tab: 1 or 2, set to 1 in Start.
    /// </summary>
    int _curTab;
    List<InvitedPlayerModel> listPlayerInvited = new List<InvitedPlayerModel>();

    void Start () {
        _curTab = 1;
        BaseGameController.topController.showProgressLoading("Đang tải dữ liệu...");
        UDPConnection.getInstance().sendRequest(RequestDataModel.GetListInvitedPlayer(_curTab));
    }

    public void selectTabFriend(Toggle _toggle)
    {
        // Ignores a toggle switching off and a click on the tab already loaded, so only a real
        // switch to tab 2 sends a request.
        if (!_toggle.isOn)
        {
            return;
        }
        if(_curTab == 2)
        {
            return;
        }
        _curTab = 2;
        BaseGameController.topController.showProgressLoading("Đang tải dữ liệu...");
        UDPConnection.getInstance().sendRequest(RequestDataModel.GetListInvitedPlayer(_curTab));
    }

    public void selectTabWaittingRoom(Toggle _toggle)
    {
        // Same guards as selectTabFriend, for tab 1.
        if (!_toggle.isOn){
            return;
        }
        if (_curTab == 1)
        {
            return;
        }
        _curTab = 1;
        BaseGameController.topController.showProgressLoading("Đang tải dữ liệu...");
        UDPConnection.getInstance().sendRequest(RequestDataModel.GetListInvitedPlayer(_curTab));
    }

    public void PasterDataRespone(IDictionary response, string matchID)
    {
        string _mid = response["mid"].ToString();
        switch (Int32.Parse(_mid))
        {
            case MessageID.LIST_INVITED_PLAY:

                // The list is cleared first, so each response fully replaces the previous tab's
                // entries.
                listPlayerInvited.Clear();
                IList listPlayer = (IList)response["list"];
                for(int i = 0; i< listPlayer.Count; i++)
                {
                    InvitedPlayerModel _invitedTmp = new InvitedPlayerModel();
                    _invitedTmp.PasterDataRespone((IDictionary)listPlayer[i]);
                    _invitedTmp.matchID = matchID;
                    listPlayerInvited.Add(_invitedTmp);
                }
                StartCoroutine(loadListPlayerUI());
                break;
        }
    }

    IEnumerator loadListPlayerUI()
    {
        // Waits one frame before tearing down the old cells.
        yield return true;

        foreach (Transform child in ListPlayerUI.transform)
        {
            Destroy(child.gameObject);
        }

        for(int i = 0; i < listPlayerInvited.Count; i++)
        {
            GameObject playerCell = Instantiate(ItemMoiChoiCell);
            playerCell.transform.SetParent(ListPlayerUI.transform);
            // SetParent keeps world scale by default, so the cell's local scale is set back to 1
            // under the list.
            playerCell.transform.localScale = new Vector3(1, 1, 1);
            playerCell.GetComponent<InvitedPlayerComponent>().SetPlayerdata(listPlayerInvited[i]);
        }
    }
}
