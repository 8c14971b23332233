using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using System;
using fastJSON;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

/// <summary>
/// Holds a player's display name, social and notification ids, and profile picture. The picture
/// starts as the default texture from God.images and is replaced asynchronously whenever Image is
/// set.
/// </summary>
[System.SerializableAttribute]
public class ProfileData {
	
	private string namePlayer;
	private string facebookId = string.Empty;
	/// <summary>
	/// Excluded from JSON, so only the Image string is serialized, not the texture.
	/// </summary>
	[JsonIgnore]
	private Texture2D profileImage;
	private string image;
	
	string notificationsId = string.Empty;
	
	public ProfileData (){
		ProfileImage = God.images.get("FacebookDefault");

	}

	public string FacebookID{
		get { return facebookId; }
		set { facebookId = value; }
	}
	
	public string NotificationsID{
		get { return notificationsId; }
		set {notificationsId = value;}
	}

	
	public string NamePlayer{
		get { return namePlayer; }
		set { namePlayer = value; }
	}

	[JsonIgnore]
	public Texture2D ProfileImage {
		get {return profileImage;}
		set {profileImage = value;}
	}

	public string Image{
		get {return image;}
		set {
			image = value;
            // The callback ignores the success flag and assigns whatever texture it receives.
            God.connection.fetchImage(Image, (tex, success) =>
            {

                ProfileImage = tex;

            });
		}
	}

}
