/// <summary>
/// Pairs an id with event data; construction creates evento, so it starts non-null.
/// </summary>
public class ReturnEvent
{
    public string id;
    public DataEvent evento;

    public ReturnEvent()
    {
        evento = new DataEvent();
    }
}
