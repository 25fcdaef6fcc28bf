using System.Collections;

/// <summary>
/// A player's standing after a match: balance ("30") and whether they are out of the game for lack
/// of money ("out").
/// </summary>
public class EndPlayerModel {
	public long uid;
	public double cash;
	public bool outGame;

	public void PasterData (IDictionary data)
	{
		uid = long.Parse (data ["uid"].ToString ());
		cash = double.Parse (data ["30"].ToString ());
		outGame = bool.Parse (data ["out"].ToString ());
	}
}
