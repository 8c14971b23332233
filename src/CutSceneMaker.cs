using UnityEngine;

/// <summary>
/// Plays a player's intro cutscene of a match: the player walks from where he stands to his
/// shooting spot while the cutscene lasts, and ends there facing the basket; the callback is called
/// then, and the state it starts gives the player his next animation. Cancelling it (the intro
/// skipped) stops it without calling back.
/// </summary>
public class CutSceneMaker : MonoBehaviour
{
	public delegate void OnFinished();

	public PlayerStateController player;
	/// <summary>
	/// Where the versus intro leaves the player.
	/// </summary>
	public Transform vsFinalPosition;
	public float duration = 3.0f;

	OnFinished onFinished;
	bool playing;
	float t;
	Vector3 startPos;
	Vector3 finalPos;

	public void MakeCutsceneIntro(OnFinished onFinished, Vector3 finalPos)
	{
		Play(onFinished, finalPos);
	}

	public void MakeVsCutsceneIntro(OnFinished onFinished)
	{
		Play(onFinished, vsFinalPosition.position);
	}

	public void Make3PCutsceneIntro(OnFinished onFinished, Vector3 finalPos)
	{
		Play(onFinished, finalPos);
	}

	public void CancelCutscene()
	{
		playing = false;
		onFinished = null;
	}

	void Play(OnFinished callback, Vector3 pos)
	{
		onFinished = callback;
		startPos = player.transform.position;
		finalPos = pos;
		t = 0.0f;
		playing = true;

		player.ResetAllTriggers();
		player.animator.SetTrigger("walk");
		LookTowards(finalPos);
	}

	void Update()
	{
		if (!playing || Game.Instance.isPaused)
			return;

		t += Time.deltaTime;
		player.transform.position = Vector3.Lerp(startPos, finalPos, t / duration);

		if (t >= duration)
		{
			playing = false;
			LookTowards(player.canasta.position);

			OnFinished callback = onFinished;
			onFinished = null;
			callback();
		}
	}

	void LookTowards(Vector3 target)
	{
		Vector3 dir = target - player.transform.position;
		dir.y = 0.0f;
		player.transform.rotation = Quaternion.LookRotation(dir);
	}
}
