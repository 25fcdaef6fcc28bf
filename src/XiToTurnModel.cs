using System.Collections;

/// <summary>
/// A bet turn of Xi To and Lieng (mid 1104): who acted ("3"), with what ("25", TextBetTypeComponent's
/// codes: -1 fold, 0 check, 1 call, 2 raise, 3 all-in), and who plays next ("nextID") within the new
/// limits ("28", "29").
/// Action 10 is not a bet: it resends the player's own hand in "11" and carries nothing else.
/// </summary>
public class XiToTurnModel {
	public int action;
	public string cards = string.Empty;

	public int CurID;
	public int NextID;
	public long MinBet;
	public long MaxBet;
	public long TotalBet;
	public long CurBet;
	public long Cash;
	public bool IsFold;
	public int BetType;

	public void PasterData (IDictionary response)
	{
		if (response ["action"] != null) {
			action = int.Parse (response ["action"].ToString ());
		}
		if (response ["11"] != null) {
			cards = response ["11"].ToString ();
		}
		if (action == 10) {
			return;
		}
		CurID = int.Parse (response ["3"].ToString ());
		NextID = int.Parse (response ["nextID"].ToString ());
		MinBet = long.Parse (response ["28"].ToString ());
		MaxBet = long.Parse (response ["29"].ToString ());
		TotalBet = long.Parse (response ["22"].ToString ());
		CurBet = long.Parse (response ["23"].ToString ());
		Cash = long.Parse (response ["2"].ToString ());
		IsFold = bool.Parse (response ["fold"].ToString ());
		BetType = int.Parse (response ["25"].ToString ());
	}
}
