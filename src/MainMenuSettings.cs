/*
 * Binds the settings panel's controls to saved settings: Awake attaches listeners and loads saved
 * values into the sliders and fullscreen toggles, and from then on each change is applied to audio
 * or the screen and saved at once.
 */
using UnityEngine;
using UnityEngine.UI;
using Orwell.Saving;

public class MainMenuSettings : MonoBehaviour
{
    public static readonly float DEFAULT_VOLUME_RATE=0.2f;

    public Slider MusicSlider;
    public Slider SoundSlider;
    public Slider VoiceOverVolumeSlider;
    public Toggle FullscreenOnToggle;
    public Toggle FullscreenOffToggle;

    void Awake()
    {
        // Listeners are attached before values are assigned, so a loaded value that differs from
        // the slider's current one already runs the apply-and-save handler; MusicSlider and
        // FullscreenOffToggle get no listener here.
        SoundSlider.onValueChanged.AddListener(ChangeMasterVolume);
        VoiceOverVolumeSlider.onValueChanged.AddListener(ChangeVoiceOverVolume);
        FullscreenOnToggle.onValueChanged.AddListener(ToggleFullScreen);

        SoundSlider.value=SettingsHandler.GetSavedMusicVolume();
        VoiceOverVolumeSlider.value=SettingsHandler.GetSavedVoiceOverVolume();
        // Applied directly as well, for when the saved value equals the slider's current value and
        // no change event fires.
        AudioListener.volume=SoundSlider.value;

        bool state=SettingsHandler.GetSavedFullscreenToggleState();

        if(state)
            FullscreenOnToggle.isOn=true;
        else
            FullscreenOffToggle.isOn=true;
    }

    /// <summary>
    /// SoundSlider drives the global AudioListener volume and is stored through SaveMusicVolume,
    /// the entry Awake reads back.
    /// </summary>
    public void ChangeMasterVolume(float value)
    {
        AudioListener.volume=value;
        SettingsHandler.SaveMusicVolume(AudioListener.volume);
    }

    public void ChangeVoiceOverVolume(float value)
    {
        SettingsHandler.SaveVoiceOverVolume(value);
        AtmoController.GetInstance().SetVoiceOverVolumeSetting(value);
    }

    /// <summary>
    /// Steps a slider by 0.2; the Slider clamps to its range, and changing SoundSlider or
    /// VoiceOverVolumeSlider this way runs their handlers.
    /// </summary>
    public void LowerMusicVolume()
    {
        MusicSlider.value-=DEFAULT_VOLUME_RATE;
    }

    public void RaiseMusicVolume()
    {
        MusicSlider.value+=DEFAULT_VOLUME_RATE;
    }

    public void LowerSoundVolume()
    {
        SoundSlider.value-=DEFAULT_VOLUME_RATE;
    }

    public void RaiseSoundVolume()
    {
        SoundSlider.value+=DEFAULT_VOLUME_RATE;
    }

    public void LowerVoiceOverVolume()
    {
        VoiceOverVolumeSlider.value-=DEFAULT_VOLUME_RATE;
    }

    public void RaiseVoiceOverVolume()
    {
        VoiceOverVolumeSlider.value+=DEFAULT_VOLUME_RATE;
    }

    public void ToggleFullScreen(bool state)
    {
        Screen.fullScreen=state;
        SettingsHandler.SaveWindowToggleState(state);
    }
}
