/*
 * Turns a match-detail dictionary into plain fields. DetailMatchModel.PasterData reads keys a, c
 * and d when present, and builds one MatchPlayerModel per entry of the list under b. Each player
 * reads id and name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MatchPlayerModel
{
	public string uid;
	public string userName;

	public void pasterData(IDictionary respone){

		// Both keys must be present, because a missing key yields null and ToString then throws.
		uid = respone ["id"].ToString();
		userName = respone["name"].ToString();
	}
}

public class DetailMatchModel
{

	public string matchID = string.Empty;
	public string matchNumb = string.Empty;
	public string lastTime = string.Empty;
	public bool isPlaying = false;
	public List<MatchPlayerModel> ListPlayerModel = new List<MatchPlayerModel> ();

	public void PasterData(IDictionary respone, string _matchID){

		matchID = _matchID;
		if (respone ["a"] != null)
			matchNumb = respone ["a"].ToString ();
		if (respone ["c"] != null)
			isPlaying = short.Parse(respone ["c"].ToString()) == 1;
		if (respone ["d"] != null)
			lastTime = respone ["d"].ToString ();

		// The list is cleared even when b is absent, so a response without players leaves an empty
		// list instead of the previous players.
		ListPlayerModel.Clear ();
		if (respone["b"] != null) {
			IList items = (IList)respone ["b"];
			for (int i = 0; i < items.Count; i++) {
				MatchPlayerModel pl = new MatchPlayerModel ();
				pl.pasterData((IDictionary)items[i]);
				ListPlayerModel.Add (pl);
			}
		}
	
	}


}
