// A plain stand-in for the Unity engine's audio and assets, not the engine: clips and the mixer are
// read from the Resources folder beside the build; sources keep track of what sounds and for how long.
using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        /// <summary>A silent clip, for clips that an inspector would assign.</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }

        /// <summary>The length comes from the WAV header: the data chunk's size over the bytes a second.</summary>
        internal static AudioClip FromWav(string name, byte[] wav)
        {
            int byteRate = BitConverter.ToInt32(wav, 28);
            int position = 12, dataSize = 0;
            while (position + 8 <= wav.Length)
            {
                int size = BitConverter.ToInt32(wav, position + 4);
                if (wav[position] == 'd' && wav[position + 1] == 'a' && wav[position + 2] == 't' && wav[position + 3] == 'a')
                {
                    dataSize = size;
                    break;
                }
                position += 8 + size;
            }
            return new AudioClip { name = name, length = byteRate > 0 ? (float)dataSize / byteRate : 0f };
        }
    }

    /// <summary>
    /// Play sounds the clip until Stop, and starts when the object wakes if playOnAwake; PlayOneShot
    /// sounds for the clip's length. The host reads the last clip started and its scale.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public float panStereo;
        public bool mute;
        public bool playOnAwake = true;
        [NonSerialized] bool m_Playing;
        [NonSerialized] float m_OneShotEnd = -1f;
        [NonSerialized] public AudioClip lastClip;
        [NonSerialized] public float lastScale;

        public bool isPlaying { get { return m_Playing || Time.unscaledTime < m_OneShotEnd; } }

        internal override void Wake()
        {
            if (playOnAwake)
                Play();
        }

        public void Play()
        {
            if (clip == null)
                return;
            m_Playing = true;
            lastClip = clip;
            lastScale = 1f;
        }

        public void Stop()
        {
            m_Playing = false;
            m_OneShotEnd = -1f;
        }

        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null)
                return;
            m_OneShotEnd = Math.Max(m_OneShotEnd, Time.unscaledTime + clip.length);
            lastClip = clip;
            lastScale = volumeScale;
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        static readonly string folder = Path.Combine(AppContext.BaseDirectory, "Resources");

        internal static void Reset() { loaded.Clear(); }

        /// <summary>A .wav gives an AudioClip, a .mixer an AudioMixer, no file null. Each asset loads once.</summary>
        public static Object Load(string path)
        {
            if (loaded.TryGetValue(path, out Object asset))
                return asset;
            string file = Path.Combine(folder, path);
            string name = Path.GetFileName(path);
            if (File.Exists(file + ".wav"))
                asset = AudioClip.FromWav(name, File.ReadAllBytes(file + ".wav"));
            else if (File.Exists(file + ".mixer"))
                asset = Audio.AudioMixer.FromText(name, File.ReadAllLines(file + ".mixer"));
            else
                return null;
            loaded[path] = asset;
            return asset;
        }
    }
}

namespace UnityEngine.Audio
{
    /// <summary>Exposed parameters, one a line in its file: a name and its starting value.</summary>
    public class AudioMixer : Object
    {
        public readonly Dictionary<string, float> exposed = new Dictionary<string, float>();

        internal static AudioMixer FromText(string name, string[] lines)
        {
            AudioMixer mixer = new AudioMixer { name = name };
            foreach (string line in lines)
            {
                string[] parts = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 2)
                    mixer.exposed[parts[0]] = float.Parse(parts[1], CultureInfo.InvariantCulture);
            }
            return mixer;
        }

        public bool SetFloat(string name, float value)
        {
            if (!exposed.ContainsKey(name))
                return false;
            exposed[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) { return exposed.TryGetValue(name, out value); }
    }
}
