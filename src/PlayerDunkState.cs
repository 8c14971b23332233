/*
 * Runs a dunk. Entry plays the jump sound, picks one of three dunk variants (integer Range 0 to
 * 2), faces the basket and plans a slide to a point 1.65 units short of it on the ground plane. It
 * also records the shot as 2 points by this player, switches the camera, starts replay recording
 * and marks the dunk as scoring. Updates slide the player there, and a controlled player can end
 * the dunk minigame with a swipe down.
 */
using UnityEngine;

public class PlayerDunkState : BasePlayerState {

    float time;
    float lerp;

    Vector3 initialPos;
    Vector3 canastaPos;

    float distanceToWanted;
    Vector3 wantedPos;
    AudioClip audio_jump_dunk;

    public PlayerDunkState(PlayerStateController pc) : base(pc) {
        audio_jump_dunk = (AudioClip)Resources.Load("Audios/atacant salta per mate");
    }

    public override void OnEnterState() {
        AudioSource.PlayClipAtPoint(audio_jump_dunk,playerController.transform.position);
        God.instance.tutorial.freeze = false;
        playerController.ResetAllTriggers();
        playerController.animator.SetInteger("dunkn", UnityEngine.Random.Range(0, 3));
        playerController.animator.SetTrigger("dunk1");

        canastaPos = Game.Instance.canasta.transform.position;
        canastaPos.y = 0;
        Vector3 dir = canastaPos - playerController.transform.position;
        Vector3 dirFinal = dir.normalized;

        wantedPos = canastaPos - dirFinal * 1.65f;

        distanceToWanted = (wantedPos - playerController.transform.position).magnitude;
        playerController.transform.rotation = Quaternion.LookRotation(dirFinal);
        initialPos = playerController.transform.position;
        lerp = 0;

        Game.Instance.ball.points = 2;
        Game.Instance.ball.playerShot = playerController;
        Game.Instance.cameraController.ChangeState(ECameraState.CS_TEAM_DUNK);

        Game.Instance.replay.StartRecording();
        playerController.isDunkMinigame = false;
        playerController.dunkWillScore = true;
    }

    public override void OnExitState() {
       
    }

    void UpdateControlled() {
        InputManager.INPUT i = playerController.inputManager.DetectSwipe();
        switch (i) {
            case InputManager.INPUT.SWIPE_DOWN:
                // Acts only while isDunkMinigame is true, which entry sets to false; the swipe
                // hides the tutorial arrow and restores time scale 1.
                if (playerController.isDunkMinigame == true)
                {
                    Game.Instance.uiGame.tutorial.HideArrow();
                    playerController.isDunkMinigame = false;
                    TimeManagement.SetTimeScale(1);
                }
                break;
        }
    }

    public override void OnUpdate() {
        base.OnUpdate();

        // lerp grows 4 per second, so the slide takes about 0.25 s; Vector3.Lerp clamps values
        // above 1, leaving the player at wantedPos.
        playerController.transform.position = Vector3.Lerp(initialPos, wantedPos, lerp);
        lerp += Time.deltaTime * 4;

        if (playerController.isControlled) {
            UpdateControlled();
        }
    }
}
