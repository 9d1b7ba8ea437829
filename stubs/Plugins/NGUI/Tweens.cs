// Stands in for the UI plug-in's tweens: run over unscaled time from the current factor toward 1 (forward) or 0
// (backward); at the end the tween disables itself and sends callWhenFinished (with itself) to eventReceiver.
// Reset goes back to the start of the last direction (from, after a forward play).
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public GameObject eventReceiver;
	public string callWhenFinished;
	public float duration = 1f;

	private float mFactor;
	private float mDirection = 1f;
	private bool mPlaying;
	private float mLastTime;
	private bool mStarted;

	public void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		mPlaying = true;
		mStarted = true;
		mLastTime = Time.realtimeSinceStartup;
		enabled = true;
	}

	public void Reset()
	{
		mFactor = mDirection < 0f ? 1f : 0f;
		mLastTime = Time.realtimeSinceStartup;
		Sample(mFactor);
	}

	void Update()
	{
		// As in the plug-in, an enabled tween that was never played starts forward on its own first frame.
		if (!mStarted)
		{
			mStarted = true;
			mPlaying = true;
			mLastTime = Time.realtimeSinceStartup;
		}
		if (!mPlaying) return;
		float fNow = Time.realtimeSinceStartup;
		mFactor += (duration > 0f ? (fNow - mLastTime) / duration : 1f) * mDirection;
		mLastTime = fNow;
		bool bDone = mDirection > 0f ? mFactor >= 1f : mFactor <= 0f;
		if (bDone) mFactor = mDirection > 0f ? 1f : 0f;
		Sample(mFactor);
		if (!bDone) return;
		mPlaying = false;
		enabled = false;
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
		{
			eventReceiver.SendMessage(callWhenFinished, this);
		}
	}

	protected static Vector3 Lerp(Vector3 from, Vector3 to, float f)
	{
		return from + (to - from) * f;
	}

	protected abstract void Sample(float factor);
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void Sample(float factor) { transform.localPosition = Lerp(from, to, factor); }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void Sample(float factor) { transform.localScale = Lerp(from, to, factor); }
}

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void Sample(float factor) { transform.localEulerAngles = Lerp(from, to, factor); }
}

/// <summary>
/// The UI plug-in's button-tween component: a click on the button plays the tween target's
/// tweens of the second group (the close tweens that follow each open tween).
/// </summary>
public class UIButtonTween : MonoBehaviour
{
	public GameObject tweenTarget;

	void OnClick()
	{
		if (tweenTarget == null) return;
		Play(tweenTarget.GetComponents<TweenPosition>());
		Play(tweenTarget.GetComponents<TweenScale>());
		Play(tweenTarget.GetComponents<TweenRotation>());
	}

	static void Play(UITweener[] arrTween)
	{
		if (arrTween.Length < 2) return;
		arrTween[0].enabled = false;
		arrTween[1].enabled = true;
		arrTween[1].Play(true);
	}
}
