/*
 * Holds one game's store links and, when clicked, reports the link for the running platform to
 * GameEventsManager and then opens it.
 */
using UnityEngine;

public class GameStoreInfo : MonoBehaviour {
	
	public string gameName;
	public string googlePlayUrl;
	public string itunesUrl;
	public string msUrl;
	public string amazonUrl;
	public string siteUrl;
	
	public MoreGamesScreen gamesScreen;

	/// <summary>
	/// UNKNOWN and any platform not listed fall back to siteUrl.
	/// </summary>
	public string GetPlatformURL(StateKeeper.Platform platform) {
		switch (platform) {
			case StateKeeper.Platform.ANDROID:
				return googlePlayUrl;
			
			case StateKeeper.Platform.IOS:
				return itunesUrl;
			
			case StateKeeper.Platform.AMAZON:
				return amazonUrl;
			
			case StateKeeper.Platform.WINDOWS_PHONE:
				return msUrl;
			
			case StateKeeper.Platform.UNKNOWN:
				return siteUrl;
			
			default:
				return siteUrl;
		}
	}
	
	public void OnClick() {
		string url = GetPlatformURL(StateKeeper.Instance.CurrentPlatform());
		GameEventsManager.Instance.OpenedLink(url);
		Application.OpenURL(url);
	}
}
