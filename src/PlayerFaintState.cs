/*
 * Plays a shot fake. It picks a 2- or 3-point fake animation from the horizontal distance to the
 * basket, turns the player to face the basket and stops dribbling. When the clip ends the player
 * returns to idle with the ball.
 */
using UnityEngine;

public class PlayerFaintState : BasePlayerState {

    float time;
    AudioClip audio_faint;
    public PlayerFaintState(PlayerStateController pc) : base(pc) {
        audio_faint = (AudioClip)Resources.Load("Audios/finte de tiro");
    }

    public override void OnEnterState() {
        AudioSource.PlayClipAtPoint(audio_faint,playerController.transform.position);
        float distanceToBasket = Vector2.Distance(new Vector2(playerController.transform.position.x, playerController.transform.position.z),
        new Vector2(Game.Instance.canasta.transform.position.x, Game.Instance.canasta.transform.position.z));

        int shotPoints;
        // Beyond 5.6 units on the ground plane the fake is a three-pointer.
        if (distanceToBasket > 5.6f) {
            shotPoints = 3;
        } else {
            shotPoints = 2;
        }
        playerController.animator.SetInteger("shotPoints", shotPoints);
        playerController.ResetAllTriggers();
        playerController.animator.SetTrigger("faint_shot");

        Vector3 dirMirar =  Game.Instance.canasta.transform.position-playerController.transform.position;
        dirMirar.y = 0;
        playerController.transform.rotation = Quaternion.LookRotation(dirMirar.normalized);

        playerController.playerIsBouncing = false;
    }

    public override void OnUpdate() {
        base.OnUpdate();

        AnimatorStateInfo i = playerController.animator.GetCurrentAnimatorStateInfo(0);
        if (i.IsTag("faint")) {
            // Switches at 98% of the faint-tagged clip, just before it fully ends.
            if(playerController.animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.98f) {
                playerController.ChangeState(EPlayerState.PS_TEAM_MODE_IDLE_BALL);
            }
        }
    }
}
