// J5 language, J6 about, credits, more games and store links.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static MenuChoiceScenes;

public class LanguageAndLinksTests : GameTest
{
    /// <summary>
    /// Registers the title and credits builders, then loads the title scene.
    /// </summary>
    void OpenTitle()
    {
        RegisterTitle();
        Open(Title);
    }

    /// <summary>
    /// Goes from options to the language list and presses the only LangButton whose label matches.
    /// Single throws if no label matches or if more than one does.
    /// </summary>
    void PickLanguage(string name)
    {
        Click("Options Button");
        Click("Language Button");
        Items<LangButton>().Single(b => b.text.text == name).OnButton();
        Host.Step(2);
    }

    [Fact]
    public void ChoosingPortugueseInOptions_RelabelsTheTitle_AndIsKeptAtTheNextLaunch()
    {
        OpenTitle();
        Assert.Equal("Version", TextOf("Version Caption"));

        PickLanguage("Português");

        Assert.Equal("Versão", TextOf("Version Caption"));
        // After the relaunch, the title opens again and the language is read back as "pt-BR", so
        // the caption is still in Portuguese.
        Relaunch();
        OpenTitle();
        Assert.Equal("pt-BR", StateKeeper.Instance.lang);
        Assert.Equal("Versão", TextOf("Version Caption"));
    }

    [Fact]
    public void ChoosingALanguageTheStringTablesLack_ShowsEnglish()
    {
        OpenTitle();
        PickLanguage("Português");

        // French is kept as the chosen language, but the string tables have no French column, so
        // the caption shows the English text.
        PickLanguage("Français");

        Assert.Equal("fr-FR", StateKeeper.Instance.lang);
        Assert.Equal("Version", TextOf("Version Caption"));
    }

    [Fact]
    public void LeavingTheLanguageListWithBack_KeepsTheLanguage_AndReturnsToOptions()
    {
        OpenTitle();
        Click("Options Button");
        Click("Language Button");
        Assert.True(Shown("LanguageCanvas"));

        // Back from the language list changes nothing and shows the option buttons again.
        PressBack();

        Assert.False(Shown("LanguageCanvas"));
        Assert.True(Shown("OptionButtons"));
        Assert.Equal("en-US", StateKeeper.Instance.lang);
    }

    [Fact]
    public void AboutFromOptions_OpensTheStudioSite_AndBackReturnsToOptions()
    {
        OpenTitle();
        Click("Options Button");
        Click("About Button");
        Assert.True(Shown("About"));
        Assert.False(Shown("OptionButtons"));

        // Link 0 is the site link; after Back, that is the only URL opened.
        ClickAboutLink(0);
        PressBack();

        Assert.Equal(new[] { SiteUrl }, Host.OpenedUrls);
        Assert.False(Shown("About"));
        Assert.True(Shown("OptionButtons"));
        Assert.Contains("Game event: OpenedAboutScreen", Host.Logs);
    }

    [Fact]
    public void MoreGames_StoreButtonOpensTheGamesStorePage_AndBackShowsTheTitle()
    {
        // The player is marked as past the tutorial before the title opens.
        IngameTutorial.PlayerSkipedTutorial();   // a player who is past the first-run tutorial
        OpenTitle();
        Click("More Games Button");
        Assert.False(Shown("TitleMenu"));

        Click("Sky Rally");
        Click("More Games Back");

        Assert.Equal(new[] { StoreUrl }, Host.OpenedUrls);
        Assert.False(Shown("MoreGames"));
        Assert.True(Shown("TitleMenu"));
    }

    [Fact]
    public void CreditsBackButton_ReturnsToTheTitle()
    {
        RegisterTitle();
        Open(CreditsScene);

        // The GUI y is measured from the top, so this point is horizontally centred and 35 pixels
        // above the bottom edge.
        ClickGui(Screen.width * 0.5f, Screen.height - 35f);
        Host.Step(2);

        Assert.Equal(Title, SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void FullVersionAdOnTheGlobe_ClosedOpensNothing_BoughtOpensTheStore_BothReturnToTheGlobe()
    {
        RegisterMissionMenus();
        ComeFromTitle(StateKeeper.gameMode.CAMPAIGN);
        Open(Globe);
        // The first campaign found is picked, and its third mission marker (the freeLocked one) is
        // used below.
        Pick(Items<CampButtom>()[0]);
        var fullVersionOnly = Items<MissionInfo>()[2];

        // The spot is tapped and then its select button: a freeLocked mission opens the
        // full-version ad and hides the globe.
        Tap(fullVersionOnly.mapSpot.transform);
        Tap(fullVersionOnly.selectMissison.transform);
        Assert.Equal("Dune Sweep", TextOf("Ad Title"));
        Assert.False(Shown("Globe Canvas"));
        // Closing the ad opens no URL and brings back the globe.
        Click("Close Ad");
        Assert.Empty(Host.OpenedUrls);
        Assert.True(Shown("Globe Canvas"));

        // Forty steps pass before the second try, and this time the second picture is shown.
        Host.Step(40);
        Tap(fullVersionOnly.mapSpot.transform);
        Tap(fullVersionOnly.selectMissison.transform);
        Assert.True(Shown("Ad Picture 2"));
        Click("Get Full Version");

        Assert.Equal(new[] { FullVersionUrl }, Host.OpenedUrls);
        Assert.False(Shown("Ad Canvas"));
        Assert.True(Shown("Globe Canvas"));
        // NextMissionID stays 0, so no mission was started from the ad.
        Assert.Equal(0, Player.Instance.NextMissionID);
    }

    // The debug tools: ChangeLangTest's square button in the top-right corner, SceneSelect's buttons stacked from the
    // top-left corner (20 high each).
    [Fact]
    public void DebugTools_TheLanguageButtonSwitchesToPortuguese_AndASceneButtonLoadsItsScene()
    {
        Host.RegisterScene("Tools", () =>
        {
            // SceneSelect's buttons are stacked from the top, 20 pixels each, so the point at y 30
            // falls in the second button, index 1, which is CreditsScene.
            Make("Language", typeof(ChangeLangTest));
            Make("Scenes", typeof(SceneSelect)).GetComponent<SceneSelect>().levelNames = new[] { Title, CreditsScene };
        });
        Host.RegisterScene(Title, () => { });
        Host.RegisterScene(CreditsScene, () => { });
        Open("Tools");

        // A point 10 pixels in from the top-right corner hits ChangeLangTest's button.
        ClickGui(Screen.width - 10, 10);
        Assert.Equal("pt-BR", StateKeeper.Instance.lang);
        ClickGui(10, 30);
        Assert.Equal(CreditsScene, SceneManager.GetActiveScene().name);
    }
}
