/*
 * Base for home-menu screens: each subclass reports its screen id, refreshes its data and starts
 * itself, and inherits an Escape-key handler. On Escape, if the generic popup is visible, it and
 * its overlays are closed. Otherwise an object named ButtonBack is clicked if it is interactable.
 * Failing that, on the home root screen, a screen named Arcade calls an Android exit bridge. A
 * flag then blocks further Escape handling until a one-second Invoke clears it.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class BaseUI : MonoBehaviour
{
    public abstract void UpdateData();
    public abstract EHomeSrcreen GetScreen();
    public abstract void Start();

    /// <summary>
    /// Debounce flag, cleared on each handled Escape press and set back one second later by
    /// enableClosePopup; Invoke finds that method by its string name, so renaming it means the flag
    /// is never set again.
    /// </summary>
    bool isClosePopupEnabled = true;

    void enableClosePopup()
    {
        isClosePopupEnabled = true;
    }

    // Update is called once per frame
    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!isClosePopupEnabled)
                return;

            isClosePopupEnabled = false;

            if (UIGenericPopup.Instance.IsVisible())
            {
                isClosePopupEnabled = false;
                UIGenericPopup.Instance.Hide();
                UIGenericPopup.Instance.closeItemRewarded();
                UIGenericPopup.Instance.HideShop();
                UIGenericPopup.Instance.boss.OnButtonContinue();
                UIGenericPopup.Instance.HideLoading();
                Invoke("enableClosePopup", 1f);
                return;
            }

            if (GameObject.Find("ButtonBack") != null)
            {
                if (GameObject.Find("ButtonBack").GetComponent<Button>() != null)
                {
                    if (GameObject.Find("ButtonBack").GetComponent<Button>().IsInteractable())
                    {
                        GameObject.Find("ButtonBack").GetComponent<Button>().onClick.Invoke();
                    }
                    
                }
            }
            else if (UIHome.Instance != null && UIHome.Instance.animBody != null && UIHome.Instance.animBody.GetInteger("Screen") == 0)
            {
                GGManager.Log("exit");
                if(name == "Arcade")
                {
                    AndroidJavaClass jMyStmJavaClass;
                    jMyStmJavaClass = new AndroidJavaClass("org.roid.sharp.ILBridge");
                    AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                    AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject>("currentActivity");
                    jMyStmJavaClass.CallStatic("exit", currentActivity);
                }
            }

            Invoke("enableClosePopup", 1f);
        }
    }
}
