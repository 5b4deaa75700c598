/*
 * Keeps audio volumes and a window-mode toggle in Unity PlayerPrefs, writing each value to disk as
 * soon as it is saved. Every getter calls FirstStart before reading, so defaults are seeded the
 * first time any setting is read. Seeding is guarded by two separate flags. The first seeds music
 * and sound at 0.8 and the toggle at false. The second seeds voice-over at 1, so a profile whose
 * first flag is already set still gets a voice-over default.
 */
using UnityEngine;

namespace Orwell.Saving
{
    public static class SettingsHandler
    {
        private static readonly string SOUND_VOLUME_STRING_NAME = "SoundVolume";
        private static readonly string MUSIC_VOLUME_STRING_NAME = "MusicVolume";
        private static readonly string VOICE_OVER_VOLUME_STRING_NAME = "VoiceOverVolume";
        private static readonly string WINDOW_MODE_TOGGLE_STRING_NAME = "WindowToggle";
        private static readonly string FIRST_START_KEY_PLAYER_PREFS = "FirstStart";
        private static readonly string FIRST_START_IGN_KEY_PLAYER_PREFS = "FirstStartIgnorance";

        /// <summary>
        /// PlayerPrefs.GetInt returns 0 for a missing key, so a flag that was never written counts
        /// as "not yet seeded". Setting it to 1 makes later calls skip that block.
        /// </summary>
        private static void FirstStart()
        {
            if (PlayerPrefs.GetInt(FIRST_START_KEY_PLAYER_PREFS) == 0)
            {
                SaveMusicVolume(.8f);
                SaveSoundVolume(.8f);
                SaveWindowToggleState(false);
                PlayerPrefs.SetInt(FIRST_START_KEY_PLAYER_PREFS, 1);
                PlayerPrefs.Save();
            }

            if (PlayerPrefs.GetInt(FIRST_START_IGN_KEY_PLAYER_PREFS) == 0)
            {
                SaveVoiceOverVolume(1);
                PlayerPrefs.SetInt(FIRST_START_IGN_KEY_PLAYER_PREFS, 1);
                PlayerPrefs.Save();
            }
        }

        public static void SaveMusicVolume(float volume)
        {
            PlayerPrefs.SetFloat(MUSIC_VOLUME_STRING_NAME, volume);
            PlayerPrefs.Save();
        }

        public static void SaveVoiceOverVolume(float volume)
        {
            PlayerPrefs.SetFloat(VOICE_OVER_VOLUME_STRING_NAME, volume);
            PlayerPrefs.Save();
        }

        public static void SaveSoundVolume(float volume)
        {
            PlayerPrefs.SetFloat(SOUND_VOLUME_STRING_NAME, volume);
            PlayerPrefs.Save();
        }

        public static void SaveWindowToggleState(bool state)
        {
            // The bool is stored as an int, 1 for true and 0 for false, because PlayerPrefs has no
            // bool type.
            PlayerPrefs.SetInt(WINDOW_MODE_TOGGLE_STRING_NAME, state? 1 : 0);
            PlayerPrefs.Save();
        }

        public static float GetSavedMusicVolume()
        {
            FirstStart();
            return PlayerPrefs.GetFloat(MUSIC_VOLUME_STRING_NAME);
        }

        public static float GetSavedVoiceOverVolume()
        {
            FirstStart();
            return PlayerPrefs.GetFloat(VOICE_OVER_VOLUME_STRING_NAME);
        }

        public static float GetSavedSoundVolume()
        {
            FirstStart();
            return PlayerPrefs.GetFloat(SOUND_VOLUME_STRING_NAME);
        }

        /// <summary>
        /// Reads the same key that SaveWindowToggleState writes.
        /// </summary>
        public static bool GetSavedFullscreenToggleState()
        {
            FirstStart();

            int savedState = PlayerPrefs.GetInt(WINDOW_MODE_TOGGLE_STRING_NAME);

            // Only a stored 1 yields true. A 0, or any other number, yields false.
            return savedState == 1 ? true : false;
        }
    }
}
