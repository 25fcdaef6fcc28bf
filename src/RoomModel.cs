using System;
using System.Collections;

/// <summary>
/// A table of the room list. The waiting list (mid 1201) sends each table as one string,
/// "matchID#minBet#players#capacity"; the admin list (mid 30) sends an object.
/// </summary>
public class RoomModel {
	public int MatchID;
	public long MinBet;
	public int NumberPlayer;
	public int Capacity;

	public void pasterDataMatch (string data)
	{
		string[] vals = data.Split (new string[]{ "#" }, StringSplitOptions.RemoveEmptyEntries);
		MatchID = int.Parse (vals [0]);
		MinBet = long.Parse (vals [1]);
		NumberPlayer = int.Parse (vals [2]);
		Capacity = int.Parse (vals [3]);
	}

	/// <summary>
	/// Keys: "match_id", "28" minimum bet, "players" seated, "capacity" (may be 0).
	/// </summary>
	public void PasterDataAdminTool (IDictionary data)
	{
		MatchID = int.Parse (data ["match_id"].ToString ());
		MinBet = long.Parse (data ["28"].ToString ());
		NumberPlayer = int.Parse (data ["players"].ToString ());
		if (data ["capacity"] != null) {
			Capacity = int.Parse (data ["capacity"].ToString ());
		}
	}
}
