using UnityEngine;

/// <summary>
/// The 3D model of a player, and of its ghost copies that follow the same animator.
/// </summary>
public class PlayerModel : MonoBehaviour
{
	public Animator animator;
	public Renderer renderer;

	[HideInInspector]
	public PlayerStateController playerController;

	public void Init(Animator source)
	{
		throw new System.NotImplementedException();
	}

	public void SetGhostEffect(float time)
	{
		throw new System.NotImplementedException();
	}
}
