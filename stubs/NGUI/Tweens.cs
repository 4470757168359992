// Stands in for NGUI's tweens: UITweener with TweenPosition, TweenAlpha, TweenScale, TweenRotation.
using System;
using System.Collections.Generic;
using UnityEngine;

// An enabled tween runs each frame (Time.deltaTime) from its factor towards the end of its direction;
// a Once tween then disables itself and runs onFinished. A disabled tween waits for Play.
public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut }
	public enum Style { Once, Loop, PingPong }

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public float delay;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float mFactor, mDir = 1f, mWait;
	bool mStarted;

	protected virtual void Update()
	{
		float dt = Time.deltaTime;
		if (!mStarted) { mStarted = true; mWait = delay; }
		if (mWait > 0f) { mWait -= dt; if (mWait > 0f) return; dt = -mWait; }
		mFactor += mDir * (duration > 0f ? dt / duration : 1f);
		if (style == Style.Loop) { if (mFactor > 1f) mFactor -= (float)Math.Floor(mFactor); else if (mFactor < 0f) mFactor += 1f + (float)Math.Floor(-mFactor); }
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f) { mFactor = 2f - mFactor; mDir = -mDir; }
			else if (mFactor < 0f) { mFactor = -mFactor; mDir = -mDir; }
		}
		bool done = style == Style.Once && (mDir > 0f ? mFactor >= 1f : mFactor <= 0f);
		mFactor = Mathf.Clamp01(mFactor);
		Sample(mFactor);
		if (!done) return;
		enabled = false;
		EventDelegate.Execute(onFinished);
	}

	public void Sample(float f)
	{
		const float pi = (float)Math.PI;
		if (method == Method.EaseIn) f = 1f - MathF.Sin(0.5f * pi * (1f - f));
		else if (method == Method.EaseOut) f = MathF.Sin(0.5f * pi * f);
		else if (method == Method.EaseInOut) f = f - MathF.Sin(2f * pi * f) / (2f * pi);
		OnUpdate(f);
	}

	protected abstract void OnUpdate(float factor);

	public void Play(bool forward) { mDir = forward ? 1f : -1f; enabled = true; }
	public void PlayForward() { Play(true); }
	public void PlayReverse() { Play(false); }

	// Back to the start of the current direction (0 forward, 1 reverse), delay included.
	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = mDir < 0f ? 1f : 0f;
		Sample(mFactor);
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	protected override void OnUpdate(float f) { transform.localPosition = from + (to - from) * f; }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;
	protected override void OnUpdate(float f) { transform.localScale = from + (to - from) * f; }
}

public class TweenRotation : UITweener
{
	public Vector3 from, to;
	protected override void OnUpdate(float f) { transform.localRotation = Quaternion.Euler(from + (to - from) * f); }
}

// Fades the widget or panel on the same object.
public class TweenAlpha : UITweener
{
	public float from = 1f, to = 1f;
	UIRect mRect;
	protected override void OnUpdate(float f)
	{
		if (mRect == null) mRect = GetComponent<UIRect>();
		if (mRect != null) mRect.alpha = from + (to - from) * f;
	}
}
