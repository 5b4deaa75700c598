/*
 * Shows a graph node that starts small, grows toward its authored size and drives its counter
 * labels. Start records the prefab's sizeDelta as the maximum and shrinks the node to
 * mMinimumSize, so StartAnimation must come after Start has run. StartAnimation adds one random
 * amount to each label, shows the labels and, if IncreaseSize is set, grows the node step by step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InfluencerNewsWebsiteNode : MonoBehaviour
{
	[SerializeField] private Vector2 mMinimumSize;
	private Vector2 mMaximumSize;

	public bool IncreaseSize = true;

	[SerializeField] private List<IncrementValueAnimation> mIncrementLabels;

	private RectTransform mRectT;

	private void Start()
	{
		mRectT = GetComponent<RectTransform>();
		mMaximumSize = mRectT.sizeDelta;
		mRectT.sizeDelta = mMinimumSize;
	}

	public void StartAnimation()
	{
		IncreaseValuesOnce();

		if (IncreaseSize)
			StartCoroutine(IncreaseSizeStepWiseAnimation());
		
		ShowNumbers();
	}

	private void ShowNumbers()
	{
		for (int i = 0; i < mIncrementLabels.Count; i++)
			mIncrementLabels[i].ShowLabel();
	}

	private void IncreaseValuesOnce()
	{
		for (int i = 0; i < mIncrementLabels.Count; i++)
			mIncrementLabels[i].AddToTotalValue(Random.Range(1000, 5000));
	}

	IEnumerator IncreaseValuesInStepsRoutine()
	{
		while (true)
		{
			for (int i = 0; i < mIncrementLabels.Count; i++)
			{
				mIncrementLabels[i].AddToTotalValue(Random.Range(10, 186));
				// Loops forever, adding 10–185 to one label at a time and waiting 3–20 s after
				// each addition.
				yield return new WaitForSeconds(Random.Range(3, 21));
			}
		}
	}

	IEnumerator IncreaseSizeContinuouslyAnimation()
	{
		float i = 0;
		// Linear growth spread over the remaining animation time; a pause holds progress without
		// advancing i.
		float rate = 1 / TimeTool.Instance.GetRemainingAnimationTime(); 
		Vector2 start = mRectT.sizeDelta;
		
		while (i < 1)
		{
			while (UploadTimeDimension.Pause)
				yield return null;
			
			mRectT.sizeDelta = Vector2.Lerp(start, mMaximumSize, i);
			
			i += Time.deltaTime * rate;
			yield return null;
		}

		mRectT.sizeDelta = mMaximumSize;
	}

	IEnumerator IncreaseSizeStepWiseAnimation()
	{
		// Growth needs at least one entry in mIncrementLabels and happens only while the first
		// label's animation runs.
		while (mRectT.sizeDelta.x <= mMaximumSize.x || mRectT.sizeDelta.y <= mMaximumSize.y)
		{
			if (!UploadTimeDimension.Pause)
			{
				if (mIncrementLabels[0].AnimationIsRunning())
					mRectT.sizeDelta = Vector2.Lerp(mRectT.sizeDelta, mMaximumSize, Time.deltaTime * 0.25f);
			}

			yield return null;
		}

		mRectT.sizeDelta = mMaximumSize;
	}
}
