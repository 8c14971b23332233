using UnityEngine;

/// <summary>
/// Screen of the legendary players draft.
/// </summary>
public class UILegendaryDraft : MonoBehaviour
{
}
