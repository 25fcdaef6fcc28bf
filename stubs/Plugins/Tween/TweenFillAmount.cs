// Stand-in for the game's TweenFillAmount tween: drives the fillAmount of the Image on the same object.
using UnityEngine;
using UnityEngine.UI;

public class TweenFillAmount : UITweener
{
	public float from = 1f;
	public float to = 0f;

	Image image;

	Image Target
	{
		get
		{
			if (image == null)
				image = GetComponent<Image>();
			return image;
		}
	}

	public float value
	{
		get { return Target != null ? Target.fillAmount : 0f; }
		set { if (Target != null) Target.fillAmount = value; }
	}

	protected override void OnUpdate(float f, bool isFinished)
	{
		value = f >= 1f ? to : f <= 0f ? from : Mathf.Lerp(from, to, f);
	}

	public static TweenFillAmount Begin(GameObject go, float duration, float fill)
	{
		TweenFillAmount tween = Begin<TweenFillAmount>(go, duration);
		tween.from = tween.value;
		tween.to = fill;
		return tween;
	}
}
