using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The loading popup: a message under a spinner.
/// </summary>
public class LoadingController : MonoBehaviour {

	[SerializeField]
	public Text Content;

	public void ShowLoading(bool show)
	{
		gameObject.SetActive (show);
	}
}
