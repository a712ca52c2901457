/*
 * Shows a retry panel that spends coins to continue or skip a mission. Setup must run once before
 * Show: it attaches a CoinsManager under coinsMarker, hides the panel and reads both costs from
 * the current mission. Show stores the caller's actions, and each button hides the panel before
 * invoking its action, while a coin shortfall leaves the panel open and calls NotEnoughCoins.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class IngameRetryCoins : MonoBehaviour {
    public GameObject coinsManagerPref;
    public GameObject skipObj;
    public RectTransform coinsMarker;
    public Text restoreAmntTxt;
    public Text skipAmntTxt;
    public int restoreCost = 1;
    public int skipCost = 1;
    protected CoinsManager coinsManager;
    protected Action _confirmed;
    protected Action _denied;
    protected Action _skip;
    protected Action _restart;


    private static IngameRetryCoins instance;
    /// <summary>
    /// Only instantiates the "IngameRetryCoins" prefab and does not call Setup, so coinsManager and
    /// the mission costs stay unset until a caller does.
    /// </summary>
    public static IngameRetryCoins Instance
    {
        get
        {
            if (instance == null)
            {
                var prefab = Resources.Load("IngameRetryCoins") as GameObject;
                var go = Instantiate(prefab);
                instance = go.GetComponent<IngameRetryCoins>();
            }

            return instance;
        }
    }



    public void Setup()
    {
        GameObject cm = Instantiate(coinsManagerPref);
        coinsManager = cm.GetComponent<CoinsManager>();

        RectTransform rt = coinsManager.GetComponent<RectTransform>();

        rt.SetParent(coinsMarker);
        var ap = RectTransformExtensions.AnchorPresets.TopCenter;
        var pp = RectTransformExtensions.PivotPresets.TopCenter;
        rt.SetAnchor(ap, 0, 0);
        rt.SetPivot(pp);
        rt.localScale = Vector3.one;

        gameObject.SetActive(false);

        var mission = MissionManager.Instance.CurrentMission;
        skipCost = mission.skipCost;
        // These overwrite the inspector defaults each time Setup runs.
        restoreCost = mission.restoreCost;
    }

    public void Show(bool show_skip, Action confirmed_retry, Action denied_retry, Action skip)
    {
        _confirmed = confirmed_retry;
        _denied = denied_retry;
        _skip = skip;

        restoreAmntTxt.text = restoreCost.ToString();
        skipAmntTxt.text = skipCost.ToString();
        // A skipCost of 0 hides the skip button even when show_skip is true.
        skipObj.SetActive(show_skip && skipCost>0);

        gameObject.SetActive(true);

    }

    public void Show(bool show_skip, Action confirmed_retry, Action denied_retry, Action skip, Action restart)
    {
        // The four-argument Show does not touch _restart, so a restart action from an earlier call
        // stays set.
        _restart = restart;
        Show(show_skip, confirmed_retry, denied_retry, skip);
    }

   

    private void Hide()
    {
        gameObject.SetActive(false);
    }


    private void ConfirmedBuy()
    {
        Hide();
        if (_confirmed != null)
        {
            _confirmed();
        }
    }

    private void ConfirmedSkip()
    {
        Hide();
        if (_skip != null)
        {
            _skip();
        }
    }


    public void BuyAct()
    {
        var iap = WeldaNoIAP.Instance;
        // Coins are deducted and saved before the panel hides; with 3 coins and restoreCost 1, 2
        // remain.
        if (iap.HasEnoughCoin(restoreCost))
        {
            iap.TakeCoins(restoreCost);
            ConfirmedBuy();
        }
        else
        {
            coinsManager.NotEnoughCoins();
        }
    }


    public void DidntBuy()
    {
        Hide();
        if (_denied != null)
        {
            _denied();
        }
    }


    public void SkipAct()
    {
        var iap = WeldaNoIAP.Instance;
        if (iap.HasEnoughCoin(skipCost))
        {
            iap.TakeCoins(skipCost);
            ConfirmedSkip();
        }
        else
        {
            coinsManager.NotEnoughCoins();
        }
    }

    public void Timeout()
    {
    }

    public void RestartAct()
    {
        Hide();
        if (_restart != null)
        {
            _restart();
        }
    }

    /// <summary>
    /// Update runs only while the panel is active, so Escape declines the retry only while the
    /// panel is shown.
    /// </summary>
    public void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            DidntBuy();
        }
    }



}
