/*
 * Fills one friend row from a ProfileData and keeps the friend's Facebook ID, so that SendLife can
 * pass it to askForLife. Fill must run first; otherwise the ID is still null.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMCSocial : MonoBehaviour {

    /// <summary>
    /// This field hides the inherited Object.name, so name inside this class refers to the Text
    /// label.
    /// </summary>
    public Text name;
    public Image image;
    public Text lvl;
    public Text score;

    private string fbid;

    // Use this for initialization
    void Start () {
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public void Fill( ProfileData friend )
    {
        fbid = friend.FacebookID;
        name.text = friend.NamePlayer;

        //get image url from profile pojo
        God.connection.fetchImage(friend.Image, 
            delegate ( Texture2D tex, bool success )
            {
                if ( success && tex != null )
                {
                    // The picture arrives asynchronously; on failure or a null texture the
                    // previous sprite stays. The new sprite covers the whole texture, pivots at
                    // its bottom-left corner and uses 128 pixels per unit.
                    image.sprite = Sprite.Create(
                        tex, 
                        new Rect(0f, 0f, tex.width, tex.height), 
                        new Vector2(0f, 0f), 
                        128);
                }
            }
        );
    }

    public void SendLife()
    {
        // The callback ignores the result, so nothing in this row changes after the request.
        God.facebookSwipe.askForLife( fbid,
            delegate( string DataEvent, bool success )
            {
                if ( success )
                {
                }
            });
    }
}
