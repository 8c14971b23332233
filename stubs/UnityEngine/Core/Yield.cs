// Stand-in of the Unity engine: yield instructions, Coroutine, AsyncOperation and ResourceRequest.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { Frame, Seconds, EndOfFrame, Child, Async, Custom }

        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool done;
        internal Wait wait;
        internal int frame;        // Frame / EndOfFrame: resume at this frame (or later)
        internal double until;     // Seconds: resume when Time.time reaches it
        internal object waitOn;    // Child coroutine, AsyncOperation or CustomYieldInstruction
        internal List<Coroutine> waiters = new List<Coroutine>();

        internal Coroutine() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool m_isDone;
        internal float m_progress;
        internal string sceneName;  // set for scene loads

        public bool isDone { get { return m_isDone; } }
        public float progress { get { return m_progress; } }
        public bool allowSceneActivation { get; set; } = true;
    }

    public class ResourceRequest : AsyncOperation
    {
        internal Object m_asset;
        public Object asset { get { return m_asset; } }
    }
}
