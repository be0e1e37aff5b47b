// Stand-in for UnityEngine.Animation, AnimationState, AnimationClip, Animator and AnimatorStateInfo
// (Unity engine). Nothing moves. An Animation plays one named clip at a time over the clip's length
// and then stops (Unity's default wrap mode); views hold no clips, so a name it does not hold yet gets
// a blank one-second clip. An Animator runs no state machine: it keeps its triggers and parameters and
// reports the state that Play set.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length => 1f;
    }

    public class AnimationState
    {
        public float time, speed = 1;
        public string name { get; internal set; }
        public AnimationClip clip { get; internal set; }
        public float length => clip.length;
        public float normalizedTime { get => time / length; set => time = value * length; }
        internal bool playing;
    }

    public class Animation : Behaviour, IFrameStep
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        [NonSerialized] AnimationState last;

        public AnimationState this[string name] =>
            states.TryGetValue(name, out var s) ? s : states[name] = new AnimationState { name = name, clip = new AnimationClip { name = name } };

        public bool IsPlaying(string name) => states.TryGetValue(name, out var s) && s.playing;

        /// <summary>Plays the clip last asked for.</summary>
        public bool Play() => last != null && Play(last.name);

        /// <summary>Plays the clip from its time (a stopped clip is at 0) and stops the others.</summary>
        public bool Play(string name)
        {
            if (!isActiveAndEnabled) return false;
            var state = last = this[name];
            foreach (var s in states.Values.Where(s => s != state)) Stop(s);
            state.playing = true;
            Playback.Add(this);
            return true;
        }

        public void Stop()
        {
            foreach (var s in states.Values) Stop(s);
        }

        static void Stop(AnimationState s)
        {
            s.playing = false;
            s.time = 0;
        }

        bool IFrameStep.Step()
        {
            if (destroyed) return false;
            if (isActiveAndEnabled)
                foreach (var s in states.Values.Where(s => s.playing))
                {
                    s.time += s.speed * Time.deltaTime;
                    if (s.speed >= 0 ? s.time >= s.length - 1e-5f : s.time <= 1e-5f) Stop(s);
                }
            return states.Values.Any(s => s.playing);
        }
    }

    public class Animator : Behaviour
    {
        readonly HashSet<string> triggers = new HashSet<string>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        [NonSerialized] string state;

        public void SetTrigger(string name) => triggers.Add(name);
        public void ResetTrigger(string name) => triggers.Remove(name);
        public bool GetBool(string name) => triggers.Contains(name);
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out var v) ? v : 0;
        public void Play(string stateName) => state = stateName;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(state);
    }

    public struct AnimatorStateInfo
    {
        readonly string state;
        internal AnimatorStateInfo(string state) { this.state = state; }
        public bool IsName(string name) => state != null && state == name;
    }
}
