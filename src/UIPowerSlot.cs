using UnityEngine;

/// <summary>
/// One power slot of the HUD: empty, generating, showing an active power, or breaking.
/// </summary>
public class UIPowerSlot : MonoBehaviour
{
	public void Init(UIGamePowerVisualizer visualizer)
	{
		throw new System.NotImplementedException();
	}

	public void Disable()
	{
		throw new System.NotImplementedException();
	}

	public void Generating(EPowerType type)
	{
		throw new System.NotImplementedException();
	}

	public void Active(BasePowerState power)
	{
		throw new System.NotImplementedException();
	}

	public void Breaking(EPowerType type)
	{
		throw new System.NotImplementedException();
	}
}
