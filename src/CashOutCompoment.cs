/*
 * Fills one cash-out list cell from a CashOutModel: the name, the price formatted by
 * MPHelper.FormatGameMoney, and the public Id field.
 */
using UnityEngine;
using UnityEngine.UI;
using UIWidgetsSamples;   

public class CashOutCompoment : MonoBehaviour
{

	[SerializeField]
	public int Id;
	[SerializeField]
	private GameObject ImgBG;
	[SerializeField]
	private Text Name;
	[SerializeField]
	private Text Price;

	void Start ()
	{
	}

	void Update ()
	{
	}

	public void setDataCashOut (CashOutModel userData)
	{
		ListViewImagesComponent img = ImgBG.GetComponent<UIWidgetsSamples.ListViewImagesComponent> ();
		Debug.Log ("url image: " + userData.Url);
		// The image is only requested on a local-area-network connection. On any other connection
		// the cell keeps whatever image it already had.
		if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork) {
			ListViewImagesItem item = new ListViewImagesItem ();
			item.Url = userData.Url;
			// The requested item height is taken from the image's current rect height.
			item.Height = img.Image.rectTransform.sizeDelta.y;
			img.SetData (item);
		}
	
		Name.text = userData.Name;
		Price.text = MPHelper.FormatGameMoney (userData.Price);
		Id = userData.Id;
	}
}
