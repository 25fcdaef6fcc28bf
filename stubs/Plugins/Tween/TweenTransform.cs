// Stand-in for NGUI's TweenTransform: moves, turns and scales an object between two transforms.
using UnityEngine;

public class TweenTransform : UITweener
{
	[System.NonSerialized] public Transform from;
	[System.NonSerialized] public Transform to;

	Vector3 startPos;
	Quaternion startRot;
	Vector3 startScale;

	protected override void OnUpdate(float f, bool isFinished)
	{
		if (to == null || (to == transform && (from == null || from == transform)))
			return;
		Vector3 pos = from != null ? from.position : startPos;
		Quaternion rot = from != null ? from.rotation : startRot;
		Vector3 scale = from != null ? from.localScale : startScale;
		if (f >= 1f)
		{
			pos = to.position;
			rot = to.rotation;
			scale = to.localScale;
		}
		else if (f > 0f)
		{
			pos = Vector3.Lerp(pos, to.position, f);
			rot = Slerp(rot, to.rotation, f);
			scale = Vector3.Lerp(scale, to.localScale, f);
		}
		transform.position = pos;
		transform.rotation = rot;
		transform.localScale = scale;
	}

	public static TweenTransform Begin(GameObject go, float duration, Transform to)
	{
		return Begin(go, duration, null, to);
	}

	public static TweenTransform Begin(GameObject go, float duration, Transform from, Transform to)
	{
		TweenTransform tween = Begin<TweenTransform>(go, duration);
		Transform t = go.transform;
		tween.startPos = t.position;
		tween.startRot = t.rotation;
		tween.startScale = t.localScale;
		tween.from = from;
		tween.to = to;
		return tween;
	}
}
