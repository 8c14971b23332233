using UnityEngine;

/// <summary>
/// The in-game web browser (God.web).
/// </summary>
public class WebController : MonoBehaviour
{
}
