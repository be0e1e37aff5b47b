// Stand-in for UnityEngine.Video (Unity engine): nothing is shown; a VideoPlayer is prepared once it
// has a clip, plays it for the clip's length (a blank clip lasts three seconds) while it is enabled and
// active, then raises loopPointReached.
using System;

namespace UnityEngine.Video
{
    public class VideoClip : Object
    {
        public double length => 3;
    }

    public class VideoPlayer : Behaviour, IFrameStep
    {
        public delegate void EventHandler(VideoPlayer source);
        [field: NonSerialized] public event EventHandler loopPointReached;
        public VideoClip clip;
        [NonSerialized] bool playing;
        [NonSerialized] double time;

        public bool isPrepared => clip != null;
        public bool isPlaying => playing && isActiveAndEnabled;

        public void Play()
        {
            if (clip == null || !isActiveAndEnabled || playing) return;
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
            if (time < clip.length - 1e-5) return true;
            playing = false;
            loopPointReached?.Invoke(this);
            return playing;
        }
    }
}
