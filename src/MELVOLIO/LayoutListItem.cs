/*
 * Base of the items of UIListHorizontalLayout. Setup keeps the item's index and the layout's
 * callback, which OnClick calls with that index; the layout tells the item when it gains or loses
 * focus and where it sits in the list (the side it slides in from is not kept).
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace MELVOLIO
{
    public class LayoutListItem : MonoBehaviour
    {
        public Text title;
        public Image icon;

        protected int index;
        protected Action<int> selectedCallback;
        protected bool focused;
        protected Vector2 listPosition;

        public bool IsFocused
        {
            get { return focused; }
        }

        public Vector2 ListPosition
        {
            set { listPosition = value; }
        }

        public virtual void Setup(int index, ItemData data, Action<int> callback)
        {
            this.index = index;
            selectedCallback = callback;
        }

        public virtual void OnClick()
        {
            if (selectedCallback != null)
            {
                selectedCallback(index);
            }
        }

        public void OnFocus(bool focus)
        {
            focused = focus;
        }

        public void SetParent(RectTransform parent)
        {
            transform.SetParent(parent);
            transform.localScale = Vector3.one;
        }

        public void SetSlideDirection(int direction)
        {
        }
    }
}
