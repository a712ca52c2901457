/*
 * Holds the store's item list. When Setup is called it replaces each item's name and description
 * with the text found under that item's translation tags, and GetItemsInfo returns this same
 * array.
 */
using UnityEngine;

public class ItemRegistry : MonoBehaviour {

	public ItemInfo[] items;

	public void Setup()
	{
		LocalizeItemsText();
	}

	private void LocalizeItemsText()
	{
		for(int i=0; i<items.Length; i++)
		{
			ItemInfo item = items[i];
			// A null or empty tag leaves the item's current text unchanged.
			if(!string.IsNullOrEmpty(item.i8n_name_tag))
			{
				item.name = LocalizeText(item.i8n_name_tag);
			}

			if(!string.IsNullOrEmpty(item.i8n_descrition_tag))
			{
				item.description = LocalizeText(item.i8n_descrition_tag);
			}

		}
	}

	private string LocalizeText(string tag)
	{
		return Localization.GlobalStr(tag);
	}

	public ItemInfo[] GetItemsInfo()
	{
		return items;
	}
	
}
