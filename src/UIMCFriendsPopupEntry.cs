/*
 * A selectable friend row in a friends popup. Fill shows the name and picture with an unticked
 * checkbox. OnClick toggles the tick and lets the parent clear the other rows when only one pick
 * is allowed, and getData hands back the friend only while ticked.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMCFriendsPopupEntry : MonoBehaviour {

	public Text name;
	public GameObject icon;
	public GameObject checkbox;
	public GameObject checktick;

	private ProfileData _friend;
	private UIFriendsPopup _parent;
	private bool _selected;

	public void Fill(ProfileData entry, UIFriendsPopup parent) {
		_friend = entry;
		_parent = parent;
		// A null reference while setting the name is only logged, and Fill carries on.
		try { 
			name.text = _friend.NamePlayer;
		}catch(System.NullReferenceException ex) {
			Debug.LogWarning(ex);
		}


		if (_friend.ProfileImage != null) {
			Sprite newSprite = Sprite.Create(_friend.ProfileImage, new Rect(0, 0, _friend.ProfileImage.width, _friend.ProfileImage.height), new Vector2(0,0), 128f);		
			this.icon.GetComponent<Image>().sprite = newSprite;
		}

		this.checkbox.SetActive(true);
		this.checktick.SetActive(false);
	}

	void Start () {}
	void Update () {}

	public void OnClick() {
		if (isOn()) {
			Disable();
		} else {
			Enable();
		}
		if (_parent.OnlyOneSelection()) _parent.disableAlltogglesButMe(this);
	}

	public void Disable() {
		this.checktick.SetActive(false);
		_selected = false;
	}
	public void Enable() {
		this.checktick.SetActive(true);
		_selected = true;
	}

	public bool isOn() {
		return this._selected;
	}

	public ProfileData getData() {
		// Returns null while unticked, so callers can gather the selected friends by skipping
		// nulls.
		if (_selected)
		return _friend;
		return null;
	}
}
