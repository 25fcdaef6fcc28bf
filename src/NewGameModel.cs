using System.Collections;

/// <summary>
/// The table the player has just opened (mid 1100): the player is its owner.
/// </summary>
public class NewGameModel {
	public string Match_id;
	public long MinBet;
	public int Capacity;
	public long OwnerCash;

	public void pasterData(IDictionary response)
	{
		Match_id = response ["match_id"].ToString ();
		MinBet = long.Parse (response ["28"].ToString ());
		Capacity = int.Parse (response ["capacity"].ToString ());
		OwnerCash = long.Parse (response ["30"].ToString ());
	}
}
