// Stand-in for NGUI's TweenRotation: turns transform.localRotation from its current value to a target.
using UnityEngine;

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Quaternion value
	{
		get { return transform.localRotation; }
		set { transform.localRotation = value; }
	}

	protected override void OnUpdate(float f, bool isFinished)
	{
		Quaternion a = Quaternion.Euler(from);
		Quaternion b = Quaternion.Euler(to);
		// Always slerps, while NGUI's default lerps each Euler angle.
		value = f >= 1f ? b : f <= 0f ? a : Slerp(a, b, f);
	}

	public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
	{
		TweenRotation tween = Begin<TweenRotation>(go, duration);
		tween.from = tween.value.eulerAngles;
		tween.to = rot.eulerAngles;
		return tween;
	}
}
