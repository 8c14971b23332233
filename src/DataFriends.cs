using System.Collections.Generic;

////////////////////////////////////////////////////////////////////////////////////
// Datos enviados y recibidos con el servidor
////////////////////////////////////////////////////////////////////////////////////
// Basicos
public class DataFriends
{
    /// <summary>
    /// Keyed the same way as God.userFriends, which also maps strings to ProfileData.
    /// </summary>
    public Dictionary<string, ProfileData> amigos;

    public DataFriends()
    {
    }
}
