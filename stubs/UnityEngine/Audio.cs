// Stand-in for UnityEngine.AudioSource and AudioClip (Unity engine): nothing is heard; a source plays
// its clip for the clip's length (a blank clip lasts one second), and only while it is enabled and active.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length => 1f;
    }

    public class AudioSource : Behaviour, IFrameStep
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        [NonSerialized] bool playing;
        [NonSerialized] float time;

        public bool isPlaying => playing && isActiveAndEnabled;

        public void Play()
        {
            if (clip == null) return;
            if (!isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); return; }
            playing = true;
            time = 0;
            Playback.Add(this);
        }

        public void Stop() => playing = false;

        bool IFrameStep.Step()
        {
            if (destroyed || !isActiveAndEnabled || clip == null) playing = false;
            if (!playing) return false;
            time += Time.deltaTime;
            if (time >= clip.length - 1e-5f)
                if (loop) time -= clip.length; else playing = false;
            return playing;
        }
    }
}
