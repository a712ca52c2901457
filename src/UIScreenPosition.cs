/*
 * A place on the screen set in the inspector as a proportional rect, and the UIToolkit sprites and
 * texts put there.
 */
using UnityEngine;

[System.Serializable]
public class UIScreenPosition {

	public Rect position;

	public Rect GetRect() {
		return RectUtility.PropToRect(position);
	}

	public void SetSizeAndPosition(UISprite sprite) {
		Rect rect = GetRect();
		sprite.setSize(rect.width, rect.height);
		sprite.pixelsFromTopLeft((int) rect.y, (int) rect.x);
	}

	public void SetPosition(UITextInstance text) {
		Rect rect = GetRect();
		text.pixelsFromTopLeft((int) rect.y, (int) rect.x);
	}
}
