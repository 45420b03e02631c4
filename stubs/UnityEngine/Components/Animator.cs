// Stand-in for the Unity engine: Animator, which keeps its current state per layer and its
// parameters; a state's normalized time rises by speed each second. Nothing is animated.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string stateName;
        public float normalizedTime;
        public float speed;
        public float length;
        public bool loop;
        /// <summary>
        /// Uses string.GetHashCode, so these differ from the Animator.StringToHash values that
        /// Unity's hashes match.
        /// </summary>
        public int shortNameHash { get { return stateName == null ? 0 : stateName.GetHashCode(); } }
        public int fullPathHash { get { return stateName == null ? 0 : ("Base Layer." + stateName).GetHashCode(); } }

        /// <summary>Matches the state's name or its path "Base Layer.name".</summary>
        public bool IsName(string name)
        {
            if (string.IsNullOrEmpty(stateName) || name == null) return false;
            return name == stateName || name == "Base Layer." + stateName;
        }
    }

    public class Animator : Behaviour
    {
        class LayerState
        {
            public string name = "";
            public float baseTime;      // game time when baseNormalized held
            public float baseNormalized;
        }

        readonly Dictionary<int, LayerState> layers = new Dictionary<int, LayerState>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        float speedValue = 1f;

        public bool applyRootMotion;

        LayerState Layer(int layer)
        {
            if (layer < 0) layer = 0;
            LayerState s;
            if (!layers.TryGetValue(layer, out s)) { s = new LayerState { baseTime = Time.time }; layers[layer] = s; }
            return s;
        }

        float Normalized(LayerState s) { return s.baseNormalized + (Time.time - s.baseTime) * speedValue; }

        /// <summary>A change of speed keeps each state's time reached so far.</summary>
        public float speed
        {
            get { return speedValue; }
            set
            {
                foreach (LayerState s in layers.Values) { s.baseNormalized = Normalized(s); s.baseTime = Time.time; }
                speedValue = value;
            }
        }

        /// <summary>Makes stateName the layer's current state from normalizedTime (0 when not given).</summary>
        public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
        public void Play(string stateName, int layer) { Play(stateName, layer, float.NegativeInfinity); }
        public void Play(string stateName, int layer, float normalizedTime)
        {
            LayerState s = Layer(layer);
            // Takes any name, whereas Unity logs a warning and keeps the current state when the
            // controller has no such state.
            s.name = stateName ?? "";
            s.baseTime = Time.time;
            s.baseNormalized = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
        }

        /// <summary>
        /// Switches at once and ignores transitionDuration, where Unity blends over that time, so
        /// IsInTransition always gives false.
        /// </summary>
        public void CrossFade(string stateName, float transitionDuration) { Play(stateName, -1, float.NegativeInfinity); }
        public void CrossFade(string stateName, float transitionDuration, int layer) { Play(stateName, layer, float.NegativeInfinity); }
        public void CrossFade(string stateName, float transitionDuration, int layer, float normalizedTime) { Play(stateName, layer, normalizedTime); }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            LayerState s = Layer(layerIndex);
            // length is always 1 and loop false, unlike Unity, which reports the clip's length in
            // seconds and its loop flag.
            return new AnimatorStateInfo { stateName = s.name, normalizedTime = Normalized(s), speed = speedValue, length = 1f };
        }
        public bool IsInTransition(int layerIndex) { return false; }

        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { bool v; return bools.TryGetValue(name, out v) && v; }
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { float v; return floats.TryGetValue(name, out v) ? v : 0f; }
        public void SetInteger(string name, int value) { ints[name] = value; }
        public int GetInteger(string name) { int v; return ints.TryGetValue(name, out v) ? v : 0; }
        // A trigger is a bool parameter that stays set until reset (no transition consumes it).
        public void SetTrigger(string name) { bools[name] = true; }
        public void ResetTrigger(string name) { bools[name] = false; }
    }
}
