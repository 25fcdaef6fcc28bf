using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Stores;
using MiniJSON;

/// <summary>
/// The money popup: a tab per shop of mid 1001 (BaseGameController.ListShop) with its offers as
/// cells; a card tab shows the card top-up form, the store tab's offers are bought in the store.
/// </summary>
public class ShopController : MonoBehaviour {

	// The tab type of the store; any other type is a card type (MoneyController.IdCard).
	const int TypeStore = 0;

	[SerializeField]
	MoneyController CardForm;

	[SerializeField]
	GameObject TabCell;

	[SerializeField]
	Transform ListTab;

	[SerializeField]
	GameObject ShopCell;

	[SerializeField]
	Transform ListItem;

	int TabCount = -1;

	void Start ()
	{
		TabCell.SetActive (false);
		ShopCell.SetActive (false);
	}

	void Update ()
	{
		// The list of mid 1001 may come after the popup is open.
		if (TabCount != BaseGameController.ListShop.Count) {
			LoadTabs ();
		}
	}

	void LoadTabs ()
	{
		TabCount = BaseGameController.ListShop.Count;
		foreach (Transform child in ListTab) {
			Destroy (child.gameObject);
		}
		for (int i = 0; i < TabCount; i++) {
			int index = i;
			GameObject tab = Instantiate (TabCell, ListTab);
			tab.name = "Tab" + i;
			tab.GetComponent<Text> ().text = BaseGameController.ListShop [i].Name;
			tab.GetComponent<Button> ().onClick.AddListener (() => SelectTab (index));
			tab.SetActive (true);
		}
		if (TabCount > 0) {
			SelectTab (0);
		}
	}

	public void SelectTab (int index)
	{
		ShopModel shop = BaseGameController.ListShop [index];
		bool store = shop.Type == TypeStore;
		CardForm.gameObject.SetActive (!store);
		if (!store) {
			CardForm.SelectTap (shop.Type);
		}
		foreach (Transform child in ListItem) {
			Destroy (child.gameObject);
		}
		for (int i = 0; i < shop.Items.Count; i++) {
			GameObject cell = Instantiate (ShopCell, ListItem);
			cell.name = "Item" + shop.Items [i].Id;
			ShopCellCompoment item = cell.GetComponent<ShopCellCompoment> ();
			item.setDataShop (shop.Items [i]);
			if (store) {
				item.btnClick.onClick.AddListener (() => Store.Purchase (item.Id.ToString (), OnPurchase));
			}
			cell.SetActive (true);
		}
	}

	public void ChargeCardAction ()
	{
		string serial = CardForm.TxtSerial.text.Trim ();
		string pin = CardForm.TxtPin.text.Trim ();
		if (serial.Length == 0 || pin.Length == 0) {
			BaseGameController.topController.showNotificationmsg ("Vui lòng nhập số serial và mã thẻ.");
			return;
		}
		UDPConnection.getInstance ().sendRequest (RequestDataModel.ChargeCard (CardForm.IdCard, serial, pin));
	}

	void OnPurchase (string productId, PurchaseState state)
	{
		if (state != PurchaseState.Paid) {
			BaseGameController.topController.showNotificationmsg ("Giao dịch chưa được thanh toán.");
			return;
		}
		StartCoroutine (VerifyPurchase (productId));
	}

	// The paid purchase is checked and credited by the server at the config's verifyInAppUrl.
	IEnumerator VerifyPurchase (string productId)
	{
		JSONObject form = new JSONObject (JSONObject.Type.OBJECT);
		form.AddField ("uid", BaseGameController.myPlayer.Uid);
		form.AddField ("productId", productId);
		WWW verify = new WWW (BaseGameController.appConfig.gameConFig.UrlVerifyIAP + RequestDataModel.GetStringHttpRequest (form));
		while (!verify.isDone && verify.error == null) {
			yield return null;
		}
		if (verify.error == null) {
			BaseGameController.topController.PasterDataIapMoney ((IDictionary)Json.Deserialize (verify.text));
		} else {
			BaseGameController.topController.showNotificationmsg ("Có lỗi xảy ra, vui lòng thử lại sau.");
		}
	}

	public void CardSuccess()
	{
		CardForm.TxtSerial.text = string.Empty;
		CardForm.TxtPin.text = string.Empty;
	}
}
