// J3 profiles (create, pick, delete; the picked profile's money and stats come back) and J4 options (saved, back at
// the next start; reset profiles asks first; the older title menu and its options screen).
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ProfileAndOptionsTests : GameTest
{
    /// <summary>
    /// Shared by every test here; each use goes through Launch and RunUntilTitleShown first, so its
    /// slots, buttons and option toggles are read only after the latest start.
    /// </summary>
    readonly MenuScenes scenes = new MenuScenes();

    /// <summary>
    /// The tutorial is marked skipped and PlayerPrefs saved before Relaunch, so that state is on
    /// disk for the new start; the assert fails the test if RunUntilTitleShown returns false.
    /// </summary>
    void LaunchToTitleMenu()
    {
        IngameTutorial.PlayerSkipedTutorial();
        PlayerPrefs.Save();
        Relaunch();
        scenes.Launch();
        Assert.True(scenes.RunUntilTitleShown());
    }

    /// <summary>
    /// The slot index must be within scenes.slots; RunUntil gets a limit of 400 and fails the test
    /// if MissionScreen is not the active scene by then.
    /// </summary>
    void OpenProfilesAndPick(int slot)
    {
        MenuScenes.Click(scenes.campaignBtn);
        MenuScenes.Click(scenes.slots[slot].centerBtn);
        Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "MissionScreen", 400));
    }

    // What the end of a won mission does to the player's profile.
    static void WinAMission(int prize)
    {
        Player p = Player.Instance;
        // The current mission must exist before success is set and its result added, so NewMission
        // comes first.
        p.NewMission("Mission 1", "Airplane 1", null);
        p.currentMission.success = true;
        p.AddMissionResult(3);
        p.AddScore(prize);
        // Save writes the result and the money so the next start reads them back.
        p.Save();
    }

    [Fact]
    public void ProfilesKeepTheirOwnMoneyAndStats_AndADeletedOneIsGone()
    {
        LaunchToTitleMenu();
        OpenProfilesAndPick(0);
        // A fresh slot 0 starts with the store's starting money, and later checks compare against
        // this read value rather than a constant.
        int startingMoney = Player.Instance.Score;
        Assert.Equal(WeldaNoIAP.Instance.StartingMoney(), startingMoney);
        WinAMission(5000);

        LaunchToTitleMenu();
        // Slot 1 is picked after slot 0 earned money, so starting money and zero missions here
        // show the two profiles keep separate stats.
        OpenProfilesAndPick(1);
        Assert.Equal(startingMoney, Player.Instance.Score);
        Assert.Equal(0, Player.Instance.MissionsCompleted);

        LaunchToTitleMenu();
        MenuScenes.Click(scenes.campaignBtn);
        // The slot text is "$" plus the money in N2 format; with a starting 1000 and a 5000 prize
        // it reads "$6,000.00" under a culture with comma grouping and a dot decimal.
        Assert.Equal("$" + (startingMoney + 5000).ToString("N2"), scenes.slots[0].statTxt.text);
        // Slots 0 and 1 hold profiles, so slot 1 shows its erase button; slot 2 was never used, so
        // its erase button is hidden and its centre text shown.
        Assert.True(scenes.slots[1].eraseBtn.gameObject.activeSelf);
        Assert.False(scenes.slots[2].eraseBtn.gameObject.activeSelf);
        Assert.True(scenes.slots[2].centerTxt.enabled);

        // Erasing hides the button at once and removes ID 1 while the menu stays open.
        MenuScenes.Click(scenes.slots[1].eraseBtn);
        Assert.False(scenes.slots[1].eraseBtn.gameObject.activeSelf);
        Assert.False(Player.Instance.ExistID(1));

        // Slot 0 still loads the 5000 prize and one completed mission, and its next mission ID
        // counts as completed.
        MenuScenes.Click(scenes.slots[0].centerBtn);
        Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "MissionScreen", 400));
        Assert.Equal(0, Player.Instance.Id);
        Assert.Equal(startingMoney + 5000, Player.Instance.Score);
        Assert.Equal(1, Player.Instance.MissionsCompleted);
        Assert.True(Player.Instance.IsMissionCompleted(Player.Instance.NextMissionID));
    }

    [Fact]
    public void ADeletedProfilesSlot_StartsAFreshProfile()
    {
        LaunchToTitleMenu();
        OpenProfilesAndPick(0);
        Player.Instance.CurrentCampaignID = "SMFree";   // the campaign and mission picked on the mission screen
        Player.Instance.SetNextMission(Scenes.Add<Mission>("Mission 1", null));
        WinAMission(5000);

        LaunchToTitleMenu();
        MenuScenes.Click(scenes.campaignBtn);
        // Erase and then pick in the same menu visit, so the centre button makes a new profile in
        // the erased slot.
        MenuScenes.Click(scenes.slots[0].eraseBtn);
        MenuScenes.Click(scenes.slots[0].centerBtn);
        Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "MissionScreen", 400));
        Assert.Equal(WeldaNoIAP.Instance.StartingMoney(), Player.Instance.Score);
        Assert.Equal(0, Player.Instance.MissionsCompleted);
        Assert.False(Player.Instance.IsMissionCompleted(0));
        // The campaign is set again on the new profile before its last campaign mission is asked
        // for, which must be -1.
        Player.Instance.CurrentCampaignID = "SMFree";
        Assert.Equal(-1, Player.Instance.LastMissionIdByGameMode(StateKeeper.gameMode.CAMPAIGN));
    }

    [Fact]
    public void ChangedOptions_AreBackAtTheNextStart()
    {
        LaunchToTitleMenu();
        MenuScenes.Click(scenes.optionsBtn);
        Assert.True(scenes.options.btnGroup.activeSelf);
        scenes.options.sndTgl.isOn = true;      // the toggles read "off" when on
        scenes.options.mscTgl.isOn = true;
        scenes.options.atmTgl.isOn = true;
        scenes.options.accelTgl.isOn = true;
        scenes.options.invtTgl.isOn = true;
        scenes.options.expCtrlTgl.isOn = true;
        // 0.8 comes back after the start as StateKeeper.Sensitivity.
        scenes.options.slider.value = 0.8f;
        // Turning sound and music off acts at once: the listener volume is 0 and the music stops
        // before any relaunch.
        Assert.Equal(0f, AudioListener.volume);
        Assert.False(scenes.music.GetComponent<AudioSource>().isPlaying);

        MenuScenes.Click(scenes.qualityBtn);
        // Index 2 is the third quality toggle; three steps pass before QualitySettings is read.
        scenes.quality.toggles[2].isOn = true;
        Host.Step(3);
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        // Escape leaves the quality screen, then the back button goes from options to the title
        // menu.
        MenuScenes.PressEscape();
        MenuScenes.Click(scenes.optionsBackBtn);
        Assert.True(scenes.title.titleMenu.activeSelf);

        Relaunch();
        scenes.Launch();
        Assert.True(scenes.RunUntilTitleShown());
        StateKeeper s = StateKeeper.Instance;
        // The expected values follow the listed fields in order: toggles on for sound, music and
        // clouds save as false, the accelerometer toggle saves MovementControl.Accelerometer, and
        // invert and advanced controls save as true.
        Assert.Equal(new object[] { false, false, false, MovementControl.Accelerometer, true, true, 0.8f },
                     new object[] { s.SoundOn, s.MusicOn, s.UseClouds, s.MMControl, s.invertY, s.advancedControls, s.Sensitivity });
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        Assert.Equal(0f, AudioListener.volume);
        Assert.False(scenes.music.GetComponent<AudioSource>().isPlaying);
        // The options screen built at the new start shows the saved values on its toggles.
        Assert.True(scenes.options.accelTgl.isOn && scenes.options.invtTgl.isOn && scenes.options.expCtrlTgl.isOn);
        Assert.True(scenes.quality.toggles[2].isOn);
    }

    // A second copy of the title's music and click sounds wakes, as when a scene holding them loads again.
    [Fact]
    public void ASecondMusicAndSoundHolderWaking_LeavesTheOptionsActingOnTheFirst()
    {
        LaunchToTitleMenu();
        // The holder is found before the copies exist, so sounds is the first one.
        var sounds = Object.FindObjectOfType<AudioHolder>();
        Object.Instantiate(scenes.music.gameObject);
        Object.Instantiate(sounds.gameObject);
        // One step lets the copies start up before the options are used.
        Host.Step();

        MenuScenes.Click(scenes.optionsBtn);
        scenes.options.mscTgl.isOn = true;
        MenuScenes.Click(scenes.optionsBackBtn);
        // Music off still stops the first music source, and the first sound holder's source has
        // the cancel clip after the back button, so the options act on the first copies.
        Assert.False(scenes.music.GetComponent<AudioSource>().isPlaying);
        Assert.Same(sounds.cancel, sounds.GetComponent<AudioSource>().clip);
    }

    [Fact]
    public void ControlsChangedInFlight_AreBackAtTheNextStart()
    {
        LaunchToTitleMenu();
        // The Mission scene is loaded straight from the title, and two steps pass before its
        // in-game options are used.
        SceneManager.LoadScene("Mission");
        Host.Step(2);
        InGameOptions options = scenes.inGameOptions;
        options.Show(() => { });
        options.invTgl.isOn = true;
        options.advTgl.isOn = true;
        options.sensSlider.value = 0.3f;
        // Escape closes the options canvas; the relaunch then reads these values back, so they
        // must be saved by then.
        MenuScenes.PressEscape();
        Assert.False(options.optionsCanvas.activeSelf);

        Relaunch();
        scenes.Launch();
        Assert.True(scenes.RunUntilTitleShown());
        Assert.True(StateKeeper.Instance.invertY);
        Assert.True(StateKeeper.Instance.advancedControls);
        Assert.Equal(0.3f, StateKeeper.Instance.Sensitivity);
        Assert.True(scenes.options.invtTgl.isOn);
    }

    [Fact]
    public void ResettingProfiles_AsksFirst_ThenErasesThem()
    {
        LaunchToTitleMenu();
        // A profile in slot 0 gives the reset something to erase.
        OpenProfilesAndPick(0);

        LaunchToTitleMenu();
        MenuScenes.Click(scenes.optionsBtn);
        MenuScenes.Click(scenes.resetBtn);
        // Reset swaps the options buttons for the confirm dialog.
        Assert.True(scenes.confirm.gameObject.activeSelf);
        Assert.False(scenes.options.btnGroup.activeSelf);
        // No brings the options buttons back and keeps profile 0.
        MenuScenes.Click(scenes.noBtn);
        Assert.True(scenes.options.btnGroup.activeSelf);
        Assert.True(Player.Instance.ExistID(0));

        MenuScenes.Click(scenes.resetBtn);
        // Yes also returns to the options buttons; the campaign screen then shows slot 0 empty.
        MenuScenes.Click(scenes.yesBtn);
        Assert.True(scenes.options.btnGroup.activeSelf);
        MenuScenes.Click(scenes.optionsBackBtn);
        MenuScenes.Click(scenes.campaignBtn);
        Assert.False(scenes.slots[0].eraseBtn.gameObject.activeSelf);
        Assert.False(Player.Instance.ExistID(0));
    }

    // The older title menu (MenuCursor, buttons 300x50 from a third of the screen down, 55 apart) and its options
    // screen (InputMenu: rows 50/768 of the screen high from 30% across and down; Sound's "Off" after a 125-wide
    // label and a 50-wide "On"; "OK" in the seventh row), clicked through their GUI.
    [Fact]
    public void OlderMenu_BackFromProfilesGivesTheMenuBack_AndItsOptionsScreenTurnsSoundOff()
    {
        MenuCursor menu = null;
        // The builder runs when OldTitle opens and stores the menu in the local variable for the
        // asserts; the empty ProfileButton array gives the profile screen no slots.
        Host.RegisterScene("OldTitle", () =>
        {
            var profiles = Make("Profiles", typeof(ProfileScreen)).GetComponent<ProfileScreen>();
            profiles.profileBtns = new ProfileButton[0];
            menu = Make("Menu", typeof(MenuCursor)).GetComponent<MenuCursor>();
            menu.cursor = new Texture2D(16, 16);
            menu.menuItems = new[] { new CMenuItem { name = "Play" }, new CMenuItem { name = "Options" } };
            menu.profileScr = profiles;
        });
        Host.RegisterScene("InputScreen", () => Make("Options", typeof(InputMenu)));
        Host.RegisterScene(StateKeeper.Instance.TitleScreenName, () => { });
        MenuChoiceScenes.Open("OldTitle");

        // Coordinates assume a 1280x720 screen: x 640 is the centre, and the first button spans y
        // 240 to 290 (720/3 = 240), so 265 clicks Play.
        MenuChoiceScenes.ClickGui(640, 265);
        Assert.True(menu.profileScr.gameObject.activeSelf);
        // The profile screen disables the menu; Escape hides the screen and gives back the menu
        // with its buttons shown.
        Assert.False(menu.enabled);
        MenuScenes.PressEscape();
        Assert.False(menu.profileScr.gameObject.activeSelf);
        Assert.True(menu.enabled && menu.showButtons);

        // The second button starts 55 lower, at 295, so y 320 clicks Options.
        MenuChoiceScenes.ClickGui(640, 320);
        Assert.Equal("InputScreen", SceneManager.GetActiveScene().name);
        // One row is 50/768 of the 720-pixel height, 46.875 pixels.
        float row = 50f * 720 / 768;
        // The rows start at 30% of 1280 = 384 across and 30% of 720 = 216 down; Off begins at 384
        // + 125 + 50 = 559, so x 584 is on it, half a row down in the first row.
        MenuChoiceScenes.ClickGui(384 + 200, 216 + row / 2);
        Assert.False(StateKeeper.Instance.SoundOn);
        // 6.5 rows down is the middle of the seventh row, 216 + 304.7 = 520.7, where OK sits 60
        // pixels from the left edge.
        MenuChoiceScenes.ClickGui(384 + 60, 216 + 6.5f * row);
        Assert.Equal(StateKeeper.Instance.TitleScreenName, SceneManager.GetActiveScene().name);
    }
}
