using System.Collections;

/// <summary>
/// A Tien Len player who has finished ("toi") and the place they finished in.
/// </summary>
public class TienLenToiListModel {
	public int uid;
	public int rank;

	public void PasterData (IDictionary data)
	{
		uid = int.Parse (data ["uid"].ToString ());
		rank = int.Parse (data ["rank"].ToString ());
	}
}
