// Stand-in for NGUI's UITweener, TweenPosition and TypewriterEffect (Tasharen's NGUI plug-in, not available here), written from the game's calls.
using System.Collections.Generic;
using UnityEngine;

// Moves a value from "from" to "to" over duration seconds (after delay) of game time, shaped by animationCurve; then stops (Once) or starts over (Loop, PingPong) and runs onFinished.
public abstract class UITweener : MonoBehaviour
{
	public enum Style
	{
		Once,
		Loop,
		PingPong,
	}

	public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));
	public Style style = Style.Once;
	public float delay = 0f;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float mElapsed = 0f;

	protected abstract void OnUpdate(float factor);

	void Sample(float t)
	{
		OnUpdate(animationCurve != null ? animationCurve.Evaluate(t) : t);
	}

	void Update()
	{
		mElapsed += Time.deltaTime;
		if (mElapsed < delay)
			return;

		float t = duration > 0f ? (mElapsed - delay) / duration : 1f;
		if (style == Style.Once)
		{
			if (t < 1f)
			{
				Sample(t);
				return;
			}
			Sample(1f);
			enabled = false;
			EventDelegate.Execute(onFinished);
			return;
		}

		if (style == Style.Loop)
			t -= Mathf.FloorToInt(t);
		else
		{
			t %= 2f;
			if (t > 1f)
				t = 2f - t;
		}
		Sample(t);
	}

	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null)
			comp = go.AddComponent<T>();
		comp.style = Style.Once;
		comp.duration = duration;
		comp.mElapsed = 0f;
		comp.enabled = true;
		return comp;
	}

	protected void FinishAtOnce()
	{
		if (duration > 0f)
			return;
		Sample(1f);
		enabled = false;
		EventDelegate.Execute(onFinished);
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor)
	{
		transform.localPosition = from * (1f - factor) + to * factor;
	}

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition comp = Begin<TweenPosition>(go, duration);
		comp.from = go.transform.localPosition;
		comp.to = pos;
		comp.FinishAtOnce();
		return comp;
	}
}

// Shows its label's text a character at a time, charsPerSecond of them a second (colour and style codes at once), then runs onFinished.
public class TypewriterEffect : MonoBehaviour
{
	public int charsPerSecond = 20;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	UILabel mLabel;
	string mFullText = string.Empty;
	int mOffset = 0;
	float mElapsed = 0f;
	bool mReset = true;
	bool mActive = false;

	void OnEnable()
	{
		mReset = true;
		mActive = true;
	}

	public void ResetToBeginning()
	{
		mReset = true;
		mActive = true;
		Update();
	}

	void Update()
	{
		if (!mActive)
			return;

		if (mReset)
		{
			mReset = false;
			mLabel = GetComponent<UILabel>();
			mFullText = mLabel.text;
			mOffset = 0;
			mElapsed = 0f;
		}
		else
		{
			mElapsed += Time.deltaTime;
		}

		int shown = charsPerSecond > 0 ? Mathf.FloorToInt(mElapsed * charsPerSecond) : mFullText.Length;
		int count = 0;
		mOffset = 0;
		while (mOffset < mFullText.Length)
		{
			int symbol = UILabel.ParseSymbol(mFullText, mOffset);
			if (symbol > 0)
			{
				mOffset += symbol;
				continue;
			}
			if (count == shown)
				break;
			mOffset++;
			count++;
		}
		mLabel.text = mFullText.Substring(0, mOffset);

		if (mOffset >= mFullText.Length)
		{
			mActive = false;
			EventDelegate.Execute(onFinished);
		}
	}

	public void Finish()
	{
		if (!mActive)
			return;
		mActive = false;
		if (mLabel != null && !mReset)
			mLabel.text = mFullText;
		EventDelegate.Execute(onFinished);
	}
}
