using System.Collections;

/// <summary>
/// A news item of the events list: its text and date.
/// </summary>
public class EventModel {
	public int Id;
	public string Comment = string.Empty;
	public string Date = string.Empty;

	public void PasterData (IDictionary data)
	{
		Id = int.Parse (data ["id"].ToString ());
		Comment = data ["comment"].ToString ();
		Date = data ["date"].ToString ();
	}
}
