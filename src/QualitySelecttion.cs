/*
 * Lets the player pick low, medium or high graphics quality with three toggles, applying the
 * choice and saving it under the "Quality" player pref. Show opens the canvas, and Back closes it
 * after running the caller's callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;


public class QualitySelecttion : MonoBehaviour {

    private const int LOW_Q_INDX = 0;
    private const int MED_Q_INDX = 1;
    private const int HIGH_Q_INDX = 2;

    public Toggle[] toggles;

    public GameObject canvas;
    public GameObject panel;
    public GameObject alert;

    private Action callback;

    private bool starting;

    // Use this for initialization
    void Start () {

        // Setting a toggle in Start fires its SetX handler; starting makes those handlers return
        // early, so loading does not reapply the quality.
        starting = true;

        int qualityLevel = PlayerPrefs.GetInt("Quality", StateKeeper.Instance.DefaultQualityLevel);
		// A saved level past the end of the toggle array falls back to 0; with three toggles, a
		// saved 5 selects low.
		if (qualityLevel >= toggles.Length) {
			qualityLevel = 0;
		}
        toggles[qualityLevel].isOn = true;

        starting = false;

        canvas.SetActive(false);
    }

    public void Show(Action callback)
    {
        this.callback = callback;
        canvas.SetActive(true);
    }

    public void SetLow(bool val)
    {
        if (starting)
        {
            return;
        }
        if (val)
        {
            SetQuality(LOW_Q_INDX);
        }
    }

    public void SetMedium(bool val)
    {
        if (starting)
        {
            return;
        }
        if (val)
        {
            SetQuality(MED_Q_INDX);
        }
    }

    public void SetHigh(bool val)
    {
        if (starting)
        {
            return;
        }
        if (val)
        {
            SetQuality(HIGH_Q_INDX);
        }
    }

    public void Back()
    {
        if (callback != null)
        {
            callback();
        }
		canvas.SetActive (false);
    }

    void Update () {
		if (Input.GetKeyUp(KeyCode.Escape)) {
			Back();
		}
	}

    public void SetQuality(int qual)
    {
        if (QualitySettings.GetQualityLevel() == qual)
        {
            return;
        }

        // Restarting the coroutine means only the latest choice is applied.
        StopCoroutine("SettingQuality");
        StartCoroutine("SettingQuality", qual);
    }

    IEnumerator SettingQuality(int qual)
    {
        panel.SetActive(false);
        alert.SetActive(true);

        // The alert stays up for a short pause before the quality switch, which is then also
        // saved.
        yield return new WaitForSeconds(0.025f);

        QualitySettings.SetQualityLevel(qual);
        PlayerPrefs.SetInt("Quality", qual);

        alert.SetActive(false);
        panel.SetActive(true);
    } 
}
