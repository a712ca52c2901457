/*
 * Shows an in-house promotion panel that rotates through its message images, one image per
 * showing, and opens a store link. Show fills the title, stores a callback and reveals the current
 * image. Back or the center button hides the panel, advances the shared index and runs the
 * callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdMessage : MonoBehaviour {

    private static AdMessage instance = null;
    public static AdMessage Instance
    {
        get { return instance; }
    }

    public string siteURL, playstoreURL, amazonURL, itunesURL, windowsPhoneURL;
    public bool isAmazonBuild;

    public GameObject[] messages;
    public GameObject canvas;
    public Text titleTxt;

    /// <summary>
    /// The index is static, so the rotation position carries across instances and scene loads.
    /// </summary>
    static int picIndex = 0;
    protected System.Action callback;

    void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;

    }

    void Start () {
        for (int i = 0; i < messages.Length; i++)
        {
            messages[i].SetActive(false);
        }

         canvas.SetActive(false);

    }

    public virtual void Show(System.Action callback,string title)
    {
        titleTxt.text = title;
        this.callback = callback;
        messages[picIndex].SetActive(true);

        canvas.SetActive(true);
    }

    public void Back()
    {
        
        messages[picIndex].SetActive(false);

        picIndex ++;
        // The index wraps to zero past the end: with three messages it goes 0, 1, 2, 0.
        picIndex = (picIndex >= messages.Length) ? 0 : picIndex;

        canvas.SetActive(false);

        if (callback != null)
            callback();
    }

    public void CenterBtnAct()
    {
        OpenStoreURL();
        Back();
    }

    protected void OpenStoreURL()
    {
        string openURL = siteURL;

        // The chosen link is reported to the events manager before the browser or store opens.
        if (isAmazonBuild)
            openURL = amazonURL;
        else
            openURL = playstoreURL;

        GameEventsManager.Instance.OpenedInternalAdMessage(openURL);
        Application.OpenURL(openURL);
    }
}
