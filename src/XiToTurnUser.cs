using System.Collections;

/// <summary>
/// One player of the "33" list in Xi To and Lieng: a new betting round (PasterData, the card just
/// dealt) or the end of the match (PasterDataMatchEnd, the whole hand and the result).
/// </summary>
public class XiToTurnUser {
	public int Uid;
	public long Cash;
	public string cards = string.Empty;
	public int CardType;
	// Cards of the hand that make its type, highlighted on the player's own hand.
	public string ForcusCards = string.Empty;

	public long WinMoney;
	public bool IsFold;
	public bool OutGame;

	static string GetString (IDictionary data, string key)
	{
		return data [key] == null ? string.Empty : data [key].ToString ();
	}

	public void PasterData (IDictionary data)
	{
		Uid = int.Parse (data ["uid"].ToString ());
		Cash = long.Parse (data ["30"].ToString ());
		cards = GetString (data, "11");
		if (data ["cardType"] != null) {
			CardType = int.Parse (data ["cardType"].ToString ());
		}
		ForcusCards = GetString (data, "focusCards");
	}

	public void PasterDataMatchEnd (IDictionary data)
	{
		PasterData (data);
		WinMoney = long.Parse (data ["win"].ToString ());
		IsFold = bool.Parse (data ["fold"].ToString ());
		OutGame = bool.Parse (data ["out"].ToString ());
	}
}
