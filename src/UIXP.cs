/*
 * Shows a player's mastery, current and next level, experience bar and rank icon. Fill binds the
 * player and may level them up, and FillCurrentPlayer redraws the bound player. OnButtonRankUp
 * needs Fill to have run first, because it returns early when no player is bound. A rank-up after
 * leveling is signalled by a flag, which the next Update turns into an animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIXP : MonoBehaviour {
	public Animator animator;
	public Text mastery;
	public Text levelCurrent;
	public Text levelNext;
	public Image levelBar;
	public Image iconLevel;
	public Sprite[] iconLevelSprites;
	
	Player	currentPlayer;
	private bool playRankNextFrame;

	/// <summary>
	/// The waiting animation plays one frame after Fill sets the flag, on the next Update call, and
	/// the flag is cleared so it plays once.
	/// </summary>
	void Update(){
		if (playRankNextFrame){
			playRankNextFrame = false;
			animator.Play("XPWaitingToRankUp");
		}
	}

	public void FillCurrentPlayer(){
		mastery.text = LocaleManager.getLiteral( currentPlayer.masteryToText());
		levelCurrent.text = currentPlayer.level.ToString();
		levelNext.text = (currentPlayer.level+1).ToString();
		float xpRequired = Player.GetXPRequiredToLevelUp(currentPlayer.level);
		float xp = currentPlayer.experience/xpRequired;
		// Maps the 0..1 experience fraction onto a fill of 0.207..0.786. For example, 50 of 100 XP
		// gives 0.5, which becomes 0.4965.
		xp = 0.579f * xp + 0.207f;
		levelBar.fillAmount = xp;
		iconLevel.sprite = iconLevelSprites[ (int)currentPlayer.rank];		
	}
	
	public void Fill( Player _currentPlayer){
		currentPlayer = _currentPlayer;
		playRankNextFrame = false;
		mastery.text = LocaleManager.getLiteral( currentPlayer.masteryToText());
		levelCurrent.text = currentPlayer.level.ToString();
		levelNext.text = (currentPlayer.level+1).ToString();
		float xpRequired = Player.GetXPRequiredToLevelUp(currentPlayer.level);
		float xp = currentPlayer.experience/xpRequired;
		xp = 0.579f * xp + 0.207f;
		// The fill fraction and level texts were computed from values before LevelUp runs, while
		// the rank icon below reads the rank after it.
		if (currentPlayer.experience >= xpRequired){
			bool didLevelUp = false;
			currentPlayer.LevelUp(ref didLevelUp);
			if (didLevelUp == true){
				playRankNextFrame = true;
			}
			else{
				animator.Play("XPNormal");
			}
		}
		else{
			animator.Play("XPNormal");
		}
		
		levelBar.fillAmount = xp;
		iconLevel.sprite = iconLevelSprites[ (int)currentPlayer.rank];
	}

	/// <summary>
	/// Any rank other than bronze is priced and titled as the silver-to-gold step.
	/// </summary>
	public void OnButtonRankUp() {
		
		if(currentPlayer == null)
		{
			return;
		}
		
		UIGenericPopup.Instance.ShowPopupRankShow( 
			                LocaleManager.getLiteral("rank_up_popup_title"), 
			LocaleManager.getLiteral((currentPlayer.rank == Player.playerRank.Bronze)? "rank_up_popup_bronze_title" : "rank_up_popup_silver_title"), 
                (currentPlayer.rank == Player.playerRank.Bronze)? StoreValues.RANK_UP_TO_SILVER : StoreValues.RANK_UP_TO_GOLD,
			currentPlayer.rank,
			currentPlayer.rank + 1, 
			delegate (bool ok)
			{
				{
					UIGenericPopup.Instance.Hide();
					if(ok)
					{
						// The rank is read again here, at confirmation time, to choose which price
						// to spend and which step to track.
						bool firstLevel = (currentPlayer.rank == Player.playerRank.Bronze);
						God.store.spendCurrency(firstLevel ? StoreValues.RANK_UP_TO_SILVER : StoreValues.RANK_UP_TO_GOLD, delegate(bool ok2) 
						{
							if(ok2)
							{
								currentPlayer.RankUp();
								animator.Play("XPRankUp");
								UIGenericPopup.Instance.checkItemRewardedLevel(currentPlayer);
								if(firstLevel){
									Tracker.trackTeamManager("RankUp","Bronze-Silver",StoreValues.RANK_UP_TO_SILVER.val);
								}else{
									Tracker.trackTeamManager("RankUp","Silver-Gold",StoreValues.RANK_UP_TO_GOLD.val);
								}
							}
						});
					}
				}
			}
		);
	}

}
