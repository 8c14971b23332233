/*
 * Plays the defender-fall sound at the player's position and starts the fall_back animation after
 * clearing pending triggers; no update or exit logic is defined here.
 */
using UnityEngine;

public class PlayerFallBackState : BasePlayerState {

    float time;
    AudioClip audio_fall;

    public PlayerFallBackState(PlayerStateController pc) : base(pc) {
        audio_fall = (AudioClip)Resources.Load("Audios/defensa cau al terra");
    }

    public override void OnEnterState() {
        base.OnEnterState();
        AudioSource.PlayClipAtPoint(audio_fall,playerController.transform.position);
        playerController.ResetAllTriggers();
        playerController.animator.SetTrigger("fall_back");
    }
}
