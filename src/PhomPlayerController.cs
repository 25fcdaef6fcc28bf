using UnityEngine;

/// <summary>
/// A Phom seat: the common seat plus the melds the player lays down (EndPhomCardController).
/// </summary>
public class PhomPlayerController : IngamePlayerController
{
	// A Phom hand holds at most three melds.
	public const int MAX_PHOM = 3;

	[SerializeField]
	public GameObject PhomCardView;

	public EndPhomCardController GetEndPhomCard ()
	{
		if (PhomCardView == null) {
			return null;
		}
		EndPhomCardController endPhom = PhomCardView.GetComponent<EndPhomCardController> ();
		if (endPhom == null) {
			return null;
		}
		// Makes the meld slots when the view comes without them.
		while (endPhom.ListPhom.Count < MAX_PHOM) {
			GameObject slot = new GameObject ("Phom" + endPhom.ListPhom.Count);
			slot.AddComponent<RectTransform> ();
			slot.transform.SetParent (PhomCardView.transform, false);
			slot.transform.localPosition = new Vector3 (0f, -40f * endPhom.ListPhom.Count, 0f);
			slot.AddComponent<PhomPlayCardController> ();
			endPhom.ListPhom.Add (slot);
		}
		return endPhom;
	}

	/// <summary>
	/// Clears the seat for a new match, melds included.
	/// </summary>
	public void ResetPhomPlayer ()
	{
		ResetUI ();
	}

	/// <summary>
	/// The table resets its seats through ResetUI (BaseGamePlayController.ResetMatchUI): the melds go
	/// with the cards.
	/// </summary>
	public override void ResetUI ()
	{
		base.ResetUI ();
		EndPhomCardController endPhom = GetEndPhomCard ();
		if (endPhom == null) {
			return;
		}
		for (int i = 0; i < endPhom.ListPhom.Count; i++) {
			if (endPhom.ListPhom [i] != null) {
				endPhom.ListPhom [i].GetComponent<PhomPlayCardController> ().ClearPhomCard ();
			}
		}
	}

	/// <summary>
	/// The turn ring while the player is to draw or eat (CircularProgressImage.PhomBocBaiCounter).
	/// </summary>
	public void PhomBocBaiThinking ()
	{
		if (TimeCounter == null) {
			return;
		}
		TimeCounter.SetActive (true);
		TimeCounter.GetComponent<CircularProgressImage> ().PhomBocBaiCounter ();
	}
}
