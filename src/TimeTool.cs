/*
 * Keeps the in-game clock and advances it minute by minute with real-time pacing. The static
 * fields set how many game minutes one upload costs and how many real seconds each game minute
 * takes. AddMinutesRoutine applies one minute per step, notifies TimeEventManager, stores progress
 * through SaveGameManager, and finally completes uploads on the profile and influencer
 * applications. IsAnimating marks a routine in progress for other code such as the ticker.
 */
using System;
using System.Collections;
using Orwell.Applications;
using Orwell.Saving;
using TMPro;
using UnityEngine;


public class TimeTool : MonoBehaviour
{
    public static int _minutesPerChunkUpload = 10;
    
    public static float _chunkUploadDuration = 2f;
    public static float _influencerUploadDuration = 25f;

    public static int _minutesPerInfluencerUpload = _minutesPerChunkUpload * 6;
    /// <summary>
    /// These are computed once when the type initialises: 2 / 10 = 0.2 seconds per chunk minute,
    /// and 25 / 60 ≈ 0.417 for each of the 60 influencer minutes; changing the source fields later
    /// does not update them.
    /// </summary>
    public static float RealTimePerChunkUploadMinute = _chunkUploadDuration / _minutesPerChunkUpload;
    public static float RealTimePerInfluencerUploadMinute = _influencerUploadDuration / _minutesPerInfluencerUpload;
    
    public TextMeshProUGUI _timeLabel;

    public static TimeTool Instance;

    public bool IsAnimating = false;
    public int _startingHour;

    public TimeBarAnimation TimeBar;
    
    private DateTime _time;

    private float _animationStartTime;
    private float _totalAnimationTime;

    private System.Globalization.CultureInfo _cultureInfo;

    public int MinutesPassedInCurrentTick { get; set; }
    
    private void Awake()
    {
        // Each instance's Awake overwrites the shared reference.
        Instance = this;
    }

    private void Start()
    {
        _cultureInfo = new System.Globalization.CultureInfo("en-US");
        ResetTimeToBeginningOfDay();
    }

    public DateTime GetCurrentTime()
    {
        return _time;
    }

    public void ResetTimeToBeginningOfDay()
    {
        _time = new DateTime(2017, 4, 13, _startingHour, 0, 0);
        UpdateTimeLabel();
    }

    void UpdateTimeLabel()
    {
        // Twelve-hour clock with AM/PM in en-US form, for example 02:30 PM.
        _timeLabel.text = _time.ToString("hh:mm tt", _cultureInfo);
    }

    public void AddInfluencerUploadTime()
    {
        Debug.LogError("AddTimeSteps");
        StartCoroutine(AddMinutesRoutine(_minutesPerInfluencerUpload, true));
    }
    
    public void AddTimeSteps(int n)
    {
        Debug.LogError("AddTimeSteps");
        StartCoroutine(AddMinutesRoutine(n * _minutesPerChunkUpload));
    }

    public void AddMinutes(int minutes, bool isInfluencerUpload = false)
    {
        Debug.LogError("AddMinutes: " + minutes);
        StartCoroutine(AddMinutesRoutine(minutes, isInfluencerUpload));
    }

    public void AddTimeStepsInstant(int n)
    {
        AddMinutesInstant(n * _minutesPerChunkUpload);
    }
    
    public float GetRemainingAnimationTime()
    {
        if (IsAnimating)
        {
            // For example 3 steps make 30 minutes at 0.2 seconds, 6 seconds in total; 2 seconds
            // in, this returns 4. Elapsed time counts from the routine start, including any wait
            // on the pause.
            return _totalAnimationTime - (Time.time - _animationStartTime);
        }
        return 0;
    }
    
    IEnumerator AddMinutesRoutine(int minutes, bool isInfluencerUpload = false)
    {

        Debug.LogError("Adding minutes: " + minutes);
        
        IsAnimating = true;
        _animationStartTime = Time.time;
        float delayStep = isInfluencerUpload
            ? RealTimePerInfluencerUploadMinute
            : RealTimePerChunkUploadMinute;
        _totalAnimationTime = delayStep * minutes;

        if (!SaveGameManager.Instance.UpdatingGameFromSaveGame)
        {
            TimeBar.StartAnimation(_totalAnimationTime, false);
            SaveGameManager.Instance.SaveIsTimeProgressing(true);
        }
        
        // Minutes are applied only once UploadTimeDimension.Pause clears.
        while (UploadTimeDimension.Pause)
        {
            yield return null;
        }

        for (var i = 0; i < minutes; i++)
        {
            AddMinutesInstant(1);

            // While a save is being restored there is no yield, so all minutes are applied in one
            // frame without events or saves.
            if (!SaveGameManager.Instance.UpdatingGameFromSaveGame)
            {
                TimeEventManager.Instance.NotifyTimeChange(_time.Hour, _time.Minute);

                MinutesPassedInCurrentTick++;
                // The minute count within the current tick is saved at each step, so a save taken
                // mid-tick records how far the tick got.
                SaveGameManager.Instance.SaveCurrentTickMinutesPassed(MinutesPassedInCurrentTick);
                yield return new WaitForSecondsUploadTime(delayStep);
            }
        }
        MinutesPassedInCurrentTick = 0;
        
        if (!SaveGameManager.Instance.UpdatingGameFromSaveGame)
        {
            SaveGameManager.Instance.SaveIsTimeProgressing(false);
            SaveGameManager.Instance.SaveCurrentTickMinutesPassed(0);
        }
        
        ApplicationManager.Profile.CompleteUploading();
        ApplicationManager.Influencer.CompleteUploading();
        
        IsAnimating = false;
    }

    public void AddMinutesInstant(int minutes)
    {
        Debug.LogWarning("____AddMinutesInstant: " + minutes);
        _time = _time.AddMinutes(minutes);
        UpdateTimeLabel();
    }
}
