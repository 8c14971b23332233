using UnityEngine;

/// <summary>
/// Panel shown at the end of a match, with its own header of currencies.
/// </summary>
public class UIMissionComplete : MonoBehaviour
{
	public UIHeader header;
}
