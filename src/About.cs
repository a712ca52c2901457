/*
 * Shows an about panel drawn with immediate-mode GUI: a background, localized credits text with
 * the version, a centered logo and a row of four link buttons that open web pages. Start keeps the
 * panel off and precomputes every rectangle and font size from proportional settings. Show stores
 * a callback and turns the panel on. Back, reached by the Escape key or a direct call, turns it
 * off and runs that callback. MovieTexture is a plain flag holder that plays nothing.
 */
using UnityEngine;

/// <summary>
/// Holds only a loop flag and a playing flag. Play sets playing, Stop and Pause both clear it, and
/// isReadyToPlay always reports true. audioClip only reads the private clip field, which nothing
/// here sets.
/// </summary>
[System.Serializable]
public class MovieTexture : Texture
{
    AudioClip clip;
    bool looping;
    bool playing;

    public AudioClip audioClip
    {
        get
        {
            return clip;
        }
    }
    public bool loop
    {
        get { return looping; }
        set { looping = value; }
    }

    public bool isPlaying
    {
        get { return playing; }
        set { playing = value; }
    }

    public bool isReadyToPlay
    {
        get { return true; }
    }

    public void Play()
    {
        isPlaying = true;
    }

    public void Stop()
    {
        isPlaying = false;
    }

    public void Pause()
    {
        isPlaying = false;
    }
}

public class About : MonoBehaviour
{
    public string URLfacebook;
    public string URLtwitter;
    public string URLyoutybe;
    public string URLsite;

    public Texture bgArea;
    public Texture facebook;
    public Texture twitter;
    public Texture youtube;
    public Texture logo;
    public Texture webIcon;

    Rect bgRct;

    public Rect bgAreaProp;
    Rect bgAreaRct;

    Rect btnRct;

    public Rect textAreaProp;
    Rect textAreaRct;

    public Rect linkBtnProp;
    Rect linkBtnRct;

    public Rect logoProp;
    Rect logoRct;

    public Rect backProp;

    public float btnProp;
    public float spacing;
    float startBtnPos;

    public float btnLinksH;

    public GUIStyle textStyle;
    public GUIStyle linkBtnStyle;
    public GUIStyle btnStyle;

    string message;

    public float textFntProp;

    ChooseController.Callback callback;

    // Use this for initialization
    void Start()
    {
        // Together with the SetActive(false) at the end of Start, this keeps the panel hidden
        // until Show turns it back on.
        enabled = false;

        bgRct = new Rect(0f, 0f, Screen.width, Screen.height);

        bgAreaRct = RectUtility.PropToRect(bgAreaProp);

        textAreaRct = RectUtility.PropToRect(textAreaProp);

        logoRct = RectUtility.PropToRectHSqr(logoProp);
        logoRct.x = Screen.width * 0.5f - logoRct.width * 0.5f;

        // Button side and spacing are fractions of screen height turned into pixels. Start runs
        // once, so spacing is scaled only once.
        float wdht = btnProp * Screen.height;
        btnRct = new Rect(0, 0, wdht, wdht);
        spacing *= Screen.height;

        btnRct.y = btnLinksH * Screen.height;
        // Left edge of the four-button row. With width 1920, height 1000, btnProp 0.1 and spacing
        // 0.02, buttons are 100 px with 20 px gaps and the row starts at 960 - 200 - 40 = 720, so
        // buttons land at 720, 840, 960 and 1080.
        startBtnPos = Screen.width * 0.5f - 2 * wdht - 2 * spacing;

        linkBtnRct = RectUtility.PropToRect(linkBtnProp);
        linkBtnRct.x = Screen.width * 0.5f - linkBtnRct.width * 0.5f;

        message = string.Empty;

        message += Localization.GlobalStr("ABOUT_VERSION") + ": " + StateKeeper.Instance.Version;
        message += "\n\n";
        message += Localization.GlobalStr("ABOUT_STAFF") + ":\n";
        message += Localization.GlobalStr("ABOUT_PM") + " - Sam Example\n";
        message += Localization.GlobalStr("ABOUT_GD") + " - Jordan Sample\n";
        message += Localization.GlobalStr("ABOUT_PROG") + " - Casey Placeholder";
        message += "\n\n";
        message += Localization.GlobalStr("ABOUT_PERFM");
        message += "\n\n";
        message += Localization.GlobalStr("ABOUT_MORE_INF");

        // Font size follows the text area's height, and the link style reuses it.
        textStyle.fontSize = (int)(textFntProp * textAreaRct.height);
        linkBtnStyle.fontSize = textStyle.fontSize;

        gameObject.SetActive(false);

    }

    public void Show(ChooseController.Callback call)
    {
        callback = call;
        enabled = true;
        gameObject.SetActive(true);
    }

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
            Back();
    }

    /// <summary>
    /// Relies on Show having stored the callback first.
    /// </summary>
    public void Back()
    {
        gameObject.SetActive(false);
        callback();
    }

    void OnGUI()
    {
        GUI.DrawTexture(bgAreaRct, bgArea);

        GUI.Label(textAreaRct, message, textStyle);

        // btnRct.x is advanced after each button, so it is reset on every OnGUI pass; without this
        // the row would drift right each frame.
        btnRct.x = startBtnPos;

        // The button has an empty label and only catches the click; the icon is drawn over it
        // afterwards.
        if (GUI.Button(btnRct, string.Empty, btnStyle))
            Application.OpenURL(URLsite);

        GUI.DrawTexture(btnRct, webIcon);

        btnRct.x += btnRct.width + spacing;
        if (GUI.Button(btnRct, string.Empty, btnStyle))
            Application.OpenURL(URLfacebook);
        GUI.DrawTexture(btnRct, facebook);

        btnRct.x += btnRct.width + spacing;
        if (GUI.Button(btnRct, string.Empty, btnStyle))
            Application.OpenURL(URLtwitter);
        GUI.DrawTexture(btnRct, twitter);

        btnRct.x += btnRct.width + spacing;
        if (GUI.Button(btnRct, string.Empty, btnStyle))
            Application.OpenURL(URLyoutybe);
        GUI.DrawTexture(btnRct, youtube);

        GUI.DrawTexture(logoRct, logo);

    }
}
