using UnityEngine;

/// <summary>
/// Top bar of the menus: lives, currencies and the other values of the user.
/// </summary>
public class UIHeader : MonoBehaviour
{
	public void UpdateData()
	{
		throw new System.NotImplementedException();
	}
}
