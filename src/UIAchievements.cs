/*
 * Lists every achievement in God.logros.logros as an instantiated entry row inside a scroll
 * content object, and opens the platform achievements view from buttons. The list is rebuilt on
 * Start through UpdateData.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIAchievements : BaseUI {

    public GameObject content;
	public GameObject boxAchievement;
	public GameObject buttonGoogle;
	public GameObject buttonIOs;

    public override void UpdateData()
    {
        updateList();
    }

    public override EHomeSrcreen GetScreen()
    {
        return EHomeSrcreen.HS_ACHIEVEMENTS;
    }

    public override void Start()
    {
        UpdateData();
    }

    // Update is called once per frame
    void Update () {
        base.Update();
    }

    public void updateList()
    {
        // Old rows are destroyed first; Destroy takes effect at the end of the frame, so the old
        // rows are still children while the new ones are added.
        IEnumerator e = content.transform.GetEnumerator();
        while (e.MoveNext())
        {
            Transform t = (Transform)e.Current;
            Destroy(t.gameObject);
        }
        foreach (string key in God.logros.logros.Keys)
        {
            GameObject newUI = (GameObject)Instantiate(boxAchievement, Vector3.zero, Quaternion.identity);
            newUI.transform.SetParent(content.transform, false);

            newUI.GetComponent<UIMCAchievementEntry>().Fill(God.logros.logros[key]);
        }
        RectTransform rt = content.GetComponent<RectTransform>();
        // Content height is 137 per entry and its y position is -411 per entry, so 10 achievements
        // give height 1370 and y -4110.
        rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 137 * God.logros.logros.Count);
        rt.localPosition = new Vector3(rt.localPosition.x, -411 * God.logros.logros.Count, rt.localPosition.z);

		buttonGoogle.SetActive (true);
		buttonIOs.SetActive (false);
    }

	public void OnGamecenterAchievements()
	{
		GameServicesBase.showAchievements ();
	}

	public void OnGoogleAchievements()
	{
		// When not logged in, this only starts sign-in, so the achievements view needs a second
		// press.
		if (GameServicesBase.isLoggedGames ()) {
			GameServicesBase.showAchievements ();
		} else {
			GameServicesBase.signInGames ();
		}
	}
}
