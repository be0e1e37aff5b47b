// Part of the stand-in for Unity's player loop (Unity engine): what plays over time (sounds, videos,
// animation clips, tweens, observables) is stepped once a frame, on PlayerLoop.Frame, until it is done.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    internal interface IFrameStep
    {
        /// <summary>Moves one frame on; false once there is nothing left to play.</summary>
        bool Step();
    }

    internal static class Playback
    {
        static readonly List<IFrameStep> running = new List<IFrameStep>();
        static Playback() => PlayerLoop.Frame += StepAll;

        internal static void Add(IFrameStep s)
        {
            if (!running.Any(r => ReferenceEquals(r, s))) running.Add(s);
        }

        internal static void Clear() => running.Clear();

        static void StepAll()
        {
            foreach (var s in running.ToList())
            {
                bool more;
                try { more = s.Step(); }
                catch (Exception e) { Debug.LogException(e); more = false; }
                if (!more) running.RemoveAll(r => ReferenceEquals(r, s));
            }
        }
    }
}
