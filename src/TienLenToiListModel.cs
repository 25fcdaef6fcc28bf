using System.Collections;
using System.Collections.Generic;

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

	/// <summary>
	/// Fills list from the reply's "toi" entries (emptied when there are none).
	/// </summary>
	public static void PasterDataList (IDictionary response, List<TienLenToiListModel> list)
	{
		list.Clear ();
		if (response ["toi"] == null) {
			return;
		}
		IList items = (IList)response ["toi"];
		for (int i = 0; i < items.Count; i++) {
			TienLenToiListModel toi = new TienLenToiListModel ();
			toi.PasterData ((IDictionary)items [i]);
			list.Add (toi);
		}
	}
}
