/*
 * Shows one dot in a result history: setHistoryTaiXiu picks gray for 0, black for 1 and white for
 * any other result, and SetSelect shows or hides the selection border.
 */
using UnityEngine;

public class TaiXiuHistoryItem : MonoBehaviour {
	[SerializeField]
	private GameObject boderSelect;
	[SerializeField]
	private Sprite Dot_Black;
	[SerializeField]
	private Sprite Dot_White;
	[SerializeField]
	private Sprite Dot_Gray;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	public void SetSelect (bool select) {
		boderSelect.SetActive(select);
	}
	public void setHistoryTaiXiu (int result)
	{
		if (result == 0) {
			GetComponent<UIWidgets.ImageAdvanced> ().sprite = Dot_Gray;
		} else if (result == 1) {
			GetComponent<UIWidgets.ImageAdvanced> ().sprite = Dot_Black;
		} else
			GetComponent<UIWidgets.ImageAdvanced> ().sprite = Dot_White;
	}
}
