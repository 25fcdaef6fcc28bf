/// <summary>
/// State of the Tai Xiu round the popup shows. TaiXiuPopupController fills it from the join (1105),
/// bet (100), end-bet (102) and result (103) replies. Status 1 waits for a round, 2 takes bets.
/// </summary>
[System.Serializable]
public class TaiXiuModel {
	public string MatchID = string.Empty;
	public int MatchNumb;
	public int MatchStatus;
	public int TimeRemain;
	// "#"-separated results of the last rounds, 1 Tai and 2 Xiu; emptied once drawn.
	public string History = string.Empty;

	public int NumbTai;
	public int NumbXiu;
	public double TotalTaiBet;
	public double TotalXiuBet;
	// The player's own stake on each side.
	public long TaiBet;
	public long XiuBet;
}
