// Stand-in for Unity's UnityEngine.AudioSource, AudioClip and AudioListener (engine not rebuilt): no sound; keeps what is set, a clip "plays" for its length in simulated time.
using System;

namespace UnityEngine
{
    public enum AudioDataLoadState
    {
        Unloaded,
        Loading,
        Loaded,
        Failed
    }

    public sealed class AudioClip : Object
    {
        private float[] m_Data = new float[0];
        private int m_Samples;
        private int m_Channels = 1;
        private int m_Frequency = 44100;

        public AudioClip() { }

        public float length { get { return m_Frequency > 0 ? (float)m_Samples / m_Frequency : 0f; } }
        public int samples { get { return m_Samples; } }
        public int channels { get { return m_Channels; } }
        public int frequency { get { return m_Frequency; } }
        public AudioDataLoadState loadState { get { return AudioDataLoadState.Loaded; } }
        public bool preloadAudioData { get { return true; } }

        public bool LoadAudioData() { return true; }
        public bool UnloadAudioData() { return true; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            if (channels <= 0) throw new ArgumentException("Number of channels in created clip must be greater than 0.");
            if (frequency <= 0) throw new ArgumentException("Frequency in created clip must be greater than 0.");
            AudioClip clip = new AudioClip();
            clip.name = name;
            // A length below one gives an empty clip here, unlike Unity, whose Create throws
            // ArgumentException for a length that is not above zero.
            clip.m_Samples = Math.Max(0, lengthSamples);
            clip.m_Channels = channels;
            clip.m_Frequency = frequency;
            clip.m_Data = new float[clip.m_Samples * channels];
            return clip;
        }

        public bool GetData(float[] data, int offsetSamples)
        {
            if (data == null) return false;
            int start = offsetSamples * m_Channels;
            for (int i = 0; i < data.Length; i++)
            {
                int j = start + i;
                data[i] = m_Data.Length > 0 ? m_Data[((j % m_Data.Length) + m_Data.Length) % m_Data.Length] : 0f;
            }
            return true;
        }

        public bool SetData(float[] data, int offsetSamples)
        {
            if (data == null || m_Data.Length == 0) return false;
            int start = offsetSamples * m_Channels;
            for (int i = 0; i < data.Length; i++)
            {
                int j = start + i;
                m_Data[((j % m_Data.Length) + m_Data.Length) % m_Data.Length] = data[i];
            }
            return true;
        }
    }

    public sealed class AudioSource : Behaviour
    {
        private AudioClip m_Clip;
        private float m_Volume = 1f;
        private float m_Pitch = 1f;
        private bool m_Playing;
        private bool m_Paused;
        private double m_StartedAt;
        private float m_StartTime;
        private float m_PausedTime;
        private double m_OneShotEnd = double.NegativeInfinity;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
        public float pitch { get { return m_Pitch; } set { m_Pitch = Mathf.Clamp(value, -3f, 3f); } }
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float panStereo { get; set; }
        public float spatialBlend { get; set; }
        public int priority { get; set; } = 128;
        public bool ignoreListenerPause { get; set; }
        public bool ignoreListenerVolume { get; set; }
        public UnityEngine.Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }

        private static double Now { get { return Time.s_Unscaled; } }

        private float ClipSeconds { get { return m_Clip == null ? 0f : m_Clip.length; } }

        private double Elapsed { get { return Math.Max(0.0, (Now - m_StartedAt) * Math.Abs(m_Pitch)); } }

        public bool isPlaying
        {
            get
            {
                if (Now <= m_OneShotEnd) return true;
                if (!m_Playing || m_Paused || m_Clip == null) return false;
                if (Now < m_StartedAt) return false;
                if (loop) return true;
                return Now == m_StartedAt || m_StartTime + Elapsed < ClipSeconds;
            }
        }

        public float time
        {
            get
            {
                if (m_Paused) return m_PausedTime;
                if (!m_Playing || Now < m_StartedAt) return m_StartTime;
                float t = m_StartTime + (float)Elapsed;
                float len = ClipSeconds;
                if (loop && len > 0f) t %= len;
                return Math.Min(t, len);
            }
            set
            {
                m_StartTime = Math.Max(0f, value);
                m_PausedTime = m_StartTime;
                m_StartedAt = Now;
            }
        }

        // Like Unity: an enabled source with playOnAwake starts its clip, a disabled one falls silent.
        private void OnEnable()
        {
            if (playOnAwake && m_Clip != null) Play();
        }

        private void OnDisable() { Stop(); }

        private bool CanPlay()
        {
            if (isActiveAndEnabled) return true;
            Debug.LogWarning("Can not play a disabled audio source");
            return false;
        }

        public void Play()
        {
            if (!CanPlay()) return;
            m_Playing = true;
            m_Paused = false;
            m_StartTime = 0f;
            m_StartedAt = Now;
        }

        public void Play(ulong delay) { PlayDelayed(delay / 44100f); }

        public void PlayDelayed(float delay)
        {
            if (!CanPlay()) return;
            Play();
            m_StartedAt = Now + Math.Max(0f, delay);
        }

        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }

        /// <summary>
        /// volumeScale is ignored and a null clip returns silently, unlike Unity, which logs a
        /// warning for a null clip.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null || !CanPlay()) return;
            double end = Now + (clip.length / Math.Max(0.0001f, Math.Abs(m_Pitch)));
            if (end > m_OneShotEnd) m_OneShotEnd = end;
        }

        public void Stop()
        {
            m_Playing = false;
            m_Paused = false;
            m_StartTime = 0f;
            m_OneShotEnd = double.NegativeInfinity;
        }

        public void Pause()
        {
            if (!m_Playing || m_Paused) return;
            m_PausedTime = time;
            m_Paused = true;
        }

        public void UnPause()
        {
            if (!m_Paused) return;
            m_Paused = false;
            m_StartTime = m_PausedTime;
            m_StartedAt = Now;
        }

        /// <summary>
        /// Empty body, unlike Unity, which makes a temporary GameObject with an AudioSource at the
        /// position, plays the clip and destroys that object afterwards.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
    }

    public sealed class AudioListener : Behaviour
    {
        private static float s_Volume = 1f;

        public static float volume { get { return s_Volume; } set { s_Volume = value; } }
        public static bool pause { get; set; }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly System.Collections.Generic.Dictionary<string, float> m_Params = new System.Collections.Generic.Dictionary<string, float>();

        public AudioMixerGroup outputAudioMixerGroup { get; set; }

        /// <summary>
        /// Any name is kept and true returned, unlike Unity, which returns false for a name that is
        /// not an exposed parameter of the mixer.
        /// </summary>
        public bool SetFloat(string name, float value)
        {
            m_Params[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) { return m_Params.TryGetValue(name, out value); }

        public bool ClearFloat(string name) { return m_Params.Remove(name); }

        public AudioMixerGroup[] FindMatchingGroups(string subPath) { return new AudioMixerGroup[0]; }

        public AudioMixerSnapshot FindSnapshot(string name) { return null; }
    }

    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer { get; internal set; }
    }

    public class AudioMixerSnapshot : Object
    {
        public AudioMixer audioMixer { get; internal set; }

        /// <summary>
        /// Empty body, so nothing is blended, unlike Unity, which moves the mixer to this
        /// snapshot's values over timeToReach seconds.
        /// </summary>
        public void TransitionTo(float timeToReach) { }
    }
}
