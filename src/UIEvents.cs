/*
 * Fills the events screen from the shared God.eventsData, or switches to the not-logged-in layout
 * when there is no event data. UpdateData runs startEventInfo, which fills the title, the
 * description and a server-fetched score and rank. It then calls parseRewardsSingle and
 * parseRewardsMulti, which fill each reward row through applyValuesSingle and applyValuesMulti.
 * Update refreshes the countdown at most once a second and toggles the play button. goToMatch
 * hands a match built from the same event data to the player selection screen.
 */
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using UnityEngine;

public class UIEvents : BaseUI
{
	[Header("Generals")]
	public Text eventTitle;
	public Text remainingTime;
	public Text eventDescription;
	public GameObject eventActive;
	public GameObject boxInfo;
	public GameObject friendsActive;

	[Header("Progression")]
	public GameObject progressBar;
	/// <summary>
	/// Its anchored x is moved by parseRewardsSingle to show progress between score thresholds.
	/// </summary>
	public RectTransform sliderBar;
	public GameObject reward1;
	public GameObject reward2;
	public GameObject reward3;
	public GameObject reward4;

	[Header("Multiplayer")]
	public GameObject ranksObj;
	public Text rankNumber;
	public Text rankingTitle;
	public Text scoreTitle;
	public Button play;

	/// <summary>
	/// Time.time of the last countdown refresh in Update; startEventInfo sets it to 0 so the next
	/// frame refreshes at once.
	/// </summary>
	private float updateTime = 0;
	/// <summary>
	/// Pooled rows cloned from ranksObj, one per multiplayer tier, kept across refreshes.
	/// </summary>
	private GameObject[] ranksClones;

	public override void UpdateData()
	{
		// The event panels are filled first, so the tutorial popups open over a filled screen.
		this.startEventInfo();

		//comprobamos que el tutorial está activo
		if(God.instance.tutorial.ShouldShowEventsTutorial() && !God.instance.tutorial.isEvents){
			God.instance.tutorial.isEvents = true;
			God.instance.tutorial.DoMagic();
			// Without a cloud connection two popups are chained, the second opening from the first
			// one's callback; when connected only the second is shown.
			if(!ServerData.isCloudConnected())
			{
				UIGenericPopup.Instance.ShowBoss(EditedMatch.PopupType.CoachPose1, "tutorial_15", string.Empty, delegate(){
					UIGenericPopup.Instance.ShowBoss(EditedMatch.PopupType.CoachPose2, "tutorial_18", string.Empty, delegate(){
						God.instance.tutorial.isEvents = false;
						God.instance.tutorial.DoMagic();
						God.instance.tutorial.CompleteEvents();
					}, false);
				}, false);
			}
			else
			{
				UIGenericPopup.Instance.ShowBoss(EditedMatch.PopupType.CoachPose2, "tutorial_18", string.Empty, delegate(){
					God.instance.tutorial.isEvents = false;
					God.instance.tutorial.DoMagic();
					God.instance.tutorial.CompleteEvents();
				}, false);
			}
		}
	}

	public override EHomeSrcreen GetScreen()
	{
		return EHomeSrcreen.HS_GLOBAL_EVENTS;
	}

	public void goToMatch()
	{

		// There is nothing to play without event data.
		if(God.eventsData == null)
			return;

		Match match = new Match();
		match.MatchData = God.eventsData.MatchData;
		match.HardReward = God.eventsData.awardHard;
		match.SoftReward = God.eventsData.awardSoft;

		UIPlayerSelect.gameType = MatchData.EGameType.Events;
		UIHome.Instance.animBody.Play("PlayerSelectIn");
		UIHome.Instance.animFooter.Play("FooterPlayerSelectIn");
		UIPlayerSelect.forFun = false;
		// The match is assigned before UpdateData so the selection screen builds from this event's
		// match.
		UIHome.Instance.uiPlayerSelect.match = match;
		UIHome.Instance.uiPlayerSelect.UpdateData();

		Tracker.trackEventos("Screen", "ButtonSelect-"+God.eventsData.IDEvento);
	}

	/// <summary>
	/// Fills one single-player reward row. The RewardSoft slot shows the first non-zero reward in
	/// the order soft currency, hard currency, item, consumable. The RewardHard slot shows the next
	/// non-zero reward after that one, or is hidden. softSlotKind records which reward the first
	/// slot took (1 to 4, 0 for none) so the second search starts after it. Example: soft 0, hard
	/// 5, item 0, consumable 3 gives kind 2, so the first slot shows 5 hard currency and the second
	/// the consumable text.
	/// </summary>
	public void applyValuesSingle(int rewardPos, GameObject rewardUI){
		
		MatchEvent data = God.eventsData;
		int softSlotKind = 0;

		Image rewardSoftIcon = rewardUI.transform.FindChild("RewardSoft").FindChild("Icon").GetComponent<Image>();
		Image rewardHardIcon = rewardUI.transform.FindChild("RewardHard").FindChild("Icon").GetComponent<Image>();
		Text rewardSoftText = rewardUI.transform.FindChild("RewardSoft").FindChild("Text").GetComponent<Text>();
		Text rewardHardText = rewardUI.transform.FindChild("RewardHard").FindChild("Text").GetComponent<Text>();
		Text rankPoints = rewardUI.transform.FindChild("Tick").FindChild("Text").GetComponent<Text>();
		// Reactivated on every call because an earlier refresh may have hidden this slot.
		rewardUI.transform.FindChild("RewardHard").gameObject.SetActive(true);

		rankPoints.text = "" + LocaleManager.formatNumber(data.individualRanking[rewardPos]) +"";

		//calculamos el item a mostrar en el soft
		if(data.awardSoft[rewardPos] != 0)
		{
			rewardSoftText.text = "" + LocaleManager.formatNumber(data.awardSoft[rewardPos]) + "";
			rewardSoftIcon.sprite = Resources.Load<Sprite>("Icons/softCur");
			softSlotKind = 1;

		}
		else if(data.awardHard[rewardPos] != 0)
			{
				rewardSoftText.text =  "" + LocaleManager.formatNumber(data.awardHard[rewardPos]);
				rewardSoftIcon.sprite = Resources.Load<Sprite>("Icons/hardCur");
				softSlotKind = 2;
			}
		else if(data.idItemRewards[rewardPos] != 0)
			{
				rewardSoftText.text = God.itemCollection.findById(data.idItemRewards[rewardPos]).GetItemTypeText();
				rewardSoftIcon.sprite = Resources.Load<Sprite>("Icons/giftShirt");
				softSlotKind = 3;
			}
		else if(data.idItemsDesechables[rewardPos] != 0)
			{
				// Consumable ids are stored one above the enum value, so id 1 maps to the enum's
				// value 0.
				rewardSoftText.text = ItemConsumable.GetItemConsumableText((ItemConsumable.EItemConsumable)(data.idItemsDesechables[rewardPos] - 1));
				rewardSoftIcon.sprite = Resources.Load<Sprite>("Icons/giftCons");
				softSlotKind = 4;
			}

		//calculamos el item a mostrar en el hard
		if(softSlotKind <= 3)
		{
			switch(softSlotKind)
			{
				case 1:
					if(data.awardHard[rewardPos] != 0)
					{
						rewardHardIcon.sprite = Resources.Load<Sprite>("Icons/hardCur");
						rewardHardText.text = "" + data.awardHard[rewardPos] + "";
					}
					else if(data.idItemRewards[rewardPos] != 0)
					{
						rewardHardIcon.sprite = Resources.Load<Sprite>("Icons/giftShirt");
						rewardHardText.text = God.itemCollection.findById(data.idItemRewards[rewardPos]).GetItemTypeText();
					}
					else if(data.idItemsDesechables[rewardPos] != 0)
					{
						rewardHardIcon.sprite = Resources.Load<Sprite>("Icons/giftCons");
						rewardHardText.text = ItemConsumable.GetItemConsumableText((ItemConsumable.EItemConsumable)(data.idItemsDesechables[rewardPos] - 1));
					}
					else
					{
						rewardUI.transform.FindChild("RewardHard").gameObject.SetActive(false);
					}
				break;
				case 2:
					if(data.idItemRewards[rewardPos] != 0)
					{
						rewardHardIcon.sprite = Resources.Load<Sprite>("Icons/giftShirt");
						rewardHardText.text = God.itemCollection.findById(data.idItemRewards[rewardPos]).GetItemTypeText();
					}
					else if(data.idItemsDesechables[rewardPos] != 0)
					{
						rewardHardIcon.sprite = Resources.Load<Sprite>("Icons/giftCons");
						rewardHardText.text = ItemConsumable.GetItemConsumableText((ItemConsumable.EItemConsumable)(data.idItemsDesechables[rewardPos] - 1));
					}
					else
					{
						rewardUI.transform.FindChild("RewardHard").gameObject.SetActive(false);
					}
				break;
				case 3:
					if(data.idItemsDesechables[rewardPos] != 0)
					{
						rewardHardIcon.sprite = Resources.Load<Sprite>("Icons/giftCons");
						rewardHardText.text = ItemConsumable.GetItemConsumableText((ItemConsumable.EItemConsumable)(data.idItemsDesechables[rewardPos] - 1));
					}
					else
					{
						rewardUI.transform.FindChild("RewardHard").gameObject.SetActive(false);
					}
				break;
			}
		}
		else
			rewardUI.transform.FindChild("RewardHard").gameObject.SetActive(false);
	}

	/// <summary>
	/// Builds the label for a tier that follows a tier ending at rank init and itself ends at rank
	/// end; the increment turns the previous tier's last rank into this tier's first. Example: (0,
	/// 1) gives "Rank:  1" and (1, 10) gives "Rank:  2-10".
	/// </summary>
	private string getRankingRangeText(int init, int end)
	{
		init++;

		if(init == end)
		{
			return LocaleManager.getLiteral("Rank") + ":  " +  LocaleManager.formatNumber(init);
		}
		else
			return LocaleManager.getLiteral("Rank") + ":  " + LocaleManager.formatNumber(init) + "-" + LocaleManager.formatNumber(end);
	}

	/// <summary>
	/// Fills one multiplayer tier row the same way as applyValuesSingle, but from the multi reward
	/// arrays. Player-rank rewards (1 bronze, 2 silver, 3 gold, 4 legend) come as a fifth kind
	/// after consumables. The tick label shows the tier's rank range, and its icon is shown only on
	/// the row whose index equals getMultirankingReward.
	/// </summary>
	public void applyValuesMulti(int rewardPos, GameObject rewardUI){
		
		MatchEvent data = God.eventsData;
		int softSlotKind = 0;

		Image rewardSoftIcon = rewardUI.transform.FindChild("RewardSoft").FindChild("Icon").GetComponent<Image>();
		Image rewardHardIcon = rewardUI.transform.FindChild("RewardHard").FindChild("Icon").GetComponent<Image>();
		Text rewardSoftText = rewardUI.transform.FindChild("RewardSoft").FindChild("Text").GetComponent<Text>();
		Text rewardHardText = rewardUI.transform.FindChild("RewardHard").FindChild("Text").GetComponent<Text>();
		Text rankPoints = rewardUI.transform.FindChild("Tick").FindChild("TextRank").GetComponent<Text>();
		rewardUI.transform.FindChild("RewardHard").gameObject.SetActive(true);

		// Tier 0 starts at rank 1; each later tier starts right after the previous entry of
		// rankingMultiRewards.
		if(rewardPos == 0)
		{
			rankPoints.text = getRankingRangeText(0, data.rankingMultiRewards[rewardPos]);
		}
		else
		{
			rankPoints.text = getRankingRangeText(data.rankingMultiRewards[rewardPos - 1], data.rankingMultiRewards[rewardPos]);
		}

		GameObject tickCheck = rewardUI.transform.FindChild("Tick").FindChild("Icon").gameObject;

		if(data.getMultirankingReward() == rewardPos)
		{
			tickCheck.SetActive(true);
		}
		else
		{
			tickCheck.SetActive(false);
		}

		//calculamos el item a mostrar en el soft
		if(data.multiAwardSoft[rewardPos] != 0)
		{
			rewardSoftText.text = "" + LocaleManager.formatNumber(data.multiAwardSoft[rewardPos]) + "";
			rewardSoftIcon.sprite = Resources.Load<Sprite>("Icons/softCur");
			softSlotKind = 1;

		}
		else if(data.multiAwardHard[rewardPos] != 0)
			{
				rewardSoftText.text = "" + LocaleManager.formatNumber(data.multiAwardHard[rewardPos]) + "";
				rewardSoftIcon.sprite = Resources.Load<Sprite>("Icons/hardCur");
				softSlotKind = 2;
			}
		else if(data.multiIdItemRewards[rewardPos] != 0)
			{
				rewardSoftText.text = God.itemCollection.findById(data.multiIdItemRewards[rewardPos]).GetItemTypeText();
				rewardSoftIcon.sprite = Resources.Load<Sprite>("Icons/giftShirt");
				softSlotKind = 3;
			}
		else if(data.multiIdItemsDesechables[rewardPos] != 0)
			{
				rewardSoftText.text = "" + data.multiIdItemsDesechables[rewardPos];
				rewardSoftText.text = ItemConsumable.GetItemConsumableText((ItemConsumable.EItemConsumable)(data.multiIdItemsDesechables[rewardPos] - 1));
				rewardSoftIcon.sprite = Resources.Load<Sprite>("Icons/giftCons");
				softSlotKind = 4;
			}
		else if(data.multiPlayerRewards[rewardPos] != 0)
			{
				switch(data.multiPlayerRewards[rewardPos])
				{
					case 1:
						rewardSoftText.text = LocaleManager.getLiteral("bronzeRank");
						rewardSoftIcon.sprite = Resources.Load<Sprite>("Icons/playerBronze");
					break;
					case 2:
						rewardSoftText.text = LocaleManager.getLiteral("silverRank");
						rewardSoftIcon.sprite = Resources.Load<Sprite>("Icons/playerSilver");
					break;
					case 3:
						rewardSoftText.text = LocaleManager.getLiteral("goldRank");
						rewardSoftIcon.sprite = Resources.Load<Sprite>("Icons/playerGold");
					break;
					case 4:
						rewardSoftText.text = LocaleManager.getLiteral("legendRank");
						rewardSoftIcon.sprite = Resources.Load<Sprite>("Icons/playerLegend");
					break;
				}
				softSlotKind = 5;
			}
		else
		{
			// With no reward at all softSlotKind stays 0, which matches no case below, so the
			// second slot stays hidden by this line.
			rewardUI.transform.FindChild("RewardHard").gameObject.SetActive(false);
		}
	

		//calculamos el item a mostrar en el hard
		if(softSlotKind <= 4)
		{
			switch(softSlotKind)
			{
				case 1:
					if(data.multiAwardHard[rewardPos] != 0)
					{
						rewardHardIcon.sprite = Resources.Load<Sprite>("Icons/hardCur");
						rewardHardText.text = "" + data.multiAwardHard[rewardPos] + "";
					}
					else if(data.multiIdItemRewards[rewardPos] != 0)
					{
						rewardHardIcon.sprite = Resources.Load<Sprite>("Icons/giftShirt");
						rewardHardText.text = God.itemCollection.findById(data.multiIdItemRewards[rewardPos]).GetItemTypeText();
					}
					else if(data.multiIdItemsDesechables[rewardPos] != 0)
					{
						rewardHardIcon.sprite = Resources.Load<Sprite>("Icons/giftCons");
						rewardHardText.text = ItemConsumable.GetItemConsumableText((ItemConsumable.EItemConsumable)(data.multiIdItemsDesechables[rewardPos] - 1));
					}
					else if(data.multiPlayerRewards[rewardPos] != 0)
					{
						switch(data.multiPlayerRewards[rewardPos])
						{
							case 1:
								rewardHardText.text = LocaleManager.getLiteral("bronzeRank");
								rewardHardIcon.sprite = Resources.Load<Sprite>("Icons/playerBronze");
							break;
							case 2:
								rewardHardText.text = LocaleManager.getLiteral("silverRank");
								rewardHardIcon.sprite = Resources.Load<Sprite>("Icons/playerSilver");
							break;
							case 3:
								rewardHardText.text = LocaleManager.getLiteral("goldRank");
								rewardHardIcon.sprite = Resources.Load<Sprite>("Icons/playerGold");
							break;
							case 4:
								rewardHardText.text = LocaleManager.getLiteral("legendRank");
								rewardHardIcon.sprite = Resources.Load<Sprite>("Icons/playerLegend");
							break;
						}
					}
					else
					{
						rewardUI.transform.FindChild("RewardHard").gameObject.SetActive(false);
					}
				break;
				case 2:
					if(data.multiIdItemRewards[rewardPos] != 0)
					{
						rewardHardIcon.sprite = Resources.Load<Sprite>("Icons/giftShirt");
						rewardHardText.text = God.itemCollection.findById(data.multiIdItemRewards[rewardPos]).GetItemTypeText();
					}
					else if(data.multiIdItemsDesechables[rewardPos] != 0)
					{
						rewardHardIcon.sprite = Resources.Load<Sprite>("Icons/giftCons");
						rewardHardText.text = ItemConsumable.GetItemConsumableText((ItemConsumable.EItemConsumable)(data.multiIdItemsDesechables[rewardPos] - 1));
					}
					else if(data.multiPlayerRewards[rewardPos] != 0)
					{
						switch(data.multiPlayerRewards[rewardPos])
						{
							case 1:
								rewardHardText.text = LocaleManager.getLiteral("bronzeRank");
								rewardHardIcon.sprite = Resources.Load<Sprite>("Icons/playerBronze");
							break;
							case 2:
								rewardHardText.text = LocaleManager.getLiteral("silverRank");
								rewardHardIcon.sprite = Resources.Load<Sprite>("Icons/playerSilver");
							break;
							case 3:
								rewardHardText.text = LocaleManager.getLiteral("goldRank");
								rewardHardIcon.sprite = Resources.Load<Sprite>("Icons/playerGold");
							break;
							case 4:
								rewardHardText.text = LocaleManager.getLiteral("legendRank");
								rewardHardIcon.sprite = Resources.Load<Sprite>("Icons/playerLegend");
							break;
						}
					}
					else
					{
						rewardUI.transform.FindChild("RewardHard").gameObject.SetActive(false);
					}
				break;
				case 3:
				case 4:
					// Kinds 3 and 4 share this branch. After an item (kind 3) the consumable comes
					// next. After a consumable (kind 4) only a player rank is left, so the
					// consumable test is limited to kind 3.
					if(softSlotKind == 3 && data.multiIdItemsDesechables[rewardPos] != 0)
					{
						rewardHardIcon.sprite = Resources.Load<Sprite>("Icons/giftCons");
						rewardHardText.text = ItemConsumable.GetItemConsumableText((ItemConsumable.EItemConsumable)(data.multiIdItemsDesechables[rewardPos] - 1));
					}
					else if(data.multiPlayerRewards[rewardPos] != 0)
					{
						switch(data.multiPlayerRewards[rewardPos])
						{
							case 1:
								rewardHardText.text = LocaleManager.getLiteral("bronzeRank");
								rewardHardIcon.sprite = Resources.Load<Sprite>("Icons/playerBronze");
							break;
							case 2:
								rewardHardText.text = LocaleManager.getLiteral("silverRank");
								rewardHardIcon.sprite = Resources.Load<Sprite>("Icons/playerSilver");
							break;
							case 3:
								rewardHardText.text = LocaleManager.getLiteral("goldRank");
								rewardHardIcon.sprite = Resources.Load<Sprite>("Icons/playerGold");
							break;
							case 4:
								rewardHardText.text = LocaleManager.getLiteral("legendRank");
								rewardHardIcon.sprite = Resources.Load<Sprite>("Icons/playerLegend");
							break;
						}
					}
					else
					{
						rewardUI.transform.FindChild("RewardHard").gameObject.SetActive(false);
					}
				break;
			}
		}
		else
			rewardUI.transform.FindChild("RewardHard").gameObject.SetActive(false);

		
	}

	/// <summary>
	/// ranksObj is activated while cloning so that the clones start active, and it is hidden again
	/// at the end.
	/// </summary>
	public void parseRewardsMulti(){
		ranksObj.SetActive(true);
		// The clones are made once and reused on every refresh; the array grows for a later event
		// with more tiers, and the rows past a later event's tiers are hidden after the loop.
		if(ranksClones == null || ranksClones.Length < God.eventsData.multiAwardSoft.Length)
		{
			Array.Resize(ref ranksClones, God.eventsData.multiAwardSoft.Length);
		}

		for(int i = 0;i < God.eventsData.multiAwardSoft.Length;i++)
		{
			if(ranksClones[i] == null)
			{
				ranksClones[i] = (GameObject)GameObject.Instantiate(ranksObj);
				ranksClones[i].transform.SetParent(this.ranksObj.transform.parent);
				ranksClones[i].transform.localPosition = Vector3.zero;
				Vector3 local_transform_position = ranksObj.GetComponent<RectTransform>().anchoredPosition;
				// Row i sits 100*i units below the template; for example, row 2 sits 200 units
				// lower.
				local_transform_position.y -= 100*i;
				ranksClones[i].GetComponent<RectTransform>().anchoredPosition = local_transform_position;
				
				ranksClones[i].GetComponent<RectTransform>().transform.rotation = ranksObj.GetComponent<RectTransform>().transform.rotation;
				ranksClones[i].GetComponent<RectTransform>().transform.localScale = ranksObj.GetComponent<RectTransform>().transform.localScale;
			}
			applyValuesMulti(i,ranksClones[i]);
			ranksClones[i].SetActive(true);
		}
		// Rows left over from an earlier event with more tiers are hidden, not destroyed.
		for(int i = God.eventsData.multiAwardSoft.Length;i < ranksClones.Length;i++)
		{
			ranksClones[i].SetActive(false);
		}
		ranksObj.SetActive(false);
	}

	/// <summary>
	/// Fills the single-player panel: the threshold labels, ticks for reached rewards, the slider
	/// position and the four reward rows.
	/// </summary>
	public void parseRewardsSingle(){
		for(int i = 0; i < God.eventsData.individualRanking.Length; i++)
		{
			// Labels are named TextLvl1 upward, one per score threshold.
			Text itemText = progressBar.transform.FindChild("TextLvl"+(i+1)).GetComponent<Text>();
			itemText.text = "" + LocaleManager.formatNumber(God.eventsData.individualRanking[i]);
		}

		GameObject rewardIcon1 =  reward1.transform.FindChild("Tick").FindChild("Icon").gameObject;
		GameObject rewardIcon2 =  reward2.transform.FindChild("Tick").FindChild("Icon").gameObject;
		GameObject rewardIcon3 =  reward3.transform.FindChild("Tick").FindChild("Icon").gameObject;
		GameObject rewardIcon4 =  reward4.transform.FindChild("Tick").FindChild("Icon").gameObject;

		rewardIcon1.SetActive(false);
		rewardIcon2.SetActive(false);
		rewardIcon3.SetActive(false);
		rewardIcon4.SetActive(false);

		// Number of thresholds reached; each case sets the ticks and the x segment of the bar
		// leading to the next threshold.
		int rewardReaching = God.eventsData.getBestAchievedReward();

		int initBar = 0;
		int finalBar = 0;
		switch(rewardReaching)
		{
			case 0:
				initBar = -230; 
				finalBar = -148;
			break;
			case 1: 
				rewardIcon1.SetActive(true);
				initBar = -139;
				finalBar = -41;
			break;
			case 2:
				rewardIcon1.SetActive(true);
				rewardIcon2.SetActive(true);
				initBar = -30;
				finalBar = 88;
			break;
			case 3:
				rewardIcon1.SetActive(true);
				rewardIcon2.SetActive(true);
				rewardIcon3.SetActive(true);
				initBar = 102;
				finalBar = 255;
			break;
			default: 
				rewardIcon1.SetActive(true);
				rewardIcon2.SetActive(true);
				rewardIcon3.SetActive(true);
				rewardIcon4.SetActive(true);
				initBar = finalBar = 255;
			break;
		}

		Vector2 anchoredPosition = sliderBar.anchoredPosition;
		// With every threshold reached the bar rests at the segment start instead of
		// interpolating.
		if(rewardReaching == God.eventsData.individualRanking.Length)
		{
			anchoredPosition.x = initBar;
		}
		else
		{
			// Progress is scaled within the current segment, measured from the previous threshold.
			// Example: thresholds 100 and 300, score 200, one reached: (200-100)/(300-100) = 0.5
			// of the 98-unit segment from -139, so x = -90.
			float progressLength = (finalBar - initBar);
			double score = God.eventsData.individualScore;
			double scoreReward = God.eventsData.individualRanking[rewardReaching];

			if(rewardReaching > 0)
			{
				score -= God.eventsData.individualRanking[rewardReaching - 1];
				scoreReward -= God.eventsData.individualRanking[rewardReaching - 1];
			}

			anchoredPosition.x = (float)(initBar + (score/ scoreReward)*progressLength);
			
		}
		sliderBar.anchoredPosition = anchoredPosition;

		for(int i = 0; i < God.eventsData.awardSoft.Length;i++){
			GameObject rewardUI = reward1;

			// Index 0 keeps reward1; indices 1 to 3 pick reward2 to reward4.
			switch(i)
			{
			case 1:
				rewardUI = reward2;
				break;
			case 2:
				rewardUI = reward3;
				break;
			case 3:
				rewardUI = reward4;
				break;
			}
			applyValuesSingle(i,rewardUI);
		}
	}
	/// <summary>
	/// Sends the ranking request for the event's real id and logs the ranking button press with the
	/// event id.
	/// </summary>
	public void InitRankingData()
	{
		ServerData.getRanking(God.eventsData.getRealId(),delegate(string data,bool success){});

		Tracker.trackEventos("Screen", "ButtonRanking-"+God.eventsData.IDEvento);
	}
	/// <summary>
	/// The countdown refreshes only while connected with event data, and at most once per second of
	/// Time.time.
	/// </summary>
	private void Update()
	{
		base.Update();


		if(ServerData.isCloudConnected() && God.eventsData != null )
		{
			if(Time.time - updateTime < 1.0f)
				return;
			
			updateTime = Time.time;
			MatchEvent data = God.eventsData;
			DateTime date = God.getNow();
			DateTime endDateRemaining = GameStates.formatTime(data.EndDate);

			// Example: 1 day, 2 h, 3 min and 4 s left shows "1d 02h 03m 04s". Once the end date
			// has passed, the play button is disabled.
			if(endDateRemaining > date)
			{
				TimeSpan timePerRemaining = endDateRemaining - date;
				string formattedTime = string.Format("{0:0}d {1:00}h {2:00}m {3:00}s",timePerRemaining.Days,timePerRemaining.Hours,timePerRemaining.Minutes,timePerRemaining.Seconds);
				remainingTime.text = formattedTime;
				play.interactable = true;
			}
			else
			{
				remainingTime.text = LocaleManager.getLiteral("event_has_end");
				play.interactable = false;
			}
		}

	}

	/// <summary>
	/// Shows the friends panel in place of the event panels; each reference is checked first so
	/// missing objects are skipped.
	/// </summary>
	public void setEventToNotLogedIn()
	{
		if(this.eventActive)
			this.eventActive.SetActive(false);
		if(this.friendsActive)
			this.friendsActive.SetActive(true);
		if(this.boxInfo)
			this.boxInfo.SetActive(false);
	}

	public void startEventInfo()
	{
		if(God.eventsData != null)
		{
			MatchEvent data = God.eventsData;

			this.eventActive.SetActive(true);
			this.friendsActive.SetActive(false);
			this.boxInfo.SetActive(true);
			// Forces the countdown to refresh on the next Update.
			this.updateTime = 0;
			
			eventTitle.text = ""+LocaleManager.getLiteral(data.EventName);
			
			// Placeholders n, t, c and b in the description literal take the match objective's
			// minimum score, time restriction, minimum shots and intents restriction.
			Dictionary<string, string> literalReplace = new Dictionary<string, string>();
			
			literalReplace.Add("n", "" + data.MatchData.Objectiu.objective.score.minimumScore);
			literalReplace.Add("t", "" + data.MatchData.Objectiu.objective.time.timeRestriction);
			literalReplace.Add("c", "" + data.MatchData.Objectiu.objective.shots.minimumShots);
			literalReplace.Add("b", "" + data.MatchData.Objectiu.objective.intents.intentsRestriction);
			
			eventDescription.text = LocaleManager.getLiteral(data.EventDescription,literalReplace);
			
			
			// Runs asynchronously, so score and rank are filled when the reply arrives, possibly
			// after the reward panels below; a rank of 0 or less shows "-".
			ServerData.getFullRanking("evento_"+God.cloudEventID,delegate(string rankingJson, bool success) 
			                          {
				if(rankingJson != null)
				{
					RankingData d = God.gameStates.LoadStateFromJson<RankingData>(rankingJson);
					if(d != null)
					{
						scoreTitle.text = "" + d.score;
						rankNumber.text = (d.pos > 0) ? d.pos.ToString() : "-";
					}
				}
			});
			
			parseRewardsSingle();
			parseRewardsMulti();
		}
		else
		{
			setEventToNotLogedIn();
		}
	}


	/// <summary>
	/// Empty, so nothing is filled on start; the screen is filled through UpdateData.
	/// </summary>
	public override void Start()
	{
	}

	/// <summary>
	/// After a Facebook login, success refreshes the whole screen and failure keeps the
	/// not-logged-in layout.
	/// </summary>
	public void OnButtonFB()
	{
		God.facebookSwipe.LoginFB ((bool res) => {
			if(res)
			{
				UpdateData();
			}
			else
			{
				setEventToNotLogedIn();
			}
		});
	}
}
