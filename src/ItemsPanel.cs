/*
 * Shows a fixed set of item buttons one page at a time, and Next and Back cycle through the pages
 * while the page marker follows. Each button reports a click through ItemSelected, which passes it
 * to the caller's callback unless the item is already owned.
 */
using UnityEngine;
using System;

public class ItemsPanel : MonoBehaviour {

	public GameObject buttomPrefab;
	public PageMarker pageMarker;
	public StoreItem[] storeItemsButtons;

	protected ItemInfo[] items;
	protected Action<ItemInfo> itemSelected =null;

	protected int numPages;
	protected int currPage;

	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void Setup(ItemInfo[] items, Action<ItemInfo> callback)
	{
		this.items = items;

		// The page count rounds up: 7 items over 3 buttons give 7/3 = 2, plus 1 for the remainder,
		// so 3 pages. The button array must not be empty, or the division throws.
		numPages = (items.Length/storeItemsButtons.Length);
		if( items.Length%storeItemsButtons.Length!=0 )
		{
			numPages++;
		}

		pageMarker.Setup(numPages);
		// currPage is not reset here, so a repeated Setup reopens the page last viewed.
		SetPageBtns(currPage);

		this.itemSelected = callback;
	}

	private void SetPageBtns(int page)
	{
		for(int i=0; i<storeItemsButtons.Length; i++)
		{
			storeItemsButtons[i].gameObject.SetActive(false);
		}

		// Page p shows items p*len through p*len+len-1. On the third of 3 pages, with 3 buttons
		// and 7 items, only item 6 exists, so buttons 1 and 2 stay hidden by the loop above.
		int n = page * storeItemsButtons.Length;
		for( int i=0, j=n; j<(n+storeItemsButtons.Length); j++, i++)
		{
			if( j<items.Length )
			{
				storeItemsButtons[i].gameObject.SetActive(true);
				SetupButton(storeItemsButtons[i], items[j]);
			}
		}

		pageMarker.SetPage(page);
	}

	private GameObject InstantiateButtom(ItemInfo item)
	{
		GameObject go = Instantiate(buttomPrefab);
		StoreItem storeItm = go.GetComponent<StoreItem>();
		
		string priceStr = WeldaNoIAP.GetItemPriceAsString(item.id);
		storeItm.Setup(item, priceStr , ItemSelected);

		return go;
	}

	private void SetupButton(StoreItem storeItm, ItemInfo item)
	{
		string priceStr = WeldaNoIAP.GetItemPriceAsString(item.id);
		storeItm.Setup(item, priceStr , ItemSelected);
	}

	private void AddButtonToPanel(GameObject go)
	{
		go.transform.parent = this.transform;
	}

	public void ItemSelected(ItemInfo item)
	{
		if( itemSelected!=null && !item.alreadyHave)
		{
			itemSelected(item);
		}else{
			Debug.Log("No callback");
		}
	}

	public void Next()
	{
		currPage++;
		if( currPage>= numPages )
		{
			currPage=0;
		}
		SetPageBtns(currPage);
	}

	public void Back()
	{
		currPage--;
		if( currPage<0 )
		{
			currPage = numPages-1;
		}
		SetPageBtns(currPage);
	}
}
