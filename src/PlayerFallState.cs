/*
 * Knocks a player down: plays the fall sound and animation, zeroes defense speed and drops the
 * ball if held. After a random delay it returns to whatever state the player came from.
 */
using UnityEngine;

public class PlayerFallState : BasePlayerState {

    float time;
    AudioClip audio_fall;
    public PlayerFallState(PlayerStateController pc) : base(pc) {
        audio_fall = (AudioClip)Resources.Load("Audios/defensa cau al terra");
    }

    public override void OnEnterState() {
        AudioSource.PlayClipAtPoint(audio_fall,playerController.transform.position);
        playerController.ResetAllTriggers();
        playerController.animator.SetTrigger("fall");
        playerController.animator.SetFloat("defense_speed", 0.0f);
        // Delay ranges from 0.8 to 2.5 s, counted down with Time.deltaTime.
        time = 1 + UnityEngine.Random.Range(-0.2f, 1.5f);

        if (playerController.hasBall) {
            playerController.DropBall();
        }
    }

    public override void OnExitState() {
    }

    public override void OnUpdate() {
        base.OnUpdate();

        time -= Time.deltaTime;
        if (time <= 0) {
            playerController.ChangeState(playerController.previousStateEnum);
        }

        if (playerController.isControlled) {
        }
    }
}
