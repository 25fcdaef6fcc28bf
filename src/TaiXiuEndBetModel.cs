using System;
using System.Collections;

/// <summary>
/// End of betting in a Tai Xiu round (mid 102). Each side arrives as "count#total", as in the join
/// and bet replies; "c" is the player's remaining stake, signed like a bet (positive Tai, negative
/// Xiu), "d" what the house gave back to balance the sides and "5" the balance after it.
/// </summary>
public class TaiXiuEndBetModel {
	public int NumbTaiBet;
	public int NumbXiuBet;
	public double TotalTaiBet;
	public double TotalXiuBet;
	public long MoneyBet;
	public double MoneyReject;
	public long Cash;

	public void PasterData (IDictionary response)
	{
		string[] separator = {"#"};
		string[] tai = response ["a"].ToString ().Split (separator, StringSplitOptions.RemoveEmptyEntries);
		if (tai.Length == 2) {
			NumbTaiBet = int.Parse (tai [0]);
			TotalTaiBet = double.Parse (tai [1]);
		}
		string[] xiu = response ["b"].ToString ().Split (separator, StringSplitOptions.RemoveEmptyEntries);
		if (xiu.Length == 2) {
			NumbXiuBet = int.Parse (xiu [0]);
			TotalXiuBet = double.Parse (xiu [1]);
		}
		MoneyBet = long.Parse (response ["c"].ToString ());
		MoneyReject = double.Parse (response ["d"].ToString ());
		Cash = long.Parse (response ["5"].ToString ());
	}
}
