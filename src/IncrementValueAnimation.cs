/*
 * Counts a TextMeshPro number up towards a running total. AddToTotalValue raises the target and
 * starts CountToTotalAnimation unless it is already running; a running count picks up later
 * additions because it reads TotalValue on every step. Disabling stops the count, and enabling
 * resumes it while the value is behind the total.
 */
using System.Collections;
using TMPro;
using UnityEngine;

/// <summary>
/// Animates an increment of values in the given textfield.
/// </summary>
public class IncrementValueAnimation : MonoBehaviour {

    public int TotalValue { get; private set; }
    public int CurrentValue { get; private set; }
    public float TimeBetweenNumbers = 0.5f;

    private TextMeshProUGUI mText;
    private string mTextString;

    private Coroutine mCountingRoutine = null;

    private void Awake() {
        mText = GetComponent<TextMeshProUGUI>();
        TotalValue = 0;
        CurrentValue = 0;
        // The label's starting text becomes the format string, with {0} replaced by the value.
        SetText(mText.text);
    }

    private void OnEnable() {
        if (mCountingRoutine == null && CurrentValue < TotalValue)
            mCountingRoutine = StartCoroutine(CountToTotalAnimation());
    }

    private void OnDisable() {
        if (mCountingRoutine != null) {
            StopCoroutine(mCountingRoutine);
            mCountingRoutine = null;
        }
    }

    public void ShowLabel() {
        mText.enabled = true;
    }

    public void AddToTotalValue(int value) {
        TotalValue += value;
        if (mCountingRoutine != null) return;

        mCountingRoutine = StartCoroutine(CountToTotalAnimation());
    }

    public void SetText(string text) {
        mTextString = text;
        mText.SetText(string.Format(mTextString, CurrentValue));
    }

    public bool AnimationIsRunning() {
        return mCountingRoutine != null;
    }

    [ContextMenu("Add random amount")]
    private void AddRandomAmount() {
        AddToTotalValue(Random.Range(2, 102));
    }

    private IEnumerator CountToTotalAnimation() {
        bool countingByOnes = false;
        bool timeWasPaused = false;
        float timePaused = 0;
        float timeUnpaused = 0;
        float totalTimePaused = 0;
        while (CurrentValue < TotalValue) {
            if (UploadTimeDimension.Pause && !timeWasPaused) {
                timePaused = Time.time;
                timeWasPaused = true;
            }

            // While the upload pause flag is set, the loop waits frame by frame without counting.
            while (UploadTimeDimension.Pause)
                yield return null;

            if (!UploadTimeDimension.Pause && timeWasPaused) {
                timeUnpaused = Time.time;
                totalTimePaused += timeUnpaused - timePaused;
                timeWasPaused = false;
            }

            // Steps by 8 until the remainder is at most 10% of the total, then by 1, waiting
            // TimeBetweenNumbers divided by the remainder. For a total of 100 and 0.5: 88 goes to
            // 96 (remainder 4), then waits are 0.5/4, 0.5/3, 0.5/2, 0.5/1 and 0.5 at 100.
            if (!countingByOnes)
                CurrentValue = Mathf.Min(CurrentValue + 8, TotalValue);
            else
                CurrentValue += 1;

            mText.SetText(string.Format(mTextString, CurrentValue));

            int diff = TotalValue - CurrentValue;
            // Once set, counting by ones lasts for the rest of this run, even if more is added.
            if (diff <= TotalValue * 0.1f)
                countingByOnes = true;

            float wait = TimeBetweenNumbers / (diff <= 0 ? 1 : diff);
            yield return new WaitForSeconds(wait);
        }
        // Clearing the handle lets AddToTotalValue and OnEnable start a new run.
        mCountingRoutine = null;
    }
}
