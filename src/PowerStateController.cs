/*
 * Manages one player's power-ups. It keeps a list of slots, and each slot rolls, runs and clears
 * one power taken from a shared table of six power states. InitPowers must run first: it builds
 * the slots and the table, then sets the flag that lets Update run. On each unpaused frame, Update
 * ticks every slot and, when the public bGeneratePower flag is raised, starts a roll in the first
 * idle slot. A roll steps through inactive powers with a growing delay and lands on the type
 * chosen by GeneratePower, while AddPowerNow starts a given type at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class PowerStateController : MonoBehaviour
{
    /// <summary>
    /// Holds one state per power type, stored at the index given by casting its EPowerType. Slots
    /// point into this array instead of owning copies, so each type has a single IsActive flag
    /// shared by all slots.
    /// </summary>
    BasePowerState[] powers;

    List<Slot> slots;

    /// <summary>
    /// Set at the end of InitPowers. Until then Update returns early, because slots and powers are
    /// still null.
    /// </summary>
    bool init = false;

    public PlayerStateController player;

    /// <summary>
    /// One-shot request: the next unpaused Update calls GeneratePower once and clears the flag,
    /// whether or not a roll could start.
    /// </summary>
    public bool bGeneratePower;

    Player playerData;

    public Player PlayerData { get { return playerData; } }
    public BasePowerState[] Powers { get { return powers; } }

    public List<Slot> Slots { get { return slots; } }

    public PowerStateController()
    {

    }

    public void InitPowers(PlayerStateController _player, Player _playerData)
    {
        player = _player;
        playerData = _playerData;

        slots = new List<Slot>();

        // The slot count equals the number of non-null entries in the player's activePowers, e.g.
        // {A, null, B} gives two slots.
        int count = 0;

        for (int i = 0; i < _playerData.activePowers.Length; i++)
        {
            if (_playerData.activePowers[i] != null)
            {
                count++;
            }
        }

        // Disabled power-ups give no slots. The Arcade check comes after this, so Arcade still
        // gets six slots even with power-ups disabled.
        if (!Game.Instance.powerUpsEnabled)
        {
            count = 0;
        }

        if (Game.instance.matchData != null && Game.instance.matchData.GameType == MatchData.EGameType.Arcade)
        {

            count = 6;

        }

        for (int i = 0; i < count; i++)
        {
            slots.Add(new Slot(this));
        }

        // Slots look up states by enum value, so each state must sit at its own enum index in this
        // six-entry array.
        powers = new BasePowerState[6];

        powers[(int)EPowerType.P_RAMPAGE] = new PowerRampageState(this);
        powers[(int)EPowerType.P_BULLETTIME] = new PowerBullettimeState(this);
        powers[(int)EPowerType.P_FREE_THROW] = new PowerFreeThrowState(this);
        powers[(int)EPowerType.P_TELETRANSPORT] = new PowerTeletransport(this);
        powers[(int)EPowerType.P_PRECISION] = new PowerPrecisionState(this);
        powers[(int)EPowerType.P_BONUS_SCORE] = new PowerBonusScoreState(this);

        init = true;
    }

    public void AddPowerNow(EPowerType t)
    {

        // Only checks for an empty power field. Unlike IsThereFreeSlot, a slot that is breaking or
        // mid-roll still counts as free here.
        bool hasFree = false;
        int index = -1;

        for (int i = 0; i < slots.Count; i++)
        {
            if (slots[i].power == null)
            {
                hasFree = true;
                index = i;
                break;
            }
        }

        if (!hasFree)
        {
            // Six is the slot cap; at the cap the request is dropped without effect.
            if (slots.Count == 6)
            {
                // No more slots for free!
                return;
            }

            // Grows the list by one and retries, so the recursive call finds the new empty slot.
            slots.Add(new Slot(this));

            AddPowerNow(t);
        }



        // A start also needs at least one power state that is neither active nor rolling; with all
        // six busy, nothing starts.
        bool canGenerate = false;

        for (int i = 0; i < powers.Length; i++)
        {
            if (powers[i] == null) continue;
            if (powers[i].IsActive == false && !powers[i].IsGenerating)
            {
                canGenerate = true;
                break;
            }
        }

        if (canGenerate)
        {
            if (hasFree)
            {
                // Starts the power directly, without the roll, the use counter or the ghost event
                // that BeginPower adds.
                slots[index].StartPower(t);
            }
        }


    }

    void Update()
    {
        // Skipped while uninitialised, paused or frozen by the tutorial, so slot updates and power
        // countdowns stop with the game.
        if (!init || Game.Instance.isPaused || God.instance.tutorial.freeze)
            return;

        for (int i = 0; i < slots.Count; i++)
        {
            slots[i].OnUpdate();
        }

        if (bGeneratePower)
        {
            GeneratePower();
            bGeneratePower = false;
        }
    }

    /// <summary>
    /// A slot is free only if it holds no power, is not breaking and is not rolling. GeneratePower
    /// uses the same test to pick its slot.
    /// </summary>
    public bool IsThereFreeSlot()
    {

        bool hasFree = false;

        for (int i = 0; i < slots.Count; i++)
        {
            if (slots[i].power == null && !slots[i].breaking && !slots[i].isGenerating)
            {
                hasFree = true;
                break;
            }
        }

        return hasFree;
    }

    void GeneratePower()
    {
        // First pass: any power state that is idle and not being rolled means a roll can start.
        bool canGenerate = false;

        for (int i = 0; i < powers.Length; i++)
        {
            if (powers[i] == null) continue;
            if (powers[i].IsActive == false && !powers[i].IsGenerating)
            {
                canGenerate = true;
                break;
            }
        }

        bool hasFree = false;
        int index = -1;

        for (int i = 0; i < slots.Count; i++)
        {

            if (slots[i].power == null && !slots[i].breaking && !slots[i].isGenerating)
            {
                hasFree = true;
                index = i;
                break;
            }
        }

        if (canGenerate)
        {
            if (hasFree)
            {

                // Arcade draws from all six types. Otherwise candidates come from the player's
                // equipped powers, skipping types that are active or already rolling in another
                // slot. A type equipped twice is added twice, so it is drawn twice as often.
                List<EPowerType> possiblePowers = new List<EPowerType>();

                if (Game.instance.matchData != null && Game.instance.matchData.GameType == MatchData.EGameType.Arcade)
                {
                    possiblePowers.Add(EPowerType.P_BONUS_SCORE);
                    possiblePowers.Add(EPowerType.P_BULLETTIME);
                    possiblePowers.Add(EPowerType.P_FREE_THROW);
                    possiblePowers.Add(EPowerType.P_PRECISION);
                    possiblePowers.Add(EPowerType.P_RAMPAGE);
                    possiblePowers.Add(EPowerType.P_TELETRANSPORT);
                }
                else
                {
                    for (int i = 0; i < playerData.activePowers.Length; i++)
                    {
                        if (playerData.activePowers[i] == null) continue;

                        for (int j = 0; j < powers.Length; j++)
                        {
                            if (powers[j].PowerType == playerData.activePowers[i].powerType && !powers[j].IsActive)
                            {
                                bool canOne = true;
                                for (int k = 0; k < slots.Count; k++)
                                {
                                    if (slots[k].isGenerating && slots[k].type == powers[j].PowerType)
                                    {
                                        canOne = false;
                                        break;
                                    }
                                }

                                if (canOne)
                                    possiblePowers.Add(powers[j].PowerType);
                            }
                        }
                    }
                }

                // With no candidate, the free slot stays idle.
                if (possiblePowers.Count == 0) return;

                // Random.Range with int bounds excludes the upper value, so any index from 0 to
                // Count-1 can be picked, e.g. 0 to 2 for three candidates.
                EPowerType t = possiblePowers[UnityEngine.Random.Range(0, possiblePowers.Count)];

                slots[index].Generate(t);
            }
        }
    }

    /// <summary>
    /// Runs OnExit on every state, active or not, so each OnExit must be harmless on an idle power.
    /// The time scale is then put back to 1.
    /// </summary>
    public void StopAllPowers()
    {
        powers[(int)EPowerType.P_RAMPAGE].OnExit();
        powers[(int)EPowerType.P_BULLETTIME].OnExit();
        powers[(int)EPowerType.P_FREE_THROW].OnExit();
        powers[(int)EPowerType.P_TELETRANSPORT].OnExit();
        powers[(int)EPowerType.P_PRECISION].OnExit();
        powers[(int)EPowerType.P_BONUS_SCORE].OnExit();

        TimeManagement.SetTimeScale(1);
    }

    #region slot
    /// <summary>
    /// A slot moves between idle, rolling (isGenerating), running (power set) and breaking.
    /// OnUpdate advances these states each frame, and RemovePower returns the slot to idle.
    /// </summary>
    public class Slot
    {

        public BasePowerState power;

        public bool isGenerating;
        /// <summary>
        /// Real time at which the current roll began, or -1 when no roll runs.
        /// </summary>
        public float fTimeGenerate;

        public EPowerType type;
        /// <summary>
        /// Index the roll is currently showing, or -1 when idle.
        /// </summary>
        public int iPowerGenerating;

        public bool breaking;

        PowerStateController powerController;

        /// <summary>
        /// Real time of the last roll step, and the delay before the next step. The delay grows
        /// each step, so the roll slows down.
        /// </summary>
        float fLastTimeNewPowerGen;
        float timeNext;

        /// <summary>
        /// Countdown for the breaking state: Break sets it to 0.9, and OnUpdate clears the slot
        /// when it reaches zero.
        /// </summary>
        float timeBeforeBreak;

        public Slot(PowerStateController pc)
        {
            powerController = pc;

            breaking = false;
            isGenerating = false;
            power = null;
            iPowerGenerating = -1;
            fTimeGenerate = -1;
        }

        /// <summary>
        /// Marks the chosen state as rolling so GeneratePower won't pick it for another slot. The
        /// roll starts showing from index 0.
        /// </summary>
        public void Generate(EPowerType t)
        {
            isGenerating = true;
            breaking = false;

            fTimeGenerate = Time.realtimeSinceStartup;
            fLastTimeNewPowerGen = Time.realtimeSinceStartup;

            type = t;

            power = powerController.Powers[(int)type];
            power.IsGenerating = true;

            // The first step comes after 0.02 s and each step adds 0.03 s, so steps fall near
            // 0.02, 0.07, 0.15 and 0.26 s after the start.
            timeNext = 0.02f;
            iPowerGenerating = 0;
        }

        public void OnUpdate()
        {
            if (isGenerating)
            {
                // When the current game state has ended, an unfinished roll is dropped.
                if (Game.Instance.gameStateController.currentState.bEnd)
                {
                    RemovePower();
                    return;
                }

                // The roll stops only once a full real second has passed and the shown index
                // equals the chosen type. Until both hold, it keeps stepping, so it can run past
                // one second.
                if (Time.realtimeSinceStartup - fTimeGenerate >= 1f && iPowerGenerating != -1 && iPowerGenerating == (int)type)
                {
                    BeginPower(iPowerGenerating);

                }
                else if (Time.realtimeSinceStartup - fLastTimeNewPowerGen >= timeNext)
                {
                    iPowerGenerating = GetNextInacitvePower(iPowerGenerating);

                    fLastTimeNewPowerGen = Time.realtimeSinceStartup;

                    timeNext += 0.03f;
                }
            }
            else
            {
                // A running power ticks itself; once it reports inactive, the slot clears it.
                if (power != null)
                {
                    power.OnUpdate();
                    if (!power.IsActive)
                    {
                        RemovePower();
                    }
                }
                else if (breaking)
                {
                    timeBeforeBreak -= TimeManagement.GetDT();
                    if (timeBeforeBreak <= 0)
                    {
                        RemovePower();
                    }
                }

            }
        }

        public void StartPower(EPowerType t)
        {
            isGenerating = false;
            breaking = false;

            power = powerController.Powers[(int)t];
            // Enters the power at once with no roll; AddPowerNow uses this path.
            power.OnEnter();
        }

        /// <summary>
        /// Ends a roll: enters the power at the landed index, counts a use on the player, and
        /// records a power-up event with the game time and type in the ghost.
        /// </summary>
        void BeginPower(int index)
        {
            isGenerating = false;
            breaking = false;

            power = powerController.Powers[index];
            power.OnEnter();

            powerController.player.numPowersUsed++;

            powerController.player.ghost.AddEvent(new GhostEventData(GhostEventData.EGhostEventType.E_POWERUP, Game.Instance.gameTime, Vector3.zero, 0, type, -1));
        }

        /// <summary>
        /// Puts the slot into the breaking state. The power is dropped without calling OnExit, and
        /// IsThereFreeSlot skips the slot until the 0.9 s countdown ends.
        /// </summary>
        void Break()
        {
            power = null;

            timeBeforeBreak = 0.9f;

            isGenerating = false;
            breaking = true;

            fTimeGenerate = -1;
        }

        /// <summary>
        /// Calls OnExit on the held power, even if it already ended itself, and resets every roll
        /// field to its idle value.
        /// </summary>
        void RemovePower()
        {
            if (power != null)
            {
                power.OnExit();
            }

            breaking = false;

            isGenerating = false;
            power = null;

            iPowerGenerating = -1;

            fTimeGenerate = -1;
        }

        /// <summary>
        /// Searches forward from current+1 and wraps to 0, returning the first inactive state. With
        /// six states and current 4, it checks 5, then 0 through 4. It returns -1 when all are
        /// active, and a current of -1 scans from 0.
        /// </summary>
        int GetNextInacitvePower(int current)
        {
            for (int i = current + 1; i < powerController.Powers.Length && i >= 0; i++)
            {
                if (powerController.Powers[i] == null)
                {

                }
                else if (powerController.Powers[i].IsActive == false)
                {
                    return i;
                }
            }

            for (int i = 0; i <= current; i++)
            {
                if (powerController.Powers[i] == null)
                    continue;
                if (powerController.Powers[i].IsActive == false)
                {
                    return i;
                }
            }

            return -1;
        }
    }
    #endregion

}
