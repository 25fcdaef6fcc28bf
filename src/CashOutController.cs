/*
 * Shows the cash-out notice and prize list and sends a prize request when a cell is clicked. Start
 * shows the stored notice text and asks the server for the list. Replies reach pasterDataResponse
 * after the base class has handled them, and only replies whose code is 1 change the screen. A
 * list reply rebuilds the cells from the hidden template, and a cash-out reply sets the player's
 * balance and redraws the header.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The cash-out scene: the server's notice (mid 33, kept in gameConFig.CashOutText) and its prizes
/// (mid 1800) as CashOutCompoment cells; choosing one sends the cash-out request (1801).
/// </summary>
public class CashOutController : BaseGameController {

	[SerializeField]
	GameObject CashOutCell;

	[SerializeField]
	Transform ListCashOut;

	[SerializeField]
	Text LblCashOutText;

	protected override void Start ()
	{
		base.Start ();
		// The template stays hidden; only its clones are shown.
		CashOutCell.SetActive (false);
		LblCashOutText.text = appConfig.gameConFig.CashOutText;
		UDPConnection.getInstance ().sendRequest (RequestDataModel.GetListCashOut ());
	}

	public override void pasterDataResponse (IDictionary response)
	{
		base.pasterDataResponse (response);
		// A reply with no code, or with any code but 1, leaves the screen unchanged.
		if (response ["code"] == null || Convert.ToInt32 (response ["code"].ToString ()) != 1) {
			return;
		}
		switch (int.Parse (response ["mid"].ToString ())) {
		case MessageID.NOTIFI_CASH_OUT:
			LblCashOutText.text = appConfig.gameConFig.CashOutText;
			break;
		case MessageID.LIST_CASH_OUT:
			// Old cells are destroyed first, so a repeated list reply does not stack rows.
			foreach (Transform child in ListCashOut) {
				Destroy (child.gameObject);
			}
			IList list = (IList)response ["list"];
			for (int i = 0; i < list.Count; i++) {
				CashOutModel item = new CashOutModel ();
				item.PasterData ((IDictionary)list [i]);
				GameObject cell = Instantiate (CashOutCell, ListCashOut);
				cell.name = "CashOut" + item.Id;
				cell.GetComponent<CashOutCompoment> ().setDataCashOut (item);
				// item is declared inside the loop body, so each listener keeps its own prize id.
				cell.GetComponent<Button> ().onClick.AddListener (() => UDPConnection.getInstance ().sendRequest (RequestDataModel.CashOutItem (item.Id)));
				cell.SetActive (true);
			}
			break;
		case MessageID.ITEM_CASH_OUT:
			// "30" is the balance after the cash-out.
			myPlayer.Money = long.Parse (response ["30"].ToString ());
			showNotificationmsg (response ["msg"].ToString ());
			if (PlayerUI != null) {
				PlayerUI.GetComponent<OutGamePlayerController> ().LoadPlayerData (myPlayer);
			}
			break;
		}
	}
}
