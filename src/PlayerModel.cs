using UnityEngine;

/// <summary>
/// The 3D model of a player, and of its ghost copies that follow the same animator. A copy made
/// by Init stays hidden until SetGhostEffect shows it, in the pose and place of the model it
/// copies, for a while: a trail left behind by the player.
/// </summary>
public class PlayerModel : MonoBehaviour
{
	public Animator animator;
	public Renderer renderer;

	/// <summary>
	/// Renderer of the shirt, which carries the number and name; the models of legends and bosses,
	/// dressed as they come, have none.
	/// </summary>
	public Renderer shirtRenderer;

	/// <summary>
	/// The hand bone that holds the ball.
	/// </summary>
	public Transform ballBone;

	[HideInInspector]
	public PlayerStateController playerController;

	Animator source;
	float ghostTime;

	/// <summary>
	/// Makes this model a trail copy of the model that source animates. Its own animator only
	/// holds the pose it is given, so it is stopped.
	/// </summary>
	public void Init(Animator _source)
	{
		source = _source;
		animator.speed = 0.0f;
		renderer.enabled = false;
		ghostTime = 0.0f;
	}

	/// <summary>
	/// Shows the copy for time seconds of real time, where the source model is now and frozen in
	/// its current pose.
	/// </summary>
	public void SetGhostEffect(float time)
	{
		transform.position = source.transform.position;
		transform.rotation = source.transform.rotation;

		AnimatorStateInfo info = source.GetCurrentAnimatorStateInfo(0);
		animator.Play(info.fullPathHash, 0, info.normalizedTime);
		animator.speed = 0.0f;

		renderer.enabled = true;
		ghostTime = time;
	}

	void Update()
	{
		if (ghostTime <= 0.0f)
			return;

		// Real time, so the trail fades at the same pace in bullet time.
		ghostTime -= TimeManagement.GetDT();
		if (ghostTime <= 0.0f)
		{
			renderer.enabled = false;
		}
	}
}
