using System.Collections;

/// <summary>
/// A player's result at the end of a Poker hand (an entry of "h" in mid 112). Like the other Poker
/// player entries, "3" is the uid and "n" the balance; "b" is the player's two cards and "best" the
/// cards that make the hand, which the winner's seat and the board highlight.
/// </summary>
public class PokerEndModel {
	public int Uid;
	public long Cash;
	public string CardPlayer = string.Empty;
	public string cards = string.Empty;
	public int CardType;
	public long WinMoney;
	public bool IsFold;
	public bool OutGame;

	public void PasterDataMatchEnd (IDictionary data)
	{
		Uid = int.Parse (data ["3"].ToString ());
		Cash = long.Parse (data ["n"].ToString ());
		CardPlayer = data ["b"] == null ? string.Empty : data ["b"].ToString ();
		cards = data ["best"] == null ? string.Empty : data ["best"].ToString ();
		if (data ["cardType"] != null) {
			CardType = int.Parse (data ["cardType"].ToString ());
		}
		WinMoney = long.Parse (data ["win"].ToString ());
		IsFold = bool.Parse (data ["fold"].ToString ());
		OutGame = bool.Parse (data ["out"].ToString ());
	}
}
