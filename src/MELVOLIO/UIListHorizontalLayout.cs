/*
 * Builds a horizontal scrolling list, one prefab instance per data entry, and tracks selection,
 * focus and scrolling to an item. Setup must run first, since the item list exists only after it.
 * Slot positions come from the prefab's width, not from the spawned items. Tapping an unselected
 * item moves focus there, while tapping the selected one fires onSelected and the callback. Once a
 * snap starts, Update eases the content toward its target until StopSnap is called.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI; // Required when Using UI elements.
using UnityEngine.Events;

namespace MELVOLIO {

	public class UIListHorizontalLayout : MonoBehaviour
	{
		protected List<LayoutListItem> itemList;
		protected List<ItemData> dataList;
		public GameObject itemPrefab;

		public bool useExternalSnap;
		public bool snapOnSelect;
		public bool snapOnMiddle;
		public bool resizeContentOnSetup;
		public bool hideOutOfScreenItems;

		public RectTransform parentTransf;
		public LayoutGroup layoutGroup;
		protected RectTransform contentTransf;

		public float snapSpeed;
		public RALVEVANScrollRect scrollrect;

		/// <summary>
		/// Starts at 0, so the first tap on item 0 counts as a confirm rather than a focus change.
		/// </summary>
		protected int selectedIndex;
		public IntEvent onSelectionChanged;
		public IntEvent onSelected;
		public IntEvent onSnapTo;
		public UnityEvent onShow;
		public UnityEvent onHide;
		public UnityEvent onResize;

		protected bool snapping;
		protected Vector2 targetSnapPos;
		protected Vector2 startSnapPos;

		protected Action<int> onSelectedCallback;

		public int SeletedIndex {
			get {
				return selectedIndex;
			}
		}

		public void Setup(List<ItemData> dataList, Action<int> selectedCallback)
		{
			// On null or empty input nothing is built and earlier state is kept.
			if(dataList == null || dataList.Count == 0)
			{
				Debug.Log("Data list is empty");
				return;
			}

			contentTransf = scrollrect.content;
			onSelectedCallback = selectedCallback;

			this.dataList = dataList;
			itemList = new List<LayoutListItem>();

			if(parentTransf == null)
			{
				parentTransf = GetComponent<RectTransform>();
			}

			if(layoutGroup)
			{
				layoutGroup.enabled = true;
			}

			for(int i = 0; i < dataList.Count; i++)
			{
				SetupItem(i, dataList[i], parentTransf);
			}

			scrollrect.Rebuild(CanvasUpdate.LatePreRender);

			if(resizeContentOnSetup)
			{
				ResizeContent();	
			}

			for(int i = 0; i < itemList.Count; i++)
			{
				itemList[i].ListPosition = PositionOfItem(i);
			}
		}

		/// <summary>
		/// Waits one frame so the layout group can place the items, then freezes their positions by
		/// disabling it and shows only the items around the selection.
		/// </summary>
		IEnumerator WaitAndDisableLayout()
		{
			yield return 0;

			if(layoutGroup)
			{
				layoutGroup.enabled = false;
			}
			SetAllActive(false);
			SetVisibleAroundIndex(selectedIndex);
		}

		void SetAllActive(bool active)
		{
			for(int i = 0; i < itemList.Count; i++)
			{
				itemList[i].gameObject.SetActive(active);
			}
		}

		public LayoutListItem GetItemAt(int index)
		{
			return itemList[index];
		}

		/// <summary>
		/// Shows the item and its direct neighbours and hides the two just beyond, leaving the
		/// others as they are: for index 5, items 4 to 6 show and items 3 and 7 hide. It is skipped
		/// while the layout group is on, since the group would re-arrange the changed children.
		/// </summary>
		void SetVisibleAroundIndex(int index)
		{
			if(!hideOutOfScreenItems || layoutGroup.enabled)
			{
				return;
			}

			int leftIndex = (index-1);
			int doubleLeftIndex = leftIndex - 1;
			int rightIndex = (index+1);
			int doubleRightIndex = rightIndex + 1;

			itemList[index].gameObject.SetActive(true);
			itemList[index].SetSlideDirection(0);
			if(leftIndex >= 0)
			{
				itemList[leftIndex].gameObject.SetActive(true);
				itemList[leftIndex].SetSlideDirection(-1);
			}
			if(rightIndex < itemList.Count)
			{
				itemList[rightIndex].gameObject.SetActive(true);
				itemList[rightIndex].SetSlideDirection(1);
			}
			if(doubleLeftIndex >= 0)
			{
				itemList[doubleLeftIndex].gameObject.SetActive(false);
			}
			if(doubleRightIndex < itemList.Count)
			{
				itemList[doubleRightIndex].gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Sizes the content to item count times prefab width, for example 10 items of width 200
		/// give 2000.
		/// </summary>
		void ResizeContent()
		{
			RectTransform rtransf = itemPrefab.GetComponent<RectTransform>();
			
			if(!rtransf)
			{
				return;
			}
			
			float totalWidth = itemList.Count * rtransf.GetWidth();
			
			contentTransf.SetWidth(totalWidth);
			onResize.Invoke();
		}

		protected void SetupItem(int index, ItemData data, RectTransform rtransf)
		{
			GameObject newItem = Instantiate(itemPrefab);
			LayoutListItem element = newItem.GetComponent<LayoutListItem>();
			
			// An item without the component is logged and not added, so later items' list indices
			// no longer match their data indices.
			if(element == null)
			{
				Debug.Log("Layout item is null");
				return;
			}

			element.Setup(index, data, SelectedCallback);
			element.SetParent(rtransf);
			
			itemList.Add(element);
		}

		public void SnapToIndex(int index)
		{
			if(index < 0 || index >= itemList.Count)
			{
				Debug.Log("Invalid item index");
				return;
			}

			SetVisibleAroundIndex(index);

			if(useExternalSnap)
			{
				onSnapTo.Invoke(index);
				return;
			}

			Vector2 snapPos = contentTransf.anchoredPosition;
			RectTransform rectTransf = GetComponent<RectTransform>();
			Vector2 itemPos = PositionOfItem(index);

			float maskPos = rectTransf.GetWidth() * 0.5f;

			// Puts the item's centre at the middle of this view: item 2 of width 200 sits at x
			// 500, so with an 800 wide view the content moves to -100.
			snapPos.x = -itemPos.x + maskPos;

			// Without middle snapping the offset is kept within the content's scroll range, so
			// with content 2000 wide and a view 800 wide it stays between -1 and -1200.
			if(!snapOnMiddle)
			{
				if(snapPos.x > 0)
				{
					snapPos.x = -1;
				}
				else if(snapPos.x < (-contentTransf.GetWidth() + rectTransf.GetWidth()))
				{
					snapPos.x = rectTransf.GetWidth() - contentTransf.GetWidth();
				}
			}

			targetSnapPos = snapPos;
			StartSnap();
		}

		Vector2 PositionOfItem(int index)
		{
			RectTransform rTransf = itemPrefab.GetComponent<RectTransform>();
			if(rTransf == null)
			{
				return Vector2.zero;
			}

			float width = rTransf.GetWidth();

			Debug.Log("width " + width);

			float offsetX = index * width + width * 0.5f;

			return new Vector2(offsetX, -rTransf.GetHeight() * 0.5f);
		}

		Vector2 PositionOfItemInstance(int index)
		{
			LayoutListItem item = itemList[index];

			RectTransform rTransf = item.GetComponent<RectTransform>();
			if(rTransf == null)
			{
				return Vector2.zero;
			}

			return rTransf.anchoredPosition;
		}

		float tsnap = 0;

		void StartSnap()
		{
			tsnap = 0;
			snapping = true;
		}

		public void StopSnap ()
		{
			snapping = false;
		}

		void SetFocusOnIndex(int index, bool focus)
		{
			if(index < 0 || index >= itemList.Count)
			{
				return;
			}

			SetVisibleAroundIndex(index);
			itemList[index].OnFocus(focus);
		}

		public void SelectedCallback(int index)
		{
			if(index < 0 || index >= itemList.Count)
			{
				Debug.Log("Invalid item index");
				return;
			}

			// A different index moves focus and the same index confirms it. With external snapping
			// a change is ignored here, and selectedIndex is then moved only by OnExternalFocus or
			// Show.
			if(index != selectedIndex)
			{
				if(useExternalSnap)
				{
					return;
				}
				
				SetFocusOnIndex(selectedIndex, false);
				SetFocusOnIndex(index, true);

				onSelectionChanged.Invoke(index);

				if(snapOnSelect)
				{
					SnapToIndex(index);
				}
			}
			else
			{
				Debug.Log("Seleced");
				onSelected.Invoke(index);
				if(onSelectedCallback != null)
				{
					onSelectedCallback(index);
				}
			}

			selectedIndex = index;
		}

		public void OnExternalFocus(int index)
		{
			if(index < 0 || index >= itemList.Count)
			{
				Debug.Log("Invalid item index " + index);
				return;
			}

			if(index != selectedIndex)
			{
				SetVisibleAroundIndex(index);
				SetFocusOnIndex(selectedIndex, false);
				SetFocusOnIndex(index, true);

				onSelectionChanged.Invoke(index);
			}

			selectedIndex = index;
		}

		public void Show()
		{
			onShow.Invoke();
		}

		public void Show(int index)
		{
			if(index < 0 || index >= itemList.Count)
			{
				return;
			}
			
			onShow.Invoke();

			if(hideOutOfScreenItems)
			{
				StartCoroutine("WaitAndDisableLayout");
			}

			SetFocusOnIndex(selectedIndex, false);
			SetFocusOnIndex(index, true);

			if(useExternalSnap)
			{
				// -1 makes the next OnExternalFocus count as a change for any index, and focus
				// calls with -1 are ignored by the range check.
				selectedIndex = -1;
			}
			else
			{
				selectedIndex = index;
			}
			
			SnapToIndex(index);
		}

		public void Hide()
		{
			onHide.Invoke();
		}

		public void Clear()
		{
			if(itemList == null)
			{
				return;
			}

			for(int i = 0; i < itemList.Count; i++)
			{
				Destroy(itemList[i].gameObject);
			}

			// Only the spawned items are removed; the stored data list is kept.
			itemList.Clear();
		}

		void Update()
		{
			if(snapping)
			{
				 // Each frame closes deltaTime times snapSpeed of the remaining gap, about a sixth
				 // at speed 10 and 60 frames per second, so the motion slows as it nears the
				 // target.
				 contentTransf.anchoredPosition = Vector2.Lerp(contentTransf.anchoredPosition, targetSnapPos, Time.deltaTime * snapSpeed);
			}
		}
	}

	[System.Serializable]
	public class ItemData
	{
		public Sprite sprite;
		public Color color = Color.white;
		public string title;
		public string message;
		public bool setBgColor;
		public System.Object customData;
	}
}
