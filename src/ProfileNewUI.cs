/*
 * The profile screen: one ProfileButton per save slot. A used slot shows the profile's money and
 * picks it, an empty slot creates a new profile there, and a slot's erase button deletes it.
 * Picking or creating loads the profile into Player and goes on to the campaign choice; Back hides
 * the screen and runs the callback given to Show.
 */
using UnityEngine;
using System;

public class ProfileNewUI : MonoBehaviour {

	public ProfileButton[] profileBtns;

	Action onClosed;

	void Start () {
		gameObject.SetActive(false);
	}

	public void Show(Action onClosed) {
		this.onClosed = onClosed;
		gameObject.SetActive(true);
		SetupButtons();
	}

	void SetupButtons() {
		Player player = Player.Instance;

		for (int i = 0; i < profileBtns.Length; i++) {
			ProfileButton btn = profileBtns[i];
			btn.btnId = i;
			btn.BtnPressed = Selected;
			btn.DelBtnPressed = Delete;

			if (player.ExistID(i)) {
				player.Id = i;
				player.LoadStatus();
				btn.SetCenterMessage("$" + player.Score.ToString("N2"));
			} else {
				btn.SetCreateBtn();
			}
		}
	}

	void Selected(int id) {
		Player.Instance.Id = id;

		if (Player.Instance.ExistID(id)) {
			Player.Instance.LoadStatus();
		} else {
			Player.Instance.NewPlayer();
			Player.Instance.LoadStatus();
			Player.Instance.Save();
		}

		gameObject.SetActive(false);
		LoadingScreen.Instance.LoadSceneLockTime("MissionScreen");
	}

	void Delete(int id) {
		Player.Instance.Id = id;
		Player.Instance.DeletePlayer();
		SetupButtons();
	}

	public void Back() {
		gameObject.SetActive(false);

		if (onClosed != null) {
			onClosed();
		}
	}

	void Update () {
		if (Input.GetKeyUp(KeyCode.Escape)) {
			Back();
		}
	}
}
