/*
 * Forwards calls to the UIHome and UIGenericPopup singletons to switch the home screen, refresh
 * the header and hide the loading overlay.
 */
using UnityEngine;

public class EventsUI : MonoBehaviour {
	
	public void UpdateDataBody(EHomeSrcreen screen)
	{
		UIHome.Instance.SetCurrentScreen(screen);
	}
	
	public void UpdateHeader()
	{
		UIHome.Instance.uiHeader.UpdateData();
	}
	
	//overlay events
	public void HideLoading()
	{
		UIGenericPopup.Instance.HideLoading();
	}
}
