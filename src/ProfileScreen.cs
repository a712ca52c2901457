/*
 * The older profile screen that MenuCursor opens to load a profile: the same slots as ProfileNewUI.
 * MenuCursor turns itself off to open it; Back gives the menu back (enabled, buttons shown).
 */
public class ProfileScreen : ProfileNewUI {

	public enum screenStatus { LOAD }

	public void Show(screenStatus status) {
		Show(() => {
			MenuCursor menu = FindObjectOfType<MenuCursor>();
			menu.enabled = true;
			menu.showButtons = true;
		});
	}
}
