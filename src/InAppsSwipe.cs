using UnityEngine;

/// <summary>
/// The game's in-app store; raises eventPricesShoulUpdate when the store's prices arrive.
/// </summary>
public class InAppsSwipe : InAppBase
{
	public static event System.Action eventPricesShoulUpdate;
}
