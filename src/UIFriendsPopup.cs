using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Popup listing the friends as UIMCFriendsPopupEntry rows to pick one or several of them.
/// UIGenericPopup.ShowPopupFriends opens it with the selection mode and the callback that gets the
/// friends picked.
/// </summary>
public class UIFriendsPopup : MonoBehaviour
{
	public GameObject content;
	public GameObject boxFriend;

	List<UIMCFriendsPopupEntry> entries = new List<UIMCFriendsPopupEntry>();

	/// <summary>
	/// One row per friend each time the popup opens, none picked.
	/// </summary>
	void OnEnable()
	{
		foreach (Transform child in content.transform)
			Destroy(child.gameObject);
		entries.Clear();

		if (God.userFriends != null)
		{
			foreach (var pair in God.userFriends)
			{
				GameObject obj = (GameObject)Instantiate(boxFriend, Vector3.zero, Quaternion.identity);
				obj.transform.SetParent(content.transform, false);
				UIMCFriendsPopupEntry entry = obj.GetComponent<UIMCFriendsPopupEntry>();
				entry.Fill(pair.Value, this);
				entries.Add(entry);
			}
		}
	}

	public bool OnlyOneSelection()
	{
		return UIGenericPopup.Instance.friendsOnlyOne;
	}

	public void disableAlltogglesButMe(UIMCFriendsPopupEntry me)
	{
		foreach (UIMCFriendsPopupEntry entry in entries)
		{
			if (entry != me)
				entry.Disable();
		}
	}

	/// <summary>
	/// OK button: the popup closes and the friends picked go to the caller.
	/// </summary>
	public void OnButtonAccept()
	{
		List<ProfileData> selected = new List<ProfileData>();
		foreach (UIMCFriendsPopupEntry entry in entries)
		{
			if (entry.getData() != null)
				selected.Add(entry.getData());
		}

		Action<List<ProfileData>> callback = UIGenericPopup.Instance.friendsCallback;
		UIGenericPopup.Instance.Hide();
		if (callback != null)
			callback(selected);
	}

	/// <summary>
	/// Close button: nobody is picked.
	/// </summary>
	public void OnButtonCancel()
	{
		UIGenericPopup.Instance.Hide();
	}
}
