/*
 * The confirm dialog with a title and button labels. Show without labels puts back the labels the
 * buttons had in the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class ConfirmDialogUI : ConfirmDialog {

	public Text titleTxt;
	public Text yesTxt;
	public Text noTxt;

	private string defaultYes;
	private string defaultNo;

	private static ConfirmDialogUI instance;
	public static ConfirmDialogUI Instance {
		get { return instance; }
	}

	void Awake () {
		instance = this;
	}

	public void Show(string title, string msg, Action ok, Action cancel) {
		KeepDefaultLabels();
		Show(title, msg, defaultYes, defaultNo, ok, cancel);
	}

	public void Show(string title, string msg, string okText, string cancelText, Action ok, Action cancel) {
		KeepDefaultLabels();
		titleTxt.text = title;
		yesTxt.text = okText;
		noTxt.text = cancelText;
		Confirm(msg, ok == null ? null : new ConfirmAction(ok), cancel == null ? null : new ConfirmAction(cancel));
	}

	void KeepDefaultLabels() {
		if (defaultYes == null) {
			defaultYes = yesTxt.text;
			defaultNo = noTxt.text;
		}
	}
}
