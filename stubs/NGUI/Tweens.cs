// Stand-in for NGUI (tweens: UITweener, TweenPosition, TweenColor, TweenAlpha, SpringPanel): plain, draws nothing;
// the tweens move their values over time in Update, from the frame time the Unity stand-in gives.
using System;
using UnityEngine;

// Runs a factor from 0 to 1 (forward) or 1 to 0 (reversed) over duration seconds, after delay seconds, and hands
// the eased value to OnUpdate. Once: ends exactly on its end and disables itself; enabling or playing it again
// after that starts it over (delay included). Loop: lands on the end for one frame, then goes on from the start.
// PingPong: lands on each end for one frame, then turns. With ignoreTimeScale the real frame time is used, so the
// tween runs while the game is paused.
public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut }

	public Style style = Style.Once;
	public Method method = Method.Linear;
	public float duration = 1f;
	public float delay = 0f;
	public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));
	// Applies the easing twice, for a steeper start and/or end.
	public bool steeperCurves = false;
	public bool ignoreTimeScale = true;

	float mFactor = 0f;
	bool mForward = true;
	float mWaited = 0f;
	bool mFinished = false;

	// Where the tween is, 0 (start) to 1 (end), before easing.
	public float factor { get { return mFactor; } }
	public bool isForward { get { return mForward; } }

	// Sets the direction and runs the tween (from where it is, or over again if it had finished).
	public void Play(bool forward)
	{
		mForward = forward;
		if (mFinished) Restart();
		enabled = true;
	}

	// Back to the start of the current direction, with the delay to wait again.
	protected void Restart()
	{
		mFactor = mForward ? 0f : 1f;
		mWaited = 0f;
		mFinished = false;
	}

	void OnEnable()
	{
		if (mFinished) Restart();
	}

	void Update()
	{
		float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (mWaited < delay)
		{
			mWaited += dt;
			if (mWaited < delay) return;
			dt = mWaited - delay;
		}
		float step = duration > 0f ? dt / duration : 2f;
		float last = mFactor;
		mFactor += mForward ? step : -step;
		// Within a hair of an end counts as on it, so float sums of frame times end on the frame they should.
		bool atEnd = mForward ? mFactor >= 1f - 1e-4f : mFactor <= 1e-4f;
		bool finished = false;
		if (style == Style.Once)
		{
			if (atEnd) { mFactor = mForward ? 1f : 0f; finished = true; }
		}
		else if (style == Style.Loop)
		{
			if (atEnd && mFactor != last)
			{
				if (last == (mForward ? 1f : 0f)) mFactor -= (float)Math.Floor(mFactor);
				else mFactor = mForward ? 1f : 0f;
			}
		}
		else if (atEnd)
		{
			mFactor = mForward ? 1f : 0f;
			if (step > 0f) mForward = !mForward;
		}
		Sample(mFactor, finished);
		if (finished)
		{
			mFinished = true;
			enabled = false;
		}
	}

	// Applies the value for factor f now.
	protected void Sample(float f, bool isFinished)
	{
		float v = f <= 0f ? 0f : f >= 1f ? 1f : Ease(f);
		if (steeperCurves && v > 0f && v < 1f) v = Ease(v);
		if (animationCurve != null) v = animationCurve.Evaluate(v);
		OnUpdate(v, isFinished);
	}

	float Ease(float f)
	{
		switch (method)
		{
			case Method.EaseIn: return 1f - (float)Math.Cos(f * Math.PI * 0.5);
			case Method.EaseOut: return (float)Math.Sin(f * Math.PI * 0.5);
			case Method.EaseInOut: return f - (float)(Math.Sin(f * Math.PI * 2.0) / (Math.PI * 2.0));
			default: return f;
		}
	}

	// factor here is the eased value: 0 is the start value, 1 the end value (other values may overshoot).
	protected abstract void OnUpdate(float factor, bool isFinished);

	// Starts a tween of type T on go over duration: gets or adds it and runs it forward from the start.
	// The caller sets from/to before the first frame; a duration of 0 or less ends it on its end value at once.
	protected static T Prepare<T>(GameObject go, float duration) where T : UITweener
	{
		T tween = go.GetComponent<T>();
		if (tween == null) tween = go.AddComponent<T>();
		tween.duration = duration;
		tween.mForward = true;
		tween.Restart();
		tween.enabled = true;
		return tween;
	}

	protected static T Finish<T>(T tween) where T : UITweener
	{
		if (tween.duration <= 0f)
		{
			tween.mFactor = 1f;
			tween.Sample(1f, true);
			tween.mFinished = true;
			tween.enabled = false;
		}
		return tween;
	}

	// The colour of the UIWidget on the same object, or, without one, of the Renderer's material.
	protected Color tintColor
	{
		get
		{
			UIWidget w = GetComponent<UIWidget>();
			if (w != null) return w.color;
			Renderer r = GetComponent<Renderer>();
			return r != null ? r.material.color : Color.white;
		}
		set
		{
			UIWidget w = GetComponent<UIWidget>();
			if (w != null) { w.color = value; return; }
			Renderer r = GetComponent<Renderer>();
			if (r != null) r.material.color = value;
		}
	}

	// Exact ends at 0 and 1, so a finished tween sits exactly on its value.
	protected static float Lerp(float from, float to, float t) { return t == 1f ? to : t == 0f ? from : from + (to - from) * t; }
	protected static Vector3 Lerp(Vector3 from, Vector3 to, float t) { return t == 1f ? to : t == 0f ? from : from + (to - from) * t; }
	protected static Color Lerp(Color from, Color to, float t)
	{
		if (t == 1f) return to;
		if (t == 0f) return from;
		return new Color(Lerp(from.r, to.r, t), Lerp(from.g, to.g, t), Lerp(from.b, to.b, t), Lerp(from.a, to.a, t));
	}
}

// Moves transform.localPosition from `from` to `to`.
public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor, bool isFinished) { transform.localPosition = Lerp(from, to, factor); }

	// From the object's current localPosition to pos over duration seconds.
	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition tween = Prepare<TweenPosition>(go, duration);
		tween.from = go.transform.localPosition;
		tween.to = pos;
		return Finish(tween);
	}
}

// Colours the UIWidget on the same object, or, without one, the Renderer's material.
public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	public Color color { get { return tintColor; } set { tintColor = value; } }

	protected override void OnUpdate(float factor, bool isFinished) { color = Lerp(from, to, factor); }
}

// Changes the alpha of the UIWidget's colour on the same object (or, without one, of the Renderer's material).
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	public float alpha
	{
		get { return tintColor.a; }
		set { Color c = tintColor; c.a = value; tintColor = c; }
	}

	protected override void OnUpdate(float factor, bool isFinished) { alpha = Lerp(from, to, factor); }

	// From the current alpha to alpha over duration seconds.
	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha tween = Prepare<TweenAlpha>(go, duration);
		tween.from = tween.alpha;
		tween.to = alpha;
		return Finish(tween);
	}
}

// Springs the object's localPosition to target: each frame it covers 1 - e^(-strength * dt) of the way, and within
// 0.01 units it lands on target and disables itself. Runs on the real frame time, like the HUD's tweens.
public class SpringPanel : MonoBehaviour
{
	public Vector3 target;
	public float strength = 10f;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}

	void Update()
	{
		float k = 1f - (float)Math.Exp(-strength * Time.unscaledDeltaTime);
		Vector3 p = Vector3.Lerp(transform.localPosition, target, k);
		if ((p - target).magnitude < 0.01f)
		{
			transform.localPosition = target;
			enabled = false;
		}
		else transform.localPosition = p;
	}
}
