// J1 boot and J2 title: the boot scene sets up the game and loads the title scene, the logo shows once, the title
// menu's modes lead to the profile screen and on to the campaign choice, quitting asks first.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BootAndTitleTests : GameTest
{
    /// <summary>
    /// xUnit builds a new class instance for each test, so each test gets its own MenuScenes.
    /// </summary>
    readonly MenuScenes scenes = new MenuScenes();

    // A player who skipped the tutorial on an earlier run, with a saved graphics quality.
    void LaunchAsReturningPlayer(int savedQuality)
    {
        // Both values are saved before Relaunch so the new launch reads them back as an earlier
        // run's.
        IngameTutorial.PlayerSkipedTutorial();
        PlayerPrefs.SetInt("Quality", savedQuality);
        PlayerPrefs.Save();
        Relaunch();
        scenes.Launch();
    }

    [Fact]
    public void FirstLaunch_ShowsLogoThenTutorialPrompt()
    {
        scenes.Launch();
        // Twenty frames in, the boot scene FirstCheck is still active; the title scene then loads
        // within 100 frames with the default quality, one OpenedGame event and the loading screen
        // hidden.
        Host.Step(20);
        Assert.Equal("FirstCheck", SceneManager.GetActiveScene().name);

        Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "TitleScreen", 100));
        Assert.Equal(StateKeeper.Instance.DefaultQualityLevel, QualitySettings.GetQualityLevel());
        Assert.Single(Host.Logs, l => l == "Game event: OpenedGame");
        Assert.False(LoadingScreen.Instance.gameObject.activeSelf);

        // Thirty frames later the logo still covers the title; once it is gone a first-time player
        // gets the tutorial prompt, not the title menu.
        Host.Step(30);
        Assert.False(scenes.tutorialPrompt.gameObject.activeSelf);  // the logo is still up
        Assert.True(scenes.RunUntilTitleShown());
        Assert.True(scenes.tutorialPrompt.gameObject.activeSelf);
        Assert.False(scenes.title.titleMenu.activeSelf);
    }

    [Fact]
    public void ReturningPlayer_TapsPastLogoToTitleMenu_AndLaterSeesNoLogo()
    {
        LaunchAsReturningPlayer(2);
        Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "TitleScreen", 100));
        // The saved quality 2 is applied at boot; five frames on, the logo still hides the menu
        // until a tap skips it.
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        Host.Step(5);
        Assert.False(scenes.title.titleMenu.activeSelf);

        MenuScenes.Tap();
        Assert.True(scenes.title.titleMenu.activeSelf);
        Assert.False(scenes.tutorialPrompt.gameObject.activeSelf);

        // Reloading the title within the same run goes straight to the menu with no LogoScreen
        // object at all.
        SceneManager.LoadScene(StateKeeper.Instance.TitleScreenName);
        Host.Step(3);
        Assert.True(scenes.title.titleMenu.activeSelf);
        Assert.Null(Object.FindObjectOfType<LogoScreen>());
    }

    [Fact]
    public void ChoosingCampaign_OpensProfiles_ThenCampaignChoice()
    {
        LaunchAsReturningPlayer(1);
        Assert.True(scenes.RunUntilTitleShown());

        // Campaign sets the game mode, logs it and swaps the title menu for the profile screen.
        MenuScenes.Click(scenes.campaignBtn);
        Assert.Equal(StateKeeper.gameMode.CAMPAIGN, StateKeeper.Instance.GameMode);
        Assert.Contains("Game event: SelectedGameMode (campaign)", Host.Logs);
        Assert.False(scenes.title.titleMenu.activeSelf);
        Assert.True(scenes.profiles.gameObject.activeSelf);

        // The first profile slot leads to MissionScreen within 400 frames; 100 frames later time
        // runs at normal speed and the loading screen's UI is hidden.
        MenuScenes.Click(scenes.slots[0].centerBtn);
        Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "MissionScreen", 400));
        Host.Step(100);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(LoadingScreen.Instance.showHideUI.gameObject.activeSelf);
    }

    [Fact]
    public void SurvivalWarnsFirst_FreeFlightGoesStraight_BackReturnsToTitle()
    {
        LaunchAsReturningPlayer(1);
        Assert.True(scenes.RunUntilTitleShown());

        // Survival first shows a WindowMessage and holds the profiles back; after twenty frames a
        // tap dismisses it, sets the mode and opens the profiles.
        MenuScenes.Click(scenes.survivalBtn);
        var warning = Object.FindObjectOfType<WindowMessage>();
        Assert.NotNull(warning);
        Assert.False(scenes.profiles.gameObject.activeSelf);
        Host.Step(20);
        MenuScenes.Tap();
        Assert.False(warning.gameObject.activeSelf);
        Assert.Equal(StateKeeper.gameMode.SURVIVAL, StateKeeper.Instance.GameMode);
        Assert.True(scenes.profiles.gameObject.activeSelf);

        // Escape on the profile screen returns to the title menu, from which Free Flight opens the
        // profiles with no warning.
        MenuScenes.PressEscape();
        Assert.False(scenes.profiles.gameObject.activeSelf);
        Assert.True(scenes.title.titleMenu.activeSelf);

        MenuScenes.Click(scenes.freeFlightBtn);
        Assert.Equal(StateKeeper.gameMode.FREE_FLIGHT, StateKeeper.Instance.GameMode);
        Assert.True(scenes.profiles.gameObject.activeSelf);
    }

    [Fact]
    public void QuittingAsksFirst_NoKeepsTheGame_YesQuits()
    {
        LaunchAsReturningPlayer(1);
        Assert.True(scenes.RunUntilTitleShown());

        // Escape on the title menu asks first with the localized MENU_ARE_YOU_SURE text and hides
        // the menu meanwhile; No restores it without quitting.
        MenuScenes.PressEscape();
        Assert.True(scenes.confirm.gameObject.activeSelf);
        Assert.Equal(Localization.GlobalStr("MENU_ARE_YOU_SURE"), scenes.confirm.msgTxt.text);
        Assert.False(scenes.title.titleMenu.activeSelf);

        MenuScenes.Click(scenes.noBtn);
        Assert.False(scenes.confirm.gameObject.activeSelf);
        Assert.True(scenes.title.titleMenu.activeSelf);
        Assert.False(Host.QuitRequested);

        // A few frames later, Escape again and Yes request the quit and log QuitGame.
        Host.Step(5);
        MenuScenes.PressEscape();
        MenuScenes.Click(scenes.yesBtn);
        Assert.True(Host.QuitRequested);
        Assert.Contains("Game event: QuitGame", Host.Logs);
    }

    // A button that acts when its release animation ends, greyed out and then made available.
    [Fact]
    public void AGreyedOutAnimatedButton_DoesNothingWhenClicked()
    {
        int clicks = 0;
        var button = Scenes.Add<AnimatedButton>("Play", null, true);
        button.waitForAnim = true;
        button.interactable = false;
        button.onClick.AddListener(() => clicks++);
        Host.Step();
        // Pass 0 runs greyed out and expects no click; the button is then made available, so pass
        // 1 expects one. Ten frames per pass leave time for the release animation that waitForAnim
        // makes the click wait on.
        for (int i = 0; i < 2; i++)
        {
            button.OnPointerDown(null);
            button.OnPointerUp(null);
            button.OnPointerClick(null);
            Host.Step(10);
            Assert.Equal(i, clicks);
            button.interactable = true;
        }
    }

    // A password-protected build: the protected level waits behind the password screen (button at 40%,60% of the screen).
    [Fact]
    public void ThePasswordScreenKeepsTheLevelShutOnWrongPasswords_AndQuitsAtTheLastOne()
    {
        Host.RegisterScene("Password", () =>
        {
            var root = Scenes.Child("PasswordScene", null);
            // The root stays inactive while the screen is configured and is activated last, so the
            // screen's Awake and OnEnable see level, blah, maxErrors and rctBtn already set.
            root.SetActive(false);
            var screen = Scenes.Add<PasswordScreen>("Password", root.transform);
            screen.level = "TitleScreen";
            screen.blah = "letmein";
            // With maxErrors 2, the first wrong attempt below keeps the game running and the
            // second requests a quit.
            screen.maxErrors = 2;
            screen.rctBtn = new Rect(40f, 60f, 20f, 10f);
            root.SetActive(true);
        });
        Host.RegisterScene("TitleScreen", () => { });
        MenuChoiceScenes.Open("Password");
        Host.Step(10);
        Assert.Equal("Password", SceneManager.GetActiveScene().name);

        // Both clicks are wrong attempts; the quit comes without the protected level ever loading,
        // so Password stays the active scene.
        MenuChoiceScenes.ClickGui(640, 468);
        Assert.False(Host.QuitRequested);
        MenuChoiceScenes.ClickGui(640, 468);
        Host.Step();
        Assert.True(Host.QuitRequested);
        Assert.Equal("Password", SceneManager.GetActiveScene().name);
    }
}
