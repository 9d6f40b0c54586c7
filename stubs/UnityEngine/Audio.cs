// Stand-in for Unity's audio (AudioSource, AudioClip, UnityEngine.Audio mixer groups and snapshots): nothing sounds, what plays is written to the host log.
using System;
using UnityEngine.Audio;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        /// <summary>Placeholder clips last one second.</summary>
        public float length { get; } = 1f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool mute;
        public bool loop;
        public AudioMixerGroup outputAudioMixerGroup;
        AudioClip last;
        bool playing;
        float end;
        float left = -1f; // time left while paused

        public bool isPlaying { get { return playing && left < 0f && (loop || Host.Now < end); } }

        void Log(string what) { Host.Write("[audio] " + what + " " + (last ? last.name : "") + " on " + gameObject.name + (mute ? " (muted)" : "")); }

        public void Play()
        {
            if (!clip) return;
            last = clip;
            Log("play");
            playing = true;
            left = -1f;
            end = Host.Now + clip.length;
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            if (!oneShot) return;
            var from = isPlaying ? end : 0f;
            last = oneShot;
            Log("play");
            playing = true;
            left = -1f;
            end = Math.Max(from, Host.Now + oneShot.length);
        }

        public void Stop() { Log("stop"); playing = false; }

        public void Pause()
        {
            Log("pause");
            if (isPlaying) left = Math.Max(0f, end - Host.Now);
        }

        public void UnPause()
        {
            Log("unpause");
            if (left < 0f) return;
            end = Host.Now + left;
            left = -1f;
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object { }

    public class AudioMixerSnapshot : Object
    {
        public void TransitionTo(float timeToReach) { Host.Write("[audio] snapshot " + name); }
    }
}
