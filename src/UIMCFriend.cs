/*
 * Fills a friend's ranking row with name, floored score and rank sprite, then loads the avatar
 * through God.connection.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMCFriend : MonoBehaviour {
	public Text textName;
	public Text textScoreNumber;
	public Image imgRank;
	public Image imgFriend;
	public GameObject me;
	public GameObject rival;
	public Sprite spriteBronze;
	public Sprite spriteSilver;
	public Sprite spriteGold;

	public void Fill(UserRanking friend, MatchResult.TypeResult rank) {
		textName.text = friend.NamePlayer;
		// The result is floored before formatting, so 1234.8 shows as 1234.
		textScoreNumber.text = LocaleManager.formatNumber(Mathf.FloorToInt(friend.Result));
		// The rank image is hidden here; only Bronze, Silver and Gold change its sprite, and other
		// results keep the previous one.
		imgRank.gameObject.SetActive(false);
		if (rank == MatchResult.TypeResult.Bronze) {
			imgRank.sprite = spriteBronze;
		} else if (rank == MatchResult.TypeResult.Silver) {
			imgRank.sprite = spriteSilver;
		} else if (rank == MatchResult.TypeResult.Gold) {
			imgRank.sprite = spriteGold;
		}
		// The avatar is set when the fetch completes; a failed fetch (null tex) leaves it as it is.
		God.connection.fetchImage(friend.Image,delegate(Texture2D tex,bool success) {
			if (tex == null)
				return;
			// The sprite covers the whole texture, with its pivot at the bottom-left corner and
			// 128 pixels per unit.
			Sprite newSprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0,0), 128f);		
			imgFriend.sprite = newSprite;
		});
	}
}
