/*
 * Shows one multiplayer match as a row and handles its buttons. Fill uses the match entry and the
 * local player's FacebookID to pick the result badge, mode, direction arrow and the action button
 * that fits the entry's state. A per-match timestamp in PlayerPrefs, keyed "lastPoke_" plus the
 * match id, links OnButtonPoke, Fill and Update. The nudge writes it, Fill disables the button
 * while it is fresh, and Update clears it and turns the button back on. OnButtonVer needs the
 * popup passed through the two-argument Fill.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIMCMultiplayerEntry : MonoBehaviour
{
    public Text name;
    public Text level;
    public Text reward;
    public GameObject icon;
    public GameObject inArrow;
    public GameObject outarrow;
    public GameObject resultWin;
    public GameObject resultLose;
    public GameObject modeGlory;
    public GameObject modeFun;
    public GameObject buttonPoke;
    public GameObject buttonPlay;
    public GameObject buttonDelete;
    public GameObject buttonVer;
    public Image friend;
    public GameObject popup;
    /// <summary>
    /// Set by Fill. Update reads it every frame, so Fill must run before the component's first
    /// Update.
    /// </summary>
    private MultiplayerEntry _entry = null;

    public UIMCMultiplayerEntry()
    {
    }

    public void Fill(MultiplayerEntry entry)
    {
        this._entry = entry;
        if (entry.rival != null)
        {
            // Without a rival the name text is left as it was.
            this.name.text = entry.rival.NamePlayer;
        }
        this.level.text = entry.patidoNivel;
        // A zero reward hides the icon but leaves the reward text unchanged.
        if (entry.reward == 0)
        {
            this.icon.SetActive(false);
        }
        else
        {
            this.icon.SetActive(true);
            this.reward.text = entry.reward + string.Empty;
        }
        if (entry.state == MultiplayerEntry.EMultiState.played)
        {
            // On either side a tie counts as a loss: with res1 2 and res2 2, both players see the
            // lose badge.
            if (entry.idPlayer1.Equals(God.usuari.Perfil.FacebookID))
            {
                this.resultWin.SetActive(entry.res1 > entry.res2);
                this.resultLose.SetActive(entry.res1 <= entry.res2);
            }
            else
            {
                this.resultWin.SetActive(entry.res1 < entry.res2);
                this.resultLose.SetActive(entry.res1 >= entry.res2);
            }
        }
        else
        {
            this.resultWin.SetActive(false);
            this.resultLose.SetActive(false);
        }
        // Only the rand_result type shows the glory badge; every other type shows fun.
        if (entry.tipo.Equals(MultiplayerEntry.rand_result))
        {
            this.modeGlory.SetActive(true);
            this.modeFun.SetActive(false);
        }
        else
        {
            this.modeGlory.SetActive(false);
            this.modeFun.SetActive(true);
        }
        // The outgoing arrow marks matches where the local player is player 1.
        if (entry.idPlayer1.Equals(God.usuari.Perfil.FacebookID))
        {
            this.inArrow.SetActive(false);
            this.outarrow.SetActive(true);
        }
        else
        {
            this.inArrow.SetActive(true);
            this.outarrow.SetActive(false);
        }
        // buttonDelete is not hidden here; it is only switched on for paid matches.
        this.buttonVer.SetActive(false);
        this.buttonPoke.SetActive(false);
        this.buttonPlay.SetActive(false);
        if (entry.rival != null)
        {
            // Unlike the mail row, a null texture clears the sprite. The image is requested even
            // when rival.Image is empty.
            God.connection.fetchImage(entry.rival.Image, new Connection.ImageFetchCallback((Texture2D tex, bool success) => {
                if (tex != null)
                {
                    this.friend.sprite = Sprite.Create(tex, new Rect(0f, 0f, tex.width, tex.height), new Vector2(0f, 0f), 128f);
                }
                else
                {
                    this.friend.sprite = null;
                }
            }));
        }
        // Any state not listed shows no action button.
        switch (entry.state)
        {
            case MultiplayerEntry.EMultiState.pending:
                // Player 2 gets Play. Any other viewer gets Poke instead.
                if (entry.idPlayer2.Equals(God.usuari.Perfil.FacebookID))
                {
                    this.buttonPlay.SetActive(true);
                    break;
                }
                this.buttonPoke.SetActive(true);
                this.buttonPoke.GetComponent<Button>().interactable = true;
                // A nudge is allowed once per 86400 seconds (one day), measured with the device
                // clock, so the wait holds across launches.
                if (PlayerPrefs.HasKey("lastPoke_" + entry.idMultiplayer) && ((PlayerPrefs.GetFloat("lastPoke_" + entry.idMultiplayer) + 86400f) > GameStates.toTime(DateTime.Now)))
                {
                    this.buttonPoke.GetComponent<Button>().interactable = false;
                }
                break;

            case MultiplayerEntry.EMultiState.played:
                this.buttonVer.SetActive(true);
                break;

            case MultiplayerEntry.EMultiState.paid:
                this.buttonDelete.SetActive(true);
                break;
        }
    }

    public void Fill(MultiplayerEntry entry, GameObject popup)
    {
        this.Fill(entry);
        // The popup is stored after filling, and OnButtonVer uses it.
        this.popup = popup;
    }

    private void Start()
    {
    }

    /// <summary>
    /// Turns nudging back on once a day has passed and clears the stored time, by the device clock
    /// as the nudge stored it.
    /// </summary>
    private void Update()
    {
        if (PlayerPrefs.HasKey("lastPoke_" + this._entry.idMultiplayer) && (GameStates.toTime(DateTime.Now) - PlayerPrefs.GetFloat("lastPoke_" + this._entry.idMultiplayer)) >= 86400f)
        {
            PlayerPrefs.DeleteKey("lastPoke_" + this._entry.idMultiplayer);
            this.buttonPoke.GetComponent<Button>().interactable = true;
        }
    }

    public void OnButtonVer()
    {
        // Needs the popup from the two-argument Fill. The popup is filled from the entry before
        // its show animation plays.
        this.popup.GetComponent<UIPopupMatchInfo>().Fill(this._entry);
        this.popup.GetComponent<Animator>().Play("PopupShow");
    }

    private void FillPopup()
    {
        // Each lookup is chained, so the popup must contain TextYouPoints, TextRivalPoints,
        // TextRivalName and TextGained, each with a child named Text. Otherwise a null lookup
        // throws.
        this.popup.transform.FindChild("TextYouPoints").FindChild("Text").GetComponent<Text>().text = string.Empty;
        this.popup.transform.FindChild("TextRivalPoints").FindChild("Text").GetComponent<Text>().text = string.Empty;
        this.popup.transform.FindChild("TextRivalName").FindChild("Text").GetComponent<Text>().text = string.Empty;
        this.popup.transform.FindChild("TextGained").FindChild("Text").GetComponent<Text>().text = string.Empty;
    }

    public void OnButtonPlay()
    {
        Match forMatch = new Match(null, null, this._entry.partidoDatos);
        MultiplayerEntry entry = this._entry;
        // Nothing happens without match data. The entry reaches the player select screen through
        // static fields of UIPlayerSelect, which are set before its data is refreshed.
        if (entry.partidoDatos != null)
        {
            UIHome home = God.UIActual.GetComponent<UIHome>();
            UIPlayerSelect.gameType = MatchData.EGameType.Multiplayer;
            UIPlayerSelect.forFun = true;
            UIPlayerSelect.multiEntryFriend = entry;
            home.animBody.Play("PlayerSelectIn");
            home.animFooter.Play("FooterPlayerSelectIn");
            UIHome.Instance.uiPlayerSelect.UpdateData();
            Tracker.trackGUI("Mailbox", "Friend-Accepted");
        }
    }

    public void OnButtonFriend()
    {
        Debug.LogWarning("NotImplemented");
    }

    public void OnButtonPoke()
    {
        // The server reply is ignored: the timestamp is written and the button disabled straight
        // away. PlayerPrefs.Save writes the key to disk, so the wait survives a restart.
        ServerData.friendMatchCall(this._entry.idMultiplayer, new Connection.GeneralCallback((string data, bool success) => {
        }));
        God.facebookSwipe.sendFriendMatchCall(this._entry.idPlayer2);
        PlayerPrefs.SetFloat("lastPoke_" + this._entry.idMultiplayer, GameStates.toTime(DateTime.Now));
        PlayerPrefs.Save();
        this.buttonPoke.GetComponent<Button>().interactable = false;
    }

    public void OnButtonDelete()
    {
        // Only friendly_pending matches are tracked as declined. Every match is deleted on the
        // server with no callback, and the row is destroyed at once.
        if (this._entry.tipo.Equals(MultiplayerEntry.friendly_pending))
        {
            Tracker.trackGUI("Mailbox", "Friend-Declined");
        }
        ServerData.deleteMultiplayer(this._entry.idMultiplayer, null);
        UnityEngine.Object.Destroy(base.gameObject);
    }
}
