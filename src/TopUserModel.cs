using System.Collections;

/// <summary>
/// A row of the top list: the player (login-reply keys) and its place ("rank", from 1). Type is the
/// ranking the list was asked for (TopType as int).
/// </summary>
public class TopUserModel {
	public int Id;
	public string UserName = string.Empty;
	public long Money;
	public int Level;
	public string Avatar = string.Empty;
	public int Rank;
	public int Type;

	public void PasterDataInGame (IDictionary data, int type)
	{
		Type = type;
		Id = int.Parse (data ["uid"].ToString ());
		UserName = data ["a"].ToString ();
		Money = long.Parse (data ["30"].ToString ());
		Level = int.Parse (data ["level"].ToString ());
		Avatar = data ["avatar"] == null ? string.Empty : data ["avatar"].ToString ();
		Rank = int.Parse (data ["rank"].ToString ());
	}
}
