/*
 * Rebuilds the mailbox list from the shared God.mensajes collection. Each refresh clears the old
 * entries, then creates one boxMail prefab per message and hands that entry both its message and
 * this screen. It then resizes the content panel and refreshes the counter badges. When the home
 * animator is not in its PreIntro state, the mail tutorial popup may also be shown.
 */
using UnityEngine;

public class UIMailbox : BaseUI
{
    public GameObject content;
    public GameObject boxMail;
    public GameObject[] mailButtonCounters;

    public override EHomeSrcreen GetScreen() { return EHomeSrcreen.HS_MAILBOX; }

    public override void Start()
    {
        UpdateData();

        if (mailButtonCounters == null)
        {
            Debug.LogError("You have to set Mail button counters to have the message number on the screen!");
            // An empty array lets the counter loop in UpdateMessageNumber run without touching any
            // badge.
            mailButtonCounters = new GameObject[0];
        }
    }

    void Update()
    {
        base.Update();
    }

    public override void UpdateData()
    {
        // Existing entries are destroyed so each refresh reflects only the current message list.
        foreach(Transform child in content.transform)
        {
            Destroy(child.gameObject);
        }

        // With no message list, the panel size and counters keep their previous values.
        if (God.mensajes == null) { return;}

        for (int i = 0; i < God.mensajes.Count; ++i)
        {
            Mensaje mensaje = God.mensajes[i];
            GameObject box = (GameObject)Instantiate(boxMail, Vector3.zero, Quaternion.identity);
            box.transform.SetParent(content.transform, false);
            UIMCMailEntry entry = box.GetComponent<UIMCMailEntry>();
            entry.Fill(mensaje);
            entry.setMailUI(this);
        }

        RectTransform rt = content.GetComponent<RectTransform>();
        // Each entry adds 137 units of height, plus a fixed 40; for example, 3 messages give 451.
        rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 137 * God.mensajes.Count + 40);
        // The panel is shifted down by 351 per message, so 3 messages give a y position of -1053.
        rt.localPosition = new Vector3(rt.localPosition.x, -351 * God.mensajes.Count, rt.localPosition.z);
        UpdateMessageNumber();

        if (!UIHome.Instance.animBody.GetCurrentAnimatorStateInfo(0).IsName("PreIntro"))
        {
            if (God.instance.tutorial.ShouldShowMailTutorial())
            {
                God.instance.tutorial.CompleteMail();
                UIGenericPopup.Instance.ShowBoss(EditedMatch.PopupType.CoachPose1, "tutorial_19", string.Empty, () => { return; }, false);
            }
        }
    }

    public void UpdateMessageNumber()
    {
       
        string numText = "10+";
        // Counts from 0 to 10 are shown as numbers, and 11 or more are shown as "10+".
        if (God.mensajes.Count < 11) { numText = God.mensajes.Count + string.Empty; }

        foreach(GameObject go in mailButtonCounters)
        {
            // When there are no messages, every badge is hidden instead of showing 0.
            if (God.mensajes.Count <= 0)
            {
                go.SetActive(false);
            }
            else
            {
                go.SetActive(true);
                go.transform.FindChild("Text").GetComponent<UnityEngine.UI.Text>().text = numText;
            }
        }
    }
}
