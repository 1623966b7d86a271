// Stand-in for the Unity engine: AudioClip, AudioSource and UnityEngine.Audio (AudioMixer, AudioMixerGroup): no sound is made,
// a source counts as playing for the length of its clip.
using System;
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        // Blank placeholder art: one second of silence.
        protected AudioClip()
        {
            length = 1f;
        }

        public float length { get; private set; }
    }

    public class AudioSource : Behaviour
    {
        private float _endTime = float.NegativeInfinity;

        public AudioClip clip { get; set; }
        public AudioMixerGroup outputAudioMixerGroup { get; set; }
        public bool loop { get; set; }

        public bool isPlaying
        {
            get { return Time.time < _endTime; }
        }

        public void Play()
        {
            if (clip != null)
            {
                _endTime = loop ? float.PositiveInfinity : Time.time + clip.length;
            }
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            if (oneShot != null)
            {
                _endTime = Math.Max(_endTime, Time.time + oneShot.length);
            }
        }

        public void Stop()
        {
            _endTime = float.NegativeInfinity;
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
        internal AudioMixerGroup(string path)
        {
            name = path.Substring(path.LastIndexOf('/') + 1);
            Path = path;
        }

        internal string Path { get; private set; }
    }

    // Exposed parameters are kept by name; a mixer has one group, "Master".
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> _parameters = new Dictionary<string, float>();
        private readonly List<AudioMixerGroup> _groups = new List<AudioMixerGroup>();

        // Blank placeholder art.
        protected AudioMixer()
        {
            _groups.Add(new AudioMixerGroup("Master"));
        }

        public bool SetFloat(string name, float value)
        {
            _parameters[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            return _parameters.TryGetValue(name, out value);
        }

        // Groups whose path contains subPath (all groups for an empty one).
        public AudioMixerGroup[] FindMatchingGroups(string subPath)
        {
            return _groups.FindAll(g => string.IsNullOrEmpty(subPath) || g.Path.IndexOf(subPath, StringComparison.OrdinalIgnoreCase) >= 0).ToArray();
        }
    }
}
