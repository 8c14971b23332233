/*
 * Owns the camera state machine. InitiStates builds one instance per ECameraState in a Hashtable,
 * ChangeState exits the current state and enters the new one, and LateUpdate runs the current
 * state's OnUpdate. InitiStates must run before ChangeState and LateUpdate, which use stateList
 * and animator. The offsets and tree point fields are read by the states.
 */
using System.Collections;
using System.Text;
using UnityEngine;

public class CameraStateController : MonoBehaviour
{
	[HideInInspector]
	public BaseCameraState currentState;

	private Hashtable stateList;

	public ECameraState currentStateEnum;

	public ECameraState previousStateEnum;

	public ECameraState futureStateEnum;

	public ECameraState initialState;

	public Camera cRampage;

	public Camera cFirst;

	public Camera cSecond;

	public Camera cMiddle;

	public Camera cFourth;

	public Camera cLast;

	/// <summary>
	/// Follow-camera offsets read by CameraSingleGameState: distance behind the player, absolute
	/// height, sideways shift and extra rotation.
	/// </summary>
	public float zRelOffset = 2.5f;

	public float yRelOffset = 2.4f;

	public float xRelOffset;

	public Vector3 eulerOffset = new Vector3(10f, 0f, 0f);

	public Transform dunkPosFromLeft;

	public Transform dunkPosFromRight;

	public bool immediateTransition;

	public static float yMax;

	public static float y0;

	private Animator animator;

	[HideInInspector]
	public Camera cCurrentTreePoint;

	[HideInInspector]
	public bool bCamera3PFollowPlayer;

	public void EventChangeToGameCamera()
	{
		ChangeState(ECameraState.CS_GAME_SINGLEPLAYER);
	}

	public void InitiStates()
	{
		animator = GetComponent<Animator>();
		stateList = new Hashtable();
		stateList.Add(ECameraState.CS_INTRO_SINGLEPLAYER, new CameraIntroSingleState(this));
		stateList.Add(ECameraState.CS_GAME_SINGLEPLAYER, new CameraSingleGameState(this));
		stateList.Add(ECameraState.CS_GAME_RAMPAGE, new CameraGameRampage(this));
		stateList.Add(ECameraState.CS_TEAM_ATTACK, new CameraTeamAttackState(this));
		stateList.Add(ECameraState.CS_TEAM_DEFENSE, new CameraTeamDefenseState(this));
		stateList.Add(ECameraState.CS_TEAM_DUNK, new CameraTeamDunkState(this));
		stateList.Add(ECameraState.CS_TEAM_REPLAY, new CameraTeamReplayState(this));
		stateList.Add(ECameraState.CS_TEAM_SHOOT, new CameraTeamShootingState(this));
		stateList.Add(ECameraState.CS_TEAM_INTRO_ATTACK, new CameraTeamStartAttackState(this));
		stateList.Add(ECameraState.CS_TEAM_INTRO_DEFENSE, new CameraTeamStartDefenseState(this));
		stateList.Add(ECameraState.CS_TEAM_BLOCK, new CameraTeamBlockState(this));
		stateList.Add(ECameraState.CS_3P_INTRO, new CameraIntro3PState(this));
		stateList.Add(ECameraState.CS_TEAM_END, new CameraEndVersus(this));
		stateList.Add(ECameraState.CS_3P_END, new CameraEnd3PState(this));
	}

	/// <summary>
	/// newState must be registered by InitiStates, since the Hashtable yields null for other keys
	/// and OnEnterState would then throw. currentStateEnum changes only after OnEnterState, so
	/// during entry it still names the old state.
	/// </summary>
	public void ChangeState(ECameraState newState)
	{
		previousStateEnum = currentStateEnum;
		StringBuilder stringBuilder = new StringBuilder(string.Empty);
		stringBuilder.Append("Changing Camera state from:").Append(previousStateEnum);
		stringBuilder.Append(" to: ").Append(newState);
		futureStateEnum = newState;
		if (currentState != null)
		{
			currentState.OnExitState();
		}
		currentState = stateList[newState] as BaseCameraState;
		currentState.OnEnterState();
		currentStateEnum = newState;
	}

	private void LateUpdate()
	{
		// While paused, the animator is frozen and the state is not updated; a missing Game
		// instance counts as unpaused.
		if (Game.Instance != null && Game.Instance.isPaused)
		{
			animator.speed = 0f;
			return;
		}
		animator.speed = 1f;
		if (currentState != null)
		{
			currentState.OnUpdate();
		}
	}
}
