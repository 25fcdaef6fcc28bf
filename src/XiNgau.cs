using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One die of the Tai Xiu result: ve1 to ve6 draw the face with that many pips.
/// </summary>
public class XiNgau : MonoBehaviour {

	[SerializeField]
	private Image ImgDice;
	[SerializeField]
	private Sprite Face1;
	[SerializeField]
	private Sprite Face2;
	[SerializeField]
	private Sprite Face3;
	[SerializeField]
	private Sprite Face4;
	[SerializeField]
	private Sprite Face5;
	[SerializeField]
	private Sprite Face6;

	public void ve1 ()
	{
		ShowFace (Face1);
	}

	public void ve2 ()
	{
		ShowFace (Face2);
	}

	public void ve3 ()
	{
		ShowFace (Face3);
	}

	public void ve4 ()
	{
		ShowFace (Face4);
	}

	public void ve5 ()
	{
		ShowFace (Face5);
	}

	public void ve6 ()
	{
		ShowFace (Face6);
	}

	void ShowFace (Sprite face)
	{
		ImgDice.sprite = face;
		ImgDice.enabled = true;
	}
}
