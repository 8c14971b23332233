using UnityEngine;

/// <summary>
/// A Facebook app request received by the user.
/// </summary>
public class FBrequest
{
	public string id;
}
