using UnityEngine;
using UnityEngine.UI;

public class UIAlertAchievement : MonoBehaviour {

	public Text titleObj;
	public Text descObj;

	// Use this for initialization
	void Start () {}
	
	// Update is called once per frame
	void Update () {}

	/// <summary>
	/// The text is set before the animator trigger so the animation shows the new values. An
	/// Animator on the same object is required.
	/// </summary>
	public void ShowAlert(string title, string desc){
		titleObj.text = title;
		descObj.text = desc;
		GetComponent<Animator>().SetTrigger("play");
	}
}
