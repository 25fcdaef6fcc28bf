// Stand-in for NGUI's UITweener: the base of the Tween* components, driven by Update and Time.deltaTime.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	/// <summary>
	/// The methods stop at EaseInOut. NGUI also has BounceIn and BounceOut, and passes each sample
	/// through an animationCurve, which this stub lacks.
	/// </summary>
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut }
	public enum Style { Once, Loop, PingPong }

	public static UITweener current;

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public float delay;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float factor;
	float waited;
	float direction = 1f;
	bool playing;

	public float tweenFactor
	{
		get { return factor; }
		set { factor = Mathf.Clamp01(value); Sample(factor, false); }
	}

	public bool isPlaying { get { return playing && enabled; } }

	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T tween = go.GetComponent<T>();
		if (tween == null)
			tween = go.AddComponent<T>();
		tween.style = Style.Once;
		tween.duration = duration;
		tween.delay = 0f;
		tween.factor = 0f;
		tween.waited = 0f;
		tween.direction = 1f;
		tween.playing = true;
		tween.enabled = true;
		return tween;
	}

	public void Play(bool forward)
	{
		direction = forward ? 1f : -1f;
		waited = 0f;
		playing = true;
		enabled = true;
	}

	public void PlayForward()
	{
		Play(true);
	}

	public void PlayReverse()
	{
		Play(false);
	}

	public void ResetToBeginning()
	{
		factor = direction < 0f ? 1f : 0f;
		waited = 0f;
		Sample(factor, false);
	}

	public void Finish()
	{
		if (!playing)
			return;
		factor = direction < 0f ? 0f : 1f;
		Complete();
	}

	protected virtual void Update()
	{
		if (!playing)
			return;
		// Always uses scaled Time.deltaTime, whereas NGUI tweens can be set to ignore the time
		// scale.
		float dt = Time.deltaTime;
		if (waited < delay)
		{
			waited += dt;
			if (waited < delay)
				return;
			dt = waited - delay;
		}
		float step = duration > 0f ? dt / duration : 1f;
		factor += step * direction;
		if (style == Style.Loop)
		{
			if (factor > 1f)
				factor -= (float)Math.Floor(factor);
			else if (factor < 0f)
				factor += (float)Math.Ceiling(-factor);
		}
		else if (style == Style.PingPong)
		{
			if (factor > 1f)
			{
				factor = 2f - factor;
				direction = -direction;
			}
			else if (factor < 0f)
			{
				factor = -factor;
				direction = -direction;
			}
		}
		if (style == Style.Once && (direction > 0f ? factor >= 1f : factor <= 0f))
		{
			factor = Mathf.Clamp01(factor);
			Complete();
		}
		else
			Sample(factor, false);
	}

	void Complete()
	{
		Sample(factor, true);
		playing = false;
		enabled = false;
		UITweener previous = current;
		current = this;
		try
		{
			EventDelegate.Execute(onFinished);
		}
		finally
		{
			current = previous;
		}
	}

	public void Sample(float f, bool isFinished)
	{
		f = Mathf.Clamp01(f);
		float eased = f;
		switch (method)
		{
			case Method.EaseIn:
				eased = 1f - (float)Math.Sin(0.5 * Math.PI * (1f - f));
				break;
			case Method.EaseOut:
				eased = (float)Math.Sin(0.5 * Math.PI * f);
				break;
			case Method.EaseInOut:
				eased = f - (float)(Math.Sin(2.0 * Math.PI * f) / (2.0 * Math.PI));
				break;
		}
		if (f >= 1f)
			eased = 1f;
		else if (f <= 0f)
			eased = 0f;
		OnUpdate(eased, isFinished);
	}

	protected abstract void OnUpdate(float f, bool isFinished);

	protected static Quaternion Slerp(Quaternion a, Quaternion b, float t)
	{
		double dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
		float sign = 1f;
		if (dot < 0)
		{
			dot = -dot;
			sign = -1f;
		}
		double wa, wb;
		if (dot > 0.9995)
		{
			wa = 1 - t;
			wb = t;
		}
		else
		{
			double theta = Math.Acos(dot);
			double sin = Math.Sin(theta);
			wa = Math.Sin((1 - t) * theta) / sin;
			wb = Math.Sin(t * theta) / sin;
		}
		wb *= sign;
		Quaternion q = new Quaternion((float)(wa * a.x + wb * b.x), (float)(wa * a.y + wb * b.y), (float)(wa * a.z + wb * b.z), (float)(wa * a.w + wb * b.w));
		float len = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
		return len > 0f ? new Quaternion(q.x / len, q.y / len, q.z / len, q.w / len) : b;
	}
}
