using System.Collections;

/// <summary>
/// An invitation to a table (mid 1101): who invites, to which match of which game.
/// </summary>
public class InvitedModel {
	public string matchId;
	public int gameId;
	public string content;

	public void PasterDataRespone(IDictionary response)
	{
		matchId = response ["match_id"].ToString ();
		gameId = int.Parse (response ["v"].ToString ());
		content = response ["content"].ToString ();
	}
}
