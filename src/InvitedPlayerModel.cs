using System.Collections;

/// <summary>
/// A player who can be invited to the table, from the list of mid 1310 (waiting room or friends).
/// The popup sets matchID to the table the invitation is for.
/// </summary>
public class InvitedPlayerModel {
	public string userName = string.Empty;
	public int level;
	public long money;
	public string matchID = string.Empty;

	public void PasterDataRespone (IDictionary data)
	{
		userName = data ["a"].ToString ();
		level = int.Parse (data ["level"].ToString ());
		money = long.Parse (data ["30"].ToString ());
	}
}
