using UnityEngine;

/// <summary>
/// The lucky spin wheel: startWheel turns it a few full turns and stops it at the given angle,
/// slowing down, then calls back FinishWheel on the LuckySpinController of the object tagged "BG".
/// </summary>
public class LuckySpinWheel : MonoBehaviour {

	[SerializeField]
	float Duration = 3f;

	[SerializeField]
	int Turns = 4;

	float angleFrom;
	float angleTo;
	float time;
	bool spinning;

	public void startWheel(float angle)
	{
		angleFrom = transform.localEulerAngles.z % 360f;
		angleTo = 360f * Turns + angle;
		time = 0;
		spinning = true;
	}

	void Update()
	{
		if (!spinning) {
			return;
		}
		time += Time.deltaTime;
		float t = Mathf.Clamp01 (time / Duration);
		float eased = 1f - (1f - t) * (1f - t);
		transform.localEulerAngles = new Vector3 (0f, 0f, Mathf.Lerp (angleFrom, angleTo, eased));
		if (t >= 1f) {
			spinning = false;
			GameObject.FindGameObjectWithTag ("BG").GetComponent<LuckySpinController> ().FinishWheel ();
		}
	}
}
