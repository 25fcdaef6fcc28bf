using System.Collections;
using System.Collections.Generic;

/// <summary>
/// End of a Tien Len match (mid 1114). "winner" won; "lastCards" are the cards that ended it,
/// played by "3" (0 when the winner played them). With "perfect" -1 the table shows every hand and
/// marks the winner against all the others; any other value shows each result and the places in
/// "toi". Each entry of "33" gives both the player's standing and result.
/// </summary>
public class TienLenMatchEndModel {
	public long uidWin;
	public int uidTurn;
	public string lastCards = string.Empty;
	public int perfectType;
	public List<EndPlayerModel> ListEndPlayer = new List<EndPlayerModel> ();
	public List<EndResultModel> ListPlayerResult = new List<EndResultModel> ();
	public List<TienLenToiListModel> toiList = new List<TienLenToiListModel> ();

	public void PasterdataMatchEnd (IDictionary response)
	{
		uidWin = long.Parse (response ["winner"].ToString ());
		if (response ["3"] != null) {
			uidTurn = int.Parse (response ["3"].ToString ());
		}
		if (response ["lastCards"] != null) {
			lastCards = response ["lastCards"].ToString ();
		}
		perfectType = int.Parse (response ["perfect"].ToString ());

		ListEndPlayer.Clear ();
		ListPlayerResult.Clear ();
		IList players = (IList)response ["33"];
		for (int i = 0; i < players.Count; i++) {
			IDictionary data = (IDictionary)players [i];
			EndPlayerModel endPlayer = new EndPlayerModel ();
			endPlayer.PasterData (data);
			ListEndPlayer.Add (endPlayer);
			EndResultModel result = new EndResultModel ();
			result.PasterData (data);
			ListPlayerResult.Add (result);
		}

		TienLenToiListModel.PasterDataList (response, toiList);
	}

	/// <summary>
	/// The result of the player with this uid, or null.
	/// </summary>
	public EndResultModel GetPlayByUID (int uid)
	{
		for (int i = 0; i < ListPlayerResult.Count; i++) {
			if (ListPlayerResult [i].uid == uid) {
				return ListPlayerResult [i];
			}
		}
		return null;
	}
}
