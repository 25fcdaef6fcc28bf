using UnityEngine;

/// <summary>
/// A Poker seat: the dealer or blind marker (Dealer, its text set through DealerPokerControler)
/// and the seat's result at the end of a hand.
/// </summary>
public class PokerPlayerControler : IngamePlayerController
{
	[SerializeField]
	public GameObject Dealer;

	/// <summary>
	/// Win or lose mark and the money the hand gave the player.
	/// </summary>
	public void EndgamePokerStatus (PokerEndModel _endUserData)
	{
		EndgameStatus (_endUserData.WinMoney);
		ShowMoney (_endUserData.WinMoney);
	}
}
