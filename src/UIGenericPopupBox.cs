using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Box of the generic popup: a title, a text and the buttons that answer it.
/// </summary>
public class UIGenericPopupBox : MonoBehaviour
{
	public delegate void Delegate_OnButton(bool ok);

	public Text textTitle;
	public Text textDescription;
	public GameObject buttonCancel;

	Delegate_OnButton callback;

	/// <summary>
	/// The cancel button shows only when asked; the OK button is always there.
	/// </summary>
	public void Fill(string title, string description, bool showCancel, Delegate_OnButton _callback)
	{
		callback = _callback;
		textTitle.text = title;
		textDescription.text = description;
		buttonCancel.SetActive(showCancel);
	}

	public void OnOk()
	{
		if (callback != null)
			callback(true);
	}

	public void OnCancel()
	{
		if (callback != null)
			callback(false);
	}
}
