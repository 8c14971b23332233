// Stand-in of the Unity engine: UnityEngine.EventSystems (EventSystem, event data, EventTrigger).
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    public class EventSystem : UIBehaviour
    {
        static EventSystem s_current;

        // Unity sets it when an EventSystem is enabled; here the first live one is found on demand.
        public static EventSystem current
        {
            get { if (s_current == null) s_current = FindObjectOfType<EventSystem>(); return s_current; }
            set { s_current = value; }
        }
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    // Holds no entries: only its enabled flag is used.
    public class EventTrigger : MonoBehaviour { }
}
