/*
 * Drives all game music through one persistent instance: layered looping atmospheres, one-shot
 * stingers, document or podcast clips, the main theme and the voice-over level. Atmos play on two
 * rows of AudioSources, one source per layer, and Update schedules each pass on the DSP clock
 * while alternating rows so loops restart without gaps. Per-layer gains in _targetAtmoLayerVolume
 * are ramped by FadeAtmoLayer. Stingers and document music fade out the current music, pause the
 * AudioListener (the stinger, voice-over and main theme sources ignore that pause) and later fade
 * back through ReturnToCurrentAtmo. Music volumes are the user setting times a maximum times a
 * fade factor, and _currentMusicType decides which music may start and whether Update schedules
 * atmo passes.
 */
using System.Collections;
using Orwell.Saving;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;


/// <summary>
/// Kept as a single instance across scene loads; the atmo AudioSources are child objects it creates
/// in Awake.
/// </summary>
public class AtmoController : MonoBehaviour
{
    
	/// <summary>
	/// Layer names. GetVolumeLayer maps each one to a column of the gain and source arrays, so
	/// layers of different atmos share columns.
	/// </summary>
	public enum AtmoLayer
	{
		Day1Layer1,
		Day1Layer124Pad,
		Day1Layer2Kick,
		Day1Layer234Texture,
		Day1Layer3Piano,
		Day1Layer4,
		Day1Layer124Broken,

		TensionLayer1,
		TensionLayer2,
		TensionLayer3,
		TensionLayer4,
		TensionLayer1Bass,
		TensionLayer234Bass,

		RabansThemeLayer1,
		Day2Layer1,
		Day2Layer2,
		Day2Layer3,
		Day2Layer4,
		Day2Layer5,
		Day2PianoLayer123Only,
		Day2PianoLayer45Only,
		Day2RabansThemeLayer1,

		Day3RabansThemeLayer1,
		Day3Layer1,
		Day3Layer2,
		Day3Layer3,
		Day3Layer4,
		Day3Layer5,
		Day3LayerInfluencer

	}

    /// <summary>
    /// Values are cast to int and used as indices: PlayStinger indexes _musicClipsStingerAndAtmos
    /// with them and Update indexes _atmoRestartTimings with _currentAtmo, so the order of entries
    /// matters. IsStinger classifies by the name prefix.
    /// </summary>
    public enum MusicPiece
    {
        StopCurrentAtmo,
        AtmoDayOne,
        AtmoDayTwo,
        AtmoDayThree,
        AtmoDayFour,
        AtmoDayFive,
        AtmoTension,
        StingerRecognition,
        StingerTension,
        StingerSadness,
        StingerRedemption,
        StingerDarKReveal,

        IgnoranceAtmoDayOne,
        IgnoranceAtmoDayTwo,
        IgnoranceAtmoDayThree,
        IgnoranceAtmoTension,
        Day1IgnoranceAtmoRabansTheme,
        Day2IgnoranceAtmoRabansTheme,
        Day3IgnoranceAtmoRabansTheme
    }

    /// <summary>
    /// Which music owns the output. PlayAtmo starts at once only from None or Atmo, and Update
    /// schedules atmo passes only while this is Atmo.
    /// </summary>
    public enum MusicType
    {
        None,
        Atmo,
        Stinger,
        DocumentMusic
    }

    /// <summary>
    /// Gain per source column, from 0 to 1, multiplied into each atmo source's volume by
    /// SetVolumeAllAtmoLayers; PlayAtmo replaces it with a new all-zero array when it resets layer
    /// volumes.
    /// </summary>
    public float[] _targetAtmoLayerVolume;

    // The layer gains of the atmo that fades out, used in place of the new ones until it is silent.
    float[] _fadingOutAtmoLayerVolume;

    /// <summary>
    /// Set by the first instance to run Awake; later instances destroy themselves.
    /// </summary>
    private static AtmoController _instance;

    /// <summary>
    /// Upper bounds per channel, multiplied by the user setting and the channel's fade factor.
    /// </summary>
    public float _maxAtmoVolume = 0.85f;
    public float _maxStingerAndDocumentVolume = 1f;
    public float _maxMainThemeVolume = 1f;
    public float _maxVoiceOverVolume = 1f;

    /// <summary>
    /// Fade factors from 0 to 1 that the fade coroutines lerp; 0 silences a channel whatever the
    /// user setting is.
    /// </summary>
    public float _atmoFadeMod = 1f;
    public float _stingerAndDocumentFadeMod = 1f;
    public float _mainThemeFadeMod = 1f;

    /// <summary>
    /// These three sources get ignoreListenerPause in Awake, so they keep playing while stingers
    /// and document music pause the listener; the atmo sources do not, and pause with it.
    /// </summary>
    public AudioSource _stingerOrDocumentAudioSource;
    public AudioSource _voiceOverAudioSource;
    public AudioSource _mainThemeAudioSource;

    /// <summary>
    /// Read only by PlayStinger, at the int value of the stinger's MusicPiece.
    /// </summary>
    [Header("Day 1 Atmo at index == 1! Ignorance atmos may be left empty")]
    public AudioClip[] _musicClipsStingerAndAtmos;
    /// <summary>
    /// Seconds between the starts of successive passes, indexed by the MusicPiece value in
    /// _currentAtmo.
    /// </summary>
    public float[] _atmoRestartTimings;

    /// <summary>
    /// Its exposed parameter "VoiceOverMasterVolume" is set in UpdateStingerDocumentMusicVolume.
    /// </summary>
    public AudioMixer _voiceOverMixer;

    /// <summary>
    /// The outer index comes from GetIgnoranceAtmoIndex (0 to 6) and the inner index is the layer
    /// column; the longest inner collection sets how many sources each row gets.
    /// </summary>
    [Header("Ignorance layered atmos, 1th index == day, 2nd index == layers")]
    [SerializeField]
    public AudioClipCollection[] _atmoLayers;

    /// <summary>
    /// MusicPiece value of the atmo that Update schedules; the default 0 is StopCurrentAtmo.
    /// </summary>
    public int _currentAtmo = 0;

    /// <summary>
    /// _fadeDuration serves channel fades, layer fade-outs and a layer fade-in while no layer has
    /// finished fading in; _atmoFadeInDuration serves later layer fade-ins.
    /// </summary>
    public float _fadeDuration = 2.5f;
    public float _atmoFadeInDuration = 9f;

    /// <summary>
    /// Raised when a layer fade-in completes and lowered when a fade-out completes; while it is 0,
    /// fade-ins use the shorter _fadeDuration.
    /// </summary>
    public int _fullVolumeAtmoLayerCount = 0;

    /// <summary>
    /// Maps the combined voice-over level (0 to 1) to a value that UpdateStingerDocumentMusicVolume
    /// converts to decibels.
    /// </summary>
    public AnimationCurve _voiceOverDecibelFalloff;

    /// <summary>
    /// PlayStinger coroutines still waiting for their clip to end; only the last one to finish
    /// returns to the atmo.
    /// </summary>
    private int _stingersWaiting = 0;
    /// <summary>
    /// DSP time at which the next atmo pass starts.
    /// </summary>
    private double _nextEventTime;
    /// <summary>
    /// Row (0 or 1) that the next pass is loaded into.
    /// </summary>
    private int _currentAtmoRow = 0;
    /// <summary>
    /// Scheduled start per row, read by PlayAtmoWhenLoaded once that row's clips are loaded.
    /// </summary>
    private double[] _atmoRowStartTimes = new double[2];

    /// <summary>
    /// Indexed [row, layer column]; two rows let a new pass start while the previous one is still
    /// sounding.
    /// </summary>
    private AudioSource[,] _atmoSources;

    /// <summary>
    /// Whether ReturnToCurrentAtmo fades the atmo back in. Stopping the atmo or starting the main
    /// theme clears it, and PlayAtmo sets it.
    /// </summary>
    private bool _returnToAtmo = true;
    /// <summary>
    /// Checked by PlayFirstAtmoAfterLoading before it starts the day one atmo.
    /// </summary>
    private bool _playFirstAtmoAfterLoading = true;

    private MusicType _currentMusicType = MusicType.Atmo;

    /// <summary>
    /// Handles of running fades, kept so a new fade or a stop request can end the running
    /// coroutine.
    /// </summary>
    private IEnumerator _currentAtmoFade;
    private IEnumerator _currentStingerOrDocumentFade;
    private IEnumerator _returnToAtmoAfterDocumentMusicCompleteRoutine;
    private IEnumerator _currentPodcastSubtitleAnimation;

    /// <summary>
    /// Update schedules nothing until this is set by PlayAtmo or ReturnToCurrentAtmo.
    /// </summary>
    private bool _startAtmo = false;

    /// <summary>
    /// Last atmo requested while a save game is applied; PlayLatestExecutedAtmoWhileLoading starts
    /// it afterwards.
    /// </summary>
    private MusicPiece _latestAtmoWhileLoadingSaveGame;

    /// <summary>
    /// Factor applied to the atmo channel during voice-over; UpdateAtmoVolume keeps a floor of
    /// 0.15.
    /// </summary>
    private static readonly float ATMO_VOLUME_MOD_DURING_VO = 0.34f;

    /// <summary>
    /// User settings shared through static fields and re-applied by SetVolumeSetting and
    /// SetVoiceOverVolumeSetting.
    /// </summary>
    public static float CurrentVolumeSetting = 1f;
    public static float CurrentVoiceOverVolumeSetting = 1f;

    /// <summary>
    /// Button tied to the current document clip; it gets subtitles started and is reset when the
    /// clip ends or is replaced.
    /// </summary>
    private PlayClipButton _playButton;

    /// <summary>
    /// Called once when a non-looping document clip finishes, then cleared.
    /// </summary>
    UnityAction _documentMusicCompletedCallback;

    
    /// <summary>
    /// Sources per row: the longest inner collection of _atmoLayers.
    /// </summary>
    private int _maxCountConcurrentAtmoLayers;

    /// <summary>
    /// 1 normally, ATMO_VOLUME_MOD_DURING_VO while LowerAtmoVolume(true) is in effect.
    /// </summary>
    private float _atmoVolumeModDuringVO = 1f;

    /// <summary>
    /// Returns null until an instance has run Awake.
    /// </summary>
    public static AtmoController GetInstance() {
        return _instance;
    }

    /// <summary>
    /// Runs on a duplicate instance: each non-null clip of this instance's _atmoLayers is copied
    /// into the persistent one at the same position, so a scene can replace single layers while its
    /// empty slots keep the existing clips. A length mismatch logs an error and stops copying; rows
    /// already copied stay copied.
    /// </summary>
    void PopulateNewTracks() {
        if (_atmoLayers.Length != _instance._atmoLayers.Length) {
            Debug.LogError("Won't populate any music tracks.");
            return;
        }
        for (int i = 0; i < _atmoLayers.Length; i++) {
            if (_atmoLayers[i].Length != _instance._atmoLayers[i].Length) {
                Debug.LogError("Won't populate any music tracks.");
                return;
            }
            for (int j = 0; j < _atmoLayers[i].Length; j++) {
                if (_atmoLayers[i][j] != null) {
                    _instance._atmoLayers[i][j] = _atmoLayers[i][j];
                }
            }
        }

    }

    void Awake()
    {
        //singleton (could use scriptable-unity-events to circumvent this)
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            // Destroy takes effect at the end of the frame, so this instance's serialized clips
            // can still be read by the copy below.
            Destroy(gameObject);
            //in case new music tracks should be played for the scene, copy all music clips to the stored member:
            PopulateNewTracks();
            return;
        }
            

        //init
        SetVolumeSetting(SettingsHandler.GetSavedMusicVolume());
        SetVoiceOverVolumeSetting(SettingsHandler.GetSavedVoiceOverVolume());

        // The volume calls above ran while this count was still 0, so SetVolumeAllAtmoLayers
        // looped over no sources before the array existed.
        _maxCountConcurrentAtmoLayers = GetMaxConcurrentAtmoLayersCount();

        _targetAtmoLayerVolume = new float[_maxCountConcurrentAtmoLayers];
        _atmoSources = new AudioSource[2, _maxCountConcurrentAtmoLayers];

        // Creates two rows of sources; with a longest layer collection of 7 that is fourteen
        // children, "Atmo Player 0 0" to "Atmo Player 1 6".
        for (int i = 0; i < 2; ++i)
        {
            for (int j = 0; j < _maxCountConcurrentAtmoLayers; ++j)
            {
                GameObject newAtmoSource = new GameObject("Atmo Player " + i + " " + j);
                newAtmoSource.transform.parent = transform;
                _atmoSources[i, j] = newAtmoSource.AddComponent<AudioSource>();
            }
        }

        // Atmo and main theme start silent and are faded in later.
        _atmoFadeMod = 0f;
        UpdateAtmoVolume();
        _mainThemeFadeMod = 0f;
        UpdateMainThemeVolume();

        _stingerOrDocumentAudioSource.ignoreListenerPause = true;
        _voiceOverAudioSource.ignoreListenerPause = true;
        _mainThemeAudioSource.ignoreListenerPause = true;

        AudioListener.pause = false;
    }

    /// <summary>
    /// Returns the longest inner length, or 0 for an empty array; inner lengths 7, 6 and 1 give 7.
    /// </summary>
    int GetMaxConcurrentAtmoLayersCount() {
        int maxCountAtmoLayers = 0;
        for (int i = 0; i < _atmoLayers.Length; i++) {
            if (_atmoLayers[i].Length > maxCountAtmoLayers) {
                maxCountAtmoLayers = _atmoLayers[i].Length;
            }
        }
        return maxCountAtmoLayers;
    }

    /// <summary>
    /// Clears _returnToAtmo so a finishing stinger or document does not bring the atmo back, fades
    /// the atmo channel to 0, and detaches all clips only when no atmo fade is registered
    /// afterwards.
    /// </summary>
    IEnumerator StopCurrentAtmo()
    {
        _returnToAtmo = false;
        if (_currentMusicType == MusicType.Atmo)
        {
            _currentMusicType = MusicType.None;
        }
        yield return FadeAtmoMusic(false, -1f);

        if (_currentAtmoFade == null)
        {
            ResetAllAtmoLayerClips();
        }
        
    }

    void ResetAllAtmoLayerClips()
    {
        for (int i = 0; i < 2; ++i)
        {
            for (int j = 0; j < _maxCountConcurrentAtmoLayers; ++j)
            {
                _atmoSources[i, j].clip = null;
            }
        }
    }

    void StopAllAtmoLayers()
    {
        for (int i = 0; i < 2; ++i)
        {
            for (int j = 0; j < _maxCountConcurrentAtmoLayers; ++j)
            {
                if (_atmoSources[i, j] != null)
                {
                    _atmoSources[i, j].Stop();
                }
            }
        }
    }

    /// <summary>
    /// Starts loading each assigned clip of the row, then hands over to PlayAtmoWhenLoaded, which
    /// schedules playback after loading.
    /// </summary>
    void PlayAtmoLayers(int row)
    {
        for (int i = 0; i < _maxCountConcurrentAtmoLayers; ++i)
        {
            if (_atmoSources[row, i] != null && _atmoSources[row, i].clip != null)
            {
                _atmoSources[row, i].clip.LoadAudioData();
            }
        }

        StartCoroutine(PlayAtmoWhenLoaded(row));
    }

    /// <summary>
    /// Waits a frame at a time until every assigned clip of the row reports Loaded, then schedules
    /// all sources of the row at the start time Update stored for it.
    /// </summary>
    IEnumerator PlayAtmoWhenLoaded(int row)
    {
        for (int j = 0; j < _maxCountConcurrentAtmoLayers; ++j) {
            if (_atmoSources[row, j] != null && _atmoSources[row, j].clip != null) {
                while (_atmoSources[row, j].clip.loadState != AudioDataLoadState.Loaded) {
                    yield return null;
                }
            }
        }
        for (int i = 0; i < _maxCountConcurrentAtmoLayers; ++i)
        {
            if (_atmoSources[row, i] != null)
            {
                _atmoSources[row, i].PlayScheduled(_atmoRowStartTimes[row]);
            }
        }
    }

    void StopAtmoLayers(int row)
    {
        for (int i = 0; i < _maxCountConcurrentAtmoLayers; ++i)
        {
            if (_atmoSources[row, i] != null)
            {
                _atmoSources[row, i].Stop();
            }
        }
    }

    /// <summary>
    /// Layer i of the piece goes to column i of the row; columns beyond the piece's layer count get
    /// null and stay silent.
    /// </summary>
    void SetAtmoLayers(int row, MusicPiece piece) {
        for (int i = 0; i < _maxCountConcurrentAtmoLayers; ++i) {
            _atmoSources[row, i].clip = GetAtmoLayerClip(piece, i);
        }
    }

    void PlayAtmoLayersScheduled(int row, double time)
    {
        for (int i = 0; i < _maxCountConcurrentAtmoLayers; ++i)
        {
            if (_atmoSources[row, i] != null)
            {
                _atmoSources[row, i].PlayScheduled(time);
            }
        }
    }

    /// <summary>
    /// Affects both rows, so whichever row is sounding is muted.
    /// </summary>
    void MuteAllAtmoLayers(bool b)
    {
        for (int j = 0; j < 2; ++j)
        {
            for (int i = 0; i < _maxCountConcurrentAtmoLayers; ++i)
            {
                if (_atmoSources[j, i] != null)
                {
                    _atmoSources[j, i].mute = b;
                }
            }
        }
    }

    /// <summary>
    /// Each source gets the channel volume times its column's gain, from the fading-out atmo while
    /// one is set, otherwise from the current gains. Channel volume 0.5 and gain 0.6 give 0.3; both
    /// rows use the same gain per column.
    /// </summary>
    void SetVolumeAllAtmoLayers(float volume)
    {
        for (int j = 0; j < 2; ++j)
        {
            for (int i = 0; i < _maxCountConcurrentAtmoLayers; ++i)
            {
                if (_atmoSources[j, i] != null)
                {
                    _atmoSources[j, i].volume = volume * (_fadingOutAtmoLayerVolume ?? _targetAtmoLayerVolume)[i];
                }
            }
        }
    }

    /// <summary>
    /// Maps the seven Ignorance pieces to outer indices 0 to 6 of _atmoLayers; any other piece logs
    /// an error and falls back to 0.
    /// </summary>
    int GetIgnoranceAtmoIndex(MusicPiece atmo) {
        if (atmo == MusicPiece.IgnoranceAtmoDayOne) {
            return 0;
        } else if (atmo == MusicPiece.IgnoranceAtmoDayTwo) {
            return 1;
        } else if (atmo == MusicPiece.IgnoranceAtmoDayThree) {
            return 2;
        } else if (atmo == MusicPiece.IgnoranceAtmoTension) {
            return 3;
        } else if (atmo == MusicPiece.Day1IgnoranceAtmoRabansTheme) {
            return 4;
        } else if (atmo == MusicPiece.Day2IgnoranceAtmoRabansTheme) {
            return 5;
        } else if (atmo == MusicPiece.Day3IgnoranceAtmoRabansTheme) {
            return 6;
        }

        Debug.LogErrorFormat("GetIgnoranceAtmoIndex: Couldn't get ingorance atmo index for music piece '{0}'", atmo);
        return 0;
    }

    /// <summary>
    /// Returns null when no layers are set, when the outer index is out of range, or when the atmo
    /// has no clip column at layerIndex, leaving that source silent instead of throwing.
    /// </summary>
    AudioClip GetAtmoLayerClip(MusicPiece atmo, int layerIndex) {
        int ignoranceAtmoIndex = GetIgnoranceAtmoIndex(atmo);
        if (_atmoLayers == null) {
            Debug.LogError("No atmolayers present.");
            return null;
        }
        if (_atmoLayers.Length <= ignoranceAtmoIndex) {
            Debug.LogErrorFormat("You are trying to play the atmo clip at index {0} but there are just {1} atmos defined.", atmo, _atmoLayers.Length);
            return null;
        }
        if (_atmoLayers[ignoranceAtmoIndex].Length <= layerIndex) {
            return null;
        }
        return _atmoLayers[ignoranceAtmoIndex][layerIndex];
    }

    /// <summary>
    /// Stinger requests are dropped while a save game is applied. Atmo requests are then only
    /// remembered and all gains zeroed in place, so FadeAtmoLayer calls during loading, which set
    /// gains at once, build the mix that PlayLatestExecutedAtmoWhileLoading keeps.
    /// </summary>
    public void PlayMusicPiece(MusicPiece piece)
    {
        if (piece == MusicPiece.StopCurrentAtmo) {
            StartCoroutine(StopCurrentAtmo());
            FadeAtmoMusic(false, -1f);
            _returnToAtmo = false;
            if (_currentMusicType == MusicType.Atmo)
            {
                _currentMusicType = MusicType.None;
            }
        }
       
        else if (IsStinger(piece)) {
            if (!SaveGameManager.Instance.UpdatingGameFromSaveGame) {
                StartCoroutine(PlayStinger((int)piece));
            }
            
        }
        else
        {
            if (!SaveGameManager.Instance.UpdatingGameFromSaveGame)
            {
                StartCoroutine(PlayAtmo((int)piece));
            }
            else
            {
                _latestAtmoWhileLoadingSaveGame = piece;
                ResetAtmoLayerVolumes();
            }
        }
    }

    /// <summary>
    /// Matches on the lowercased enum name, so StingerDarKReveal counts as a stinger.
    /// </summary>
    bool IsStinger(MusicPiece piece) {
        return piece.ToString().ToLower().StartsWith("stinger");
    }

    /// <summary>
    /// Zeroes the existing array in place instead of allocating one as PlayAtmo does.
    /// </summary>
    void ResetAtmoLayerVolumes() {
        for (int i = 0; i < _targetAtmoLayerVolume.Length; i++) {
            _targetAtmoLayerVolume[i] = 0f;
        }
    }

    /// <summary>
    /// From None or Atmo: fades the atmo channel to 0, stops and clears both rows, makes the new
    /// atmo current and fades the channel back in while Update schedules passes. While a stinger or
    /// document plays it only records the new atmo, clearing the rows when it changes, and
    /// ReturnToCurrentAtmo later fades into it.
    /// </summary>
    IEnumerator PlayAtmo(int atmoIndex, bool resetLayerVolumes = true)
    {
        bool canPlay = _currentMusicType == MusicType.None || _currentMusicType == MusicType.Atmo;

        if (resetLayerVolumes) {
            // Every layer starts silent, so callers must fade layers in with FadeAtmoLayer. An atmo
            // that is replaced keeps its own gains for its fade-out.
            if (canPlay) {
                _fadingOutAtmoLayerVolume = _targetAtmoLayerVolume;
            }
            _targetAtmoLayerVolume = new float[_maxCountConcurrentAtmoLayers];
        }

        Debug.Log("Trying to play atmo with index: " + atmoIndex + ". Can be played: " + canPlay);

        if (canPlay)
        {
            // A pending delayed return from document music would otherwise run ReturnToCurrentAtmo
            // on top of this atmo.
            if (_returnToAtmoAfterDocumentMusicCompleteRoutine != null)
            {
                StopCoroutine(_returnToAtmoAfterDocumentMusicCompleteRoutine);
            }

            _currentMusicType = MusicType.Atmo;
            FadeMainTheme(false);
            yield return StartCoroutine(FadeAtmoMusic(false));
            // The old atmo is silent now, so the new gains apply from here on.
            _fadingOutAtmoLayerVolume = null;
            StopAllAtmoLayers();
            ResetAllAtmoLayerClips();
        }
        else if (_currentAtmo != atmoIndex)
        {
            StopAllAtmoLayers();
            ResetAllAtmoLayerClips();
        }

        _currentAtmo = atmoIndex;
        // Update's test (dspTime + 1 > _nextEventTime) is already true, so the first pass is
        // scheduled on its next frame once _startAtmo is set.
        _nextEventTime = AudioSettings.dspTime;
        _returnToAtmo = true;

        if (canPlay) {
            _startAtmo = true;
            StartCoroutine(FadeAtmoMusic(true, -1f));
        }
    }

    /// <summary>
    /// Keeps the gains set during loading instead of resetting them.
    /// </summary>
    public void PlayLatestExecutedAtmoWhileLoading() {
        StartCoroutine(PlayAtmo((int)_latestAtmoWhileLoadingSaveGame, false));
    }

    /// <summary>
    /// Fades out the current music, pauses the listener (pausing the atmo sources but not this one)
    /// and plays the clip once. A stinger that ends while a newer one is still playing does
    /// nothing; the last one, after a further 0.5 s check that nothing else took over, returns to
    /// the atmo.
    /// </summary>
    IEnumerator PlayStinger(int musicIndex)
    {
        _currentMusicType = MusicType.Stinger;
        if (_returnToAtmoAfterDocumentMusicCompleteRoutine != null)
        {
            StopCoroutine(_returnToAtmoAfterDocumentMusicCompleteRoutine);
        }
        yield return StartCoroutine(FadeCurrentMusic(false));

        AudioListener.pause = true;

        // The atmo factor drops to 0 at once so the return fades it in from silence.
        _atmoFadeMod = 0f;
        UpdateAtmoVolume();

        _stingerOrDocumentAudioSource.clip = _musicClipsStingerAndAtmos[musicIndex];
        _stingerOrDocumentAudioSource.loop = false;
        _stingerOrDocumentAudioSource.Play();
        _stingerAndDocumentFadeMod = 1f;
        UpdateStingerDocumentMusicVolume();

        _stingersWaiting++;
        // WaitForSeconds counts scaled game time, not the audio clock.
        yield return new WaitForSeconds(_stingerOrDocumentAudioSource.clip.length);
        _stingersWaiting--;

        if (_currentMusicType == MusicType.Stinger && _stingersWaiting == 0)
        {
            yield return new WaitForSeconds(0.5f);
            if (_currentMusicType == MusicType.Stinger && _stingersWaiting == 0) 
            { 
                StartCoroutine(ReturnToCurrentAtmo());
            }
        }

    }

    public void PlayMainTheme(bool forceRestart) {
        StartCoroutine(PlayMainThemeRoutine(forceRestart));
    }

    /// <summary>
    /// Does nothing while the main theme is audible unless a restart is forced. Otherwise clears
    /// _returnToAtmo, fades out the current music and fades the theme in; the type ends as None, so
    /// Update schedules no atmo.
    /// </summary>
    IEnumerator PlayMainThemeRoutine(bool forceRestart)
    {
        if (!forceRestart && _mainThemeAudioSource.volume > 0f)
        {
            yield break;
        }

        _returnToAtmo = false;

        MusicType previousMusic = _currentMusicType;
        if (previousMusic != MusicType.None)
        {
            yield return StartCoroutine(FadeCurrentMusic(false));
        }

        _currentMusicType = MusicType.None;
        _mainThemeAudioSource.Play();
        FadeMainTheme(true);

    }

    /// <summary>
    /// Fades out the current music, then plays the clip on the voice-over source for podcasts and
    /// on the stinger/document source otherwise. The listener is paused except during the
    /// end-of-game animation. A non-looping clip returns to the atmo after its length plus 0.5 s; a
    /// looping one plays until StopCurrentDocumentMusic.
    /// </summary>
    IEnumerator PlayDocumentMusicRoutine(AudioClip clip, bool loop, bool isPodcast = false)
    {
        yield return StartCoroutine(FadeCurrentMusic(false));
        _currentMusicType = MusicType.DocumentMusic;
        if (_returnToAtmoAfterDocumentMusicCompleteRoutine != null)
        {
            StopCoroutine(_returnToAtmoAfterDocumentMusicCompleteRoutine);
        }

        _atmoFadeMod = 0f;
        UpdateAtmoVolume();

        if (!EndOfGameAnimation.AnimationIsRunning) {
            AudioListener.pause = true;
        }

        if (isPodcast) {
            _voiceOverAudioSource.clip = clip;
            _voiceOverAudioSource.loop = loop;
            _voiceOverAudioSource.Play();
        }
        else {
            _stingerOrDocumentAudioSource.clip = clip;
            _stingerOrDocumentAudioSource.loop = loop;
            _stingerOrDocumentAudioSource.Play();
        }
       
        if (_playButton != null)
        {
            // The enumerator is kept so StopCurrentDocumentMusic can stop the subtitles.
            _currentPodcastSubtitleAnimation = _playButton.StartSubtitles();
            StartCoroutine(_currentPodcastSubtitleAnimation);
        }
        _stingerAndDocumentFadeMod = 1f;
        UpdateStingerDocumentMusicVolume();

        if (!loop)
        {
            _returnToAtmoAfterDocumentMusicCompleteRoutine = WaitAndReturnToAtmoAfterDocumentMusicComplete(clip.length + 0.5f);
            StartCoroutine(_returnToAtmoAfterDocumentMusicCompleteRoutine);
        }

    }

    /// <summary>
    /// After the wait, calls the registered callback once, resets the play button and returns to
    /// the atmo.
    /// </summary>
    IEnumerator WaitAndReturnToAtmoAfterDocumentMusicComplete(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        if (_documentMusicCompletedCallback != null)
        {
            _documentMusicCompletedCallback();
            _documentMusicCompletedCallback = null;
        }
        if (_playButton != null)
        {
            _playButton.ResetButton();
        }
        StartCoroutine(ReturnToCurrentAtmo());
    }

    /// <summary>
    /// The type is set before the fade, so Update and new requests see the final state at once.
    /// Once the stinger/document factor reaches 0, both those sources stop and the listener
    /// unpauses; the atmo fades in over 4 s only when _returnToAtmo is set.
    /// </summary>
    IEnumerator ReturnToCurrentAtmo()
    {
        Debug.Log("Fading back to current atmo.");
        _currentMusicType = (_returnToAtmo ? MusicType.Atmo : MusicType.None);
        yield return StartCoroutine(FadeStingerAndDocumentMusic(false));

        _stingerOrDocumentAudioSource.Stop();
        _voiceOverAudioSource.Stop();

        AudioListener.pause = false;

        _startAtmo = true;
        if (_returnToAtmo)
        {
            StartCoroutine(FadeAtmoMusic(true, 4f));
        }
    }

    /// <summary>
    /// Runs only while an atmo owns the output and has been started.
    /// </summary>
    void Update()
    {
        if (_currentMusicType != MusicType.Atmo || !_startAtmo)
        {
            return;
        }

        // With a restart timing of 60 s and the next event at 100 s, at dspTime 99.1 the row is
        // scheduled for 100, rows flip, the next event becomes 160 and the following pass is
        // prepared near 159.
        if (AudioSettings.dspTime + 1 > _nextEventTime)
        {
            SetAtmoLayers(_currentAtmoRow, (MusicPiece)_currentAtmo);
            _atmoRowStartTimes[_currentAtmoRow] = _nextEventTime;
            PlayAtmoLayers(_currentAtmoRow);
            // PlayAtmoWhenLoaded schedules the row for this same start time once its clips are
            // loaded, so a late load does not start the row early.
            PlayAtmoLayersScheduled(_currentAtmoRow, _nextEventTime);
            // The row just scheduled keeps sounding while the next pass goes to the other row.
            _currentAtmoRow = 1 - _currentAtmoRow;

            // The restart timing is measured from the scheduled start of this pass, or from now
            // if that time has already gone by, so passes follow each other seamlessly.
            // _atmoRestartTimings must have an entry for every value _currentAtmo can take.
            _nextEventTime = System.Math.Max(_nextEventTime, AudioSettings.dspTime) + _atmoRestartTimings[_currentAtmo];
        }
    }

    /// <summary>
    /// Starts MusicPiece value 1, AtmoDayOne, with fresh silent gains.
    /// </summary>
    public void PlayFirstAtmoAfterLoading()
    {
        if (!_playFirstAtmoAfterLoading)
        {
            return;
        }
        StartCoroutine(PlayAtmo(1, true));
    }

    /// <summary>
    /// Ignores a null clip. An already registered button is reset before it is replaced, so only
    /// the newest one follows the playing clip.
    /// </summary>
    public void PlayDocumentMusic(AudioClip clip, bool loop, PlayClipButton playButton = null, bool isPodcast = false)
    {
        if (clip == null)
        {
            return;
        }
        if (_playButton != null)
        {
            _playButton.ResetButton();
            Debug.LogWarningFormat("You are trying to register a new playButton ('{0}') but there is already one set ('{1}'), resetting the old one.", playButton, _playButton);
        }
        _playButton = playButton;
        StartCoroutine(PlayDocumentMusicRoutine(clip, loop, isPodcast));
    }

    /// <summary>
    /// Acts only while document music owns the output; stops the subtitles and the pending delayed
    /// return, then returns to the atmo at once without calling the completion callback.
    /// </summary>
    [ContextMenu("Stop Document Music and resume Atmo")]
    public void StopCurrentDocumentMusic()
    {
        if (_currentMusicType != MusicType.DocumentMusic)
        {
            return;
        }
        if (_playButton != null)
        {
            _playButton.ResetButton();
            if (_currentPodcastSubtitleAnimation != null)
            {
                StopCoroutine(_currentPodcastSubtitleAnimation);
            }
        }
        if (_returnToAtmoAfterDocumentMusicCompleteRoutine != null)
        {
            StopCoroutine(_returnToAtmoAfterDocumentMusicCompleteRoutine);
        }
        StartCoroutine(ReturnToCurrentAtmo());
    }

    /// <summary>
    /// Replaces any earlier callback.
    /// </summary>
    public void RegisterDocumentMusicCompletedCallback(UnityAction callback)
    {
        _documentMusicCompletedCallback = callback;
    }

    /// <summary>
    /// Starts a main theme fade over _fadeDuration without waiting for it.
    /// </summary>
    public void FadeMainTheme(bool fadeIn) {
        StartCoroutine(FadeMainThemeRoutine(fadeIn));
    }

    /// <summary>
    /// Several atmos reuse columns: Day1Layer2Kick and TensionLayer3 both give 2, and every
    /// RabansTheme layer gives 0. Unmapped values log an error and use 0.
    /// </summary>
    int GetVolumeLayer(AtmoLayer layer) {
        switch(layer) {
            case AtmoLayer.Day1Layer1:
                return 0;
            case AtmoLayer.Day1Layer124Pad:
                return 1;
            case AtmoLayer.Day1Layer2Kick:
                return 2;
            case AtmoLayer.Day1Layer234Texture:
                return 3;
            case AtmoLayer.Day1Layer3Piano:
                return 4;
            case AtmoLayer.Day1Layer4:
                return 5;
            case AtmoLayer.Day1Layer124Broken:
                return 6;
            case AtmoLayer.TensionLayer1:
                return 0;
            case AtmoLayer.TensionLayer2:
                return 1;
            case AtmoLayer.TensionLayer3:
                return 2;
            case AtmoLayer.TensionLayer4:
                return 3;
            case AtmoLayer.TensionLayer1Bass:
                return 4;
            case AtmoLayer.TensionLayer234Bass:
                return 5;
            case AtmoLayer.Day2Layer1:
                return 0;
            case AtmoLayer.Day2Layer2:
                return 1;
            case AtmoLayer.Day2Layer3:
                return 2;
            case AtmoLayer.Day2Layer4:
                return 3;
            case AtmoLayer.Day2Layer5:
                return 4;
            case AtmoLayer.Day2PianoLayer123Only:
                return 5;
            case AtmoLayer.Day2PianoLayer45Only:
                return 6;
            case AtmoLayer.RabansThemeLayer1:
                return 0;
            case AtmoLayer.Day2RabansThemeLayer1:
                return 0;
            case AtmoLayer.Day3RabansThemeLayer1:
                return 0;
            case AtmoLayer.Day3Layer1:
                return 0;
            case AtmoLayer.Day3Layer2:
                return 1;
            case AtmoLayer.Day3Layer3:
                return 2;
            case AtmoLayer.Day3Layer4:
                return 3;
            case AtmoLayer.Day3Layer5:
                return 4;
            case AtmoLayer.Day3LayerInfluencer:
                return 5;
            default:
                Debug.LogError("There is an error while retrieving the volume index for this atmo: " + layer + ". You should add an index for it.");
                return 0;
        }
    }

    /// <summary>
    /// Only Day3LayerInfluencer gets the one-second fade-in.
    /// </summary>
    public void FadeAtmoLayer(AtmoLayer layer, bool fadeIn) {
        int volumeLayer = GetVolumeLayer(layer);
        StartCoroutine(FadeAtmoLayerVolume(volumeLayer, fadeIn, layer == AtmoLayer.Day3LayerInfluencer));
    }

    /// <summary>
    /// Ramps one column's gain to 0 or 1; nothing happens when the gain already equals the target
    /// exactly. While a save game is applied the gain jumps straight to the target. With default
    /// settings the first layer fades in over 2.5 s, later ones over 9 s, and fade-outs take 2.5 s.
    /// </summary>
    IEnumerator FadeAtmoLayerVolume(int layer, bool fadeIn, bool useFastFading = false) {
        float startVolume = _targetAtmoLayerVolume[layer];
        int targetVolume = fadeIn ? 1 : 0;

        if (startVolume != targetVolume) {
            float elapsedTime = 0f;
            Debug.Log("fading in atmo at volume index: " + layer + " fade in: " + fadeIn);

            if (SaveGameManager.Instance.UpdatingGameFromSaveGame) {
                _targetAtmoLayerVolume[layer] = targetVolume;
            }
            
            else {
                float fadeDuration;
                if (fadeIn) {
                    if (_fullVolumeAtmoLayerCount == 0) {
                        fadeDuration = _fadeDuration;
                    }
                    else {
                        if (useFastFading) {
                            fadeDuration = 1f;
                        }
                        else {
                            fadeDuration = _atmoFadeInDuration;
                        }
                    }

                }
                else {
                    fadeDuration = _fadeDuration;
                }


                // Mathf.Lerp clamps its t, so an overshooting last frame (2.51 of 2.5 s) ends
                // exactly on the target.
                while (elapsedTime < fadeDuration) {
                    elapsedTime += Time.deltaTime;
                    _targetAtmoLayerVolume[layer] = Mathf.Lerp(startVolume, targetVolume, elapsedTime / fadeDuration);
                    UpdateAtmoVolume();
                    yield return null;
                }
            }

            // Counted only when a fade ends, so two layers faded in together both use the
            // first-layer duration.
            _fullVolumeAtmoLayerCount = fadeIn ? _fullVolumeAtmoLayerCount + 1 : _fullVolumeAtmoLayerCount - 1;
        }
        else {
            Debug.LogWarning("startVolume == targetVolume, won't fade volume.");
        }
    }

    /// <summary>
    /// -1 selects _fadeDuration. The running atmo fade is stopped so only one lerps _atmoFadeMod;
    /// the new fade starts from the current factor, so reversing mid-fade continues from that
    /// level.
    /// </summary>
    IEnumerator FadeAtmoMusic(bool fadeIn, float fadeDuration = -1f)
    {
        if (fadeDuration == -1f) {
            fadeDuration = _fadeDuration;
        }

        if (_currentAtmoFade != null)
        {
            StopCoroutine(_currentAtmoFade);
            Debug.Log("atmo is already fading, stopping old fade");
        }
        _currentAtmoFade = FadeAtmoRoutine(fadeIn, fadeDuration);
        yield return StartCoroutine(_currentAtmoFade);
        _currentAtmoFade = null;
    }

    /// <summary>
    /// Same replacement rule as FadeAtmoMusic; after a fade-out the listener is unpaused.
    /// </summary>
    IEnumerator FadeStingerAndDocumentMusic(bool fadeIn)
    {
        if (_currentStingerOrDocumentFade != null)
        {
            StopCoroutine(_currentStingerOrDocumentFade);
            Debug.Log("stinger or document music is already fading, stopping old fade");
        }
        _currentStingerOrDocumentFade = FadeStingerAndDocumentMusicRoutine(fadeIn);
        yield return StartCoroutine(_currentStingerOrDocumentFade);
        _currentStingerOrDocumentFade = null;
        if (!fadeIn)
        {
            AudioListener.pause = false;
        }
    }

    /// <summary>
    /// Fades whichever channel _currentMusicType names; with None it returns at once, and the main
    /// theme is not touched.
    /// </summary>
    IEnumerator FadeCurrentMusic(bool fadeIn)
    {
        if (_currentMusicType == MusicType.Atmo)
        {
            yield return StartCoroutine(FadeAtmoMusic(fadeIn, -1f));
        }
        else if (_currentMusicType == MusicType.Stinger || _currentMusicType == MusicType.DocumentMusic)
        {
            yield return StartCoroutine(FadeStingerAndDocumentMusic(fadeIn));
        }
    }

    public void FadeAllMusic(bool fadeIn) {
        FadeMainTheme(fadeIn);
        StartCoroutine(FadeCurrentMusic(fadeIn));
    }

    /// <summary>
    /// Lerps _atmoFadeMod by frame delta time. With a duration of 0 or less the loop never runs and
    /// the factor stays unchanged.
    /// </summary>
    IEnumerator FadeAtmoRoutine(bool fadeIn, float fadeDuration)
    {
        float startVolume = _atmoFadeMod;
        int targetVolume = fadeIn ? 1 : 0;

        float elapsedTime = 0f;

        while (elapsedTime < fadeDuration)
        {
            elapsedTime += Time.deltaTime;
            _atmoFadeMod = Mathf.Lerp(startVolume, targetVolume, elapsedTime / fadeDuration);
            UpdateAtmoVolume();
            yield return null;
        }
    }

    /// <summary>
    /// Always uses _fadeDuration and starts from the current factor.
    /// </summary>
    IEnumerator FadeStingerAndDocumentMusicRoutine(bool fadeIn)
    {
        float startVolume = _stingerAndDocumentFadeMod;
        int targetVolume = fadeIn ? 1 : 0;

        float elapsedTime = 0f;

        while (elapsedTime < _fadeDuration)
        {
            elapsedTime += Time.deltaTime;
            _stingerAndDocumentFadeMod = Mathf.Lerp(startVolume, targetVolume, elapsedTime / _fadeDuration);
            UpdateStingerDocumentMusicVolume();
            yield return null;
        }
    }

    IEnumerator FadeMainThemeRoutine(bool fadeIn)
    {
        float startVolume = _mainThemeFadeMod;
        int targetVolume = fadeIn ? 1 : 0;

        float elapsedTime = 0f;

        while (elapsedTime < _fadeDuration)
        {
            elapsedTime += Time.deltaTime;
            _mainThemeFadeMod = Mathf.Lerp(startVolume, targetVolume, elapsedTime / _fadeDuration);
            UpdateMainThemeVolume();
            yield return null;
        }

    }

    /// <summary>
    /// Volume = setting × max × fade factor, cut to 34% during voice-over but not below 0.15 unless
    /// already at or below it. 1 × 0.85 × 1 = 0.85 becomes 0.289; setting 0.3 gives 0.255, cut to
    /// 0.087, so 0.15 is used; setting 0.1 gives 0.085, cut to 0.029.
    /// </summary>
    void UpdateAtmoVolume()
    {
        float finalVolumeSetting = CurrentVolumeSetting * _maxAtmoVolume * _atmoFadeMod;
        if (_atmoVolumeModDuringVO != 1f) {
            // Do not go past a threshold during VOs.
            float volumeModdedDuringVO = finalVolumeSetting * _atmoVolumeModDuringVO;
            if (volumeModdedDuringVO < 0.15f && finalVolumeSetting > 0.15f) {
                finalVolumeSetting = 0.15f;
            }
            else {
                finalVolumeSetting = volumeModdedDuringVO;
            }
        }

        SetVolumeAllAtmoLayers(finalVolumeSetting);
    }

    void UpdateMainThemeVolume()
    {
        _mainThemeAudioSource.volume = CurrentVolumeSetting * _maxMainThemeVolume * _mainThemeFadeMod;
    }

    /// <summary>
    /// The voice-over mixer uses the same fade factor, so document fades also fade podcasts and
    /// voice-over. Curve output 0 maps to -70 dB, 1 to +10 dB, and 0.875 to 0 dB.
    /// </summary>
    void UpdateStingerDocumentMusicVolume()
    {
        _stingerOrDocumentAudioSource.volume = CurrentVolumeSetting * _maxStingerAndDocumentVolume * _stingerAndDocumentFadeMod;
        float curveValue = _voiceOverDecibelFalloff.Evaluate(CurrentVoiceOverVolumeSetting * _maxVoiceOverVolume * _stingerAndDocumentFadeMod);
        _voiceOverMixer.SetFloat("VoiceOverMasterVolume", curveValue * 80f - 70f);
    }

    /// <summary>
    /// Pans at once to ±0.65.
    /// </summary>
    public void PanVoiceOver(bool left)
    {
        _voiceOverAudioSource.panStereo = left ? -0.65f : 0.65f;
    }

    /// <summary>
    /// After 0.12 s moves the pan to ±0.5 over 0.017 s, about one frame at 60 fps, so it ends
    /// within one or two steps.
    /// </summary>
    public IEnumerator PanVoiceOverRoutine(bool left)
    {
        yield return new WaitForSeconds(0.12f);

        float startPan = _voiceOverAudioSource.panStereo;
        float targetPan = left ? -0.5f : 0.5f;

        float panDuration = 0.017f;

        float elapsedTime = 0f;

        while (elapsedTime < panDuration)
        {
            elapsedTime += Time.deltaTime;
            _voiceOverAudioSource.panStereo = Mathf.Lerp(startPan, targetPan, elapsedTime / panDuration);
            yield return null;
        }
    }

    public void CenterVoiceOverPan()
    {
        _voiceOverAudioSource.panStereo = 0f;
    }

    /// <summary>
    /// Stores the music setting and re-applies every channel, including the voice-over mixer set by
    /// UpdateStingerDocumentMusicVolume.
    /// </summary>
    public void SetVolumeSetting(float volume)
    {
        CurrentVolumeSetting = volume;
        UpdateAtmoVolume();
        UpdateMainThemeVolume();
        UpdateStingerDocumentMusicVolume();
    }

    public void SetVoiceOverVolumeSetting(float volume)
    {
        CurrentVoiceOverVolumeSetting = volume;
        UpdateStingerDocumentMusicVolume();
    }

    /// <summary>
    /// Takes effect at once, without a fade.
    /// </summary>
    public void LowerAtmoVolume(bool b) {
        _atmoVolumeModDuringVO = b ? ATMO_VOLUME_MOD_DURING_VO : 1f;
        UpdateAtmoVolume();
    }

    /// <summary>
    /// Mutes atmo, stinger/document and voice-over sources; the main theme source is left as it is.
    /// </summary>
    public void Mute(bool b) {
        MuteAllAtmoLayers(b);
        _stingerOrDocumentAudioSource.mute = b;
        _voiceOverAudioSource.mute = b;
    }

    /// <summary>
    /// Serializable wrapper so the inspector can hold a jagged clip array. Length reports 0 for an
    /// unassigned array, while the indexer throws for one.
    /// </summary>
    [System.Serializable]
    public class AudioClipCollection
    {

        [SerializeField]
        AudioClip[] _audioClips;

        public AudioClip this[int index]
        {
            get { return _audioClips[index]; }
            set { _audioClips[index] = value; }
        }

        public int Length
        {
            get { if (_audioClips == null) { return 0; } return _audioClips.Length; }
        }
    }


}
