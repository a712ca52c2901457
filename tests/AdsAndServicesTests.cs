// J15 ads (each scene's banners and interstitials through AdBehaviour and the game's AdMob provider, the in-house
// promos) and J16 Google Play (sign in, achievements, sign out) with the game events written to the log.
using System.Linq;
using AD;
using GoogleMobileAds;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using S = StoreAndServicesScenes;

/// <summary>
/// Every test drives frames with Host.Step and checks what Host and AdsHost recorded: ads showing,
/// URLs opened, log lines and achievements.
/// </summary>
public class AdsAndServicesTests : GameTest
{
    /// <summary>
    /// Only Menu is loaded here; Hangar is registered for a later LoadScene and holds nothing but
    /// an active root object.
    /// </summary>
    void MenuThenHangar()
    {
        Host.RegisterScene("Menu", () => S.AdsMenu("Menu"));
        Host.RegisterScene("Hangar", () => S.SceneRoot("Hangar").SetActive(true));
        SceneManager.LoadScene("Menu");
        Host.Step(2);
    }

    [Fact]
    public void MenuShowsItsBanner_AndLeavingItShowsTheCachedInterstitialUntilWatched()
    {
        MenuThenHangar();
        Assert.IsType<AdmobManager>(Singleton.instance);
        Assert.Single(AdsHost.Showing);
        Assert.IsType<BannerView>(AdsHost.Showing[0]);
        Assert.NotNull(AdMessage.Instance);

        // Leaving the menu brings up the interstitial the menu cached; after one frame it is the
        // only ad showing, so the banner is gone.
        SceneManager.LoadScene("Hangar");
        Host.Step();
        Assert.Single(AdsHost.Showing);
        Assert.IsType<InterstitialAd>(AdsHost.Showing[0]);
        Assert.Contains("AdMob: showing interstitial menu-interstitial", Host.Logs);

        // Finish plays the ad to its end; afterwards nothing shows, and no exception was logged
        // along the way.
        AdsHost.Finish();
        Assert.Empty(AdsHost.Showing);
        Assert.DoesNotContain(Host.Logs, l => l.StartsWith("Exception"));
    }

    [Fact]
    public void TappingTheInHousePromo_OpensTheStoreLink_AndTheNextShowingHasTheNextImage()
    {
        MenuThenHangar();
        var promo = AdMessage.Instance;
        int back = 0;

        // The callback counts returns to the caller; the first Show shows the given title and the
        // first of the promo images.
        promo.Show(() => back++, "Expert controls");
        Assert.True(promo.canvas.activeSelf);
        Assert.Equal("Expert controls", promo.titleTxt.text);
        Assert.True(promo.messages[0].activeSelf);
        // The centre button opens the store link, logs the game event with that link, closes the
        // canvas and calls back once.
        promo.CenterBtnAct();
        Assert.Equal(new[] { promo.playstoreURL }, Host.OpenedUrls);
        Assert.Contains("Game event: OpenedInternalAdMessage (" + promo.playstoreURL + ")", Host.Logs);
        Assert.False(promo.canvas.activeSelf);
        Assert.Equal(1, back);

        // The next Show moves on to the second image; Back closes and calls back without opening
        // any link, so one URL stays recorded.
        promo.Show(() => back++, "Free version");
        Assert.False(promo.messages[0].activeSelf);
        Assert.True(promo.messages[1].activeSelf);
        promo.Back();
        Assert.Equal(2, back);
        Assert.Single(Host.OpenedUrls);
    }

    /// <summary>
    /// Taps a button's middle; rect y counts from the top while touches count from the bottom, so
    /// on a 720-pixel-high screen a rect at y 100 with height 40 is touched at 720 - 100 - 20 =
    /// 600. Began and Ended fall on separate frames, then the touch list is cleared so no finger
    /// stays down.
    /// </summary>
    static void Touch(TouchButton button)
    {
        Rect r = button.rect;
        var at = new Vector2(r.x + r.width / 2, Screen.height - r.y - r.height / 2);
        Host.SetTouches(new UnityEngine.Touch { fingerId = 0, phase = TouchPhase.Began, position = at });
        Host.Step();
        Host.SetTouches(new UnityEngine.Touch { fingerId = 0, phase = TouchPhase.Ended, position = at });
        Host.Step();
        Host.SetTouches();
    }

    [Fact]
    public void ClosingTheOldPromoTooSoonIsIgnored_ThenItCloses_AndItsImageOpensTheStore()
    {
        var window = S.PromoWindow();
        Host.Step();
        int closed = 0;

        window.Show(() => closed++);
        // A close tapped right after Show is ignored; fifteen frames later the same tap closes the
        // window and disables it.
        Touch(window.btnClose);
        Assert.Equal(0, closed);
        Host.Step(15);
        Touch(window.btnClose);
        Assert.Equal(1, closed);
        Assert.False(window.enabled);

        window.Show(() => closed++);
        Host.Step(15);
        Touch(window.btnStore);
        Assert.Equal(new[] { window.playstoreURL }, Host.OpenedUrls);
    }

    // A mission won with five stars: the player's result, as EndMission adds it.
    static void WinMission(string mission, string achievement)
    {
        // NewMission fills currentMission, which is marked won with rank 4 and handed back as
        // EndMission does; the achievement id given is the one reported when signed in.
        Player.Instance.NewMission(mission, "F-16", achievement);
        var result = Player.Instance.currentMission;
        result.success = true;
        result.rank = 4;
        Player.Instance.AddMissionResult(result);
    }

    [Fact]
    public void SigningInToGooglePlay_ShowsThePlayer_UnlocksAchievements_AndSigningOutStopsThem()
    {
        // Sign-in will succeed when asked, yet after twenty frames the box still reads Offline, so
        // it waits for the press.
        Host.SocialSignIn = true;
        var box = S.GooglePlayBox();
        Host.Step(20);
        Assert.Equal("Offline", box.boxText.text);

        box.ButtonPressed();
        Assert.Equal("[Player]", box.boxText.text);
        Assert.Equal("logged", box.iconImg.sprite.name);
        WinMission("Harbor", "ach_harbor");
        // Signed in, a win reports the mission's achievement at 100 percent along with the game
        // events.
        Assert.Equal(100.0, Host.Achievements["ach_harbor"]);
        Assert.Contains("Game event: GotFiveStar", Host.Logs);
        Assert.Contains("Game event: MissionCompleted (Harbor, F-16, 4)", Host.Logs);

        int playMenu = 0;
        // While signed in, a press opens the play menu instead of signing in again; LogOut takes
        // effect only once the confirm dialog answers Yes.
        box.onShowPlayMenu.AddListener(() => playMenu++);
        box.ButtonPressed();
        Assert.Equal(1, playMenu);
        box.LogOut();
        ConfirmDialogUI.Instance.Yes();
        Assert.Equal("Offline", box.boxText.text);
        WinMission("Bridge", "ach_bridge");
        Assert.False(Host.Achievements.ContainsKey("ach_bridge"));
        Assert.Contains("Game event: MissionCompleted (Bridge, F-16, 4)", Host.Logs);
    }

    [Fact]
    public void CancelledSignIn_StaysOffline_AndAchievementsAreNotReported()
    {
        // SocialSignIn is left unset, and the press leaves the box offline, as a cancelled sign-in
        // would.
        var box = S.GooglePlayBox();
        Host.Step(20);

        box.ButtonPressed();
        Assert.Equal("Offline", box.boxText.text);
        Assert.Equal("offline", box.iconImg.sprite.name);
        WinMission("Harbor", "ach_harbor");
        Assert.Empty(Host.Achievements);
    }

    [Fact]
    public void AfterSigningOut_TheNextLaunchDoesNotSignInByItself()
    {
        Host.SocialSignIn = true;
        var box = S.GooglePlayBox();
        box.LogIn();
        Assert.Equal("[Player]", box.boxText.text);
        box.LogOut();
        ConfirmDialogUI.Instance.Yes();

        // Sign-in is allowed again after Relaunch, so only the remembered sign out keeps LogIn
        // from signing in on the new launch.
        Relaunch();
        Host.SocialSignIn = true;
        box = S.GooglePlayBox();
        box.LogIn();
        Assert.Equal("Offline", box.boxText.text);
        Assert.False(Social.localUser.authenticated);
    }
}
