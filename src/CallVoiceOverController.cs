/*
 * Coordinates voice-over playback for phone calls and podcasts on dedicated AudioSources, holding
 * at most one current call id and one current podcast id; a non-empty id, not the audio state,
 * counts as playing. Call lines are loaded from Resources line by line and unloaded shortly after
 * they end, while a podcast clip is handed in together with its play button. While any id is set,
 * the atmosphere volume is lowered through AtmoController, and it is restored once both ids are
 * cleared. Update polls the podcast and end-podcast atmosphere sources each frame to detect
 * natural ends, which fire the completion callback or the credits unless the user stopped
 * playback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public class CallVoiceOverController : MonoBehaviour
{
    /// <summary>
    /// Set by every Awake with no duplicate check, so the last controller awakened is the instance.
    /// </summary>
    public static CallVoiceOverController Instance;


    private void Awake()
    {
        Instance = this;
        _callVOAudioSource.ignoreListenerPause = true;
        _callVOAudioSource.loop = false;
        _podcastVOAudioSource.ignoreListenerPause = true;
        _podcastVOAudioSource.loop = false;
        _loadedVOClips = new Dictionary<string, AudioClip>();

        // The three inspector arrays are parallel and matched by index; a length mismatch is only
        // logged.
        if (_endPodcastAtmos.Length != _endPodcastIds.Length || _endPodcastAtmos.Length != _blackScreenTimeStampsBeforeEndOfPodcast.Length)
        {
            Debug.LogError("CallVoiceOverController: please set an endpodcast clip for each id.");
        }
    }

    /// <summary>
    /// Method called when new call is coming in.
    /// </summary>
    /// <param name="callId"></param>
    public void RegisterCallVOPlaying(string callId)
    {
        // A new call pre-empts whatever is registered, podcast or earlier call, before it claims
        // the call slot.
        if (IsPlayingVO())
        {
            StopAllVOs();
        }

        _currentCallVO = callId;
    }

    /// <summary>
    /// Method called when a call is hung up.
    /// </summary>
    /// <param name="callId"></param>
    public void UnregisterCallVOPlaying(string callId)
    {
        // Hang-ups of any call other than the current one are ignored.
        if (_currentCallVO == callId)
        {
            StopCallVO();
        }
    }

    /// <summary>
    /// We can only play the vo of the call line if there is no other call VO playing
    /// </summary>
    /// <param name="callId"></param>
    /// <returns></returns>
    private bool CanPlayCallLineVO(string callId)
    {
        // With nothing registered any call may play; otherwise only lines of the current call
        // pass, so a second call stays silent until the first is cleared.
        if (IsPlayingVO() == false)
        {
            return true;
        }
        else
        {
            return _currentCallVO == callId;
        }
    }

    public static string RemoveDigits(string key)
    {
        // Strips every digit character, so "call_mall22" becomes "call_mall".
        return Regex.Replace(key, @"\d", string.Empty);
    }

    /// <summary>
    /// Clip gets loaded when playing. Need to unload it afterwards to save mem.
    /// </summary>
    /// <param name="delay"></param>
    /// <param name="voiceOverId"></param>
    /// <returns></returns>
    private IEnumerator UnloadClipDelayed(float delay, string voiceOverId)
    {
        // The pending clip is keyed by voiceOverId, so the same id must not be played again before
        // its earlier unload has run.
        _loadedVOClips.Add(voiceOverId, _currentCallVoiceOver);
        // The extra 0.05 s keeps the clip loaded slightly past its end before Resources releases
        // it.
        yield return new WaitForSecondsVoiceOverTime(delay + 0.05f);
        Resources.UnloadAsset(_loadedVOClips[voiceOverId]);
        _loadedVOClips.Remove(voiceOverId);
    }

    public float PlayCallVoiceOver(string voiceOverId, string callId)
    {
        if (CanPlayCallLineVO(callId) == false)
        {
            return 0;
        }

        Debug.LogWarning("trying to play voice over with objectId: VoiceOver/" + voiceOverId);

        // Reaching here means the call is allowed, so a podcast gives way to it.
        if ( _isPodcastVOPlaying)
        {
            StopPodcastVO();
        }

        // After CanPlayCallLineVO the slot is either empty or already holds callId, so callId ends
        // up as the current call either way.
        if ( string.IsNullOrEmpty(_currentCallVO) )
        {
            _currentCallVO = callId;
        }

        // Loaded afresh from Resources for every line and released by UnloadClipDelayed.
        _currentCallVoiceOver = Resources.Load<AudioClip>("VoiceOver/" + voiceOverId);
        if (_currentCallVoiceOver != null)
        {
            Debug.Log("Playing vo: " + _currentCallVoiceOver);
            // PlayOneShot lets consecutive lines overlap on the same source instead of cutting
            // each other off.
            _callVOAudioSource.PlayOneShot(_currentCallVoiceOver);
            StartCoroutine(UnloadClipDelayed(_currentCallVoiceOver.length, voiceOverId));

            //Active Atmo Management
            LowerAtmoVolume(true);

            //additional call atmo
            if (voiceOverId == "call_mall1")
            {
                // The first mall line starts the mall atmosphere looping; call_mall22 stops it
                // when that line ends and call_mall23 stops it after 0.15 s.
                _additionalCallAtmoSource.loop = true;
                _podcastVOAudioSource.ignoreListenerPause = true;
                _additionalCallAtmoSource.Play();              
            }
            else if(voiceOverId == "call_mall22")
            {                
                StartCoroutine(StopMallAtmoDelayed(_currentCallVoiceOver.length));
            }
            else if (voiceOverId == "call_mall23")
            {
                StartCoroutine(StopMallAtmoDelayed(0.15f));
            }
            
            // The nine characters of "call_mall" are skipped, so "call_mall7" gives 7 and restarts
            // the atmosphere if it had stopped; numbers of 23 and above never restart it, and
            // every call_mall id must end in digits only.
            if (voiceOverId.StartsWith("call_mall"))
            {
                if (!_additionalCallAtmoSource.isPlaying)
                {
                    int calNumber = Convert.ToInt32(voiceOverId.Substring(9));
                    if (calNumber < 23)
                    {
                        _additionalCallAtmoSource.Play();
                    }
                }
            }
            else
            {
                // Any line outside the mall call silences the mall atmosphere.
                _additionalCallAtmoSource.Stop();
            }

            // Callers get the line length in seconds, or 0 when the line was blocked or no clip
            // was found.
            return _currentCallVoiceOver.length;
        }

        Debug.LogError("No voice over soundfile found at path: VoiceOver/" + voiceOverId);
        return 0;
    }

    private IEnumerator StopMallAtmoDelayed(float delay)
    {
        yield return new WaitForSeconds(delay);
        _additionalCallAtmoSource.Stop();
    }

    public bool IsEndPostcast(string podcastId)
    {
        for( int i = 0; i < _endPodcastIds.Length; i++ )
        {
            if (_endPodcastIds[i] == podcastId)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Lookup into the parallel _endPodcastAtmos array; null for podcasts that are not end
    /// podcasts.
    /// </summary>
    private AudioClip GetEndPodcastAtmo(string podcastId)
    {
        for (int i = 0; i < _endPodcastIds.Length; i++)
        {
            if (_endPodcastIds[i] == podcastId)
            {
                return _endPodcastAtmos[i];
            }
        }
        return null;
    }

    public void PlayPodcastVoiceOver(AudioClip clip, PodcastPlayButton playButton, string podcastId, UnityEngine.Events.UnityAction onPlaybackCompleted)
    {
        // A podcast pre-empts any registered voice-over and the mall atmosphere.
        if (IsPlayingVO())
        {
            _additionalCallAtmoSource.Stop();
            StopAllVOs();
        }

        AudioClip endPostCastAtmoClip = GetEndPodcastAtmo(podcastId);
        // Only end podcasts get a delay, and it is applied to both the podcast and its end
        // atmosphere so the two start together.
        ulong endPodcastDelay = (ulong)(endPostCastAtmoClip != null ? 3200 : 0);

        // Cleared for each new podcast, so its natural end fires the callback and, for end
        // podcasts, the credits.
        _isPodcastVOStoppedManually = false;
        _podcastVOAudioSource.clip = clip;
        _podcastVOAudioSource.Play(endPodcastDelay);    // play parameter is a delay in samples
        
        if (endPostCastAtmoClip != null)
        {
            // The end atmosphere follows the atmosphere volume setting, scaled by its own maximum.
            _endPodcastAtmoSource.volume = AtmoController.CurrentVolumeSetting * _maxEndPodcastAtmoVolume;

            //stop the current atmo, because it goes behind the other sound
            AtmoController.GetInstance().PlayMusicPiece(AtmoController.MusicPiece.StopCurrentAtmo);

            // Falls back to 0 when the id is not in the parallel array.
            float blackScreenTimingBeforeEnd = GetEndPodcastBlackScreenTimeBeforeEnding(podcastId);
            _endPodcastAtmoSource.clip = endPostCastAtmoClip;
            _endPodcastAtmoSource.Play(endPodcastDelay);

            //Fake Spectrum for last interview
            if (playButton != null && playButton != null)
            {
                DLCEndAnimation.Instance.LaunchAnimation(playButton.SpectrumVisualizer, blackScreenTimingBeforeEnd);
            }
            
        }            
       

        _onPodcastPlaybackCompleted = onPlaybackCompleted;

        LowerAtmoVolume(true);
        _currentPodcastVO = podcastId;
        // playButton must be non-null from here on, because its subtitles are started
        // unconditionally below.
        _playButton = playButton;

        //need this so we can stop it later
        _currentPodcastSubtitleAnimation = _playButton.StartSubtitles();
        StartCoroutine(_currentPodcastSubtitleAnimation);
    }

    private float GetEndPodcastBlackScreenTimeBeforeEnding(string podcastId)
    {
        for (int i = 0; i < _endPodcastIds.Length; i++)
        {
            if (_endPodcastIds[i] == podcastId)
            {
                return _blackScreenTimeStampsBeforeEndOfPodcast[i];
            }
        }
        return 0;
    }

    /// <summary>
    /// Use this to decide if noAtmoAction should be executed or not
    /// </summary>
    /// <returns></returns>
    private bool IsPlayingVO()
    {
        // Because this checks ids rather than sources, it stays true after a clip ends until the
        // matching id is cleared.
        return !string.IsNullOrEmpty(_currentPodcastVO) ||
               !string.IsNullOrEmpty(_currentCallVO);
    }

    private void Update()
    {
        // A flag records that each source was seen playing; the first frame it is found silent
        // while unpaused and focused counts as the natural end, and the handler runs once because
        // it clears the flag, so a PauseVoiceOvers pause or lost focus is not taken as the end.
        if (_podcastVOAudioSource.isPlaying)
        {
            _isPodcastVOPlaying = true;
        }
        else if ( !_isVOPaused && Application.isFocused && _isPodcastVOPlaying )
        {
            OnPodcastStopped();
        }

        if (_endPodcastAtmoSource.isPlaying)
        {
            _isEndPodcastAtmoPlaying = true;
        }
        else if (!_isVOPaused && Application.isFocused && _isEndPodcastAtmoPlaying)
        {
            OnEndPodcastAtmoFinished();
        }
    }

    private void StopAllVOs()
    {
        // Restores the atmosphere unconditionally since both slots are cleared; the mall
        // atmosphere is left to callers.
        LowerAtmoVolume(false);
        _currentPodcastVO = string.Empty;
        _currentCallVO = string.Empty;
        _callVOAudioSource.Stop();
        _podcastVOAudioSource.Stop();
    }

    private void StopPodcastVO()
    {
        _currentPodcastVO = string.Empty;
        _podcastVOAudioSource.Stop();
        // The atmosphere comes back only if no call is still registered.
        if ( IsPlayingVO() == false )
        {
            LowerAtmoVolume(false);
        }
    }

    private void StopCallVO()
    {
        _currentCallVO = string.Empty;
        _callVOAudioSource.Stop();
        // The atmosphere comes back only if no podcast is still registered.
        if (IsPlayingVO() == false)
        {
            LowerAtmoVolume(false);
        }
    }

    /// <summary>
    /// Is called after podcast stopps
    /// </summary>
    void OnPodcastStopped()
    {
        if (_playButton != null)
        {
            _playButton.ResetButton();
            if (_currentPodcastSubtitleAnimation != null)
            {
                StopCoroutine(_currentPodcastSubtitleAnimation);
            }
        }
        // A manual stop reaches here too: OnPodcastStopButtonClick stops the source, the next
        // Update sees it silent and calls this with the manual flag set, so the callback is
        // skipped.
        if (_isPodcastVOStoppedManually == false)
        {
            if (_onPodcastPlaybackCompleted != null)
            {
                _onPodcastPlaybackCompleted();
            }
        }

        _isPodcastVOPlaying = false;
        // Clears the podcast id and restores the atmosphere if no call remains.
        StopPodcastVO();
    }

    void OnEndPodcastAtmoFinished()
    {
        Debug.LogError("LaunchCreditAnimation 1");

        // Credits start only when the podcast was not stopped by the user.
        if (_isPodcastVOStoppedManually == false)
        {
            Debug.LogError("LaunchCreditAnimation 2");

            EndOfGameAnimation.Instance().LaunchCreditAnimation();
        }

        _isEndPodcastAtmoPlaying = false;
    }

    public void OnPodcastStopButtonClick(string podcastId)
    {
        // Clicks for any podcast other than the current one do nothing.
        if (podcastId != _currentPodcastVO)
        {
            return;
        }
        _isPodcastVOStoppedManually = true;
        StopPodcastVO();
    }

    void LowerAtmoVolume(bool b)
    {
        AtmoController.GetInstance().LowerAtmoVolume(b);
    }

    /// <summary>
    /// Needed for Menu pause
    /// </summary>
    /// <param name="pause"></param>
    public void PauseVoiceOvers(bool pause)
    {
        // The flag also keeps Update from treating the paused sources as finished.
        _isVOPaused = pause;

        if (pause)
        {
            _callVOAudioSource.Pause();
            _podcastVOAudioSource.Pause();
            _additionalCallAtmoSource.Pause();
            
        }
        else
        {
            _callVOAudioSource.UnPause();
            _podcastVOAudioSource.UnPause();
            _additionalCallAtmoSource.UnPause();
        }
    }

    public AudioSource _callVOAudioSource;
    public AudioSource _podcastVOAudioSource;
    public AudioSource _additionalCallAtmoSource;

    public AudioSource _endPodcastAtmoSource;

    public string[] _endPodcastIds;
    public AudioClip[] _endPodcastAtmos;
    public float[] _blackScreenTimeStampsBeforeEndOfPodcast;
    public float _maxEndPodcastAtmoVolume = 0.85f;


    private AudioClip _currentCallVoiceOver;

    /// <summary>
    /// Null or empty means no podcast is registered; set by PlayPodcastVoiceOver and cleared by
    /// StopPodcastVO and StopAllVOs.
    /// </summary>
    private string _currentPodcastVO;
    private string _currentCallVO;
    private UnityEngine.Events.UnityAction _onPodcastPlaybackCompleted;
    private bool _isPodcastVOPlaying;
    private bool _isEndPodcastAtmoPlaying;

    private PlayClipButton _playButton;

    private IEnumerator _currentPodcastSubtitleAnimation;

    private bool _isVOPaused;
    /// <summary>
    /// Set by the stop button and reset by each new podcast.
    /// </summary>
    private bool _isPodcastVOStoppedManually;

    /// <summary>
    /// Holds each played call clip until its delayed unload.
    /// </summary>
    private Dictionary<string, AudioClip> _loadedVOClips;
}
