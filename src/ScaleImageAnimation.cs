/*
 * Plays a one-shot or repeating animation on an Image that grows its transform toward
 * ScaleToVector while fading its alpha to zero. LaunchAnimation captures the image's starting
 * color and scale once and restores them through Reset. It then either starts the scale and fade
 * coroutines once or, when FrequencyTime is above zero, starts a loop that restarts both every
 * FrequencyTime seconds. StopAnimation ends that loop and leaves the image at its starting scale
 * but fully transparent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


//used for the startscreen logo animation
[RequireComponent(typeof(Image))]
public class ScaleImageAnimation : MonoBehaviour
{
	public float ScaleTime = 5;
	public float AlphaTime = 5f;
	public float AlphaDelay;
	public float FrequencyTime;//starts animation every {Frequency} seconds

	public AnimationCurve ScaleCurve;
	public AnimationCurve AlphaCurve;

	public bool PlaySoundOnStart;
	public bool PlaySoundOnFrequency;

	public Vector3 ScaleToVector = new Vector3(5, 5, 5);
	public Image mImage;

	private Color mDefaultColor;
	private Vector3 mDefaultScale;

	private Coroutine mScaleAnimation;
	private Coroutine mAlphaAnimation;
	private Coroutine mContinuousAnimation;

	public AudioEvent SoundOnStart = AudioEvent.IngameMenuClose;
	public AudioEvent SoundOnFrequency = AudioEvent.IngameMenuClose;

	/// <summary>
	/// True only while the repeating loop runs; LaunchAnimation refuses to start again until
	/// StopAnimation clears it.
	/// </summary>
	public bool ContinuousAnimationRunning { get; private set; }

	public void Reset()
	{
		if (mAlphaAnimation != null)
		{
			StopCoroutine(mAlphaAnimation);
			mAlphaAnimation = null;
		}
		if (mScaleAnimation != null)
		{
			StopCoroutine(mScaleAnimation);
			mScaleAnimation = null;
		}

		mImage.color = mDefaultColor;
		mImage.transform.localScale = mDefaultScale;
	}

	bool mFirstStart = true;
	[ContextMenu("LaunchAnimation")]
	public void LaunchAnimation()
	{
		if (mFirstStart)
		{
			// Captured only on the first launch, so later Reset calls restore the original look
			// rather than a half-faded or half-scaled one.
			mDefaultColor = mImage.color;
			mDefaultScale = mImage.transform.localScale;

			if (AlphaCurve == null)
			{
				AlphaCurve = AnimationCurve.Linear(0, 0, 1, 1);
			}
			if (ScaleCurve == null)
			{
				ScaleCurve = AnimationCurve.Linear(0, 0, 1, 1);
			}
			mFirstStart = false;
		}

		if (ContinuousAnimationRunning)
		{
			Debug.LogWarning("You have to stop the running animation first via StopAnimation()!");
			return;
		}

		Reset();
		if (PlaySoundOnStart) { AudioPlayer.PlaySoundForEvent(SoundOnStart, false, 1); }
		if (FrequencyTime <= 0f)
		{
			mScaleAnimation = StartCoroutine(ScaleAnimation());
			mAlphaAnimation = StartCoroutine(AlphaAnimation());
		}
		else
		{
			ContinuousAnimationRunning = true;
			mContinuousAnimation = StartCoroutine(ContinuousAnimation());
		}
	}

	public void StopAnimation()
	{
		ContinuousAnimationRunning = false;
		if (mContinuousAnimation != null)
		{
			StopCoroutine(mContinuousAnimation);
			mContinuousAnimation = null;
		}
		Reset();

		//we always want the sourceImage inactive after this, so we need to do it now
		Color tempColor = mImage.color;
		tempColor.a = 0f;
		mImage.color = tempColor;
	}

	IEnumerator ContinuousAnimation()
	{
		while (ContinuousAnimationRunning)
		{
			Reset();

			mScaleAnimation = StartCoroutine(ScaleAnimation());
			mAlphaAnimation = StartCoroutine(AlphaAnimation());

			// The frequency sound plays at the start of each later cycle; the first cycle's sound
			// comes from PlaySoundOnStart.
			yield return new WaitForSeconds(FrequencyTime);
			if (PlaySoundOnFrequency) { AudioPlayer.PlaySoundForEvent(SoundOnFrequency, false, 1); }
		}
	}

	IEnumerator ScaleAnimation()
	{
		float i = 0.0f;
		// i advances by deltaTime / ScaleTime, so the loop lasts about ScaleTime seconds: with 5
		// it takes about 300 frames at 60 fps. Each frame moves the scale a curve-sized fraction
		// of the remaining distance, so the motion compounds rather than following the curve
		// exactly.
		float rate = 1.0f / ScaleTime;
		while (i < 1)
		{
			mImage.transform.localScale = Vector3.Lerp(mImage.transform.localScale, ScaleToVector, ScaleCurve.Evaluate(i));
			i += rate * Time.deltaTime;
			yield return null;
		}

		mScaleAnimation = null;
	}

	IEnumerator AlphaAnimation()
	{
		float i = 0.0f;
		float rate = 1.0f / AlphaTime;
		Color targetColor = mImage.color;
		targetColor.a = 0;

		yield return new WaitForSeconds(AlphaDelay);
		while (i < 1)
		{
			mImage.color = Color.Lerp(mImage.color, targetColor, AlphaCurve.Evaluate(i));
			i += rate * Time.deltaTime;
			yield return null;
		}

		// Snaps to fully transparent, since the compounding lerp can stop short of alpha zero.
		mImage.color = targetColor;
		mAlphaAnimation = null;
	}
}
