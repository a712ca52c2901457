/*
 * Offers the starter pack through a single scene instance. Show keeps the caller's callbacks and
 * cancels at once if the pack is already owned; otherwise it opens the canvas. Buy passes
 * Confirmed and Cancel to the purchase call. Both end in Hide, which clears the callbacks, so each
 * Show gets at most one answer.
 */
using UnityEngine;
using System;
using VALROREL;
using UnityEngine.UI;
using UnityEngine.Events;

public class StarterPackStore : MonoBehaviour {

	public GameObject canvas;
	public GameObject storeBtn; 

	public Image btnImg;
	public Sprite sptStoreOpen;
	public Sprite sptStoreClosed;

	public UnityEvent onShow;

	protected Action broughtCallback;
	protected Action canceledCallback;

	protected static StarterPackStore instance;
	public static StarterPackStore Instance{
		get{ return instance; }
	}
	
	private void Awake()
	{
		if( instance !=null )
		{
			Destroy(this.gameObject);
			return;
		}
		
		instance= this;
	}

	void Start()
	{
		if(canvas.activeInHierarchy) canvas.SetActive(false);
	}

	public void Show(Action broughtCallback,Action canceledCallback)
	{
		this.broughtCallback = broughtCallback;
		this.canceledCallback = canceledCallback;

		if( WeldaNoIAP.HasPack("pack_starter") )
		{
			Cancel();
			return;
		}

		canvas.SetActive(true);
		btnImg.sprite = sptStoreOpen;

		onShow.Invoke();
	}

	private void Hide()
	{
		btnImg.sprite = sptStoreClosed;
		if(canvas)canvas.SetActive(false);
		broughtCallback = canceledCallback = null;
	}

	public void Buy()
	{
		WeldaNoIAP.Instance.TryBuyItem("pack_starter", Confirmed, Cancel);
	}

	private void Confirmed()
	{
		if(broughtCallback!=null)
		broughtCallback();
		// Hide runs after the callback because it nulls the stored callbacks.
		Hide();
	}

	public void Cancel()
	{
		if(canceledCallback!=null)
		{
			canceledCallback();
		}
		Hide();
	}
}
