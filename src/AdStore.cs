#if (UNITY_IOS || UNITY_ANDROID)
using UnityEngine;
using System;
using UnityEngine.UI;
using GoogleMobileAds.Api;

#endif

public class AdStore : AdMessage
{
#if (UNITY_IOS || UNITY_ANDROID)

    public AD.AdInfo adinfo;

    void Start()
    {
        this.canvas.SetActive(false);
    }

    override public void Show(Action callback, string title)
    {
        this.callback = callback;
        if (AD.Singleton.instance != null)
            AD.Singleton.instance.Hide(adinfo);
        this.canvas.SetActive(true);
    }

    public void Back()
    {
        if (AD.Singleton.instance != null)
            AD.Singleton.instance.Show(this.adinfo);
        this.canvas.SetActive(false);
        if (callback != null)
            callback();
    }

    public void ShowStore()
    {
        OpenStoreURL();
        this.Back();
    }


#endif
}
