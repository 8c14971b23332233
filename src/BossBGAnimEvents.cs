/*
 * Forwards three calls to the linked UIBoss; OnBGHid disables it, deactivates its object, then
 * runs callbackClose if set.
 */
using UnityEngine;

public class BossBGAnimEvents : MonoBehaviour
{
	public UIBoss boss;

	public BossBGAnimEvents ()	{}
	
	public void BeginEntrancePlayer()
	{
		boss.MakePlayerEntrance();
	}
	
	public void HidePlayer()
	{
		boss.MakePlayerOut();
	}
	public void OnBGHid()
	{
		boss.DisableCurrent();
		boss.gameObject.SetActive(false);
		if (boss.callbackClose != null)
			boss.callbackClose();
	}
}
