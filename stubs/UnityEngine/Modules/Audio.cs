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
        bool paused;
        float startedAt;   // Time.time when playback (re)started
        float pausedTime;  // play position kept while paused

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get { return vol; } set { vol = Math.Clamp(value, 0f, 1f); } }

        float Position { get { return paused ? pausedTime : Time.time - startedAt; } }

        public bool isPlaying
        {
            get
            {
                if (!playing || paused) return false;
                if (loop || clip == null) return true;
                return Position < clip.length;
            }
        }

        public void Play()
        {
            playing = true;
            paused = false;
            startedAt = Time.time;
        }

        public void Stop()
        {
            playing = false;
            paused = false;
        }

        public void Pause()
        {
            if (!playing || paused) return;
            pausedTime = Position;
            paused = true;
        }
    }
}
