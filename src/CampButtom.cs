/*
 * Shows one campaign as a list item. Setup passes the item data to the base list item, reads the
 * Campaign from its custom data, and turns on either the unlocked view with mission progress or
 * the locked view with a store price. It also turns on a new tag when the campaign is flagged.
 */
using UnityEngine;
using MELVOLIO;
using UnityEngine.UI;


public class CampButtom : LayoutListItem {

	public int selected;

	public Image image;
	public Image lockedImg;

	public GameObject lockedObjs;
	public GameObject unlockedObjs;

	public GameObject newTagObj;

	public Text mAccompTxt;
	public Text priceTxt;

	protected System.Action<int> callback;

	protected Campaign campaign;

	public override void Setup (int index, ItemData data, System.Action<int> callback)
	{
		base.Setup (index, data, callback);
		SetCustomData (data);
	}

	private void SetCustomData (ItemData data){
		// The cast expects customData to hold a Campaign; any other object throws an
		// InvalidCastException.
		campaign = (Campaign)data.customData;

		bool avaliable = campaign.IsAvailable ();

		if (avaliable) {
			ShowUnlocked (campaign.thumb, campaign.MissionsCompletedProportionStr ());
		} else {
			ShowLocked(campaign.thumb, WeldaNoIAP.GetItemPriceAsString(campaign.IAP_StoreID));
		}

		if (campaign.isNew) {
			ShowNewTag();
		}
	}

	public void Show(Sprite img){
		image.sprite = img;
	}

	public void ShowLocked(Sprite img){
		lockedObjs.SetActive (true);
		Show (img);
	}

	public void ShowLocked(Sprite img, string price){
		priceTxt.text = price;
		ShowLocked (img);
	}

	public void ShowUnlocked(Sprite img, string missionsAccomp){
		unlockedObjs.SetActive (true);
		mAccompTxt.text = missionsAccomp;
		Show (img);
	}
	
	/// <summary>
	/// ShowLocked and ShowUnlocked only turn their own group on and never hide the other. Call this
	/// first when switching views, as the selector does after a purchase.
	/// </summary>
	public void Reset(){
		lockedObjs.SetActive (false);
		unlockedObjs.SetActive (false);

	}

	public void ShowNewTag(){
		newTagObj.SetActive (true);
	}
}
