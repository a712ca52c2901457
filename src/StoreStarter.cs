/*
 * Runs once at startup and survives scene loads until it finishes. It waits for the inventory to
 * load and for the purchase layer to initialize. On the first run ever it rechecks purchased items
 * and saves the inventory, then waits for the save to finish and destroys itself.
 */
using UnityEngine;
using System.Collections;
using VALROREL;

public class StoreStarter : MonoBehaviour {

	private WeldaNoUIAP_Layer folayer;
	private WeldaNoIAPInventory foinv;

	private bool restored = false;

	private void Awake ()
	{
		DontDestroyOnLoad (gameObject);
		folayer = WeldaNoUIAP_Layer.Instance;
		foinv = WeldaNoIAPInventory.Instance;
	}

	private IEnumerator Start()
	{
		while (foinv.IsLoading)
			yield return 0;
		
		while (!folayer.IsInitialized())
			yield return new WaitForSeconds (0.1F);

		RecheckStoreItemsIfNeeded ();

		if( restored )
		{
			foinv.Save ();
		}

		while (foinv.IsSaving)
			yield return 0;

		Destroy (gameObject);
	}

	private void RecheckStoreItemsIfNeeded ()
	{
		if (PlayerPrefs.GetInt ("store_items_checked", 0) == 0) {
			PlayerPrefs.SetInt("store_items_checked",1);
			folayer.RecheckItems ();
			restored = true;
		}
	}
}
