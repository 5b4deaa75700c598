// Stand-in for the Unity engine (audio: AudioSource, AudioClip, AudioListener, AudioSettings, AudioMixer): plays nothing;
// isPlaying follows the clip's length on the audio clock (unscaled game time, held while AudioListener.pause).
using System;
using System.Text;

namespace UnityEngine
{
    public enum AudioDataLoadState { Loaded }
    public enum FFTWindow { Hamming }

    public sealed class AudioClip : Object
    {
        /// <summary>
        /// Clips start one second long, and only AudioClip.Create or a RIFF WAV header read by
        /// ReadWav changes that. A clip from any other file lasts one second here, where Unity's
        /// length is that of the real audio.
        /// </summary>
        float _length = 1f;
        internal AudioClip() { }
        public float length => _length;
        public AudioDataLoadState loadState => AudioDataLoadState.Loaded;
        public bool LoadAudioData() => true;

        // Stand-in only use: how the start makes a clip of a given length (the tests play the start's).
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, _length = (float)lengthSamples / frequency };

        // A .wav file's length from its header: the data chunk's size over the fmt chunk's byte rate.
        internal AudioClip ReadWav(byte[] b)
        {
            if (b.Length < 12 || Encoding.ASCII.GetString(b, 0, 4) != "RIFF") return this;
            int byteRate = 0;
            for (int i = 12, size; i + 8 <= b.Length && (size = BitConverter.ToInt32(b, i + 4)) >= 0; i += 8 + size + (size & 1))
            {
                string id = Encoding.ASCII.GetString(b, i, 4);
                if (id == "fmt " && i + 20 <= b.Length) byteRate = BitConverter.ToInt32(b, i + 16);
                else if (id == "data" && byteRate > 0) { _length = (float)size / byteRate; break; }
            }
            return this;
        }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, spatialBlend, panStereo;
        public bool mute, playOnAwake = true;
        bool _loop, _ignoreListenerPause;
        [NonSerialized] bool _on, _paused;
        [NonSerialized] double _base, _mark, _start, _length, _shotEnd = double.MinValue;

        double Clock => _ignoreListenerPause ? AudioSettings.dspTime : AudioListener.Clock;
        // Seconds this source has played (its own pauses held).
        double Now => _base + (_paused ? 0 : Clock - _mark);
        bool MainOn => _on && (_loop || Now < _start + _length);

        public bool isPlaying => !_paused && (Now < _shotEnd || MainOn);
        public float time => MainOn && _length > 0 ? (float)(Math.Max(0, Now - _start) % _length) : 0f;
        public bool loop
        {
            get => _loop;
            set
            {
                _on = MainOn;
                if (_loop && !value && _on && _length > 0 && Now > _start) _start += Math.Floor((Now - _start) / _length) * _length;
                _loop = value;
            }
        }
        public bool ignoreListenerPause
        {
            get => _ignoreListenerPause;
            set { _base = Now; _ignoreListenerPause = value; _mark = Clock; }
        }

        public void Play() => PlayIn(0);
        public void Play(ulong delay) => PlayIn(delay / 44100.0);
        public void PlayScheduled(double time) => PlayIn(Math.Max(0, time - AudioSettings.dspTime));
        void PlayIn(double delay)
        {
            UnPause();
            _on = clip != null;
            _length = clip != null ? clip.length : 0;
            _start = Now + delay;
        }
        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null) { Debug.LogError("PlayOneShot was called with a null AudioClip."); return; }
            _shotEnd = Math.Max(_shotEnd, Now + clip.length);
        }
        public void Stop() { UnPause(); _on = false; _shotEnd = double.MinValue; }
        public void Pause() { _base = Now; _paused = true; }
        public void UnPause() { if (_paused) { _mark = Clock; _paused = false; } }
        /// <summary>
        /// The samples come back all zero; Unity's GetSpectrumData fills them with the spectrum of
        /// the playing audio.
        /// </summary>
        public void GetSpectrumData(float[] samples, int channel, FFTWindow window) => Array.Clear(samples, 0, samples.Length);

        void OnEnable() { if (playOnAwake && clip != null) Play(); }
        void OnDisable() => Stop();
    }

    public sealed class AudioListener : Behaviour
    {
        static bool _pause;
        static double _pausedAt, _pausedFor;
        public static float volume = 1f;
        public static bool pause
        {
            get => _pause;
            set
            {
                if (value == _pause) return;
                if (value) _pausedAt = AudioSettings.dspTime;
                else _pausedFor += AudioSettings.dspTime - _pausedAt;
                _pause = value;
            }
        }
        // The clock of sources that AudioListener.pause holds.
        internal static double Clock => (_pause ? _pausedAt : AudioSettings.dspTime) - _pausedFor;
    }

    public static class AudioSettings
    {
        public static double dspTime => Time.unscaledTime;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        // Nothing is mixed: a set value has no reader.
        public bool SetFloat(string name, float value) => true;
    }
}
