/*
 * Shows one match's details. SetMatchData parses the response into a reused DetailMatchModel,
 * fills the text fields and rebuilds the player list with one playerCell per player.
 * CancelMatchAction opens a confirmation popup whose first button calls HuyBanAction, which sends
 * a cancel request for the stored match ID. The cancel path reads detailMatch, so SetMatchData
 * must run first.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class DetailMatchComponent : MonoBehaviour
{	

	[SerializeField]
	private Text TxtMatchID;
	[SerializeField]
	private Text TxtTime;
	[SerializeField]
	private Text TxtMatchNumb;
	[SerializeField]
	private Text TxtIsPlaying;

	[SerializeField]
	private GameObject ListPlayerUI;
	[SerializeField]
	private GameObject playerCell;

	/// <summary>
	/// Created on the first SetMatchData and reused after that; PasterData overwrites its fields
	/// each time.
	/// </summary>
	DetailMatchModel detailMatch;

	public void SetMatchData(IDictionary respone, string matchID){
		if (detailMatch == null)
			detailMatch = new DetailMatchModel ();
		detailMatch.PasterData(respone, matchID);

		TxtMatchID.text = detailMatch.matchID;
		TxtTime.text = detailMatch.lastTime;
		TxtMatchNumb.text = detailMatch.matchNumb;
		if (detailMatch.isPlaying) {
			TxtIsPlaying.text = "Đang diễn ra";
		} else {
			TxtIsPlaying.text = "Chờ bắt đầu";
		}
		// Destroy is deferred to the end of the frame, so the old cells are still children while
		// the new ones are added. They are gone before the next frame.
		foreach (Transform child in ListPlayerUI.transform) {
			Destroy(child.gameObject);
		}

		for (int i = 0; i < detailMatch.ListPlayerModel.Count; i++) {
			GameObject cell = (GameObject)Instantiate (playerCell);
			cell.transform.SetParent (ListPlayerUI.transform);
			// SetParent keeps world scale by default, so the local scale is reset to 1 so the cell
			// does not carry a parent-relative scale.
			cell.transform.localScale = new Vector3 (1, 1, 1);
			cell.GetComponent<PlayerMatchCoponent> ().Setdata (detailMatch.ListPlayerModel [i]);
		}
	
	}

	public void CancelMatchAction(){
		GameObject notify = (GameObject)GameObject.Instantiate(GameUIInstance.GetPopup());
		notify.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().setNotificationText("Bạn có chắc chắn huỷ bàn không?");
		notify.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().showDialog(true);
		Button btn1 = notify.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().btn1.GetComponent<Button>();

		btn1.onClick.AddListener(() => 
			{
				HuyBanAction();
			});
			
		Button btn2 = notify.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().btnClose.GetComponent<Button>();
		btn1.GetComponentInChildren<Text>().text = "Huỷ bàn";
		btn2.GetComponentInChildren<Text>().text = "Bỏ qua";
	}

	private void HuyBanAction(){
		BaseGameController.topController.showProgressLoading ("Huỷ bàn...");
		UDPConnection.getInstance().sendRequest(RequestDataModel.CancelMatch(detailMatch.matchID, BaseGameController.appConfig.gameID));
	}
}
