using UnityEngine;

/// <summary>
/// The game's Facebook features: login, lives asked and sent, friend challenges and app
/// requests. Lives on the scene object "Social" (God.facebookSwipe).
/// </summary>
public class FacebookSwipe : MonoBehaviour
{
	public void LoginFB(System.Action<bool> callback)
	{
		throw new System.NotImplementedException();
	}

	public void askForLife(string facebookId, Connection.GeneralCallback callback)
	{
		throw new System.NotImplementedException();
	}

	public void sendLife(string facebookId, Connection.GeneralCallback callback)
	{
		throw new System.NotImplementedException();
	}

	public void sendFriendNewMatch(string facebookId)
	{
		throw new System.NotImplementedException();
	}

	public void sendFriendMatchCall(string facebookId)
	{
		throw new System.NotImplementedException();
	}

	public FBrequest findRequest(string requestId)
	{
		throw new System.NotImplementedException();
	}

	public void DeleteRequest(FBrequest request)
	{
		throw new System.NotImplementedException();
	}
}
