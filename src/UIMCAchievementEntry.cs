/*
 * One row of the achievements list: Fill shows the title, description and reward and picks a look
 * from the done and paid flags, and OnAccept claims the reward.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMCAchievementEntry : MonoBehaviour {
	public Text name;
	public Text text;
	public Text price;

	private Logro _entry;
	public GameObject button;
	public GameObject okay;
	public GameObject reward;		

	public void Fill(Logro entry) {
		_entry = entry;
		name.text = entry.title;
		text.text = entry.description;
		price.text = entry.reward + string.Empty;
		// Done and paid shows only the tick; done but unpaid shows the reward and claim button;
		// not done shows the reward alone.
		if (entry.done && entry.paid) {
			okay.SetActive(true);
			reward.SetActive(false);
			button.SetActive(false);
		} else if (entry.done && !entry.paid) {
			okay.SetActive(false);
			reward.SetActive(true);
			button.SetActive(true);
		} else {
			okay.SetActive(false);
			reward.SetActive(true);
			button.SetActive(false);
		}
	}

	void Start () {
		
	}

	/// <summary>
	/// Needs a prior Fill to set _entry; it switches to the paid look at once, without re-reading
	/// the entry.
	/// </summary>
	public void OnAccept() {
		God.logros.CobrarLogro(_entry.id);
		okay.SetActive(true);
		reward.SetActive(false);
		button.SetActive(false);
	}


}
