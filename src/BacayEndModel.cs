using System.Collections;

/// <summary>
/// A player's result at the end of a Ba Cay match (an entry of "33" in mid 1114): the three cards
/// shown ("21"), the points they make ("point", text such as "7 điểm"), the money won or lost and
/// the balance after it.
/// </summary>
public class BacayEndModel {
	public int Uid;
	public long Cash;
	public string cards = string.Empty;
	public string Point = string.Empty;
	public long WinMoney;
	public bool OutGame;

	public void PasterDataMatchEnd (IDictionary data)
	{
		Uid = int.Parse (data ["uid"].ToString ());
		Cash = long.Parse (data ["30"].ToString ());
		cards = data ["21"] == null ? string.Empty : data ["21"].ToString ();
		Point = data ["point"] == null ? string.Empty : data ["point"].ToString ();
		WinMoney = long.Parse (data ["win"].ToString ());
		OutGame = bool.Parse (data ["out"].ToString ());
	}
}
