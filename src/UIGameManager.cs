/*
 * Owns the in-game HUD widgets. Start initialises them and forces every canvas scaler to scale
 * with screen size. Update handles the Escape key and steps the widgets each frame, and SetPause
 * hides or restores them around the pause menu.
 */
using UnityEngine;

public class UIGameManager : MonoBehaviour {
	public UIMultiplier multiplier;
	public UIScoreText scoreText;
	public UIGameBar bar;
	public UIGameHeader header;
	public UIGamePowerVisualizer powers;
	public UIPosessionFiveDisplay possessionFive;
	public UIMissionComplete missionComplete;
	public UIGameBubbleBox bubbleBox;
	public UIGameInfo info;
	public UIPause pause;
	public UIGameTutorial tutorial;

	void Start() {
		GGManager.Log("UIGameManager Start");
		multiplier.Init();
		scoreText.Init();
		bar.Init();
		header.Init();
		powers.Init();
		possessionFive.Init();
		bubbleBox.Init();
		pause.Init();
		missionComplete.gameObject.SetActive(false);

		// Every CanvasScaler in the scene is switched to screen-size scaling with Expand matching,
		// whatever its inspector settings were; the previous values are logged first.
		foreach (UnityEngine.UI.CanvasScaler cs in GameObject.FindObjectsOfType(typeof(UnityEngine.UI.CanvasScaler))) {
			Debug.LogFormat("name:{0} uiscale?mode{1} match mode:{2} resolution:{3}",cs.name,cs.uiScaleMode,cs.screenMatchMode,cs.referenceResolution);
			cs.uiScaleMode = UnityEngine.UI.CanvasScaler.ScaleMode.ScaleWithScreenSize;
			
			cs.screenMatchMode = UnityEngine.UI.CanvasScaler.ScreenMatchMode.Expand;
		}
	}

	void Update() {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			if (Game.instance.isPaused) {
				SetPause(false);
				// On resume, a state that has not started yet is started directly; one already
				// started goes through the bubble box countdown instead.
				if (!Game.instance.gameStateController.currentState.start) {
					Game.Instance.gameStateController.currentState.StartGame();
				} else {
					Game.Instance.uiGame.bubbleBox.StartCountDown();
				}
			} else {
				Game.instance.Pause();
			}
		}
		// The player stays null when there is no Game instance, and the multiplier and bar receive
		// it as it is.
		PlayerStateController player = null;
		if (Game.Instance != null) {
			player = Game.Instance.GetCurrentControllerPlayer();
		}
		multiplier.StepUpdate(player);
		bar.StepUpdate(player);
		header.StepUpdate();
		powers.StepUpdate();
		possessionFive.StepUpdate();
	}

	public void SetPause(bool value) {
		info.gameObject.SetActive(!value);
		multiplier.gameObject.SetActive(!value);
		scoreText.gameObject.SetActive(!value);
		bar.gameObject.SetActive(!value);
		header.gameObject.SetActive(!value);
		powers.gameObject.SetActive(!value);
		possessionFive.gameObject.SetActive(!value);
		bubbleBox.gameObject.SetActive(!value);
		// Resuming re-runs every widget's Init; for example, the header's Init resets the timer
		// animation.
		if (!value) {
			multiplier.Init();
			scoreText.Init();
			bar.Init();
			header.Init();
			powers.Init();
			possessionFive.Init();
			bubbleBox.Init();
			pause.Init();
		}
		if (value) {
			pause.Fill();
		} else {
			pause.animator.Play("PauseDisabled");
		}
	}
}
