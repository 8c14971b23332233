/*
 * First-run character creation. Start builds a random bronze player, shows it on a rotatable
 * closet model and mirrors its sex, skin, name, number and mastery in the buttons and fields.
 * Changing sex or skin rerolls mastery and face and overwrites the name, while name and number
 * edits are pushed to the avatar as typed. Continue stores the player as the team's first, saves,
 * marks creation done in PlayerPrefs and loads the main menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICreateCharacter : BaseUI
{
    public CustomizePlayer playerClosetCustom;

    public Image buttonMale;
    public Image buttonFemale;
    public Button buttonWhite;
    public Button buttonBlack;
    public InputField playerName;
    public Text playerMastery;
    public InputField playerNumber;

    public Color unselectedColor;
    public Color selectedColor;

    /// <summary>
    /// The player being built; it stays null when Start returns early, and most handlers here
    /// dereference it.
    /// </summary>
    Player p;
    /// <summary>
    /// Y rotation of the model at start; nameEndEdit restores it and nameClick turns the model 180
    /// degrees from it.
    /// </summary>
    float start_rotation;

    public override void UpdateData()
    {
    }

    // Update is called once per frame
    void Update()
    {
        base.Update();

    }

    public override EHomeSrcreen GetScreen()
    {
        return EHomeSrcreen.HS_CHARACTER_CREATION;
    }

    public override void Start()
    {
        if(PlayerPrefs.GetInt("first_player_created", 0) == 1)
        {
            return;
        }
		UIGenericPopup.Instance.ShowBoss (EditedMatch.PopupType.CoachPose2, "_tutorial_start_game", "", null);
		UIGenericPopup.Instance.HideLoading ();

        p = new Player();
        p = p.createBronzePlayer();

        God.avatarController.applyEdit(p.avatar);
        playerClosetCustom.Customize(p);
        playerClosetCustom.setRenderTextures();

        setButtons();

        start_rotation = playerClosetCustom.transform.rotation.eulerAngles.y;

        foreach (GameObject go in (GameObject[])FindObjectsOfType(typeof(GameObject)))
        {
            Debug.Log("gameObject name ------------" + go.gameObject.name);

            if(go.gameObject.name == "FooterCreateCharacter")
            {
                // Among the FooterCreateCharacter child buttons, inactive ones included, the one
                // at index 1 is deactivated, so this depends on the child order of that footer.
                go.GetComponentsInChildren<Button>(true)[1].gameObject.SetActive(false);
            }
        }
    }

    void setButtons()
    {
        if (p.avatar.isMale)
        {
            buttonMale.color = selectedColor;
            buttonFemale.color = unselectedColor;
        }
        else
        {
            buttonMale.color = unselectedColor;
            buttonFemale.color = selectedColor;
        }

        if (p.avatar.isBlack)
        {
            // ColorBlock is a struct, so it is copied out, changed and assigned back; assigning to
            // a field of button.colors directly would not compile.
            ColorBlock cb = buttonWhite.colors;
            cb.normalColor = unselectedColor;
            buttonWhite.colors = cb;

            cb = buttonBlack.colors;
            cb.normalColor = selectedColor;
            buttonBlack.colors = cb;
        }
        else
        {
            ColorBlock cb = buttonWhite.colors;
            cb.normalColor = selectedColor;
            buttonWhite.colors = cb;

            cb = buttonBlack.colors;
            cb.normalColor = unselectedColor;
            buttonBlack.colors = cb;
        }

        playerName.text = p.name;
        playerNumber.text = p.numero;
        playerMastery.text = LocaleManager.getLiteral(p.masteryToText());
    }

    void customize()
    {
        // Mastery and face are rerolled together and the name is taken from the new avatar,
        // discarding any typed name; applyEdit, Customize and setRenderTextures then refresh the
        // displayed model.
        p.giveMeRandomMastery();
        p.avatar.generateNewFace();
        p.name = p.avatar.name;
        God.avatarController.applyEdit(p.avatar);
        playerClosetCustom.Customize(p);
        playerClosetCustom.setRenderTextures();
    }

    public void changeSex(bool isMale)
    {
        p.avatar.isMale = isMale;
        customize();
        setButtons();
    }

    public void changeSkin(bool isWhite)
    {
        p.avatar.isBlack = !isWhite;
        customize();
        setButtons();
    }

    public void nameChange()
    {
        p.name = playerName.text;
        p.avatar.name = playerName.text;
        God.avatarController.applyEdit(p.avatar);
    }

    public void nameEndEdit()
    {
        nameChange();        
        iTween.RotateTo(playerClosetCustom.gameObject, iTween.Hash("rotation",new Vector3(0, start_rotation, 0),"time",0.75f,"delay",0.5f));
    }

    public void nameClick()
    {
        // Turns the model round only when its local y angle is under one degree, so repeated
        // clicks while it is turned do not add another half turn.
        if(Mathf.Abs(playerClosetCustom.transform.localRotation.eulerAngles.y) < 1)
        {
            iTween.RotateTo(playerClosetCustom.gameObject, iTween.Hash("rotation", new Vector3(0, start_rotation+180, 0),"time",0.75f,"delay",0.5f));
        }

        playerName.ActivateInputField();
        playerName.Select();
        playerName.MoveTextEnd(false);
    }

    public void numberChange()
    {
        p.numero = playerNumber.text;
        p.avatar.number = playerNumber.text;
        God.avatarController.applyEdit(p.avatar);
    }

    public void numberEndEdit()
    {
        numberChange();
    }

    public void numberClick()
    {
        playerNumber.ActivateInputField();
        playerNumber.Select();
        playerNumber.MoveTextEnd(false);
    }

    public void continueButton()
    {
        // The new player replaces slot 0 of the user's team before both the avatar and user data
        // are saved.
        God.usuari.userTeam.players[0] = p;
        God.avatarController.applyEdit(p.avatar);
        playerClosetCustom.Customize(p);

        God.avatarController.save();
        God.gameStates.saveUser();

		UIGenericPopup.Instance.ShowLoading ();
        // This flag makes Start return early on later visits.
        PlayerPrefs.SetInt("first_player_created", 1);
        Application.LoadLevel("main_menu");
    }

    public void loginFacebookClick()
    {
        // The callback ignores res: whatever the login result, it marks creation done and loads
        // the main menu without storing p.
        God.facebookSwipe.LoginFB((bool res) => {
            UIGenericPopup.Instance.ShowLoading();
            PlayerPrefs.SetInt("first_player_created", 1);
            Application.LoadLevel("main_menu");
        });
    }
}
