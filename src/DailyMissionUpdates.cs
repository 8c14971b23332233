/*
 * Plain data for a daily mission entry, with the id, inc and paid fields, held in
 * ServerDataUpdates.daily.
 */
using UnityEngine;

public class DailyMissionUpdates
{
    public string id;
    public int inc;
    public bool paid;

    ///////////////////
    // Constructor
    //////////////////
    public DailyMissionUpdates()
    {
    }
}
