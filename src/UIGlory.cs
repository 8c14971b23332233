using UnityEngine;

/// <summary>
/// Career ("road to glory") screen over the arcade map, showing the world in view.
/// </summary>
public class UIGlory : BaseUI
{
	public void UpdateDataWithCampaign(Campaign campaign, int worldIndex)
	{
		throw new System.NotImplementedException();
	}

	public override void UpdateData()
	{
		throw new System.NotImplementedException();
	}

	public override EHomeSrcreen GetScreen()
	{
		return EHomeSrcreen.HS_GLORY;
	}

	public override void Start()
	{
		throw new System.NotImplementedException();
	}
}
