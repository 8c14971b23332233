/*
 * Drives the multiplayer home screen. UpdateData picks a logged-in or logged-out layout from the
 * cloud connection and internet checks. The logged-in layout fetches the server's multiplayer list
 * and rebuilds one entry per item under content. The two play buttons write the match setup into
 * UIPlayerSelect's static fields before starting the player-select animations and calling
 * uiPlayerSelect.UpdateData. Facebook login re-runs UpdateData so the layout follows the new
 * state.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UIMultiplayer : BaseUI {

    public TutorialMultiplayer tutorial;
    public GameObject content;
    public GameObject boxLog;
    public GameObject popup;
    public GameObject buttonFriends;

    public GameObject buttonForGlory;
    public GameObject buttonForFun;
    public GameObject boxList;

    public static bool goToMultiplayer;

    /// <summary>
    /// Cached in Start after UpdateData has run; the button handlers use it, so Start must have
    /// been called before they fire.
    /// </summary>
    private UIHome home;

	// Use this for initialization
	public override void Start () {
        UpdateData();
        home = God.UIActual.GetComponent<UIHome>();
	}

	// Update is called once per frame
	new void Update () {
        base.Update();
	}

    // Drink information from reality
    public override void UpdateData()
    {
        if (ServerData.isCloudConnected() && mobileIntegration.hasInternet())
        {
            setMultiLogedIn();
        }
        else
        {
            setMultiToNotLogedIn();
        }

        // The tutorial is told the screen is visible only once the body animator's base layer has
        // left the PreIntro state.
        if (!UIHome.Instance.animBody.GetCurrentAnimatorStateInfo(0).IsName("PreIntro"))
        {
            tutorial.ThisScreenVisible();
        }
    }

    override public EHomeSrcreen GetScreen()
    {
        return EHomeSrcreen.HS_MULTIPLAYER;
    }

    public void updateList()
    {
        ServerData.getMultiList((data, success) =>
        {
            // The list arrives through a callback, so the screen may have been torn down
            // meanwhile; with no content object it returns without touching the layout.
            if (content == null)
            {
                return;
            }

            // Old entries are destroyed first, so repeated refreshes do not stack duplicates.
            foreach (Transform child in content.transform)
            {
                Destroy(child.gameObject);
            }

            MultiplayerVO multi = God.gameStates.LoadStateFromJson<MultiplayerVO>(data);
            // When the data does not parse to a MultiplayerVO, the list stays empty after the
            // clear above.
            if (multi != null)
            {
                for (int i = 0; i < multi.lista.Count; i++)
                {
                    GameObject entry = (GameObject)Instantiate(boxLog, Vector3.zero, Quaternion.identity);
                    entry.transform.SetParent(content.transform, false);
                    entry.GetComponent<UIMCMultiplayerEntry>().Fill(multi.lista[i], popup);
                }

                // Each entry takes 98 units plus a 30-unit margin, and the content moves by -294
                // per entry; with 3 entries the height is 324 and the y position -882.
                RectTransform rect = content.GetComponent<RectTransform>();
                rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 98 * multi.lista.Count + 30);
                rect.localPosition = new Vector3(rect.localPosition.x, -294 * multi.lista.Count, rect.localPosition.z);
            }
        });
    }

    public void setMultiToNotLogedIn()
    {
        // Every reference is null-checked here, so this layout can be applied with some objects
        // unassigned; only the friends button ends up shown.
        if (buttonForFun != null)
        {
            buttonForFun.SetActive(false);
        }
        if (buttonForGlory != null)
        {
            buttonForGlory.SetActive(false);
        }
        if (boxList != null)
        {
            boxList.SetActive(false);
        }
        if (buttonFriends != null)
        {
            buttonFriends.SetActive(true);
        }
    }

    public void setMultiLogedIn()
    {
        // Starts the asynchronous list fetch, then shows the play buttons and list at once;
        // entries fill in when the callback returns.
        updateList();
        buttonForFun.SetActive(true);
        buttonForGlory.SetActive(true);
        boxList.SetActive(true);
        buttonFriends.SetActive(false);
    }

    public void OnButtonForGlory()
    {
        // Clearing both friend fields keeps a friend chosen by an earlier For Fun selection from
        // carrying into this match.
        UIPlayerSelect.gameType = MatchData.EGameType.Multiplayer;
        UIPlayerSelect.forFun = false;
        UIPlayerSelect.multiplayerFunFriend = null;
        UIPlayerSelect.multiEntryFriend = null;
        home.animBody.Play("PlayerSelectIn");
        home.animFooter.Play("FooterPlayerSelectIn");
        UIHome.Instance.uiPlayerSelect.UpdateData();
        Tracker.trackMultiplayer("Glory", "Select");
    }

    public void OnButtonForFun()
    {
        UIGenericPopup.Instance.ShowPopupFriends(true, (List<ProfileData> res) =>
        {
            // An empty selection does nothing; with several friends only the first becomes the
            // opponent.
            if (res.Count > 0)
            {
                UIPlayerSelect.gameType = MatchData.EGameType.Multiplayer;
                UIPlayerSelect.forFun = true;
                UIPlayerSelect.multiplayerFunFriend = res[0];
                UIPlayerSelect.multiEntryFriend = null;
                home.animBody.Play("PlayerSelectIn");
                home.animFooter.Play("FooterPlayerSelectIn");
                UIHome.Instance.uiPlayerSelect.UpdateData();
                Tracker.trackGUI("Mailbox", "Friend-Challenge");
                Tracker.trackMultiplayer("Friends", "Play");
            }
        });
    }

    public void OnButtonFB()
    {
        // UpdateData is re-run whatever the login result, so the layout matches the current
        // connection state.
        God.facebookSwipe.LoginFB((res) =>
        {
            UpdateData();
        });
    }
}
