// Stand-in for UnityEngine.VFX.VisualEffect (Visual Effect Graph package): nothing is drawn; the
// effect keeps the float properties it is given.
using System.Collections.Generic;

namespace UnityEngine.VFX
{
    public class VisualEffect : Behaviour
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public void SetFloat(string name, float f) => floats[name] = f;
        public float GetFloat(string name) => floats.TryGetValue(name, out var f) ? f : 0;
    }
}
