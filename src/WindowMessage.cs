/*
 * A single message popup is created from the MsgWindow prefab on first use of Instance and kept
 * hidden. Show fills the texts, stores the callback and activates the window, but Update only
 * starts handling input half a second later. A tap or Escape then calls Close, which resets the
 * title colour and icon, hides the window and runs the callback once.
 */
using System;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class WindowMessage : MonoBehaviour
{

    public Text titleTxt;
    public Text msgTxt;
    public Text footTxt;
    public Image centerIcon;
    public Sprite nukeSprite;

    private static WindowMessage instance;

    private Action callback;
    public static WindowMessage Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject myPrefab = Resources.Load("MsgWindow") as GameObject;
                GameObject myPrefabInstance = Instantiate(myPrefab);
                instance = myPrefabInstance.GetComponent<WindowMessage>();
                instance.Setup();
            }
            return instance;
        }
    }

    void Setup()
    {
        // While the component is disabled Update does not run, so nothing can close the window
        // until WaitAndEnable turns it back on.
        this.enabled = false;
        gameObject.SetActive(false);

        footTxt.text = Localization.GlobalStr("ING_TOUCH");
    }

    public void Show(string title, string message, Action callback)
    {
        titleTxt.text = title;
        msgTxt.text = message;
        this.callback = callback;
        this.enabled = false;

        gameObject.SetActive(true);
        StartCoroutine("WaitAndEnable");
    } 
     
    public void Show(string title, Color titleColor, string message, Action callback)
    {
        // This colour stays until Close resets it to white.
        titleTxt.color = titleColor; 
        Show(title, message, callback);
    }

    public void ShowWithIcon(string title, Color titleColor, string message, Action callback, Icon iconEnum)
    {
        centerIcon.enabled = true;
       
        switch(iconEnum)
        {
           // Only NUKE sets a sprite; WARNING shows whatever sprite the image already holds.
           case Icon.NUKE: centerIcon.sprite = nukeSprite;
                           break;
        }
       
        Show(title, titleColor, message, callback);
    }

    IEnumerator WaitAndEnable()
    {
        yield return new WaitForSeconds(0.5f);

        this.enabled = true;
    }

    void Close()
    {
        titleTxt.color = Color.white;
        this.enabled = false;
        centerIcon.enabled = false;
        gameObject.SetActive(false);

        // Cleared before it runs, so it runs at most once per Show and a Show from inside it keeps its own.
        Action callback = this.callback;
        this.callback = null;
        if (callback != null)
        {
            callback();
        }
    }

    void Update ()
    {
        if (Input.GetMouseButtonUp(0))
        {
            Close();
        }
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            Close();
        }
    }
    public enum Icon
    {
        WARNING,
        NUKE
    }
}
