using System.Collections;

/// <summary>
/// A player's result in a Tien Len match: the cards left in hand ("11"), the money won or lost
/// ("win") and the text shown over the seat ("note").
/// </summary>
public class EndResultModel {
	public long uid;
	public string cards = string.Empty;
	public long money;
	public string note = string.Empty;

	public void PasterData (IDictionary data)
	{
		uid = long.Parse (data ["uid"].ToString ());
		cards = data ["11"] == null ? string.Empty : data ["11"].ToString ();
		money = long.Parse (data ["win"].ToString ());
		note = data ["note"] == null ? string.Empty : data ["note"].ToString ();
	}
}
