// Stand-in for the Unity engine (UnityEngine): AudioClip and AudioSource without a sound device (playing state kept, each play logged). Not the real engine.
using System;

namespace UnityEngine
{
    /// A blank placeholder made with new AudioClip() lasts 1 second; Create gives lengthSamples / frequency seconds.
    public sealed class AudioClip : Object
    {
        public int samples = 44100, frequency = 44100, channels = 1;
        public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = Math.Max(0, lengthSamples), channels = channels, frequency = frequency };
        }
    }

    /// isPlaying is true from Play until the clip's length (in unscaled game time, divided by pitch) has passed, or always
    /// while looping; PlayOneShot counts too. A disabled source does not play.
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f;
        public bool mute, loop;
        bool playing, looping;
        float endTime;

        public bool isPlaying
        {
            get
            {
                if (playing && !looping && Time.unscaledTime >= endTime) playing = false;
                return playing;
            }
        }

        bool CanPlay()
        {
            if (enabled && gameObject.activeInHierarchy) return true;
            Debug.LogWarning("Can not play a disabled audio source");
            return false;
        }

        float Duration(AudioClip c) { return c.length / Math.Max(0.01f, Math.Abs(pitch)); }

        void Begin(AudioClip c, float delay, string how)
        {
            Debug.Log("[Audio] " + gameObject.name + " plays " + c.name + how + (mute || volume <= 0f ? " (muted)" : ""));
            float end = Time.unscaledTime + delay + Duration(c);
            if (isPlaying && endTime > end) end = endTime;
            playing = true; endTime = end;
        }

        public void Play() { PlayDelayed(0f); }

        public void PlayDelayed(float delay)
        {
            if (clip == null || !CanPlay()) return;
            playing = false; looping = loop;
            Begin(clip, Math.Max(0f, delay), (delay > 0f ? " (after " + delay + " s)" : "") + (loop ? " (loop)" : ""));
        }

        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null || !CanPlay()) return;
            Begin(clip, 0f, " (one shot, volume " + volumeScale + ")");
        }

        public void Stop() { playing = false; looping = false; }

        void OnDisable() { Stop(); }
    }
}
