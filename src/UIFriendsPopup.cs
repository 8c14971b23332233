using UnityEngine;

/// <summary>
/// Popup listing the friends as UIMCFriendsPopupEntry rows to pick one or several of them.
/// </summary>
public class UIFriendsPopup : MonoBehaviour
{
	public bool OnlyOneSelection()
	{
		throw new System.NotImplementedException();
	}

	public void disableAlltogglesButMe(UIMCFriendsPopupEntry me)
	{
		throw new System.NotImplementedException();
	}
}
