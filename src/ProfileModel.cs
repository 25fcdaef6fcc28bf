using System.Collections;

/// <summary>
/// A player's profile (mid 1210). The player keys are those of the login reply; "sex" is 1 for a
/// man, "friend" is 1 when the player is already a friend of the one asking.
/// </summary>
public class ProfileModel {
	public int Uid;
	public string UserName = string.Empty;
	public long Money;
	public int Level;
	public long Experience;
	public int WinMatches;
	public int LoseMatches;
	public string Avatar = string.Empty;
	public string Birthday = string.Empty;
	public int Sex;
	public string PhoneNumber = string.Empty;
	public string EmailAdress = string.Empty;
	public int Friend;

	static string GetString (IDictionary data, string key)
	{
		return data [key] == null ? string.Empty : data [key].ToString ();
	}

	public void PasterDataInGame (IDictionary response)
	{
		Uid = int.Parse (response ["uid"].ToString ());
		UserName = GetString (response, "a");
		Money = long.Parse (response ["30"].ToString ());
		Level = int.Parse (response ["level"].ToString ());
		Experience = long.Parse (response ["exp"].ToString ());
		WinMatches = int.Parse (response ["win"].ToString ());
		LoseMatches = int.Parse (response ["lose"].ToString ());
		Avatar = GetString (response, "avatar");
		Birthday = GetString (response, "birthday");
		if (response ["sex"] != null) {
			Sex = int.Parse (response ["sex"].ToString ());
		}
		PhoneNumber = GetString (response, "phone");
		EmailAdress = GetString (response, "email");
		if (response ["friend"] != null) {
			Friend = int.Parse (response ["friend"].ToString ());
		}
	}
}
