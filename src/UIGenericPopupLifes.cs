using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Popup shown when there are not enough lives: wait (ask friends), buy, or watch a video.
/// </summary>
public class UIGenericPopupLifes : MonoBehaviour
{
	/// <summary>
	/// The answer given to the popup; CLOSE is dismissing it without any of the other actions.
	/// </summary>
	public enum ActionType
	{
		WAIT,
		BUY,
		VIDEO,
		CLOSE
	}

	public Text textTitle;
	public Text textDescription;
	public Text textPrice;
	public Button buttonVideo;

	Action<ActionType> callback;

	public void Fill(string title, string description, string price, Action<ActionType> _callback)
	{
		callback = _callback;
		textTitle.text = title;
		textDescription.text = description;
		textPrice.text = price;
		buttonVideo.interactable = AdVideoManager.isAwardedVideoAvailable("GetLifeVideo");
	}

	public void OnWait()
	{
		Answer(ActionType.WAIT);
	}

	public void OnBuy()
	{
		Answer(ActionType.BUY);
	}

	public void OnVideo()
	{
		Answer(ActionType.VIDEO);
	}

	public void OnClose()
	{
		Answer(ActionType.CLOSE);
	}

	void Answer(ActionType action)
	{
		if (callback != null)
			callback(action);
	}
}
