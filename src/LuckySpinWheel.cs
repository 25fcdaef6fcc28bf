using UnityEngine;

/// <summary>
/// The lucky spin wheel: turns onto the given angle, then tells the scene's LuckySpinController
/// (on the object tagged BG) that it stopped.
/// </summary>
public class LuckySpinWheel : MonoBehaviour {

	public void startWheel (int angle)
	{
		TweenRotation tw = TweenRotation.Begin (gameObject, 3f, Quaternion.Euler (0f, 0f, angle));
		tw.onFinished.Clear ();
		EventDelegate.Add (tw.onFinished, () => GameObject.FindGameObjectWithTag ("BG").GetComponent<LuckySpinController> ().FinishWheel ());
	}
}
