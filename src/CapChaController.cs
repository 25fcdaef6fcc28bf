/*
 * Clears the captcha input, then sends a new captcha request through the UDPConnection singleton.
 */
using UnityEngine;
using UnityEngine.UI;

public class CapChaController : MonoBehaviour {

	[SerializeField]
	public Text LblCapCha;

	[SerializeField]
	public InputField TxtCapCha;

	void Start()
	{
		
	}

	public void ReloadCapChaAction()
	{
		TxtCapCha.text = string.Empty;
		UDPConnection.getInstance ().sendRequest (RequestDataModel.GetCapCha());
	}
}
