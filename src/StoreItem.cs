/*
 * Drives one store button. Setup fills the image, name, price and badges from an item and keeps
 * the callback, which OnSelected later calls with that item. Setup must therefore run before the
 * button is clicked.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class StoreItem : MonoBehaviour {

	public Image image;
	public Image alreadyHaveImage;
	public Image priceBg;
	public Text name;
	public Text price;
	public GameObject newTag;

	protected Action<ItemInfo> callback;
	protected ItemInfo item;

	public void Setup(ItemInfo item, string priceStr, Action<ItemInfo> actionCallback)
	{
		this.item = item;

		image.sprite = item.sprite;
		image.color = item.imageColor;
		image.rectTransform.localScale = item.imageScale;

		name.text = item.name;
		// Owned items show a dashed placeholder in place of the price.
		price.text = item.alreadyHave ? "-----" : priceStr;

		alreadyHaveImage.enabled = item.alreadyHave;

		callback = actionCallback;

		newTag.SetActive(item.isNew);
	}

	public void OnSelected()
	{
		Selected();
	}

	private void Selected()
	{
		callback(item);
	}
}
