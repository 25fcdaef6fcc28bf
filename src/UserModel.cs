/*
 * Reads player data from server reply dictionaries into one object that serves as both the
 * logged-in account and a table seat. PasterDataLogin and PasterDataInGame both start with
 * PasterDataPlayer for the shared keys: uid, name "a", money "30", level and avatar. Login then
 * reads the profile strings, the unread count and the admin flag. The in-game parser then reads
 * optional seat flags, the bet "23" and the cards "11".
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// A player: the logged-in account (PasterDataLogin) or a seat at a table (the in-game parsers).
/// </summary>
public class UserModel {
	public int Uid;
	public string UserName = string.Empty;
	public long Money;
	public int Level;
	public string Avatar = string.Empty;
	public string EmailAdress = string.Empty;
	public string PhoneNumber = string.Empty;
	public string Birthday = string.Empty;
	public string Sex = string.Empty;
	public int UnreadMsg;

	public bool Owner;
	public bool Ready;
	public bool IsOutGame;
	public bool IsObserve;
	public bool IsFold;
	public int Seat;
	public long MoneyBet;
	public string Cards = string.Empty;
	public int CardType;
	public string ForcusCard = string.Empty;
	public bool isOpenCard;
	public GameObject PlayerUI;

	/// <summary>
	/// A missing key or a null value gives string.Empty, so these string fields never become null
	/// from a reply.
	/// </summary>
	static string GetString(IDictionary data, string key)
	{
		return data [key] == null ? string.Empty : data [key].ToString ();
	}

	/// <summary>
	/// The keys "uid", "30" and "level" are required: if one is absent, ToString on null throws,
	/// and a non-numeric value makes Parse throw. Name and avatar may be absent.
	/// </summary>
	void PasterDataPlayer(IDictionary data)
	{
		Uid = int.Parse (data ["uid"].ToString ());
		UserName = GetString (data, "a");
		Money = long.Parse (data ["30"].ToString ());
		Level = int.Parse (data ["level"].ToString ());
		Avatar = GetString (data, "avatar");
	}

	public void PasterDataLogin(IDictionary response)
	{
		PasterDataPlayer (response);
		EmailAdress = GetString (response, "email");
		PhoneNumber = GetString (response, "phone");
		Birthday = GetString (response, "birthday");
		Sex = GetString (response, "sex");
		// The keys "unread" and "admin" are required as well. The admin flag goes to the shared
		// BaseGameController.appConfig, not to this object, so each login overwrites it.
		UnreadMsg = int.Parse (response ["unread"].ToString ());
		BaseGameController.appConfig.admin = bool.Parse (response ["admin"].ToString ());
	}

	/// <summary>
	/// Each seat field is set only when its key is present, so an object that is parsed again keeps
	/// earlier values for the keys that are absent. None of the parsers set Owner, Seat, CardType,
	/// ForcusCard, isOpenCard or IsOutGame.
	/// </summary>
	public void PasterDataInGame(IDictionary data)
	{
		PasterDataPlayer (data);
		if (data ["ready"] != null) {
			Ready = bool.Parse (data ["ready"].ToString ());
		}
		if (data ["observe"] != null) {
			IsObserve = bool.Parse (data ["observe"].ToString ());
		}
		if (data ["fold"] != null) {
			IsFold = bool.Parse (data ["fold"].ToString ());
		}
		if (data ["23"] != null) {
			MoneyBet = long.Parse (data ["23"].ToString ());
		}
		if (data ["11"] != null) {
			Cards = data ["11"].ToString ();
		}
	}

	/// <summary>
	/// The joined, poker and phom variants read exactly the same keys as PasterDataInGame.
	/// </summary>
	public void PasterDataJoined(IDictionary response)
	{
		PasterDataInGame (response);
	}

	public void PasterDataInGamePoker(IDictionary data)
	{
		PasterDataInGame (data);
	}

	public void PasterDataInGamePhom(IDictionary data)
	{
		PasterDataInGame (data);
	}
}
