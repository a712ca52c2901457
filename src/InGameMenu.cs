/*
 * Pause menu that stays disabled and hidden until Show stores the back, options and quit actions
 * and turns on its canvas. Each button, and Escape for Back, hides the menu and calls its action.
 * If that action is null, the menu stays open and nothing happens.
 */
using UnityEngine;
using System;

public class InGameMenu : MonoBehaviour 
{
	public GameObject canvasMenu;
	public GameObject evtSystem;

	Action backEvt;
	Action optnEvt;
	Action quitEvt;

	// Use this for initialization
	void Start () 
	{
		enabled = false;

		canvasMenu.SetActive(false);
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Back();
		}
	}

	public void Show(Action backAct, Action optAct, Action quitAct)
	{
		backEvt = backAct; optnEvt = optAct; quitEvt = quitAct;

		enabled = true;
		canvasMenu.SetActive(true);
	}

	public void Back()
	{
		if (backEvt != null)
		{
			enabled = false;
			canvasMenu.SetActive(false);

			backEvt();
		}
	}

	public void Options()
	{
		if (optnEvt != null)
		{
			enabled = false;
			canvasMenu.SetActive(false);

			optnEvt();
		}
	}

	public void Quit()
	{
		if (quitEvt != null)
		{
			enabled = false;
			canvasMenu.SetActive(false);

			quitEvt();
		}
	}



}
