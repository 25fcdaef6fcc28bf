using UnityEngine;

/// <summary>
/// The money popup: the card top-up form and the store offers.
/// </summary>
public class ShopController : MonoBehaviour {

	[SerializeField]
	MoneyController CardForm;

	public void CardSuccess()
	{
		CardForm.TxtSerial.text = string.Empty;
		CardForm.TxtPin.text = string.Empty;
	}
}
