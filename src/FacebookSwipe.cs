using UnityEngine;
using System.Collections.Generic;
using Facebook;
using Newtonsoft.Json.Linq;

/// <summary>
/// The game's Facebook features: login, lives asked and sent, friend challenges and app
/// requests. Lives on the scene object "Social" (God.facebookSwipe).
/// </summary>
public class FacebookSwipe : MonoBehaviour
{
	/// <summary>
	/// The app requests the user has received, read after login.
	/// </summary>
	private List<FBrequest> requests = new List<FBrequest>();

	/// <summary>
	/// The callback gets whether the user is logged in afterwards; on login the user's profile
	/// takes the Facebook id, and the received requests and the friends who play are read.
	/// </summary>
	public void LoginFB(System.Action<bool> callback)
	{
		FB.Login("public_profile,user_friends", (FBResult result) => {
			bool logged = FB.IsLoggedIn;
			if (logged)
			{
				God.usuari.Perfil.FacebookID = FB.UserId;
				God.gameStates.saveUser();
				loadRequests();
				loadFriends();
			}
			if (callback != null)
				callback(logged);
		});
	}

	/// <summary>
	/// Asks a friend for a life; a null id lets the user pick among all friends.
	/// </summary>
	public void askForLife(string facebookId, Connection.GeneralCallback callback)
	{
		sendRequest("Send me a life to keep playing!", facebookId, "ask_life", callback);
	}

	public void sendLife(string facebookId, Connection.GeneralCallback callback)
	{
		sendRequest("Here is a life for you!", facebookId, "send_life", callback);
	}

	public void sendFriendNewMatch(string facebookId)
	{
		sendRequest("I challenge you to beat my score!", facebookId, "multiplayer", null);
	}

	public void sendFriendMatchCall(string facebookId)
	{
		sendRequest("Your challenge is still waiting for you!", facebookId, "multiplayer", null);
	}

	public FBrequest findRequest(string requestId)
	{
		foreach (FBrequest request in requests)
		{
			if (request.id == requestId)
				return request;
		}
		return null;
	}

	public void DeleteRequest(FBrequest request)
	{
		requests.Remove(request);
		FB.API("/" + request.id, HttpMethod.DELETE, (FBResult result) => { });
	}

	private void sendRequest(string message, string facebookId, string data, Connection.GeneralCallback callback)
	{
		string[] to = (facebookId == null) ? null : new string[] { facebookId };
		FB.AppRequest(message, to, data, string.Empty, (FBResult result) => {
			if (callback != null)
				callback(result.Text, string.IsNullOrEmpty(result.Error));
		});
	}

	private void loadRequests()
	{
		FB.API("/me/apprequests", HttpMethod.GET, (FBResult result) => {
			if (!string.IsNullOrEmpty(result.Error))
				return;
			requests.Clear();
			foreach (JToken item in JObject.Parse(result.Text)["data"])
			{
				FBrequest request = new FBrequest();
				request.id = (string)item["id"];
				requests.Add(request);
			}
		});
	}

	/// <summary>
	/// The user's Facebook friends who play, as the game server knows them, kept as God.userFriends.
	/// </summary>
	private void loadFriends()
	{
		FB.API("/me/friends", HttpMethod.GET, (FBResult result) => {
			if (!string.IsNullOrEmpty(result.Error))
				return;
			List<string> ids = new List<string>();
			foreach (JToken item in JObject.Parse(result.Text)["data"])
				ids.Add((string)item["id"]);
			ServerData.getFriends(string.Join(",", ids), (data, success) => {
				if (!success)
					return;
				God.userFriends = God.gameStates.LoadStateFromJson<DataFriends>(data).amigos;
				God.gameStates.setUserFriends();
			});
		});
	}
}
