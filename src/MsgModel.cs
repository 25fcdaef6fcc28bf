using System.Collections;

/// <summary>
/// A message of the inbox. "id" is what the read request (mid 1504) sends back.
/// </summary>
public class MsgModel {
	public int Id;
	public string Sender = string.Empty;
	public string Avatar = string.Empty;
	public string Msg = string.Empty;
	public bool Read;

	public void PasterData (IDictionary data)
	{
		Id = int.Parse (data ["id"].ToString ());
		Sender = data ["sender"].ToString ();
		Avatar = data ["avatar"] == null ? string.Empty : data ["avatar"].ToString ();
		Msg = data ["msg"].ToString ();
		Read = bool.Parse (data ["read"].ToString ());
	}
}
