/*
 * Defines the six power-up behaviours on a shared base. Each state stores its type and, in
 * OnEnter, sets isActive and reads a duration from GetDuration. OnUpdate counts that duration down
 * and calls OnExit at zero, which clears the flags and undoes any change made to the player, time
 * scale or camera. Controller slots call OnEnter when a roll lands and check IsActive each frame
 * to clear themselves, so on expiry OnExit runs once from the state and once more from the slot.
 * Durations and strengths come from the player's equipped PowerUp at its level, falling back to a
 * global table indexed by the stored power-up levels.
 */
using UnityEngine;

/// <summary>
/// Holds the countdown and flags that the controller and slots read. Subclasses must set powerType
/// in their constructor, because the level lookups and GeneratePower's type matching read it.
/// </summary>
public class BasePowerState
{
    protected EPowerType powerType;

    protected float timeRemaining;

    protected bool isActive;
    /// <summary>
    /// True while a slot is rolling toward this power. The public setter lets Slot.Generate raise
    /// it, and every OnEnter and OnExit clears it.
    /// </summary>
    protected bool isGenerating;

    protected PowerStateController powerController;

    public BasePowerState(PowerStateController p)
    {
        powerController = p;

        isGenerating = false;
    }

    public bool IsActive { get { return isActive; } }

    public bool IsGenerating
    {
        get { return isGenerating; }
        set { isGenerating = value; }
    }

    public float TimeRemaining { get { return timeRemaining; } }
    public EPowerType PowerType { get { return powerType; } }

    public virtual void OnEnter()
    {

    }

    public virtual void OnExit()
    {

    }

    public virtual void OnUpdate()
    {

    }

    /// <summary>
    /// Display label of the power; the base returns an empty string.
    /// </summary>
    public virtual string ToString()
    {
        return string.Empty;
    }

    /// <summary>
    /// Prefers the player's equipped PowerUp of this type, whose level is 1-based: level 2 reads
    /// levelDurations[1]. Without one, it uses the global entry mapped to this type, where the
    /// stored level serves as the index directly. An unmatched type gives 0, so the power ends on
    /// its first update.
    /// </summary>
    protected float GetDuration()
    {
        PowerUp powerUp = null;

        for (int i = 0; i < powerController.PlayerData.activePowers.Length; i++)
        {
            if (powerController.PlayerData.activePowers[i] == null) continue;
            if (powerController.PlayerData.activePowers[i].powerType == powerType)
            {
                powerUp = powerController.PlayerData.activePowers[i];

                return powerUp.levelDurations[powerUp.level - 1];
            }
        }


        // Each power type maps to one fixed ePowerUp entry of the global table; GetPower repeats
        // the same mapping.
        if (powerType == EPowerType.P_BONUS_SCORE)
        {
            return PowerUpData.powerUps[(int)PowerUpData.ePowerUp.NITRO].levelDurations[God.usuari.powerupLevels[(int)PowerUpData.ePowerUp.NITRO]];
        }
        else if (powerType == EPowerType.P_BULLETTIME)
        {
            return PowerUpData.powerUps[(int)PowerUpData.ePowerUp.ECO].levelDurations[God.usuari.powerupLevels[(int)PowerUpData.ePowerUp.ECO]];
        }
        else if (powerType == EPowerType.P_FREE_THROW)
        {
            return PowerUpData.powerUps[(int)PowerUpData.ePowerUp.FREE_THROW].levelDurations[God.usuari.powerupLevels[(int)PowerUpData.ePowerUp.FREE_THROW]];
        }
        else if (powerType == EPowerType.P_PRECISION)
        {
            return PowerUpData.powerUps[(int)PowerUpData.ePowerUp.PRECISION].levelDurations[God.usuari.powerupLevels[(int)PowerUpData.ePowerUp.PRECISION]];
        }
        else if (powerType == EPowerType.P_RAMPAGE)
        {
            return PowerUpData.powerUps[(int)PowerUpData.ePowerUp.RAMPAGE].levelDurations[God.usuari.powerupLevels[(int)PowerUpData.ePowerUp.RAMPAGE]];
        }
        else if (powerType == EPowerType.P_TELETRANSPORT)
        {
            return PowerUpData.powerUps[(int)PowerUpData.ePowerUp.TELETRANSPORT].levelDurations[God.usuari.powerupLevels[(int)PowerUpData.ePowerUp.TELETRANSPORT]];
        }

        return 0f;
    }

    /// <summary>
    /// Same lookup as GetDuration but for strength, and with a range check on the equipped level.
    /// An out-of-range level falls through to the global table, and an unmatched type returns 1, a
    /// neutral factor.
    /// </summary>
    protected float GetPower()
    {

        PowerUp powerUp = null;

        for (int i = 0; i < powerController.PlayerData.activePowers.Length; i++)
        {
            if (powerController.PlayerData.activePowers[i] == null) continue;
            if (powerController.PlayerData.activePowers[i].powerType == powerType)
            {
                powerUp = powerController.PlayerData.activePowers[i];
                if (powerUp != null && powerUp.level - 1 >= 0 && powerUp.level - 1 < powerUp.levelPowers.Length)
                    return powerUp.levelPowers[powerUp.level - 1];
            }
        }



        if (powerType == EPowerType.P_BONUS_SCORE)
        {
            return PowerUpData.powerUps[(int)PowerUpData.ePowerUp.NITRO].levelPowers[God.usuari.powerupLevels[(int)PowerUpData.ePowerUp.NITRO]];
        }
        else if (powerType == EPowerType.P_BULLETTIME)
        {
            return PowerUpData.powerUps[(int)PowerUpData.ePowerUp.ECO].levelPowers[God.usuari.powerupLevels[(int)PowerUpData.ePowerUp.ECO]];
        }
        else if (powerType == EPowerType.P_FREE_THROW)
        {
            return PowerUpData.powerUps[(int)PowerUpData.ePowerUp.FREE_THROW].levelPowers[God.usuari.powerupLevels[(int)PowerUpData.ePowerUp.FREE_THROW]];
        }
        else if (powerType == EPowerType.P_PRECISION)
        {
            return PowerUpData.powerUps[(int)PowerUpData.ePowerUp.PRECISION].levelPowers[God.usuari.powerupLevels[(int)PowerUpData.ePowerUp.PRECISION]];
        }
        else if (powerType == EPowerType.P_RAMPAGE)
        {
            return PowerUpData.powerUps[(int)PowerUpData.ePowerUp.RAMPAGE].levelPowers[God.usuari.powerupLevels[(int)PowerUpData.ePowerUp.RAMPAGE]];
        }
        else if (powerType == EPowerType.P_TELETRANSPORT)
        {
            return PowerUpData.powerUps[(int)PowerUpData.ePowerUp.TELETRANSPORT].levelPowers[God.usuari.powerupLevels[(int)PowerUpData.ePowerUp.TELETRANSPORT]];
        }

        return 1;

    }

}


/// <summary>
/// Sets the player's score multiplier to the level's strength while active.
/// </summary>
public class PowerBonusScoreState : BasePowerState
{
    AudioClip audio_powerup;


    public PowerBonusScoreState(PowerStateController p)
        : base(p)
    {
        audio_powerup = (AudioClip)Resources.Load("Audios/powerup_bonus points");
        powerType = EPowerType.P_BONUS_SCORE;
    }

    public override void OnEnter()
    {

        isActive = true;
        isGenerating = false;
        AudioSource.PlayClipAtPoint(audio_powerup, powerController.transform.position);

        powerController.player.multiplicadorPower = GetPower();

        // Test mode replaces the looked-up strength with a fixed doubling.
        if (God.instance.testMode)
        {
            powerController.player.multiplicadorPower = 2;
        }

        timeRemaining = GetDuration();

    }

    public override void OnExit()
    {
        isActive = false;
        isGenerating = false;
        timeRemaining = 0;

        // 1 is the neutral multiplier the player has outside this power.
        powerController.player.multiplicadorPower = 1f;
    }

    public override void OnUpdate()
    {

        if (!isActive)
            return;

        if (timeRemaining <= 0)
        {
            OnExit();
            return;
        }

        // Time.deltaTime is scaled, so this countdown runs ten times slower while bullet time
        // holds timeScale at 0.1.
        timeRemaining -= Time.deltaTime;
    }

    public override string ToString()
    {
        return "BONUS";
    }
}


/// <summary>
/// Slows the whole game to a tenth of normal speed while active.
/// </summary>
public class PowerBullettimeState : BasePowerState
{
    AudioClip audio_powerup;


    public PowerBullettimeState(PowerStateController p)
        : base(p)
    {
        audio_powerup = (AudioClip)Resources.Load("Audios/powerup_bullet time");
        powerType = EPowerType.P_BULLETTIME;

    }

    public override void OnEnter()
    {
        isActive = true;
        isGenerating = false;
        AudioSource.PlayClipAtPoint(audio_powerup, powerController.transform.position);

        float power = 0.1f;

        Time.timeScale = power;
        // Scaling fixedDeltaTime with timeScale keeps physics stepping at the same real-time rate:
        // 0.02 × 0.1 gives 0.002 of game time per step, so slowed motion stays smooth.
        Time.fixedDeltaTime = 0.02F * power;

        // The vignette is shown only for the locally controlled player.
        if (powerController.player.isControlled)
        {
            Game.Instance.SetVignetting(true);
        }

        timeRemaining = base.GetDuration();
    }

    /// <summary>
    /// Also runs from StopAllPowers on an idle power; in that case it simply restores normal speed
    /// and hides the vignette.
    /// </summary>
    public override void OnExit()
    {
        float power = 1.0f;

        Time.timeScale = power;
        Time.fixedDeltaTime = 0.02F * power;

        if (powerController.player.isControlled)
        {
            Game.Instance.SetVignetting(false);
        }

        isActive = false;
        isGenerating = false;
        timeRemaining = 0;
    }

    public override void OnUpdate()
    {
        if (!isActive)
            return;

        if (timeRemaining <= 0)
        {
            OnExit();
            return;
        }

        // Counts down with TimeManagement.GetDT instead of the scaled Time.deltaTime, which is cut
        // to a tenth while this power runs.
        timeRemaining -= TimeManagement.GetDT();
    }

    public override string ToString()
    {
        return "BULLETTIME";
    }
}


/// <summary>
/// Its timer only runs while the player stands on the free-throw spot.
/// </summary>
public class PowerFreeThrowState : BasePowerState
{
    AudioClip audio_powerup;

    public PowerFreeThrowState(PowerStateController p)
        : base(p)
    {
        audio_powerup = (AudioClip)Resources.Load("Audios/powerup_nou objecte personatge");
        powerType = EPowerType.P_FREE_THROW;
    }

    public override void OnEnter()
    {
        isActive = true;
        isGenerating = false;

        AudioSource.PlayClipAtPoint(audio_powerup, powerController.transform.position);

        timeRemaining = base.GetDuration();
    }

    public override void OnExit()
    {
        isActive = false;
        isGenerating = false;
        timeRemaining = 0;
    }

    public override void OnUpdate()
    {
        if (!isActive)
            return;

        if (timeRemaining <= 0)
        {
            OnExit();
            return;
        }

        Vector3 posToRun;

        // Team 1 heads to freeThrowPosition1, or to the centre spot when Team2 has no first
        // player; any other team uses freeThrowPosition2.
        if (powerController.player.team == 1)
        {

            if (Game.Instance.Team2.Length == 0 || Game.Instance.Team2[0] == null)
            {
                posToRun = Game.Instance.freeThrowPositionCenter.position;
            }
            else
            {
                posToRun = Game.Instance.freeThrowPosition1.position;
            }

        }
        else
        {
            posToRun = Game.Instance.freeThrowPosition2.position;
        }

        // Within 0.05 units counts as on the spot; time spent elsewhere does not use up the
        // duration.
        if (Vector3.Distance(powerController.player.transform.position, posToRun) < 0.05f)
        {
            timeRemaining -= Time.deltaTime;
        }


    }

    public override string ToString()
    {
        return "FREE THROW";
    }
}



/// <summary>
/// Sets the player's skills factor to the level's strength while active, and resets it to 1 on
/// exit.
/// </summary>
public class PowerPrecisionState : BasePowerState
{
    AudioClip audio_powerup;


    public PowerPrecisionState(PowerStateController p)
        : base(p)
    {
        audio_powerup = (AudioClip)Resources.Load("Audios/powerup_precisio");
        powerType = EPowerType.P_PRECISION;
    }

    public override void OnEnter()
    {

        isActive = true;
        isGenerating = false;
        AudioSource.PlayClipAtPoint(audio_powerup, powerController.transform.position);

        powerController.player.skills.factor = GetPower();

        timeRemaining = base.GetDuration();

    }

    public override void OnExit()
    {

        isActive = false;
        isGenerating = false;

        powerController.player.skills.factor = 1f;

        timeRemaining = 0;
    }

    public override void OnUpdate()
    {
        if (!isActive)
            return;

        if (timeRemaining <= 0)
        {
            OnExit();
            return;
        }

        timeRemaining -= Time.deltaTime;

    }

    public override string ToString()
    {
        return "PRECISION";
    }
}


/// <summary>
/// In single-player, holds a rampage camera while the controlled player is not running, and pauses
/// its timer while the player runs.
/// </summary>
public class PowerRampageState : BasePowerState
{
    AudioClip audio_powerup;

    public PowerRampageState(PowerStateController p)
        : base(p)
    {
        audio_powerup = (AudioClip)Resources.Load("Audios/powerup_rampage");
        powerType = EPowerType.P_RAMPAGE;
    }

    public override void OnEnter()
    {
        isGenerating = false;
        isActive = true;

        AudioSource.PlayClipAtPoint(audio_powerup, powerController.transform.position);

        // In multiplayer, the camera is never changed here.
        if (!Game.isMultiplayer)
        {
            if (powerController.player.isControlled && powerController.player.currentStateEnum != EPlayerState.PS_RUNNING)
            {
                Game.Instance.cameraController.ChangeState(ECameraState.CS_GAME_RAMPAGE);
            }
        }

        timeRemaining = base.GetDuration();
    }

    public override void OnExit()
    {
        isActive = false;
        isGenerating = false;
        timeRemaining = 0;

        // In single-player, exit always returns the camera to the single-player state, even when
        // called on an idle power.
        if (!Game.isMultiplayer)
        {
            Game.Instance.cameraController.ChangeState(ECameraState.CS_GAME_SINGLEPLAYER);
        }
    }

    public override void OnUpdate()
    {
        if (!isActive)
            return;

        // Re-enters the rampage camera whenever the controlled player stops running and the camera
        // has left that state, e.g. after a run.
        if (powerController.player.isControlled && powerController.player.currentStateEnum != EPlayerState.PS_RUNNING && Game.Instance.cameraController.currentStateEnum != ECameraState.CS_GAME_RAMPAGE)
        {
            if (!Game.isMultiplayer)
                Game.Instance.cameraController.ChangeState(ECameraState.CS_GAME_RAMPAGE);
        }

        if (timeRemaining <= 0)
        {
            OnExit();
            return;
        }

        // Time spent running does not count against the duration.
        if (powerController.player.currentStateEnum != EPlayerState.PS_RUNNING)
            timeRemaining -= Time.deltaTime;
    }

    public override string ToString()
    {
        return "RAMPAGE";
    }
}


/// <summary>
/// Only the active flag and its countdown change; this class touches no player, time or camera
/// values.
/// </summary>
public class PowerTeletransport : BasePowerState
{
    AudioClip audio_powerup;


    public PowerTeletransport(PowerStateController p)
        : base(p)
    {
        audio_powerup = (AudioClip)Resources.Load("Audios/powerup_teletransporte");
        powerType = EPowerType.P_TELETRANSPORT;
    }

    public override void OnEnter()
    {

        isActive = true;
        isGenerating = false;
        AudioSource.PlayClipAtPoint(audio_powerup, powerController.transform.position);

        timeRemaining = base.GetDuration();

    }

    public override void OnExit()
    {

        isActive = false;
        isGenerating = false;
        timeRemaining = 0;
    }

    public override void OnUpdate()
    {
        if (!isActive)
            return;

        if (timeRemaining <= 0)
        {
            OnExit();
            return;
        }

        timeRemaining -= Time.deltaTime;

    }

    public override string ToString()
    {
        return "TELETRANSPORT";
    }
}
