// Stand-in for the Unity engine's sound and animation: the sound device prints each sound it starts.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public void Play() { Console.WriteLine("sound: " + clip.name); }

        // Nothing is heard here, so there is nothing to stop.
        public void Stop() { }

        public void PlayOneShot(AudioClip oneShot, float volumeScale = 1) { Console.WriteLine("sound: " + oneShot.name); }
    }

    public class Animator : Behaviour
    {
        public string state { get; private set; }

        public void Play(string stateName) { state = stateName; }
    }

    public class Animation : Behaviour
    {
        private string _playing;

        public void Play(string clipName) { _playing = clipName; }

        public bool IsPlaying(string clipName) { return _playing == clipName; }

        public void Stop() { _playing = null; }
    }
}
