/*
 * Fills a popup for one multiplayer match result from a MultiplayerEntry: the scores from the
 * user's side, the reward if any, and the rival's name and picture, which loads asynchronously.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPopupMatchInfo : MonoBehaviour {

    public Text youScore;
    public Text rivalScore;
    public Text textRival;
    public Text textRivalName;
    public Text textGained;
    public GameObject reward;
    public Image rivalImage;
    // Use this for initialization

    void Start () {
    }
	
	// Update is called once per frame
	void Update () 
    {

	}

    void OnHid()
    {
        
    }

    public void Fill( MultiplayerEntry entry )
    {
        // The user counts as player 1 only when idPlayer1 equals the user's Facebook ID; in every
        // other case res2 is shown as the user's score.
        if (entry.idPlayer1.Equals( God.usuari.Perfil.FacebookID )  )
        {
            youScore.text = entry.res1.ToString();
            rivalScore.text = entry.res2.ToString();
        }
        else
        {
            youScore.text = entry.res2.ToString();
            rivalScore.text = entry.res1.ToString();            
        }

        // The reward block shows only for a positive reward; zero or less hides it.
        if ( entry.reward > 0 )
        {
            reward.SetActive( true );
            textGained.text = entry.reward.ToString();
        }
        else
            reward.SetActive(false);

        textRival.gameObject.SetActive(true);
        textRivalName.gameObject.SetActive(true);
        textRivalName.text = entry.rival.NamePlayer;
        God.connection.fetchImage(entry.rival.Image,
            delegate(Texture2D tex, bool success)
            {
                // On failure or a null texture the previous picture stays. The new sprite covers
                // the whole texture with a bottom-left pivot and 128 pixels per unit.
                if ( !success || tex == null )
                    return;

                rivalImage.sprite = Sprite.Create(
                    tex,
                    new Rect(0f, 0f, tex.width, tex.height),
                    new Vector2(0f, 0f),
                    128);
            }
        );

    }
}
