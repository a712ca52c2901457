/*
 * Shows the player's coin balance and lets the player earn coins by watching a rewarded video.
 * Start turns the object off when no reward manager exists. It gives 3 coins to a first-time
 * player with a zero balance, subscribes GainedCoins to the reward event and starts two repeating
 * polls every refreshTime seconds: one dims or lights the buttons, the other refreshes the balance
 * text. OnGetCoinsAct shows the video only when online and loaded, otherwise a message; the reward
 * event then credits coins through GainedCoins.
 */
using AD;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class CoinsManager : MonoBehaviour
{
  private RewardedADsManager rewardMan;
  public float refreshTime = 1f;

  public GameObject getCoinBtns;
  public CanvasRenderer[] canvRends;
  public Text amountTxt;
  public UnityEvent onGotCoins;

  void Start()
  {
    rewardMan = RewardedADsManager.Instance;
    if (rewardMan == null) {
      gameObject.SetActive (false);
      return;
    }
    if (IngameTutorial.IsPlayerFirstTime () && WeldaNoIAP.Instance.GetCoinAmount() == 0) {
      WeldaNoIAP.Instance.GiveCoins (3);
      UpdateCoinsAmount ();
    }

    rewardMan.OnGotReward += GainedCoins;

    InvokeRepeating ("CheckIfVideoIsLoaded", 0f, refreshTime);
    InvokeRepeating ("UpdateCoinsAmount", 0f, refreshTime);
  }

  /// <summary>
  /// Unsubscribes so the reward manager stops calling this object; skipped when Start bailed out
  /// without a manager.
  /// </summary>
  void OnDestroy()
  {
    if (rewardMan == null)
      return;
    rewardMan.OnGotReward -= GainedCoins; 
  }

  void CheckIfVideoIsLoaded()
  {
    if (rewardMan.IsLoaded ()) {
      for (int i = 0; i < canvRends.Length; i++) {
        canvRends [i].SetAlpha (1f);
      }
    } else {
      for (int i = 0; i < canvRends.Length; i++) {
        // Buttons stay visible but are dimmed to 0.4 alpha while no video is loaded.
        canvRends [i].SetAlpha (0.4f);
      }
    }
  }

  void UpdateCoinsAmount()
  {
    int amount = WeldaNoIAP.Instance.GetCoinAmount ();
    amountTxt.text = amount.ToString ();
  }

  public void OnGetCoinsAct()
  {
    if (!ConnectionChecker.IsConnected) {
      //RepeatCheck
      ConnectionChecker.Instance.RepeatCheck();
      WindowMessage.Instance.Show(
        " ", 
        Localization.GlobalStr ("NO_REWARD_VIDEO_LOADED"), 
        null);
      return;
    }
    if (rewardMan.IsLoaded ()) {
      rewardMan.Show ();
    } else
    {
      WindowMessage.Instance.Show(
        Localization.GlobalStr("GP_OFFLINE"), 
        Localization.GlobalStr("NO_REWARD_VIDEO_LOADED"), 
        null);
      CheckIfVideoIsLoaded ();
    }
      
  }

  private bool alertingNoMoney = false;

  public void NotEnoughCoins()
  {
    //Reproducir sonido ó avisar.
    GetComponent<AudioSource> ().Play ();
    // The sound plays on every call, but a blink already running is not restarted.
    if (alertingNoMoney)
      return;
    StartCoroutine ("BlinkMoney");
	}

  IEnumerator BlinkMoney()
  {
    alertingNoMoney = true;
    // Five steps of 0.15 s each (red, white, red, white, red), then forced back to white: about
    // 0.75 s in total.
    for (int i = 0; i < 5; i++) {
      amountTxt.color = i % 2 == 0? Color.red:Color.white;
      yield return new WaitForSeconds (0.15f);
    }
    amountTxt.color = Color.white;
    alertingNoMoney = false;
  }

  void GainedCoins(int amount)
  {
    // newAmount only feeds the log; the balance itself changes through GiveCoins.
    int newAmount = WeldaNoIAP.Instance.GetCoinAmount() + amount;
    Debug.Log ("Gained Coins: " + amount + " Should have: " + newAmount);
    WeldaNoIAP.Instance.GiveCoins (amount);
    UpdateCoinsAmount ();
    CheckIfVideoIsLoaded ();
    onGotCoins.Invoke ();
  }
}
