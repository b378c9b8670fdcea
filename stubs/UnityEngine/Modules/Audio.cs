// Stand-in for the Unity engine: audio sources keep their state and play time; nothing sounds.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; set; } = 1f;
    }

    // isPlaying: true after Play until the clip's length has passed in scaled time (or until Stop for a
    // looping source or one without a clip).
    public class AudioSource : Behaviour
    {
        float vol = 1f;
        bool playing;
        float startedAt;   // Time.time when playback started

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get { return vol; } set { vol = Math.Clamp(value, 0f, 1f); } }

        public bool isPlaying
        {
            get
            {
                if (!playing) return false;
                if (loop || clip == null) return true;
                return Time.time - startedAt < clip.length;
            }
        }

        public void Play()
        {
            playing = true;
            startedAt = Time.time;
        }

        public void Stop()
        {
            playing = false;
        }
    }
}
