/*
 * Plays short interface sounds for AudioEvent values through one persistent singleton. Each event
 * resolves to a clip assigned in the inspector or, when the streaming-assets flag is set, to a
 * clip loaded from a .wav file at start. The static entry points forward to Instance, so they rely
 * on Awake having run on the first AudioPlayer. Single plays go through the component's own
 * AudioSource as one-shots, while loops and repeated plays each get an extra AudioSource added to
 * the same GameObject. Volume is the maximum times a static user setting, and changing the setting
 * reapplies it to the main source and every tracked loop source.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Orwell.Saving;
using UnityEngine;
using Debug = UnityEngine.Debug;

/// <summary>
/// AudioPlayer plays sample sound assets in the event the player does something that invokes sound.
/// </summary>
public class AudioPlayer : MonoBehaviour
{
    /// <summary>
    /// Instance to this script for singleton behaviour.
    /// </summary>
    public static AudioPlayer Instance;
    
	/// <summary>
    /// Maximum volume for the sounds
    /// </summary>
    public float _maxSoundVolume = 0.85f;

    /// <summary>
    /// Can be used to load files from Streaming assets folder for rapid iterations. They will only be loaded
    /// into editor as well.
    /// </summary>
    private bool _loadFilesFromStreamingAssets = false;

    /// <summary>
    /// Audio source used for one shot sounds.
    /// </summary>
    private AudioSource _audioSource;

    // All audio clips that can be played.
    public AudioClip ingame_menu_close;
    public AudioClip ingame_menu_open;
    public AudioClip listener_new_call;
    public AudioClip listener_new_chat;
    public AudioClip listener_new_chat_message;
    public AudioClip listener_new_mail;
    public AudioClip ListenerCallDialIn;
    public AudioClip ListenerCallBeep;
    public AudioClip ListenerCallPickup;
    public AudioClip ListenerCallShutdown;
    public AudioClip ListenerChatStart;
    public AudioClip ListenerChatStop;
    public AudioClip main_menu_agree_toc;
    public AudioClip main_menu_boot;
    public AudioClip main_menu_cancel;
    public AudioClip main_menu_create_profile;
    public AudioClip main_menu_delete_profile;
    public AudioClip main_menu_error;
    public AudioClip main_menu_loading_finished;
    public AudioClip main_menu_login;
    public AudioClip main_menu_next_step;
    public AudioClip main_menu_step_back;
    public AudioClip Profiler_change_active_profile;
    public AudioClip Profiler_change_profile;
    public AudioClip profiler_change_status;
    public AudioClip profiler_datachunk_invalid;
    public AudioClip Profiler_Target_Hover;
    public AudioClip profiler_target_new;
    public AudioClip reader_bookmark_new;
    public AudioClip system_app_open;
    public AudioClip system_data_chunk_ignore;
    public AudioClip system_data_chunk_un_ignore;
    public AudioClip system_data_chunk_window_close;
    public AudioClip system_data_chunk_window_open;
    public AudioClip system_datachunk_apply;
    public AudioClip system_datachunk_hold;
    public AudioClip system_datachunk_hover;
    public AudioClip system_datachunk_pickup;
    public AudioClip system_datachunk_vanish;
    public AudioClip system_log_out;
    public AudioClip system_logout;
    public AudioClip system_logout_continue;
    public AudioClip system_connection_lost;
    public AudioClip system_connection_lost_notification;
    public AudioClip system_connection_established;
    public AudioClip system_new_commentary;
    public AudioClip system_new_ticker;
    public AudioClip system_tab_open;
    public AudioClip system_text_link_follow;
    public AudioClip system_tool_unlocked;
    public AudioClip drop_slot_correct;

    #region FadeSounds
    /// <summary>
    /// Filled only by LoadSound, keyed by the AudioEvent parsed from each file name; GetClip reads
    /// it instead of the clip fields when the streaming-assets flag is set.
    /// </summary>
    private Dictionary<AudioEvent,AudioClip> _soundlist = new Dictionary<AudioEvent, AudioClip>();
    /// <summary>
    /// Static so the user setting belongs to the class rather than one instance; it stays 1 until
    /// Awake loads the saved value.
    /// </summary>
    private static float _currentVolumeSetting = 1f;
    #endregion

    /// <summary>
    /// List of active loops, so they can be stopped properly.
    /// </summary>
    private static List<AudioSource> _loopAudioSources;

    /// <summary>
    /// Use this for initialization
    /// </summary>
    void Awake ()
	{
	    // The first AudioPlayer becomes the persistent instance; any later one destroys its whole
	    // GameObject and returns before it could reset the shared volume or replace the static
	    // loop list.
	    if (Instance == null)
	    {
	        Instance = this;
	        DontDestroyOnLoad(gameObject);
	    }
	    else
	    {
	        Destroy(gameObject);
	        return;
	    }

        // Runs before _audioSource is cached and before the loop list exists, so SetVolumeSetting
        // takes its GetComponent branch and skips the loop sources.
        SetVolumeSetting(SettingsHandler.GetSavedSoundVolume());
        _audioSource = GetComponent<AudioSource>();
		// Loop sources are tracked here so StopSoundForEvent can find them and volume changes
		// reach them.
		_loopAudioSources = new List<AudioSource>();
	}

    private void Start()
    {
        // Debug sounds can be loaded from Streaming Assets within unity
        if (_loadFilesFromStreamingAssets)
        {
            // Each .wav name becomes an enum name by dropping the extension, turning underscores
            // into spaces, title-casing and removing the spaces; for example
            // "listener_new_call.wav" becomes "listener new call", then "Listener New Call", then
            // "ListenerNewCall". The extension test is case-sensitive, so ".WAV" files are
            // skipped.
            string path = Application.streamingAssetsPath + "/Sounds/"; // every file in this path gets loaded as sound.
            DirectoryInfo dir_info = new DirectoryInfo(path);
            var files = dir_info.GetFiles();

            foreach (var file in files)
            {
                if (file.Extension == ".wav")
                {
                    string name = file.Name.Replace(".wav", string.Empty);
                    name = name.Replace("_", " ");
                    name = CultureInfo.InvariantCulture.TextInfo.ToTitleCase(name);
                    name = name.Replace(" ", string.Empty);

                    StartCoroutine(LoadSound(file.FullName, name));
                }
            }
        }

        // Lets one-shot sounds keep playing while AudioListener.pause is set.
        _audioSource.ignoreListenerPause = true;
    }

    /// <summary>
    /// Loads one clip from disk through a file URL, waits until Unity reports its audio data as
    /// loaded, then stores it under the matching AudioEvent.
    /// </summary>
    private IEnumerator LoadSound(string path, string name)
    {
        WWW www = new WWW("file://" + path);

        yield return www;

        AudioClip sound = www.GetAudioClip();

        while (sound.loadState != AudioDataLoadState.Loaded)
        {
            // Yielding the finished request again only defers the next load-state check.
            yield return www;
        }

        try
        {
            // Enum.Parse throws for a name with no matching AudioEvent, and Add throws for an
            // event already stored; both end in the warning below and the clip is not kept.
            _soundlist.Add((AudioEvent)Enum.Parse(typeof(AudioEvent), name), sound);
        }
        catch
        {
			Debug.LogWarning(name + ".wav is an invalid file name. Check spelling or add to enum in AudioPlayer.cs");
        }
    }

    /// <summary>
    /// Plays a sound for a certain AudioEvent.
    /// </summary>
    /// <param name="eventname">AudioEvent that indicates what sound should be played.</param>
    /// <param name="loop">If sound should be looped</param>
    /// <param name="times">Times the sound should be played.</param>
    public static void PlaySoundForEvent(AudioEvent eventname, bool loop = false, int times = 1)
    {
        // Sounds are dropped while the save game manager is replaying a saved state, so restoring
        // a game does not sound every restored action.
        if (SaveGameManager.Instance != null && SaveGameManager.Instance.UpdatingGameFromSaveGame)
        {
            return;
        }

        // Only a single play honours loop; any other count goes to PlaySoundForTimes, which never
        // loops, and a count of zero or less plays nothing but still adds an AudioSource.
        if (times == 1)
        {
            Instance.PlaySound(eventname, loop);
        }
        else
        {
            Instance.StartCoroutine(Instance.PlaySoundForTimes(eventname, times));
        }
       
    }

    public static void StopSoundForEvent(AudioEvent eventname)
    {
        // Only looping sources are searched, so this does not cut short a one-shot or a repeated
        // play.
        Instance.RemoveAudioSource(eventname);
    }

    /// <summary>
    /// Get the length of a sound event.
    /// </summary>
    /// <param name="eventname"></param>
    /// <returns></returns>
    public static float GetAudioEventLength(AudioEvent eventname)
    {
        // The event must resolve to a clip; the length is in seconds.
        return Instance.GetClip(eventname).length;
    }

    private void PlaySound(AudioEvent eventname, bool loop)
    {
        Debug.Log("playing sound with eventname: " + eventname );
        // Each looped request adds a new AudioSource, so starting the same looped event twice
        // gives two sources, and each StopSoundForEvent call removes only one of them.
        if (loop)
        {
            var source = CreateAudioSource();
            source.loop = true;
            source.clip = GetClip(eventname);
            source.Play();

            _loopAudioSources.Add(source);
        }
        else
        {
            var clip = GetClip(eventname);
            if (clip != null)
            {
                // PlayOneShot takes the volume as a scale of the source volume, which already
                // holds the current setting, so the full scale is passed.
                _audioSource.PlayOneShot(clip, 1f);
                Debug.Log("Playing oneshot audio: " + eventname +", clip: " + clip.name + ", vol: " + GetCurrentSoundVolume());
            }
            else
            {
                Debug.LogErrorFormat("PlaySound: no clip for event '{0}' found.", eventname);
            }
        }
    }

    private IEnumerator PlaySoundForTimes(AudioEvent eventname, int times)
    {
        // The repeat source takes the volume at creation and is not added to the loop list, so
        // later volume changes, Mute and StopSoundForEvent do not touch it.
        AudioSource createdSource = CreateAudioSource();
        createdSource.clip = GetClip(eventname);

        for (int i = 0; i < times; i++)
        {
            createdSource.Play();

            // Each pass waits frame by frame until the clip ends, then pauses 0.8 s; for times = 3
            // the sequence is play, gap, play, gap, play, gap, about three clip lengths plus 2.4
            // s.
            while (createdSource.isPlaying)
            {
                yield return null;
            }

            createdSource.Stop();

            yield return new WaitForSeconds(0.8f);
        }
    }

    private AudioClip GetClip(AudioEvent eventname)
    {
        // In streaming mode only loaded files count, so an event whose file is missing or not yet
        // loaded yields null even if its field is assigned.
        if (_loadFilesFromStreamingAssets)
        {
            AudioClip ac;
            _soundlist.TryGetValue(eventname,out ac);
            return ac;
        }
        
        // Any event without a case below yields null, which PlaySound logs as an error and
        // GetAudioEventLength cannot measure.
        switch (eventname)
        {
            case AudioEvent.IngameMenuClose:
                return ingame_menu_close;
            case AudioEvent.IngameMenuOpen:
                return ingame_menu_open;
            case AudioEvent.ListenerNewCall:
                return listener_new_call;
            case AudioEvent.ListenerNewChat:
                return listener_new_chat;
            case AudioEvent.ListenerNewChatMessage:
                return listener_new_chat_message;
            case AudioEvent.ListenerNewMail:
                return listener_new_mail;
            case AudioEvent.ListenerCallDialIn:
                return ListenerCallDialIn;
            case AudioEvent.ListenerCallBeep:
                return ListenerCallBeep;
            case AudioEvent.ListenerCallPickup:
                return ListenerCallPickup;
            case AudioEvent.ListenerChatStart:
                return ListenerChatStart;
            case AudioEvent.ListenerChatStop:
                return ListenerChatStop;
            case AudioEvent.ListenerCallShutdown:
                return ListenerCallShutdown;
            case AudioEvent.MainMenuAgreeToc:
                return main_menu_agree_toc;
            case AudioEvent.MainMenuBoot:
                return main_menu_boot;
            case AudioEvent.MainMenuCancel:
                return main_menu_cancel;
            case AudioEvent.MainMenuCreateProfile:
                return main_menu_create_profile;
            case AudioEvent.MainMenuDeleteProfile:
                return main_menu_delete_profile;
            case AudioEvent.MainMenuError:
                return main_menu_error;
            case AudioEvent.MainMenuLoadingFinished:
                return main_menu_loading_finished;
            case AudioEvent.MainMenuLogin:
                return main_menu_login;
            case AudioEvent.MainMenuNextStep:
                return main_menu_next_step;
            case AudioEvent.MainMenuStepBack:
                return main_menu_step_back;
            case AudioEvent.ProfilerDatachunkInvalid:
                return profiler_datachunk_invalid;
            case AudioEvent.ProfilerTargetHover:
                return Profiler_Target_Hover;
            case AudioEvent.ProfilerTargetNew:
                return profiler_target_new;
            case AudioEvent.ReaderBookmarkNew:
                return reader_bookmark_new;
            case AudioEvent.SystemAppOpen:
                return system_app_open;
            case AudioEvent.SystemDataChunkIgnore:
                return system_data_chunk_ignore;
            case AudioEvent.SystemDataChunkUnIgnore:
                return system_data_chunk_un_ignore;
            case AudioEvent.SystemDataChunkWindowClose:
                return system_data_chunk_window_close;
            case AudioEvent.SystemDataChunkWindowOpen:
                return system_data_chunk_window_open;
            case AudioEvent.SystemDatachunkApply:
                return system_datachunk_apply;
            case AudioEvent.SystemDatachunkHold:
                return system_datachunk_hold;
            case AudioEvent.SystemDatachunkHover:
                return system_datachunk_hover;
            case AudioEvent.SystemDatachunkPickup:
                return system_datachunk_pickup;
            case AudioEvent.SystemDatachunkVanish:
                return system_datachunk_vanish;
            case AudioEvent.SystemLogOut:
                return system_log_out;
            case AudioEvent.SystemLogout:
                return system_logout;
            case AudioEvent.SystemLogoutContinue:
                return system_logout_continue;
            case AudioEvent.SystemConnectionLost:
                return system_connection_lost;
            case AudioEvent.SystemConnectionLostNotification:
                return system_connection_lost_notification;
            case AudioEvent.SystemConnectionEstablished:
                return system_connection_established;
            case AudioEvent.SystemNewCommentary:
                return system_new_commentary;
            case AudioEvent.SystemNewTicker:
                return system_new_ticker;
            case AudioEvent.SystemTabOpen:
                return system_tab_open;
            case AudioEvent.SystemTextLinkFollow:
                return system_text_link_follow;
            case AudioEvent.SystemToolUnlocked:
                return system_tool_unlocked;
            case AudioEvent.DropSlotCorrect:
                return drop_slot_correct;
            case AudioEvent.DropSlotError:
                return main_menu_error; // Use the wrong answer sound
            default:
                return null;
        }
    }

    private AudioSource CreateAudioSource()
    {
        // Added to this same GameObject, fully 2D through spatialBlend 0, and not started on its
        // own.
        var source = gameObject.AddComponent<AudioSource>();
        source.playOnAwake = false;
        source.spatialBlend = 0f;
        SetVolume(source);
		source.ignoreListenerPause = true;
		return source;
    }

    private void RemoveAudioSource(AudioEvent eventname)
    {
        // Sources are matched by clip reference, so the first loop playing the same clip is
        // removed even if another event started it; destroying the component also stops it, and
        // with no match nothing happens.
        AudioClip c = GetClip(eventname);
        for (int i = 0; i < _loopAudioSources.Count; i++)
        {
            if (_loopAudioSources[i].clip == c)
            {
                var src = _loopAudioSources[i];
                _loopAudioSources.RemoveAt(i);

                Destroy(src);
                return;
            }
        }
    }

    /// <summary>
    /// Can be used to mute incoming sound.
    /// </summary>
    /// <param name="b">TRUE mutes sound</param>
    public static void Mute(bool b)
    {
        // Unlike the other static calls this tolerates a missing instance. Only the one-shot
        // source is muted; loop and repeat sources keep sounding.
        if (Instance == null) return;

        Instance._audioSource.mute = b;
    }

    private void SetVolume(AudioSource source)
    {
        // For example, the default maximum 0.85 with a setting of 0.5 gives a source volume of
        // 0.425.
        source.volume = _maxSoundVolume * _currentVolumeSetting;
    }

    public void SetVolumeSetting(float value)
    {
        // The shared setting is updated first, so both the existing sources and any source created
        // later get the new product.
        _currentVolumeSetting = value;

        // This branch serves the call from Awake, where _audioSource is not yet cached.
        if (_audioSource == null)
        {
            SetVolume(GetComponent<AudioSource>());
        }
        else
        {
            SetVolume(_audioSource);
        }


        // Null on the call from Awake, which runs before the list is created.
        if (_loopAudioSources != null)
        {
            for (int i = 0; i < _loopAudioSources.Count; i++)
            {
                SetVolume(_loopAudioSources[i]);
            }
        }
    }

    /// <summary>
    /// The same product that SetVolume writes; it does not read any source back.
    /// </summary>
    public float GetCurrentSoundVolume()
    {
        return _maxSoundVolume * _currentVolumeSetting;
    }
}
