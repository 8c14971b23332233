using UnityEngine;

/// <summary>
/// Box of the generic popup: a title, a text and the buttons that answer it.
/// </summary>
public class UIGenericPopupBox : MonoBehaviour
{
	public delegate void Delegate_OnButton(bool ok);
}
