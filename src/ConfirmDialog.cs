/*
 * Asks a yes/no question. Confirm shows the message and keeps both actions; the dialog's yes and
 * no buttons call Yes and No, which hide the dialog and then run the chosen action.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConfirmDialog : MonoBehaviour {

	public delegate void ConfirmAction();

	public Text msgTxt;

	protected ConfirmAction yesAction;
	protected ConfirmAction noAction;

	void Start () {
		gameObject.SetActive(false);
	}

	public void Confirm(string msg, ConfirmAction yes, ConfirmAction no) {
		msgTxt.text = msg;
		yesAction = yes;
		noAction = no;
		gameObject.SetActive(true);
	}

	public void Yes() {
		Close(yesAction);
	}

	public void No() {
		Close(noAction);
	}

	void Close(ConfirmAction action) {
		gameObject.SetActive(false);

		if (action != null) {
			action();
		}
	}
}
