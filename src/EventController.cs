/*
 * Lists the event news. Start hides the cell template and fetches the news over HTTP in a
 * coroutine. pasterDataResponse ignores replies of any other mid or with a code other than 1, and
 * adds one cell per list entry.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The events scene: the server's news (mid 92) as EventCellCompoment cells.
/// </summary>
public class EventController : BaseGameController {

	[SerializeField]
	GameObject EventCell;

	[SerializeField]
	Transform ListEvent;

	protected override void Start ()
	{
		base.Start ();
		EventCell.SetActive (false);
		StartCoroutine (WaitForHttpRequest (RequestDataModel.GetEventNews ()));
	}

	public override void pasterDataResponse (IDictionary response)
	{
		base.pasterDataResponse (response);
		if (int.Parse (response ["mid"].ToString ()) != MessageID.EVENT_NEWS || Convert.ToInt32 (response ["code"].ToString ()) != 1) {
			return;
		}
		IList list = (IList)response ["list"];
		// Cells are appended, and cells from earlier replies are kept.
		for (int i = 0; i < list.Count; i++) {
			EventModel item = new EventModel ();
			item.PasterData ((IDictionary)list [i]);
			GameObject cell = Instantiate (EventCell, ListEvent);
			cell.name = "Event" + item.Id;
			cell.GetComponent<EventCellCompoment> ().setDataEvent (item);
			cell.SetActive (true);
		}
	}
}
