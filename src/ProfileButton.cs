/*
 * One profile slot: forwards taps on its main and erase buttons with its btnId, and switches
 * between an existing-profile look and an empty create look.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class ProfileButton : MonoBehaviour {

	public Text statTxt;
	public Text centerTxt;
	public Image icon;
	public Button eraseBtn;
	public Button centerBtn;
	
	[HideInInspector]
	public int btnId;
	
	public Action<int> BtnPressed;
	public Action<int> DelBtnPressed;

	// Use this for initialization
	void Start () {
	}
	
	public void BtnAction() {
		if (BtnPressed != null) {
			BtnPressed(btnId);
		}
	}
	
	public void DelAction() {
		if (DelBtnPressed != null) {
			DelBtnPressed(btnId);
		}
	}
	
	/// <summary>
	/// Existing-profile look: shows the stats text, the icon and the erase button, and hides the
	/// center text.
	/// </summary>
	public void SetCenterMessage(string msg) {
		statTxt.text = msg;
		statTxt.enabled = true;
		centerTxt.enabled = false;
		icon.enabled = true;
		eraseBtn.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Empty-slot look: shows only the center text, without the icon or the erase button.
	/// </summary>
	public void SetCreateBtn() {
		statTxt.enabled = false;
		centerTxt.enabled = true;
		icon.enabled = false;
		eraseBtn.gameObject.SetActive(false);
	}
}
