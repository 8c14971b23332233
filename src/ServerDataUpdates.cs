using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Server update payload parsed by GameStatesSwipe.loadServerUpdate: check-in time, daily mission
/// window and entries, an event, user data and messages. The constructor creates evento.
/// </summary>
public class ServerDataUpdates
{
    public long thisTimeCheckin;
    public int dailyId;
    public long dailyIni;
    public long dailyEnd;
    public DailyMissionUpdates[] daily;
    public ReturnEvent evento;
    public UserData usuario;
    public List<Mensaje> mensajes;

    /////////////////////////////////////
    // Constructor
    /////////////////////////////////////
    public ServerDataUpdates()
    {
        evento = new ReturnEvent();
    }


}
