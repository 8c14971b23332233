/*
 * Camera states for CameraStateController. Each one keeps a reference to the controller, which
 * calls OnEnterState on entry, OnUpdate each frame and OnExitState on leaving. Most states here
 * place the camera once on entry or start an animator clip. The rampage state instead moves a
 * separate camera every frame.
 */
using UnityEngine;

public class BaseCameraState
{
	public CameraStateController cameraController;

	public BaseCameraState(CameraStateController sm)
	{
		cameraController = sm;
	}

	public virtual void OnUpdate()
	{
	}

	public virtual void OnEnterState()
	{
	}

	public virtual void OnExitState()
	{
	}
}
public class CameraEnd3PState : BaseCameraState
{
	private Animator animator;

	public CameraEnd3PState(CameraStateController sm)
		: base(sm)
	{
	}

	/// <summary>
	/// Turns the animator off so no clip overrides the placement. Example: with the player 6 units
	/// from the hoop, the camera sits 1.9 below the hoop and 2.5 toward the player, looking at a
	/// point 1 above the player's feet.
	/// </summary>
	public override void OnEnterState()
	{
		animator = cameraController.gameObject.GetComponent<Animator>();
		animator.enabled = false;
		Game.Instance.Team1[0].Restore3PCam();
		Vector3 hoopToPlayer = Game.Instance.Team1[0].transform.position - Game.Instance.canasta.position;
		hoopToPlayer.y = 0f;
		cameraController.transform.position = Game.Instance.canasta.position - Vector3.up * 1.9f + hoopToPlayer.normalized * 2.5f;
		cameraController.transform.LookAt(Game.Instance.Team1[0].transform.position + Vector3.up);
	}
}
public class CameraEndVersus : BaseCameraState
{
	public CameraEndVersus(CameraStateController c) : base(c)
	{
	}

	public override void OnEnterState()
	{
		base.OnEnterState();
		// Fixed spot at x -4, y 1, facing +x.
		cameraController.transform.position = Vector3.zero - Vector3.right * 4f + Vector3.up * 1f;
		cameraController.transform.rotation = Quaternion.LookRotation(Vector3.right);
	}
}
public class CameraGameRampage : BaseCameraState
{
	private PlayerStateController player;

	public CameraGameRampage(CameraStateController sm)
		: base(sm)
	{
	}

	/// <summary>
	/// Switches rendering to cRampage and turns off the main camera until OnExitState swaps them
	/// back.
	/// </summary>
	public override void OnEnterState()
	{
		if (player == null)
		{
			player = Game.Instance.Team1[0];
		}
		PositionCamera();
		cameraController.cRampage.enabled = true;
		cameraController.GetComponent<Camera>().enabled = false;
	}

	public override void OnExitState()
	{
		cameraController.cRampage.enabled = false;
		cameraController.GetComponent<Camera>().enabled = true;
	}

	public override void OnUpdate()
	{
		PositionCamera();
	}

	/// <summary>
	/// Puts cRampage 2 units beyond the hoop, on the side away from the player and 1 below hoop
	/// height, looking at a point 2.8 above the player.
	/// </summary>
	private void PositionCamera()
	{
		Vector3 cameraPosition = default(Vector3);
		Vector3 playerToHoop = player.canasta.position - player.transform.position;
		playerToHoop.y = 0f;
		playerToHoop = playerToHoop.normalized;
		cameraPosition = player.canasta.position + playerToHoop * 2f;
		cameraPosition.y -= 1f;
		cameraController.cRampage.transform.position = cameraPosition;
		cameraController.cRampage.transform.LookAt(player.transform.position + Vector3.up * 2.8f);
	}
}
public class CameraIntro3PState : BaseCameraState
{
	private Animator animator;

	public CameraIntro3PState(CameraStateController sm)
		: base(sm)
	{
	}

	public override void OnEnterState()
	{
		animator = cameraController.gameObject.GetComponent<Animator>();
		animator.enabled = true;
		animator.Play("IntroCamera3P");
	}

	public override void OnExitState()
	{
	}

	public override void OnUpdate()
	{
	}
}
public class CameraIntroSingleState : BaseCameraState
{
	private Animator animator;

	public CameraIntroSingleState(CameraStateController sm)
		: base(sm)
	{
	}

	public override void OnEnterState()
	{
		animator = cameraController.gameObject.GetComponent<Animator>();
		animator.enabled = true;
		// Other game types leave the animator enabled without starting a clip.
		if (Game.Instance.gameType == Game.GAME_TYPE.VERSUS_COMPUTER)
		{
			animator.Play("IntroCamera");
		}
		else if (Game.Instance.gameType == Game.GAME_TYPE.VS_COMPUTER_THROW)
		{
			animator.Play("IntroCameraVS");
		}
	}

	public override void OnExitState()
	{
	}

	public override void OnUpdate()
	{
	}
}
