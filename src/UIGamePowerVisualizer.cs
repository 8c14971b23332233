/*
 * Shows the power slots of the first Team1 player's power controller. Init hides the whole panel
 * in one-versus-one and three-point games, hides every UI slot and anchors the panel to the side
 * chosen in PlayerPrefs. StepUpdate then reveals one UI slot per controller slot and sets each
 * one's look from that slot's state.
 */
using UnityEngine;

public class UIGamePowerVisualizer : MonoBehaviour {
	public UIPowerSlot[] uiSlots;
	public RectTransform thisRect;
	public Sprite[] iconSprites;

	public void Init() {
		if (Game.Instance.gameType == Game.GAME_TYPE.TEAM_ONE_VS_ONE ||
		    Game.Instance.gameType == Game.GAME_TYPE.THREE_POINT)
		{
			gameObject.SetActive(false);
		}

		for (int i = 0; i < uiSlots.Length; i++) {
			uiSlots[i].Init(this);
			uiSlots[i].gameObject.SetActive(false);
		}

		// A stored or default value of 1 anchors the panel to the top-right corner at x -72; any
		// other value anchors it to the top-left at x 72.
		int rightHanded = PlayerPrefs.GetInt("hand_isleft", 1);
		if (rightHanded == 1) {
			thisRect.anchorMax = Vector2.one;
			thisRect.anchorMin = Vector2.one;
			thisRect.anchoredPosition3D = new Vector3(-72, -685.4f, 0);
		} else {
			thisRect.anchorMax = new Vector2(0, 1);
			thisRect.anchorMin = new Vector2(0, 1);
			thisRect.anchoredPosition3D = new Vector3(72, -685.4f, 0);
		}
	}

	public void StepUpdate() {
		if (!gameObject.activeSelf || uiSlots == null ||
		    Game.Instance == null ||
		    Game.Instance.Team1 == null ||
		    Game.Instance.Team1[0].powerController == null ||
		    Game.Instance.Team1[0].powerController.Slots == null)
		{
			return;
		}
		// uiSlots needs at least as many entries as the controller has slots, since both are
		// indexed with the same i.
		for (int i = 0; i < Game.Instance.Team1[0].powerController.Slots.Count; i++) {
			if (!uiSlots[i].gameObject.activeSelf) {
				uiSlots[i].gameObject.SetActive(true);
			}
		}

		// The order sets priority: an empty, non-breaking slot is disabled; otherwise generating
		// wins over breaking, and a slot that is neither is shown as active.
		for (int i = 0; i < Game.Instance.Team1[0].powerController.Slots.Count; i++) {
			if (Game.Instance.Team1[0].powerController.Slots[i].power == null && 
				!Game.Instance.Team1[0].powerController.Slots[i].breaking) {
				uiSlots[i].Disable();
			} else if (Game.Instance.Team1[0].powerController.Slots[i].isGenerating) {
				uiSlots[i].Generating((EPowerType)Game.Instance.Team1[0].powerController.Slots[i].iPowerGenerating);
			} else if (!Game.Instance.Team1[0].powerController.Slots[i].isGenerating && 
					   !Game.Instance.Team1[0].powerController.Slots[i].breaking) {
				uiSlots[i].Active(Game.Instance.Team1[0].powerController.Slots[i].power);
			} else if (Game.Instance.Team1[0].powerController.Slots[i].breaking) {
				uiSlots[i].Breaking((EPowerType)Game.Instance.Team1[0].powerController.Slots[i].iPowerGenerating);
			}
		}
	}
}
