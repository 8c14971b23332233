/*
 * Drives a prize-wheel screen. Buttons launch a gold or silver ball, and a score reported by
 * PlayerStateController picks the prize and fills the wheel; the prize is granted shortly after.
 * Balls come from the user's stock or from a currency purchase, and for silver also from a
 * rewarded video. Starting a ball makes the buttons non-interactive; enableButtons after a prize,
 * cancelBall or Reset make them usable again, while setupButtons separately chooses which button
 * variants are visible. isGoldBall, set at launch, and prizeToGive, set on scoring, carry the
 * state from one step to the next.
 */
using UnityEngine;
using UnityEngine.UI;

public class Ruleta : MonoBehaviour 
{

	public Animator animator;
	public Material spinningMaterial;
	public Material prizeMaterial;
	public Renderer theRenderer;
	public ParticleSystem fxStarExplosion;
	public Vector2[] values;
	public Material[] ballMaterials;
	public Texture2D[] prizeTextures;
	public GameObject[] prizes;
	public Text[] textPrizes;
	/// <summary>
	/// Set when a ball starts. It chooses the prize table in OnScore and the label sent to
	/// tracking.
	/// </summary>
	private bool isGoldBall;
	public int prize=1;
	public enum TextureNums
	{
		Chapa1=1,
		Chapa2=2,
		Chapa3=3,
		Chapa4=4,
		Coins1=5,
		Coins2=6,
		Coins3=7,
		Coins4=8,
		BallNormal=9,
		BallSpecial=10,
		ClothArms=11,
		ClothBandF=12,
		ClothBandM=13,
		ClothEyesF=14,
		ClothEyesM=15,
		ClothHairF=16,
		ClothHairM=17,
		ClothMouthF=18,
		ClothMouthM=19,
		ClothShirtF=20,
		ClothShirtM=21,
		ClothShoesM=22,
		PlayerBronze=23,
		PlayerSilver=24,
		PlayerGold=25,
		PlayerDiamond=26,
		ConsumX2=27,
		ConsumPreci=28,
		ConsumSpeed=29
	}
	/// <summary>
	/// Chosen in OnScore and granted later by messagePrize, so it must be set before that delayed
	/// call runs.
	/// </summary>
	private PrizeRuleta prizeToGive;
	public GameObject goldBallButton;
	public GameObject silverBallButton;
	public UIFooRuleta uiRuleta;
	public UIHeader header;

	void  Start () {
        UIGenericPopup.Instance.HideLoading();
		Reset();
		// Every CanvasScaler in the scene is logged with its old settings, then forced to scale
		// with screen size in Expand mode.
		Object[] list=GameObject.FindObjectsOfType(typeof(CanvasScaler));
		foreach(CanvasScaler cs in list)
		{
			Debug.LogFormat("name:{0} uiscale?mode{1} match mode:{2} resolution:{3}",cs.name,cs.uiScaleMode,cs.screenMatchMode,cs.referenceResolution);
			cs.uiScaleMode=CanvasScaler.ScaleMode.ScaleWithScreenSize;
			cs.screenMatchMode=CanvasScaler.ScreenMatchMode.Expand;
   		}
	   
	}
	
	public void Reset()
	{
        // Restores the idle wheel: all ball buttons usable, the spinning material and silver mode.
        // The loteria trigger is only set when the base layer isn't already in that state.
        setupButtons();
		goldBallButton.transform.FindChild ("ButtonWheel").GetComponent<Button>().interactable = true;
		goldBallButton.transform.FindChild ("ButtonWheelActive").GetComponent<Button>().interactable = true;
		silverBallButton.transform.FindChild ("ButtonWheel").GetComponent<Button>().interactable = true;
		silverBallButton.transform.FindChild ("ButtonWheelActive").GetComponent<Button>().interactable = true;
		silverBallButton.transform.FindChild ("ButtonWheelVideo").GetComponent<Button>().interactable = true;
        uiRuleta.UpdateData();
		theRenderer.material = spinningMaterial;
		isGoldBall = false;
		if (!animator.GetCurrentAnimatorStateInfo(0).IsName("loteria")) {
            animator.SetTrigger("loteria");
        }
	}

	// Subscribed on each enable, as OnDisable unsubscribes.
	void OnEnable()
	{
		PlayerStateController.eOnScored+=OnScore;
	}

	void OnDisable()
	{
		PlayerStateController.eOnScored-=OnScore;
	}

	void OnScore(int i)
	{
		// Runs on each score event while this component is enabled. The int argument is only
		// logged.
		GGManager.Log("onscore:"+i);
		setupButtons();
		// sacamos el numero random 0% - 100% para la que da el premio
		float result = Random.Range(0.0f,100.0f);
		// margen de error del 5%
		float marginal = result - (result*5.0f/100.0f);
		// el resto seran random aleatorios para las falsas
		float randomnumber2 = Random.Range(marginal,100.0f);
		float randomnumber3 = Random.Range(marginal,100.0f);
		float randomnumber4 = Random.Range(marginal,100.0f);
		// Only the real prize uses the launched ball's table; the three decoys are always drawn
		// with gold set to true.
		prizeToGive = PrizesRuleta.giveMePrize(result, isGoldBall);
		PrizeRuleta rp1 = PrizesRuleta.giveMePrize(randomnumber2, true);
		PrizeRuleta rp2= PrizesRuleta.giveMePrize(randomnumber3, true);
		PrizeRuleta rp3 = PrizesRuleta.giveMePrize(randomnumber4, true);
        // pintamos los prizes
        prizes[0].GetComponent<Renderer>().material.mainTexture = prizeTextures[rp2.textureNumber-1];
		prizes[1].GetComponent<Renderer>().material.mainTexture = prizeTextures[rp1.textureNumber-1];
		prizes[2].GetComponent<Renderer>().material.mainTexture = prizeTextures[prizeToGive.textureNumber-1];
		prizes[3].GetComponent<Renderer>().material.mainTexture = prizeTextures[rp3.textureNumber-1];
        // ponemos los textos
        string textToShow=string.Empty;
        // Text slots follow the same order as the textures, so slot 2 shows prizeToGive.
        for (int i2=0;i2<4;i2++)
        {
            PrizeRuleta prize = prizeToGive;
            if (i2==0)
                prize=rp2;
            if (i2==1)
                prize=rp1;
            if (i2==3)
                prize=rp3;
            switch (prize.prizeType)
            {
                case PrizeRuleta.PrizeType.Consumable:
                    textToShow=prize.quantity.ToString();
                break;
                case PrizeRuleta.PrizeType.Clothing:
                    // Clothing prizes show a localized type word plus the item's benefit text. An
                    // id that isn't in the collection shows nothing.
                    ItemClothing itemCloth=God.itemCollection.findById(prize.value); 
                    if (itemCloth!=null)
                    {
                        string tipocloth="";
                        switch (itemCloth.itemType)
                        {
                            case ItemClothing.ItemType.Bands:
                                tipocloth=LocaleManager.getLiteral("head_band");
                                break;
                            case ItemClothing.ItemType.Shirt:
                                tipocloth=LocaleManager.getLiteral("shirt");
                                break;
                            case ItemClothing.ItemType.Arms:
                                tipocloth=LocaleManager.getLiteral("arm");
                                break;
                            case ItemClothing.ItemType.Shoes:
                                tipocloth=LocaleManager.getLiteral("shoes");
                                break;
                            case ItemClothing.ItemType.Balls:
                                tipocloth=LocaleManager.getLiteral("ball");
                                break;
                        }
                        textToShow=tipocloth+" "+itemCloth.getBenefitText(string.Empty);
                    }
                    else
                    {
                        textToShow=string.Empty;
                    }
                break;
                case PrizeRuleta.PrizeType.SoftCur:
                case PrizeRuleta.PrizeType.HardCur:
                    textToShow=prize.value.ToString();
                break;
            }
            textPrizes[i2].text=textToShow;
        }
        // Both delays use Invoke by method name, so renaming messagePrize or enableButtons breaks
        // these calls without any compile error.
        Invoke ("messagePrize", 1.5f);
        Invoke ("enableButtons", 2.0f+1.2f);
        // ponemos el material del champs
        theRenderer.material = prizeMaterial;
		animator.Play("loteria stop");
	}

	void messagePrize ()
	{
		// The ball label only feeds tracking.
		string ballUsed = isGoldBall?"Gold":"silver";
		switch (prizeToGive.prizeType)
		{
			case PrizeRuleta.PrizeType.Consumable:
				// Consumables are added one unit per loop pass, with value 1 to 4 mapped onto four
				// item kinds. Any other value adds nothing but is still tracked once per unit.
				for (int i=0;i<prizeToGive.quantity;i++)
				{
					if (prizeToGive.value==1)
                    {
						God.usuari.AddConsumableItem(ItemConsumable.EItemConsumable.IC_2X);					
                    }
					else if (prizeToGive.value==2)
						God.usuari.AddConsumableItem(ItemConsumable.EItemConsumable.IC_PRECISION);
					else if (prizeToGive.value==3)
						God.usuari.AddConsumableItem(ItemConsumable.EItemConsumable.IC_SPEED);
					else if (prizeToGive.value==4)
						God.usuari.AddConsumableItem(ItemConsumable.EItemConsumable.IC_LIFE_RESTORE);
					Tracker.trackRuleta(ballUsed,"Win-Consumable",prizeToGive.value);
				}
			break;
			case PrizeRuleta.PrizeType.Clothing:
				God.usuari.RewardNewItem(prizeToGive.value);
				Tracker.trackRuleta(ballUsed,"Win-Item",prizeToGive.value);
			break;
			case PrizeRuleta.PrizeType.SoftCur:
				God.store.awardCurrency(false,prizeToGive.value);
				Tracker.trackRuleta(ballUsed,"Win-Soft",prizeToGive.value);
			break;
			case PrizeRuleta.PrizeType.HardCur:
				God.store.awardCurrency(true,prizeToGive.value);
				Tracker.trackRuleta(ballUsed,"Win-Hard",prizeToGive.value);
			break;
		}
		// The header refresh and save run after every grant so the new balance is stored.
		header.UpdateData();
		God.gameStates.saveUser();
	}

	void enableButtons()
	{
		// Undoes the lock applied when a ball starts, then picks the visible variants again.
		goldBallButton.transform.FindChild ("ButtonWheel").GetComponent<Button>().interactable = true;
		goldBallButton.transform.FindChild ("ButtonWheelActive").GetComponent<Button>().interactable = true;
		silverBallButton.transform.FindChild ("ButtonWheel").GetComponent<Button>().interactable = true;
		silverBallButton.transform.FindChild ("ButtonWheelActive").GetComponent<Button>().interactable = true;
		silverBallButton.transform.FindChild ("ButtonWheelVideo").GetComponent<Button>().interactable = true;
		setupButtons();
	}

	public void LoteriaAnimationEnd() 
	{
		// Clear before Play restarts the burst from an empty system.
		fxStarExplosion.Clear();
		fxStarExplosion.Play();
	}

	void startGoldBall()
	{
		// Consumes one gold ball before checking the state. The cast assumes the current game
		// state is a RuletaGameState and throws InvalidCastException otherwise. When the wheel
		// state is active, a ball with material 2 is spawned and all buttons are locked until the
		// prize is handled. Otherwise the active ball is cancelled and the gold flow restarts
		// through prepareGoldBall.
		Reset();
		God.usuari.GoodRouletteBalls--;
		uiRuleta.UpdateData();
		RuletaGameState r = (RuletaGameState) Game.Instance.gameStateController.currentState;
		if (r.stateManager.currentStateEnum == EGameState.GS_RULETA_GAME) {
			isGoldBall = true;
			Game.Instance.matBall = ballMaterials[2];
			r.NewBall();

			// desactivamos todos los botones
			goldBallButton.transform.FindChild ("ButtonWheel").GetComponent<Button>().interactable = false;
			goldBallButton.transform.FindChild ("ButtonWheelActive").GetComponent<Button>().interactable = false;
			silverBallButton.transform.FindChild ("ButtonWheel").GetComponent<Button>().interactable = false;
			silverBallButton.transform.FindChild ("ButtonWheelActive").GetComponent<Button>().interactable = false;
			silverBallButton.transform.FindChild ("ButtonWheelVideo").GetComponent<Button>().interactable = false;
		}else{
			cancelBall();
			prepareGoldBall();
		}
	}

	public void prepareGoldBall()
	{
		// With no gold balls left, one is bought, and only a successful purchase adds it and
		// starts the ball. setupButtons and saveUser run right after the purchase request is made,
		// not inside its callback.
		if (God.usuari.GoodRouletteBalls<=0)
		{
			God.store.spendCurrency ( StoreValues.PURCHASE_GOLD_ROULETTE ,
				delegate(bool ok) {
				if (ok)
				{
					God.usuari.GoodRouletteBalls++;
					uiRuleta.UpdateData();
					header.UpdateData();
                    Tracker.trackRuleta("Gold","BuyShot",StoreValues.PURCHASE_GOLD_ROULETTE.val);
					startGoldBall();
				}
			});
			setupButtons();
			God.gameStates.saveUser();
		}else{
			startGoldBall();
		}
	}	

	void startSilverBall()
	{
		Reset();
		// During a tutorial mission silver balls cost nothing, so the count is left unchanged.
		if(!God.instance.tutorial.isMission)		
		{
			God.usuari.BadRouletteBalls--;
			uiRuleta.UpdateData();		
		}
		RuletaGameState r = (RuletaGameState) Game.Instance.gameStateController.currentState;
		if (r.stateManager.currentStateEnum == EGameState.GS_RULETA_GAME) {
			isGoldBall = false;
			Game.Instance.matBall = ballMaterials[1];
			r.NewBall();

			// desactivamos todos los botones
			goldBallButton.transform.FindChild ("ButtonWheel").GetComponent<Button>().interactable = false;
			goldBallButton.transform.FindChild ("ButtonWheelActive").GetComponent<Button>().interactable = false;
			silverBallButton.transform.FindChild ("ButtonWheel").GetComponent<Button>().interactable = false;
			// Unlike the gold path, the silver base button is also hidden, not just made
			// non-interactive.
			silverBallButton.transform.FindChild("ButtonWheel").gameObject.SetActive(false);
			silverBallButton.transform.FindChild ("ButtonWheelActive").GetComponent<Button>().interactable = false;
			silverBallButton.transform.FindChild ("ButtonWheelVideo").GetComponent<Button>().interactable = false;
		} else{
			cancelBall();
			prepareSilverBall();
		}
	}

	public void prepareSilverBall()
	{
		// A purchase only happens when the user is out of silver balls outside a tutorial mission;
		// otherwise the ball starts directly.
		if (God.usuari.BadRouletteBalls<=0 && !God.instance.tutorial.isMission)
		{
			God.store.spendCurrency ( StoreValues.PURCHASE_SILVER_ROULETTE ,
				delegate(bool ok) {
				if (ok)
				{
					God.usuari.BadRouletteBalls++;
					uiRuleta.UpdateData();
					header.UpdateData();
                    Tracker.trackRuleta("Silver","BuyShot",StoreValues.PURCHASE_SILVER_ROULETTE.val);
					startSilverBall();
				}
			});
			setupButtons();
			God.gameStates.saveUser();
		}else{
			startSilverBall();
		}
	}

	void setupButtons()
	{
		// Gold always shows its base button. Silver shows its base button while balls remain. When
		// none remain, it offers the video button if a rewarded video is ready outside a tutorial
		// mission, and otherwise falls back to the base button.
		goldBallButton.transform.FindChild("ButtonWheel").gameObject.SetActive(true);
		goldBallButton.transform.FindChild("ButtonWheelActive").gameObject.SetActive(false);
		if (God.usuari.BadRouletteBalls>0)
		{
			silverBallButton.transform.FindChild("ButtonWheel").gameObject.SetActive(true);
			silverBallButton.transform.FindChild("ButtonWheelActive").gameObject.SetActive(false);
			silverBallButton.transform.FindChild("ButtonWheelVideo").gameObject.SetActive(false);
		}else{
			if (AdVideoManager.isAwardedVideoAvailable("RuletaVideo") && !God.instance.tutorial.isMission)
			{
				silverBallButton.transform.FindChild("ButtonWheel").gameObject.SetActive(false);
				silverBallButton.transform.FindChild("ButtonWheelActive").gameObject.SetActive(false);
				silverBallButton.transform.FindChild("ButtonWheelVideo").gameObject.SetActive(true);
			}else{
				silverBallButton.transform.FindChild("ButtonWheel").gameObject.SetActive(true);
				silverBallButton.transform.FindChild("ButtonWheelActive").gameObject.SetActive(false);
				silverBallButton.transform.FindChild("ButtonWheelVideo").gameObject.SetActive(false);
			}
		}
	}
	
	public void cancelBall()
	{		
		// Uses the same RuletaGameState cast as the start methods. The ball is cancelled in the
		// game state, then the buttons are shown and made interactive again.
		RuletaGameState r = (RuletaGameState) Game.Instance.gameStateController.currentState;
		r.CancelBall();
		setupButtons();
		goldBallButton.transform.FindChild ("ButtonWheel").GetComponent<Button>().interactable = true;
		goldBallButton.transform.FindChild ("ButtonWheelActive").GetComponent<Button>().interactable = true;
		silverBallButton.transform.FindChild ("ButtonWheel").GetComponent<Button>().interactable = true;
		silverBallButton.transform.FindChild ("ButtonWheelActive").GetComponent<Button>().interactable = true;
		silverBallButton.transform.FindChild ("ButtonWheelVideo").GetComponent<Button>().interactable = true;
	}

	public void viewVideo()
	{
		GGManager.Log("Ruleta viewVideo");
		// The reward adds one silver ball, so prepareSilverBall then starts it without a purchase.
		AdVideoManager.ShowAwardedVideo ("RuletaVideo",delegate(string name,int id) {
			God.usuari.BadRouletteBalls++;
			prepareSilverBall();
		});
	}
}// Ruleta
