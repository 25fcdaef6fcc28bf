using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One tab of the shop from mid 1001 (a card type, or 0 for the store) with its offers.
/// </summary>
public class ShopModel {
	public int Type;
	public string Name;
	public List<ItemShopModel> Items = new List<ItemShopModel> ();

	public void PasterDataInGame(IDictionary info)
	{
		Type = int.Parse (info ["type"].ToString ());
		Name = info ["name"].ToString ();
		Items.Clear ();
		IList items = (IList)info ["items"];
		for (int i = 0; i < items.Count; i++) {
			ItemShopModel item = new ItemShopModel ();
			item.PasterDataInGame ((IDictionary)items [i]);
			Items.Add (item);
		}
	}
}
