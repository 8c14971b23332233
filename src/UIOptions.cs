/*
 * Drives the settings screen. UpdateData, run on every OnEnable, reads login states and saved
 * preferences into the labels and toggles. The click and toggle handlers write changes back to
 * PlayerPrefs, God, AudioListener or the login services. Google sign-in and sign-out only set a
 * flag; Update then polls the login state each frame and changes the label once it differs from
 * gplus_connected. The promo code handler posts the code to the server, checks the signed reply
 * and hands out the reward it names.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;


public class UIOptions : BaseUI{

	
	public Text fb_button_text;
    	public Text gplus_button_text;
	public GameObject gplus_button;
    public Button fb_button;

    public InputField promo_code;

	public Toggle sound_toggle;
	public Toggle graphics_toggle;
	public Text textQuality;
	public Toggle graphics_toggleOff;

	public Text textHand;
	public GameObject goToggleHandOn;
	public GameObject gotoggleHandOff;

	public Sprite[] toggle_background;
	public Image sound_checkmark;
	public float[] checkmark_positions;
    public GameObject buttonRestore_iOS;

	/// <summary>
	/// Set by gplusButtonClick and cleared by Update once the Google state has changed; while it
	/// stays true Update keeps polling.
	/// </summary>
	private bool check_gplus;
	/// <summary>
	/// Last Google login state written to the label, compared with the live state in Update.
	/// </summary>
	private bool gplus_connected;
	
	// Use this for initialization
	public override void Start () {
		// Search for buttons and make them invisible
		Button[] all_buttons = gameObject.GetComponentsInChildren<Button>(true);
		
		// Buttons with these four names are shrunk to zero scale and deactivated; the search
		// includes inactive children.
		for(int i=0; i < all_buttons.Length; i++){
			print (" UIOptions Button -------------"+all_buttons [i].name);
			if(all_buttons[i].name == "ButtonGoogleOn"){
				all_buttons [i].transform.localScale = Vector3.zero;
				all_buttons [i].gameObject.SetActive(false);
				
			}else if(all_buttons[i].name == "ButtonFacebookOn"){
				all_buttons [i].transform.localScale = Vector3.zero;
				all_buttons [i].gameObject.SetActive(false);
			}else if(all_buttons[i].name == "ButtonHelp"){
				all_buttons [i].transform.localScale = Vector3.zero;
				all_buttons [i].gameObject.SetActive(false);
			}else if(all_buttons[i].name == "ButtonCredits"){
				all_buttons [i].transform.localScale = Vector3.zero;
				all_buttons [i].gameObject.SetActive(false);
			}
		}
		
		// The indices follow GetComponentsInChildren order, so which labels are cleared depends on
		// the hierarchy; at least eight Text components must exist.
		Text[] all_text = gameObject.GetComponentsInChildren<Text>(true);
		all_text[3].text = "";
		all_text[6].text = "";
		all_text[7].text = "";

        promo_code.gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update(){
        base.Update();

		// Only a change in either direction stops polling; if the state never changes, the check
		// repeats every frame.
		if(check_gplus){
			if(!gplus_connected && GameServicesBase.isLoggedGames()){
				gplus_button_text.text = LocaleManager.getLiteral("_gplus_logout");
				gplus_connected = true;
				check_gplus = false;
			}else{
				if(gplus_connected && !GameServicesBase.isLoggedGames()){
					gplus_button_text.text = LocaleManager.getLiteral("_gplus_login");
					gplus_connected = false;
					check_gplus = false;
				}
			}
		}
	}

    void OnEnable()
    {
        // Refreshing on every activation keeps the screen in step with changes made while it was
        // hidden.
        UpdateData();
    }
	
	// Drink information from reality
	public override void UpdateData(){
        // The restore button is always hidden here, and OnRestore_iOS has no body.
        buttonRestore_iOS.SetActive(false);
		
		gplus_button.SetActive (true);
		
		//Google
		if (GameServicesBase.isLoggedGames()) {
			gplus_button_text.text = LocaleManager.getLiteral("_gplus_logout");
			gplus_connected = true;
		}else{
			gplus_button_text.text = LocaleManager.getLiteral("_gplus_login");
			gplus_connected = false;
		}
		
		//Facebook
		if (FB.IsLoggedIn) {
			fb_button_text.text = LocaleManager.getLiteral("_fb_logout");
            // Once logged in the button is disabled, so it offers no Facebook logout.
            fb_button.interactable = false;
		}else{
			fb_button_text.text = LocaleManager.getLiteral("_fb_login");
            fb_button.interactable = true;
		}
		
		
		//Sound
		if (PlayerPrefs.GetInt("sound_enabled", 1) == 1) {
			sound_toggle.isOn = true;
		} else {
			sound_toggle.isOn = false;
		}
		
		//Quality
		if (God.GetQualitySettings() == 1)
		{
			graphics_toggle.gameObject.SetActive(true);
			graphics_toggleOff.gameObject.SetActive(false);
			textQuality.text = LocaleManager.getLiteral("_high_quality");
		}else{
			graphics_toggleOff.gameObject.SetActive(true);
			graphics_toggle.gameObject.SetActive(false);
			textQuality.text = LocaleManager.getLiteral("_low_quality");
		}
		
		//Hand
		if(UnityEngine.PlayerPrefs.GetInt("hand_isleft", 1) == 1){
			gotoggleHandOff.SetActive(false);
			goToggleHandOn.SetActive(true);
			
			textHand.text = LocaleManager.getLiteral("right_handed");
			
		}else{
			gotoggleHandOff.SetActive(true);
			goToggleHandOn.SetActive(false);
			
			textHand.text = LocaleManager.getLiteral("left_handed");
		}
		
	}

	override public EHomeSrcreen GetScreen(){
		return EHomeSrcreen.HS_OPTIONS;
	}

    public void OnRestore_iOS()
    {
    }
	
	//Button funcions
	public void fbButtonClick(){
		// Clicks while logged in do nothing; the label and interactable state are set from the
		// login result in the callback.
		if (!FB.IsLoggedIn) {
			God.facebookSwipe.LoginFB((res) => {
				if(res){
					fb_button_text.text = LocaleManager.getLiteral("_fb_logout");
					fb_button.interactable = false;
				}else{
					fb_button_text.text = LocaleManager.getLiteral("_fb_login");
					fb_button.interactable = true;
				}
			});
            Tracker.trackGUI("Settings", "UseFacebook");
		}
	}
	
	public void gplusButtonClick(){
		if(!GameServicesBase.isLoggedGames())
        {
            GameServicesBase.signInGames();
            Tracker.trackGUI("Settings", "UseGoogle");
        }
        else
        {
            GameServicesBase.signOutGames();
        }
		// Sign-in may finish later, so the flag makes Update watch for the state change instead of
		// reading it here.
		check_gplus = true;
	}
	
	public void toggleSoundChange(bool toggle){
		// Stores 1 for on and 0 for off; pausing AudioListener mutes all game audio at once.
		PlayerPrefs.SetInt("sound_enabled", (!toggle) ? 0:1);
		if (toggle) {
			AudioListener.pause = false;
			Tracker.trackGUI("Settings", "Sound-Off");
		} else {
			AudioListener.pause = true;
			Tracker.trackGUI("Settings", "Sound-On");
		}
	}
	
	public void ToggleHandChange(bool toggle){
		PlayerPrefs.SetInt("hand_isleft", (toggle) ? 1:0);
		if(toggle)textHand.text = LocaleManager.getLiteral("right_handed");
		else textHand.text = LocaleManager.getLiteral("left_handed");
	}
	
	public void toggleQualityChange(bool toggle){
		// True maps to quality 1 and false to 0, the same values UpdateData reads back.
		God.SetGraphicsQuality((!toggle) ? 0:1);
		if(toggle)textQuality.text = LocaleManager.getLiteral("_high_quality");
		else textQuality.text = LocaleManager.getLiteral("_low_quality");
		Tracker.trackGUI("Settings", "Quality-"+(!toggle?"Low":"High"));
	}
	
	public void creditsButtonClick(){
		Tracker.trackGUI("Settings", "About");
	}

    public void promoCodeButtonClick()
    {
        string secret = "PROMO_CODE_SECRET";

        Dictionary<string, string> urlParameters = new Dictionary<string, string>();
            // Sends the game key, the entered code and this device's unique identifier as POST
            // parameters.
            urlParameters.Add("game", "swipe2");
            urlParameters.Add("code", promo_code.text);
            urlParameters.Add("device", SystemInfo.deviceUniqueIdentifier);

            God.connection.postUrl(Connection.swipe2Url + "consume_promocode.php", urlParameters, (data, success) =>
            {
                // Stays false on every path but a matching signature. A network failure, a reply
                // not starting with 1 and a bad signature all reach the error popup below; only
                // the network failure is not tracked.
                bool successCode = false;
                if (success)
                {
                    if (data.StartsWith("1"))
                    {
                        // "1#128082981093807318230983#MD5(128082981093807318230983 + SECRET)"
                        string[] par = data.Split("#".ToCharArray());
                        // The reply needs at least three '#' fields: the second is Base64 text
                        // decoded as UTF-8, the third the checksum.
                        string code_decoded = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(par[1]));

                        // The payload is accepted only when the MD5 of the decoded text plus the
                        // secret equals the third field.
                        if (Connection.Md5Sum(code_decoded + secret) == par[2])
                        {
                            successCode = true;
                            // Everything from the last '|' on is dropped; without a '|'
                            // LastIndexOf returns -1 and Substring throws.
                            code_decoded = code_decoded.Substring(0, code_decoded.LastIndexOf("|"));

                            string regalo = code_decoded;
                            int regaloValue = 0;


                            // With an underscore, the text up to and including the last one names
                            // the reward and the rest is its value: "abc_50" gives "abc_" and 50.
                            // Without one, the whole text is the reward name and the value stays
                            // 0.
                            int index_underscores = code_decoded.LastIndexOf("_");
                            if (index_underscores >= 0)
                            {
                                regalo = code_decoded.Substring(0, index_underscores + 1);
                                regaloValue = (int)GameStates.parseShitData(code_decoded.Replace(regalo, string.Empty), "int");
                            }

                            // The checks run in this order with Contains, so the first matching
                            // reward type wins and the rest are skipped.
                            if (regalo.Contains(Mensaje.REGALO_SOFT))
                            {
                                God.store.awardCurrency(false, regaloValue);
                            }
                            else if (regalo.Contains(Mensaje.REGALO_HARD))
                            {
                                God.store.awardCurrency(true, regaloValue);
                            }
                            else if (regalo.Contains(Mensaje.REGALO_CONSUMIBLE))
                            {
                                // The value is one-based: it is lowered by one and parsed as the
                                // enum's numeric value, so 3 yields the member with value 2.
                                God.usuari.AddConsumableItem((ItemConsumable.EItemConsumable)Enum.Parse(typeof(ItemConsumable.EItemConsumable), (regaloValue - 1) + ""));
                            }
                            else if (regalo.Contains(Mensaje.REGALO_ITEM))
                            {
                                God.usuari.RewardNewItem(regaloValue);
                            }
                            else if (regalo.Contains(Mensaje.REGALO_PLAYER))
                            {
                                God.usuari.RewardNewLegendaryPlayer(regaloValue);
                            }
                            else if (regalo.Contains(Mensaje.REGALO_VIDA))
                            {
                                // A life reward always adds exactly one, ignoring the parsed
                                // value.
                                God.usuari.Lifes += 1;
                            }
                            // Tracked as right whenever the signature matched, even if no reward
                            // type matched.
                            Tracker.trackPopUps("PromoCode", "Right", 1);
                        }
                        else
                        {
                            Tracker.trackPopUps("PromoCode", "Wrong", 1);
                        }
                    }
                    else
                    {
                        Tracker.trackPopUps("PromoCode", "Wrong", 1);
                    }
                }
                if (!successCode)
                {
                    UIGenericPopup.Instance.ShowGeneric(LocaleManager.getLiteral("_promocode_error_title"), LocaleManager.getLiteral("_promocode_error_desc"), true, (ok) =>
                    {
                        UIGenericPopup.Instance.Hide(null);
                    });
                }
            });
    }
}
