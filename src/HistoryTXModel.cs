using System.Collections;

/// <summary>
/// One line of the player's Tai Xiu betting history (a row of the mid 108 list). MoneyBet is signed
/// like a bet: positive on Tai, negative on Xiu. Pot is the side that won: 0 not decided yet, 1 Tai,
/// 2 Xiu.
/// </summary>
public class HistoryTXModel {
	public string MatchID = string.Empty;
	public int MatchNum;
	public string Time = string.Empty;
	public long MoneyBet;
	public int Pot;
	public string Result = string.Empty;
	public long WinMoney;

	public void PasterData (IDictionary data)
	{
		MatchID = data ["match_id"].ToString ();
		MatchNum = int.Parse (data ["num"].ToString ());
		Time = data ["time"].ToString ();
		MoneyBet = long.Parse (data ["bet"].ToString ());
		Pot = int.Parse (data ["pot"].ToString ());
		Result = data ["result"].ToString ();
		WinMoney = long.Parse (data ["win"].ToString ());
	}
}
