using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A Tien Len turn (mid 1104): the cards "3" played ("11", empty for a pass), the next player and
/// the size of their hand, a new round ("14"), players who finished ("toi") and a chop ("fight").
/// Action 10 is a resync instead: "11" holds the player's whole hand and nothing else is sent.
/// </summary>
public class TienLenTurnModel {
	public int action;
	public int matchID;
	public int currID;
	public int nextId;
	public string cards = string.Empty;
	public int nextNumbCard;
	public bool isGiveUp;
	public bool isNewRound;
	public List<TienLenToiListModel> toiList = new List<TienLenToiListModel> ();

	public bool isFight;
	public int fighterID;
	public int beFightedId;
	public long money;

	public void PasterdataMatchTurn (IDictionary response)
	{
		if (response ["action"] != null) {
			action = int.Parse (response ["action"].ToString ());
		}
		if (response ["11"] != null) {
			cards = response ["11"].ToString ();
		}
		if (action == 10) {
			return;
		}
		matchID = int.Parse (response ["match_id"].ToString ());
		currID = int.Parse (response ["3"].ToString ());
		nextId = int.Parse (response ["nextID"].ToString ());
		nextNumbCard = int.Parse (response ["numCards"].ToString ());
		isGiveUp = bool.Parse (response ["skip"].ToString ());
		isNewRound = bool.Parse (response ["14"].ToString ());

		TienLenToiListModel.PasterDataList (response, toiList);

		// A chop names who chopped, who was chopped and the money that changed hands.
		if (response ["fight"] != null) {
			isFight = bool.Parse (response ["fight"].ToString ());
		}
		if (isFight) {
			fighterID = int.Parse (response ["fighter"].ToString ());
			beFightedId = int.Parse (response ["fighted"].ToString ());
			money = long.Parse (response ["money"].ToString ());
		}
	}
}
