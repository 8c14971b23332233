using UnityEngine;

/// <summary>
/// Plays a player's intro cutscene of a match and calls back when it ends.
/// </summary>
public class CutSceneMaker : MonoBehaviour
{
	public delegate void OnFinished();

	public void MakeCutsceneIntro(OnFinished onFinished, Vector3 finalPos)
	{
		throw new System.NotImplementedException();
	}

	public void MakeVsCutsceneIntro(OnFinished onFinished)
	{
		throw new System.NotImplementedException();
	}

	public void Make3PCutsceneIntro(OnFinished onFinished, Vector3 finalPos)
	{
		throw new System.NotImplementedException();
	}

	public void CancelCutscene()
	{
		throw new System.NotImplementedException();
	}
}
