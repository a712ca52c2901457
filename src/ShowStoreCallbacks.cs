/*
 * Opens the in-app store from a UI button and fires onShow first. When offline it starts a
 * connection recheck and shows an error window instead. Closing either one fires onHide, and a
 * purchase fires onItemBrought.
 */
using UnityEngine;
using UnityEngine.Events;

public class ShowStoreCallbacks : MonoBehaviour {

	public UnityEvent onShow;
	public UnityEvent onHide;
	public UnityEvent onItemBrought;

	protected bool brought = false;

	public void OnButton()
	{

		if( !ConnectionChecker.IsConnected )
		{
			onShow.Invoke();
			ConnectionChecker.Instance.RepeatCheck();
			WindowMessage.Instance.Show(Localization.GlobalStr("GP_OFFLINE"), Localization.GlobalStr("CONNECTION_ERROR"),OnHide);
		}else{
			onShow.Invoke();
			IAPStore.Instance.Show(OnHide, OnItemBrought);
		}
	}

	public void OnItemBrought()
	{
		onItemBrought.Invoke();
	}

	private void OnHide()
	{
		onHide.Invoke();
	}
}
