using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// History popup of the Tai Xiu window: asks for the player's bets (mid 108) and lists them, one
/// HistoryTxComponent row each.
/// </summary>
public class HistoryTXController : MonoBehaviour {

	[SerializeField]
	private GameObject ListHistoryUI;
	[SerializeField]
	private GameObject ItemHistory;
	[SerializeField]
	private GameObject Loading;
	[SerializeField]
	private Scrollbar _scrollHistory;

	// Set by the Tai Xiu popup once it has joined its match.
	[HideInInspector]
	public string MatchID = string.Empty;

	List<HistoryTXModel> listHistory = new List<HistoryTXModel> ();

	public void GetListHistory ()
	{
		if (Loading != null) {
			Loading.SetActive (true);
		}
		UDPConnection.getInstance ().sendRequest (RequestDataModel.TaiXiuHistory (MatchID));
	}

	/// <summary>
	/// Reply to mid 108: "list" holds the rows, newest first. The list is rebuilt on every reply.
	/// </summary>
	public void pasterDataResponse (IDictionary response)
	{
		if (Loading != null) {
			Loading.SetActive (false);
		}
		listHistory.Clear ();
		IList list = (IList)response ["list"];
		if (list != null) {
			for (int i = 0; i < list.Count; i++) {
				HistoryTXModel item = new HistoryTXModel ();
				item.PasterData ((IDictionary)list [i]);
				listHistory.Add (item);
			}
		}
		StartCoroutine (LoadListHistoryUI ());
	}

	IEnumerator LoadListHistoryUI ()
	{
		// Destroy takes effect at the end of the frame, so old rows are still there while the new
		// ones are added.
		foreach (Transform child in ListHistoryUI.transform) {
			Destroy (child.gameObject);
		}
		for (int i = 0; i < listHistory.Count; i++) {
			GameObject row = Instantiate (ItemHistory);
			row.SetActive (true);
			row.transform.SetParent (ListHistoryUI.transform);
			row.transform.localScale = new Vector3 (1, 1, 1);
			row.GetComponent<HistoryTxComponent> ().SetData (listHistory [i]);
		}
		yield return new WaitForSeconds (0.1f);
		if (_scrollHistory != null) {
			_scrollHistory.value = 1f;
		}
	}
}
