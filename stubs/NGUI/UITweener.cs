// Stand-in for NGUI's UITweener (NGUI is not available here): while enabled, moves a factor 0..1 once over `duration` in unscaled time and applies from->to through the subclass, then runs onFinished.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	bool mStarted;
	int mLastFrame = -1;
	float mFactor;
	float mAmountPerDelta = 1000f; // sign is the direction
	float mDuration;

	float amountPerDelta
	{
		get
		{
			if (mDuration != duration)
			{
				mDuration = duration;
				mAmountPerDelta = Mathf.Abs(duration > 0f ? 1f / duration : 1000f) * Mathf.Sign(mAmountPerDelta);
			}
			return mAmountPerDelta;
		}
	}

	void Start() { Update(); }

	void Update()
	{
		float delta = Time.unscaledDeltaTime;
		if (!mStarted || mLastFrame == Time.frameCount) delta = 0f; // a fresh start, or a second call this frame (Start, Play)
		mStarted = true;
		mLastFrame = Time.frameCount;
		mFactor += amountPerDelta * delta;

		if (duration == 0f || mFactor > 1f || mFactor < 0f)
		{
			mFactor = Mathf.Clamp01(mFactor);
			OnUpdate(mFactor, true);
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
		else OnUpdate(mFactor, false);
	}

	/// <summary>Plays towards `to` (true) or back towards `from` (false) from where it is.</summary>
	public void Play(bool forward)
	{
		mAmountPerDelta = Mathf.Abs(amountPerDelta);
		if (!forward) mAmountPerDelta = -mAmountPerDelta;
		enabled = true;
		Update();
	}

	public void PlayForward() { Play(true); }
	public void PlayReverse() { Play(false); }

	/// <summary>Back to the start of the current direction, applied at once.</summary>
	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = amountPerDelta < 0f ? 1f : 0f;
		OnUpdate(mFactor, false);
	}

	/// <summary>Applies the value at factor (0 = from, 1 = to).</summary>
	protected abstract void OnUpdate(float factor, bool isFinished);
}
