/*
 * Builds a friends list: each time UpdateData runs and the cloud connection check passes,
 * updateList deletes the old rows and adds one boxSocial instance per entry in God.userFriends,
 * filled with that friend's value. Start calls UpdateData once.
 */
using UnityEngine;

public class UISocial : BaseUI {

	public GameObject content;
	public GameObject boxSocial;

	#region implemented abstract members of BaseUI

	void Update () {
		
		base.Update();

	}
	public override void UpdateData()
	{
		if (ServerData.isCloudConnected()) {
			updateList();
		}
	}
	public override EHomeSrcreen GetScreen() {
		return EHomeSrcreen.HS_SOCIAL;
	}
	public override void Start () {
		UpdateData();
	}

	#endregion

	public void updateList() {

		foreach (Transform child in content.transform){
			Destroy(child.gameObject);
		}
		
		if (God.userFriends != null){
			foreach (var pair in God.userFriends) {
				GameObject obj = (GameObject) Instantiate(boxSocial, Vector3.zero, Quaternion.identity);
				obj.transform.SetParent(content.transform, false);
				obj.GetComponent<UIMCSocial>().Fill(pair.Value);
			}

			RectTransform rect = content.GetComponent<RectTransform>();
			// The content panel grows by 137 units of height per friend, and its y position moves
			// by -411 per friend. For example, 3 friends give a height of 411 and y = -1233.
			rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 137 * God.userFriends.Count);
			rect.localPosition = new Vector3(rect.localPosition.x, -411 * God.userFriends.Count, rect.localPosition.z);
		}
	}
}
