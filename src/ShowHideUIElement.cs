/*
 * A UI element shown and hidden by activating its object.
 */
public class ShowHideUIElement : IUIShowHide {

	public override void Show() {
		gameObject.SetActive(true);
	}

	public override void Hide() {
		gameObject.SetActive(false);
	}
}
