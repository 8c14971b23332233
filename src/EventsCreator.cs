using UnityEngine;

/// <summary>
/// Scene component kept by God (God.eventsCreator).
/// </summary>
public class EventsCreator : MonoBehaviour
{
}
