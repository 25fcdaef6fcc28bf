using System.Collections;

/// <summary>
/// A row of the friends lists (friends, or players to befriend): the player (login-reply keys) and
/// "online", 1 when connected.
/// </summary>
public class FriendModel {
	public int Id;
	public string UserName = string.Empty;
	public long Money;
	public int Level;
	public string Avatar = string.Empty;
	public int Online;

	public void PasterDataInGame (IDictionary data)
	{
		Id = int.Parse (data ["uid"].ToString ());
		UserName = data ["a"].ToString ();
		Money = long.Parse (data ["30"].ToString ());
		Level = int.Parse (data ["level"].ToString ());
		Avatar = data ["avatar"] == null ? string.Empty : data ["avatar"].ToString ();
		Online = int.Parse (data ["online"].ToString ());
	}
}
