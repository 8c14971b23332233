using UnityEngine;

/// <summary>
/// One achievement: its texts, reward, and whether it is done and paid.
/// </summary>
public class Logro
{
	public string id;
	public string title;
	public string description;
	public int reward;
	public bool done;
	public bool paid;
}
