/*
 * Works out the end-of-match rewards and drives the reward slots that show them. Init totals soft,
 * hard and experience rewards for a result, activates one slot for each positive total in that
 * order, and returns whether any slot is shown. Begin then starts the active slots one after
 * another. Ended reports true once every active slot has finished, or when no slot is active.
 */
using UnityEngine;

public class UIMCReward : MonoBehaviour
{
    public UIMCRewardItem[] items;
    private int totalExpReward;
    private int totalHardReward;
    private int totalSoftReward;

    public UIMCReward()
    {
    }

    public bool Init(int result)
    {
        this.totalExpReward = 0;
        this.totalHardReward = 0;
        this.totalSoftReward = 0;
        for (int j = 0; j < this.items.Length; j++)
        {
            this.items[j].gameObject.SetActive(false);
        }
        // result counts from one. Rewards are summed from the new result's tier down to just above
        // the earlier result's tier. With a previous result of 1 and a new result of 3,
        // previousIndex is 0, so indices 2 and 1 are added. With no earlier result, previousIndex
        // stays -1 and every tier down to 0 counts.
        int resultIndex = result - 1;
        int previousIndex = -1;
        MatchResult previousResult = Game.Instance.match.MatchData.Result;
        bool improved = true;
        if (previousResult != null)
        {
            previousIndex = ((int) previousResult.result) - 1;
            // A result no higher than the stored one earns nothing on the normal path.
            if (result <= ((int) previousResult.result))
            {
                improved = false;
            }
        }
        previousIndex = Mathf.Clamp(previousIndex, -1, 10);
        // Only results 1 to 3, indices 0 to 2, pay here; any other result leaves the totals at
        // zero.
        if ((improved && (resultIndex >= 0)) && (resultIndex < 3))
        {
            for (int k = resultIndex; k > previousIndex; k--)
            {
                this.totalSoftReward += Game.Instance.match.SoftReward[k];
            }
            for (int m = resultIndex; m > previousIndex; m--)
            {
                this.totalHardReward += Game.Instance.match.HardReward[m];
            }
            for (int n = resultIndex; n > previousIndex; n--)
            {
                this.totalExpReward += Game.Instance.match.ExpReward[n];
            }
        }
        // Event matches replace these totals. Soft and hard come from awardSoft and awardHard,
        // indexed by result itself rather than result - 1, unless result is -1. Experience is
        // always expForMatch, even when the result did not improve.
        if (Game.Instance.match.MatchData.GameType == MatchData.EGameType.Events)
        {
            MatchEvent match = (MatchEvent) Game.Instance.match;
            if (result != -1)
            {
                this.totalSoftReward = match.awardSoft[result];
                this.totalHardReward = match.awardHard[result];
            }
            this.totalExpReward = match.expForMatch;
        }
        // Slots are filled from index 0 in the order soft ('s'), hard ('h'), experience ('x').
        // items therefore needs one slot for each positive total, at most three.
        int index = 0;
        bool hasReward = false;
        if (this.totalSoftReward > 0)
        {
            hasReward = true;
            this.items[index].gameObject.SetActive(true);
            this.items[index].Init('s', this.totalSoftReward);
            index++;
        }
        if (this.totalHardReward > 0)
        {
            hasReward = true;
            this.items[index].gameObject.SetActive(true);
            this.items[index].Init('h', this.totalHardReward);
            index++;
        }
        if (this.totalExpReward > 0)
        {
            hasReward = true;
            this.items[index].gameObject.SetActive(true);
            this.items[index].Init('x', this.totalExpReward);
            index++;
        }
        return hasReward;
    }

    public bool Ended()
    {
        bool noneActive = true;
        int index = 0;
        while (index < this.items.Length)
        {
            if (this.items[index].gameObject.activeSelf)
            {
                noneActive = false;
                break;
            }
            index++;
        }
        bool allEnded = true;
        for (int i = 0; i < this.items.Length; i++)
        {
            // Inactive slots are skipped, so a slot's end flag only counts once Init has activated
            // it.
            if (this.items[i].gameObject.activeSelf && !this.items[i].end)
            {
                allEnded = false;
                break;
            }
        }
        return (noneActive || allEnded);
    }

    public void Begin()
    {
        // Slot j starts after 4 + 0.7 times j seconds, so slots 0, 1 and 2 start at 4.0, 4.7 and
        // 5.4. Init fills active slots from index 0, so the gaps between them are even.
        float baseDelay = 4f;
        for (int j = 0; j < this.items.Length; j++)
        {
            if (this.items[j].gameObject.activeSelf)
            {
                this.items[j].Play((j * 0.7f) + baseDelay);
            }
        }
    }
}
