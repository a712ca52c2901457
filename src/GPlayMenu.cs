/*
 * Drives a Google Play sign-in panel that shows either the player's name with a logged-in icon or
 * an offline label, and opens a play submenu through UnityEvents. Sign-in requests go to
 * GameEventsManager's game services, with callbacks that redraw the panel. PlayerPrefs flags
 * loggedLastTime, alreadyAskedForGplay and gpLoggedOff persist between sessions, and CheckGplay
 * uses them to decide whether to try signing in automatically. The component is enabled only while
 * the play menu shows, so Update listens for Escape only then.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.SocialPlatforms;
using UnityEngine.Events;
using System.Collections.Generic;

public class GPlayMenu : MonoBehaviour
{
	#region VARS
	public Text boxText;
	public Image iconImg;

	public Sprite loggedSptGPlay;
	public Sprite offlineSptGPlay;

	public Sprite LoggedSpt
	{ get{ return loggedSptGPlay;} }
	public Sprite OfflineSpt
	{ get{ return offlineSptGPlay;} }

	public bool showAtStart;
	public bool debug;

	protected bool showingPlayMenu = false;

	public UnityEvent onShowMainMenu;
	public UnityEvent onShowPlayMenu;
	public UnityEvent onHidePlayMenu;
	#endregion

	IEnumerator Start()
	{
		// Disabling the component keeps Update from running until ShowPlayMenu turns it back on.
		enabled = false;
		GameEventsManager ge = GameEventsManager.Instance;

		yield return new WaitForSeconds(0.5f);
		if (showAtStart)
		{
			Show();
		}
	}

	public void LogIn()
	{
		if (IsUserLogged())
		{
			Show();
		}
		else
		{
			CheckGplay ();
		}
	}

	bool IsUserLogged()
	{
		return GPlay.Instance.IsLogged;
	}

	void SendLoginEvent()
	{
		GameEventsManager.Instance.LoggedInGooglePlay();
	}

	void Show()
	{
		gameObject.SetActive(true);

		// In the editor with debug set, the panel shows as logged in without a real sign-in, and
		// the login event still fires.
		if(IsUserLogged() || (Application.isEditor && debug))
		{
			ShowLoggedIn();

			SendLoginEvent();
		}
		else
		{
			ShowLoggedOut();
		}

		onShowMainMenu.Invoke();
	}

	void ShowLoggedIn()
	{
		// Recording the success lets CheckGplay attempt sign-in again on the next launch without
		// any other check.
		PlayerPrefs.SetInt("loggedLastTime",1);
		PlayerPrefs.Save ();

		iconImg.sprite = LoggedSpt;
		boxText.text = "[" + Social.localUser.userName + "]";
	}

	void ShowLoggedOut()
	{
		iconImg.sprite = OfflineSpt;
		boxText.text = Localization.GlobalStr("GP_OFFLINE");
	}

	void LogIfNotLogged(Action succesAct, Action failedAct)
	{
		GameEventsManager.Instance.GameServices.LogIfNotLogged(succesAct,failedAct);
	}

	public void ButtonPressed()
	{
		if(IsUserLogged())
		{
			ShowPlayMenu();
		}
		else
		{
			boxText.text = Localization.GlobalStr("GP_CONNECTING");
			// On success only the logged-in view is drawn, not the play menu, so the player
			// presses again to open it.
			LogIfNotLogged(ShowLoggedIn,ShowLoggedOut);
		}
	}

	void ShowPlayMenu()
	{
		onShowPlayMenu.Invoke();
		showingPlayMenu = true;
		enabled = true;
	}

	public void ShowAchievements()
	{
		Social.ShowAchievementsUI();
	}

	public void LogOut()
	{
		var msg = Localization.GlobalStr("GP_CONFIRM_SO");
		var title = Localization.GlobalStr("ING_WARNING");
		var text = Localization.GlobalStr("GP_LOGOUT");
		var cancel = Localization.GlobalStr("IAP_CANCEL");

		// Only the confirm button gets an action; cancel passes null.
		ConfirmDialogUI.Instance.Show(title,msg,text,cancel,ConfirmLogout,null);
	}

	void ConfirmLogout()
	{
		PlayerPrefs.SetInt("loggedLastTime",0);
		// gpLoggedOff stops CheckGplay from signing in automatically until a later sign-in sets
		// loggedLastTime back to 1.
		PlayerPrefs.SetInt("gpLoggedOff",1);
		PlayerPrefs.Save ();

		GPlay.Instance.LogOut();
		HidePlayMenu();
		Show();
	}

	void HidePlayMenu()
	{
		showingPlayMenu = false;
		onHidePlayMenu.Invoke();
		enabled = false;
	}

	public void BackFromPlayMenu()
	{
		HidePlayMenu();
		Show();
	}

	void Update()
	{
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			// Escape acts only while the play menu is open, returning to the main panel.
			if(showingPlayMenu)
			{
				BackFromPlayMenu();
			}
		}
	}

	public void CheckGplay()
	{
		var loggedLastTime = PlayerPrefs.GetInt("loggedLastTime",0) == 1;

		var askedForGplay = PlayerPrefs.GetInt("alreadyAskedForGplay",0) == 1;

		var loggedOut = PlayerPrefs.GetInt("gpLoggedOff",0) == 1;

		// On a first launch all three flags are 0, so alreadyAskedForGplay becomes 1 and one
		// attempt follows. On the next launch, if loggedLastTime is still 0, only Show runs. If
		// loggedLastTime is 1, the attempt happens whatever the other flags hold.
		if(!loggedLastTime)
		{
			if(askedForGplay || loggedOut)
			{
				Show();
				return;
			}
			else
			{
				PlayerPrefs.SetInt("alreadyAskedForGplay",1);
				PlayerPrefs.Save();
			}
		}

		boxText.text = Localization.GlobalStr("GP_CONNECTING");
		LogIfNotLogged(ShowLoggedIn,IsNotLogged);		
	}

	void IsLogged()
	{
		PlayerPrefs.SetInt("loggedLastTime",1);
		Debug.Log("Logged");
		Show();			
	}

	void IsNotLogged()
	{
		PlayerPrefs.SetInt("loggedLastTime",0);
		ShowLoggedOut();
	}

	void IsNotLoggedConfirm()
	{
		Debug.Log("Is not Logged");
		var msg = Localization.GlobalStr("GP_NOTCON_MSG");
		var title = Localization.GlobalStr("GP_OFFLINE");
		var text = Localization.GlobalStr("GP_LOGIN");
		var cancel = Localization.GlobalStr("GP_CONTINUE");

		ConfirmDialogUI.Instance.Show(title,msg,text,cancel,CheckGplay,ShowedOnce);
	}

	void ShowedOnce()
	{
		PlayerPrefs.SetInt("alreadyAskedForGplay",1);
		Show();
	}

}
