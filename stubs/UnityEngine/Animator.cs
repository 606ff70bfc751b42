// Stand-in for UnityEngine.Animator and ParticleSystem: no clips play; parameters switch states at once.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps the animation parameters. There are no clips: a state change is instant (never in transition).
    /// The states follow the bool parameters as listed in boolStates (e.g. parameter "Open": true -> state
    /// "Open", false -> state "Closed"); the current state starts as defaultState.
    /// </summary>
    public class Animator : Behaviour
    {
        [Serializable]
        public class BoolState { public string parameter, whenTrue, whenFalse; }

        public List<BoolState> boolStates = new List<BoolState>();
        public string defaultState = "";
        readonly Dictionary<int, object> parameters = new Dictionary<int, object>();
        string state;

        public static int StringToHash(string name)
        {
            unchecked { int h = (int)2166136261; foreach (char c in name) h = (h ^ c) * 16777619; return h; }
        }

        public bool GetBool(string name) => GetBool(StringToHash(name));
        public bool GetBool(int id) => parameters.TryGetValue(id, out var v) && v is bool b && b;
        public void SetBool(string name, bool value) => SetBool(StringToHash(name), value);
        public void SetBool(int id, bool value)
        {
            parameters[id] = value;
            foreach (var s in boolStates)
                if (StringToHash(s.parameter) == id) state = value ? s.whenTrue : s.whenFalse;
        }

        public bool IsInTransition(int layerIndex) => false;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(state ?? defaultState);
    }

    public struct AnimatorStateInfo
    {
        readonly string stateName;
        internal AnimatorStateInfo(string name) { stateName = name; }
        public bool IsName(string name) => stateName == name;
    }

    /// <summary>Particles are not simulated.</summary>
    public sealed class ParticleSystem : Component { }
}
