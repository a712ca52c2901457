/*
 * Base of the UI elements that other screens show and hide through an inspector field.
 */
using UnityEngine;

public abstract class IUIShowHide : MonoBehaviour {

	public abstract void Show();

	public abstract void Hide();
}
