/*
 * The older profile screen that MenuCursor opens to load a profile: the same slots as ProfileNewUI.
 */
public class ProfileScreen : ProfileNewUI {

	public enum screenStatus { LOAD }

	public void Show(screenStatus status) {
		Show((System.Action)null);
	}
}
