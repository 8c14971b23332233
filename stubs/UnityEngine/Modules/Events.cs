// Stand-in of the Unity engine: UnityEngine.Events (UnityAction, UnityEvent) as the scripts use them.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }

        public void Invoke()
        {
            foreach (UnityAction a in listeners.ToArray())
                a();
        }
    }
}
