using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Friends and messages: the friend list and the players to befriend (FriendsComponent), and the
/// inbox (MsgComponet). appConfig.MsgTab opens it on the inbox.
/// </summary>
public class FriendsController : BaseGameController {

	[SerializeField]
	GameObject FriendCell;

	[SerializeField]
	GameObject MsgCell;

	[SerializeField]
	Transform ListUI;

	int TypeTab;
	int ListMid;

	protected override void Start ()
	{
		base.Start ();
		FriendCell.SetActive (false);
		MsgCell.SetActive (false);
		SelectTab (appConfig.MsgTab ? 3 : 1);
	}

	/// <summary>
	/// Tab 1 the friends, 2 the players to befriend (FriendsComponent's TypeTab), 3 the inbox.
	/// </summary>
	public void SelectTab(int tab)
	{
		TypeTab = tab;
		JSONObject request = tab == 1 ? RequestDataModel.GetFriendList () : tab == 2 ? RequestDataModel.FindFriend () : RequestDataModel.GetMsgInbox ();
		ListMid = (int)request ["mid"].n;
		showProgressLoading ("Đang tải dữ liệu...");
		UDPConnection.getInstance ().sendRequest (request);
	}

	public override void pasterDataResponse (IDictionary response)
	{
		base.pasterDataResponse (response);
		// Only the list of the tab shown now is drawn; a read message's reply (1504) redraws the inbox.
		if (Convert.ToInt32 (response ["code"].ToString ()) == 0 || int.Parse (response ["mid"].ToString ()) != ListMid || response ["list"] == null) {
			return;
		}
		foreach (Transform child in ListUI) {
			Destroy (child.gameObject);
		}
		IList list = (IList)response ["list"];
		for (int i = 0; i < list.Count; i++) {
			IDictionary data = (IDictionary)list [i];
			GameObject cell = Instantiate (TypeTab == 3 ? MsgCell : FriendCell, ListUI);
			cell.SetActive (true);
			if (TypeTab == 3) {
				MsgModel msg = new MsgModel ();
				msg.PasterData (data);
				cell.GetComponent<MsgComponet> ().setDataListMsg (msg);
			} else {
				FriendModel friend = new FriendModel ();
				friend.PasterDataInGame (data);
				cell.GetComponent<FriendsComponent> ().setDataListFrends (friend, TypeTab);
			}
		}
	}
}
