// Stand-in of the Unity engine: Animator (keeps parameters and the last state played; plays nothing,
// its controller does what the host gives it), AnimatorStateInfo, AnimatorTransitionInfo,
// RuntimeAnimatorController, AnimationCurve.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // A controller asset. No clip plays here: the host that builds the scene gives it what its
    // states and transitions do.
    public class RuntimeAnimatorController : Object
    {
        // A state's transition on exit time: the state it goes on to once a frame has run in it.
        public Dictionary<string, string> exits = new Dictionary<string, string>();
        // What a state played, a trigger set or an integer set on an animator leads to, by its name.
        public Action<Animator, string> onSet;
    }

    public class Animator : Behaviour
    {
        // Runtime state: a copy made by Instantiate starts with its own, empty.
        [NonSerialized] readonly HashSet<string> triggers = new HashSet<string>();
        [NonSerialized] readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        [NonSerialized] readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        [NonSerialized] readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        [NonSerialized] int stateHash;
        [NonSerialized] string stateName;
        [NonSerialized] int stateFrame;
        RuntimeAnimatorController controller;

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return controller; }
            set { controller = value; if (value != null) Engine.AddAnimator(this); }
        }

        public float speed { get; set; } = 1f;

        public void SetTrigger(string name) { triggers.Add(name); Set(name); }
        public void ResetTrigger(string name) { triggers.Remove(name); }
        public void SetBool(string name, bool value) { bools[name] = value; }
        public void SetInteger(string name, int value) { ints[name] = value; Set(name); }
        public int GetInteger(string name) { int v; ints.TryGetValue(name, out v); return v; }
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { float v; floats.TryGetValue(name, out v); return v; }

        public void Play(string stateName) { Enter(stateName); }
        public void Play(string stateName, int layer, float normalizedTime) { Enter(stateName); }
        public void Play(int stateNameHash, int layer, float normalizedTime) { stateHash = stateNameHash; stateName = null; }

        void Enter(string name)
        {
            stateHash = StringToHash(name);
            stateName = name;
            stateFrame = Time.frameCount;
            Set(name);
        }

        void Set(string name)
        {
            if (controller != null && controller.onSet != null) controller.onSet(this, name);
        }

        // Run by the frame after Update: a state that has run a frame goes on by its exit time.
        internal void Advance()
        {
            string next;
            if (stateName != null && stateFrame < Time.frameCount && controller.exits.TryGetValue(stateName, out next))
                Enter(next);
        }

        // Nothing plays: the last state played is reported as finished and never in a transition.
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(stateHash); }
        public AnimatorTransitionInfo GetAnimatorTransitionInfo(int layerIndex) { return new AnimatorTransitionInfo(); }
        public bool IsInTransition(int layerIndex) { return false; }

        // Unity hashes names with CRC-32.
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name ?? ""))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            return (int)~crc;
        }
    }

    public struct AnimatorStateInfo
    {
        readonly int hash;
        internal AnimatorStateInfo(int hash) { this.hash = hash; }

        public float normalizedTime { get { return 1f; } }
        public int shortNameHash { get { return hash; } }
        public int fullPathHash { get { return hash; } }
        public int nameHash { get { return hash; } }
        public bool IsName(string name) { return Animator.StringToHash(name) == hash; }
        // No controller here to hold tags: a state counts as tagged with its own name.
        public bool IsTag(string tag) { return Animator.StringToHash(tag) == hash; }
    }

    public struct AnimatorTransitionInfo
    {
        public float normalizedTime { get { return 0f; } }
    }

    public class AnimationCurve
    {
    }
}
