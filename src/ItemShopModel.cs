using System.Collections;

/// <summary>
/// One offer of the shop: its price, the game money it gives and the bonus percent.
/// </summary>
public class ItemShopModel {
	public int Id;
	public long Money;
	public long VirtualAmt;
	public int percentRate;
	public string Syntax1;
	public string Syntax2;
	public long Number;

	public void PasterDataInGame(IDictionary info)
	{
		Id = int.Parse (info ["id"].ToString ());
		Money = long.Parse (info ["money"].ToString ());
		VirtualAmt = long.Parse (info ["virtualAmt"].ToString ());
		percentRate = int.Parse (info ["rate"].ToString ());
		if (info ["syntax1"] != null) {
			Syntax1 = info ["syntax1"].ToString ();
			Syntax2 = info ["syntax2"].ToString ();
			Number = long.Parse (info ["number"].ToString ());
		}
	}
}
