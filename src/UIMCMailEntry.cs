/*
 * Shows one mailbox message as a row and carries out what the player picks for it. Fill stores the
 * message, sets the sender name, read markers, reward amount and icon, and chooses which box or
 * button shows. For gift messages it also splits the action string into the tipo_regalo prefix and
 * the id_regalo number that OnAccept reads later. The handlers delete the message on the server,
 * remove it from God.mensajes, refresh the count on the UIMailbox given through setMailUI and
 * destroy this row, either at once or from a callback. OnAccept skips this when a reward cannot be
 * taken. Fill and setMailUI must both run before any handler.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIMCMailEntry : MonoBehaviour
{
    public Image friend;
    public Text name;
    public Text text;
    public GameObject read;
    public GameObject unread;
    public Text reward;
    public Image rewardImg;
    public GameObject buttonPlay;
    public GameObject boxLife;
    public GameObject boxAccept;
    public GameObject buttonResend;
    public GameObject confeti;
    public GameObject confetiClon;
    public Sprite iconSoft;
    public Sprite iconHard;
    public Sprite iconConsumible;
    public Sprite iconItem;
    public Sprite iconPlayer;
    public Sprite iconLife;
    /// <summary>
    /// Set by Fill and read by every handler; OnCancell and OnResend use it without a null check.
    /// </summary>
    private Mensaje _entry = null;
    /// <summary>
    /// Prefix of the gift action up to and including its last underscore, or the whole action when
    /// it has none. It is set only for gift messages and is compared with the Mensaje.REGALO_
    /// constants in OnAccept.
    /// </summary>
    private string tipo_regalo = string.Empty;
    /// <summary>
    /// Number parsed from the action after that prefix. It keeps its earlier value, zero on a fresh
    /// row, when the action has no underscore.
    /// </summary>
    private int id_regalo;
    private UIMailbox mailUI;
    /// <summary>
    /// Reset to true at the start of every OnAccept. Branches that keep the row, or that delete it
    /// from a callback, clear it so the shared deletion at the end is skipped.
    /// </summary>
    private bool destroyMail = true;

    public UIMCMailEntry()
    {
    }

    public void Fill(Mensaje entry)
    {
        this._entry = entry;
        if (entry.sender != null)
        {
            this.name.text = entry.sender.NamePlayer;
            this.read.SetActive(false);
            this.unread.SetActive(true);
            if (!string.IsNullOrEmpty(entry.sender.Image))
            {
                // The avatar arrives asynchronously, and a null texture leaves whatever sprite the
                // Image already had. The sprite covers the whole texture, with its pivot at the
                // bottom-left corner and 128 pixels per unit.
                God.connection.fetchImage(entry.sender.Image, new Connection.ImageFetchCallback((Texture2D tex, bool success) => {
                    if (tex == null)
                    {
                        return;
                    }
                    this.friend.sprite = Sprite.Create(tex, new Rect(0f, 0f, tex.width, tex.height), new Vector2(0f, 0f), 128f);
                }));
            }
        }
        else
        {
            // A message without a sender shows the read marker and no name.
            this.name.text = string.Empty;
            this.read.SetActive(true);
            this.unread.SetActive(false);
        }
        this.text.text = entry.texto;
        if (entry.regalo == 0)
        {
            this.reward.text = string.Empty;
            this.rewardImg.gameObject.SetActive(false);
        }
        else
        {
            this.rewardImg.gameObject.SetActive(true);
            // Concatenating with string.Empty turns the number into text, so 25 becomes "25".
            this.reward.text = entry.regalo + string.Empty;
        }
        // All three are hidden first so that only the one chosen below shows. buttonResend is
        // hidden only for gift messages and otherwise keeps its scene state.
        this.buttonPlay.SetActive(false);
        this.boxLife.SetActive(false);
        this.boxAccept.SetActive(false);
        if (entry.tipo == Mensaje.TIPO_INFO)
        {
            // Any other info action, "ask_life" included, shows the life box with the life icon.
            if (entry.accion == "multiplayer")
            {
                this.buttonPlay.SetActive(true);
            }
            else
            {
                this.boxLife.SetActive(true);
                this.rewardImg.sprite = this.iconLife;
            }
        }
        else if (entry.tipo == Mensaje.TIPO_REGALO)
        {
            this.boxLife.SetActive(true);
            this.tipo_regalo = entry.accion;
            // The action is split at its last underscore. For "abc_7" the index is 3, tipo_regalo
            // becomes "abc_" and the remaining "7" is parsed into id_regalo. Replace removes every
            // occurrence of the prefix, not only the leading one.
            int separatorIndex = entry.accion.LastIndexOf("_");
            if (separatorIndex >= 0)
            {
                this.tipo_regalo = entry.accion.Substring(0, separatorIndex + 1);
                this.id_regalo = (int) GameStates.parseShitData(entry.accion.Replace(this.tipo_regalo, string.Empty), "int");
            }
            // Each test needs an exact match with the prefix, trailing underscore included. When
            // none matches, rewardImg keeps its previous sprite.
            if (this.tipo_regalo == Mensaje.REGALO_SOFT)
            {
                this.rewardImg.sprite = this.iconSoft;
            }
            else if (this.tipo_regalo == Mensaje.REGALO_HARD)
            {
                this.rewardImg.sprite = this.iconHard;
            }
            else if (this.tipo_regalo == Mensaje.REGALO_CONSUMIBLE)
            {
                this.rewardImg.sprite = this.iconConsumible;
            }
            else if (this.tipo_regalo == Mensaje.REGALO_ITEM)
            {
                this.rewardImg.sprite = this.iconItem;
            }
            else if (this.tipo_regalo == Mensaje.REGALO_PLAYER)
            {
                this.rewardImg.sprite = this.iconPlayer;
            }
            else if (this.tipo_regalo == Mensaje.REGALO_VIDA)
            {
                this.rewardImg.sprite = this.iconLife;
            }
            this.buttonResend.SetActive(false);
        }
    }

    /// <summary>
    /// Must be called before any handler runs, because the deletion callbacks call
    /// UpdateMessageNumber on this reference.
    /// </summary>
    public void setMailUI(UIMailbox uiMailbox)
    {
        this.mailUI = uiMailbox;
    }

    private void Start()
    {
    }

    public void OnAccept()
    {
        if (this._entry != null)
        {
            this.destroyMail = true;
            if (this._entry.tipo == Mensaje.TIPO_INFO)
            {
                if (this._entry.accion == "multiplayer")
                {
                    // Opening the multiplayer screen leaves destroyMail true, so the shared
                    // deletion below still removes the message.
                    UIHome.Instance.animBody.SetInteger("Screen", 1);
                    UIHome.Instance.animFooter.SetInteger("Screen", 1);
                    UIHome.Instance.animBody.Play("MultiplayerLeftIn");
                    UIHome.Instance.animFooter.Play("FooterMultiplayerIn");
                }
                else if (this._entry.accion == "ask_life")
                {
                    // Lives go up only while below God.maxLifes, but the user is saved and the
                    // header refreshed either way.
                    if (God.usuari.Lifes < God.maxLifes)
                    {
                        God.usuari.Lifes++;
                    }
                    God.gameStates.saveUser();
                    God.UIActual.GetComponent<UIHome>().uiHeader.UpdateData();
                    // Deletion moves into the sendLife callback, so the row stays until the send
                    // reports back, whatever its success flag.
                    this.destroyMail = false;
                    God.facebookSwipe.sendLife(this._entry.sender.FacebookID, new Connection.GeneralCallback((string data, bool success) => {
                        Tracker.trackGUI("Mailbox", "Friend-ReceiveLife");
                        if ((this._entry != null) && !string.IsNullOrEmpty(this._entry.fbrequest))
                        {
                            FBrequest request = God.facebookSwipe.findRequest(this._entry.fbrequest);
                            if (request != null)
                            {
                                God.facebookSwipe.DeleteRequest(request);
                            }
                        }
                        if (this._entry != null)
                        {
                            // Removal from the local list and the count update wait for the server
                            // reply, while the row itself is destroyed right after this call.
                            ServerData.deleteMessage(this._entry.id + string.Empty, new Connection.GeneralCallback((string d, bool s) => {
                                God.mensajes.Remove(this._entry);
                                this.mailUI.UpdateMessageNumber();
                            }));
                        }
                        // Unity's overloaded comparison makes an already destroyed object equal
                        // null, so Destroy is not called on it again.
                        if (base.gameObject != null)
                        {
                            UnityEngine.Object.Destroy(base.gameObject);
                        }
                    }));
                }
            }
            else if (this._entry.tipo == Mensaje.TIPO_REGALO)
            {
                Debug.Log(this.tipo_regalo);
                // Soft, hard, item and player gifts need an exact prefix match. Consumable and
                // life gifts only need the prefix to contain their constant.
                if (this.tipo_regalo == Mensaje.REGALO_SOFT)
                {
                    God.store.awardCurrency(false, this._entry.regalo);
                }
                else if (this.tipo_regalo == Mensaje.REGALO_HARD)
                {
                    God.store.awardCurrency(true, this._entry.regalo);
                }
                else if (this.tipo_regalo.Contains(Mensaje.REGALO_CONSUMIBLE))
                {
                    for (int j = 0; j < this._entry.regalo; j++)
                    {
                        // Adds one consumable per unit of regalo. The enum value is id_regalo
                        // minus one, parsed from its number, so id_regalo 3 with regalo 2 adds two
                        // items of value 2.
                        God.usuari.AddConsumableItem((ItemConsumable.EItemConsumable) Enum.Parse(typeof(ItemConsumable.EItemConsumable), (this.id_regalo - 1) + string.Empty));
                    }
                }
                else if (this.tipo_regalo == Mensaje.REGALO_ITEM)
                {
                    God.usuari.RewardNewItem(this.id_regalo);
                }
                else if (this.tipo_regalo == Mensaje.REGALO_PLAYER)
                {
                    if (God.usuari.isCompleteTeam())
                    {
                        // With a full team the message is kept, and the popup's only action hides
                        // the popup. The confetti below still plays.
                        UIGenericPopup.Instance.ShowGeneric(LocaleManager.getLiteral("no_free_spot"), LocaleManager.getLiteral("no_free_spot_desc"), false, new UIGenericPopupBox.Delegate_OnButton((bool ok) => {
                            UIGenericPopup.Instance.Hide(null);
                        }));
                        this.destroyMail = false;
                    }
                    else
                    {
                        int freeSlot = -1;
                        // Finds the first empty slot among the first five. It stays -1 when every
                        // slot is filled or the team data is missing.
                        for (int i = 0; i < 5; i++)
                        {
                            if (((God.usuari != null) && (God.usuari.userTeam != null)) && ((God.usuari.userTeam.players != null) && (God.usuari.userTeam.players[i] == null)))
                            {
                                freeSlot = i;
                                break;
                            }
                        }
                        // teamLevel goes up by one when the free slot lies at or beyond it:
                        // teamLevel 3 with free slot 3 gives teamLevel 4. A freeSlot of -1 never
                        // raises a non-negative level.
                        if (God.usuari.userTeam.teamLevel <= freeSlot)
                        {
                            God.usuari.userTeam.teamLevel++;
                        }
                        // For id_regalo 4 the regalo amount, not the id, is passed to the
                        // legendary reward.
                        if (this.id_regalo == 4)
                        {
                            God.usuari.RewardNewLegendaryPlayer(this._entry.regalo);
                        }
                        else
                        {
                            God.usuari.RewardNewPlayer(this.id_regalo);
                        }
                        UITeamManager.goToTeamManager = true;
                    }
                }
                else if (this.tipo_regalo.Contains(Mensaje.REGALO_VIDA))
                {
                    // Unlike the ask_life info action, a life gift sends nothing back and is
                    // deleted by the shared step below.
                    if (God.usuari.Lifes < God.maxLifes)
                    {
                        God.usuari.Lifes++;
                    }
                    God.gameStates.saveUser();
                    God.UIActual.GetComponent<UIHome>().uiHeader.UpdateData();
                    Tracker.trackGUI("Mailbox", "Friend-ReceiveLife");
                    if (!string.IsNullOrEmpty(this._entry.fbrequest))
                    {
                        FBrequest request = God.facebookSwipe.findRequest(this._entry.fbrequest);
                        if (request != null)
                        {
                            God.facebookSwipe.DeleteRequest(request);
                        }
                    }
                }
                // Each row keeps at most one confetti clone: an earlier one is destroyed before a
                // new one is placed 10 units left of the template. The clone has no parent, so
                // destroying the row does not remove it; the 1.5 second timer does. It plays for
                // every gift, a kept one included.
                if (this.confetiClon != null)
                {
                    UnityEngine.Object.Destroy(this.confetiClon);
                }
                this.confetiClon = UnityEngine.Object.Instantiate(this.confeti, this.confeti.transform.position + new Vector3(-10f, 0f, 0f), this.confeti.transform.rotation) as GameObject;
                UnityEngine.Object.Destroy(this.confetiClon, 1.5f);
            }
            if (this.destroyMail)
            {
                // Removal from God.mensajes and the count update wait for the server reply and run
                // whatever its success flag. The row is destroyed at once.
                ServerData.deleteMessage(this._entry.id + string.Empty, new Connection.GeneralCallback((string d, bool s) => {
                    God.mensajes.Remove(this._entry);
                    this.mailUI.UpdateMessageNumber();
                }));
                UnityEngine.Object.Destroy(base.gameObject);
            }
        }
    }

    private void destroyConfeti()
    {
        UnityEngine.Object.Destroy(this.confetiClon);
    }

    public void OnCancell()
    {
        // Needs Fill to have run, since _entry is used without a null check. Unlike OnAccept, the
        // message leaves God.mensajes and the count updates immediately, and the server reply is
        // ignored.
        if (!string.IsNullOrEmpty(this._entry.fbrequest))
        {
            FBrequest request = God.facebookSwipe.findRequest(this._entry.fbrequest);
            if (request != null)
            {
                God.facebookSwipe.DeleteRequest(request);
            }
        }
        ServerData.deleteMessage(this._entry.id + string.Empty, new Connection.GeneralCallback((string d, bool s) => {
        }));
        God.mensajes.Remove(this._entry);
        this.mailUI.UpdateMessageNumber();
        UnityEngine.Object.Destroy(base.gameObject);
    }

    public void OnResend()
    {
        // Gives the local player a life, capped at God.maxLifes, then sends a life to the sender,
        // so it needs a message with a sender. Deletion and removal of the row happen only after
        // sendLife calls back.
        if (God.usuari.Lifes < God.maxLifes)
        {
            God.usuari.Lifes++;
        }
        God.gameStates.saveUser();
        God.UIActual.GetComponent<UIHome>().uiHeader.UpdateData();
        God.facebookSwipe.sendLife(this._entry.sender.FacebookID, new Connection.GeneralCallback((string data, bool success) => {
            ServerData.deleteMessage(this._entry.id + string.Empty, new Connection.GeneralCallback((string d, bool s) => {
                God.mensajes.Remove(this._entry);
                this.mailUI.UpdateMessageNumber();
            }));
            UnityEngine.Object.Destroy(base.gameObject);
        }));
    }
}
