using UnityEngine;

/// <summary>
/// The outcome of a played match: the two figures compared and the medal won.
/// </summary>
[System.Serializable]
public class MatchResult
{
	public enum TypeResult
	{
		None,
		Bronze,
		Silver,
		Gold
	}

	public int Res1;
	public int Res2;
	public TypeResult result;

	public MatchResult()
	{
	}
}
