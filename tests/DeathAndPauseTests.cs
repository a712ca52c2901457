// Losing the airplane in a mission and pausing it (jobs J23 damage and death, J24 pause, resume, in-game options and
// quit), through the mission scene of MissionScenes.
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static MissionScenes;
using static Scenes;

public class DeathAndPauseTests : GameTest
{
    static IngameRetryCoins Prompt { get { return IngameRetryCoins.Instance; } }

    /// <summary>
    /// The player's coin balance, which continuing and skipping spend.
    /// </summary>
    static int Coins { get { return WeldaNoIAP.Instance.GetCoinAmount(); } }

    static bool Loaded(string scene)
    {
        return Host.RunUntil(() => SceneManager.GetActiveScene().name == scene, 300);
    }

    // The physics engine reports the airplane hitting something (the ground, or an obstacle by default).
    static void Hit(MissionRig rig, string what = "Obstacle")
    {
        // Terrain is the scene's existing object; any other name gets a new child under the rig
        // root with a fresh Collider on each call.
        Collider other = what == "Terrain" ? GameObject.Find("Terrain").GetComponent<Collider>() : Child(what, rig.root.transform).AddComponent<Collider>();
        // The contact sits at the airplane with an upward normal and reaches it through
        // SendMessage, as a physics collision would; one frame then lets the game react.
        var contact = new ContactPoint(rig.motion.transform.position, Vector3.up, null, other);
        rig.motion.gameObject.SendMessage("OnCollisionEnter", new Collision(other, contact));
        Step();
    }

    // ---------------------------------------------------------------- J23 damage and death

    [Fact]
    public void CrashingWithCoinsLeft_ContinuingPaysThemAndThePlaneFliesOnWithFullArmour()
    {
        Exits();
        var rig = Load(r => Add<Radar>("Radar", r.root.transform));
        // Three coins: one continue at the prompt's price of two leaves one.
        WeldaNoIAP.Instance.GiveCoins(3);

        Hit(rig);                                           // scraping an obstacle costs half the armour
        // With Defense as full armour, one obstacle leaves half, the life bar reads 0.5 and the
        // damage smoke starts.
        Assert.Equal(Defense / 2, rig.motion.Life);
        Assert.Equal(0.5f, rig.hud.playerLifeBar.fillAmount, 3);
        Assert.True(rig.motion.damageSmoke.isPlaying);

        Hit(rig, "Terrain");                                // the ground: the airplane is lost
        Assert.False(rig.motion.gameObject.activeSelf);
        Assert.False(rig.hud.canvas.activeSelf);
        // Losing the airplane hides it and the HUD and raises the retry prompt priced at 2 coins,
        // logging Died with mission and plane.
        Assert.True(Prompt.gameObject.activeSelf);
        Assert.Equal("2", Prompt.restoreAmntTxt.text);
        Assert.False(Prompt.skipObj.activeSelf);            // skipping is offered only after failing twice
        Assert.Contains("Game event: Died (" + MissionName + ", " + PlaneName + ")", Host.Logs);

        Seconds(3f);                                        // the prompt waits for the player
        // Three seconds on, the prompt still waits and the mission is neither ended nor logged as
        // failed.
        Assert.True(Prompt.gameObject.activeSelf);
        Assert.Equal(new Vector3(0f, 4f, -20f), rig.follow.cams[0].transform.localPosition);  // the two shakes over
        Assert.False(rig.game.MissionEnded);
        Assert.DoesNotContain("Stage failed", Host.Logs);

        // Continuing leaves 3 - 2 = 1 coin, restores the airplane, HUD and full armour, stops the
        // smoke and runs time at normal speed.
        Prompt.BuyAct();
        Step();
        Assert.Equal(1, Coins);
        Assert.False(Prompt.gameObject.activeSelf);
        Assert.True(rig.motion.gameObject.activeSelf);
        Assert.Equal(Defense, rig.motion.Life);
        Assert.False(rig.motion.damageSmoke.isPlaying);
        Assert.True(rig.hud.canvas.activeSelf);
        Assert.Equal(1f, rig.hud.playerLifeBar.fillAmount);
        Assert.False(rig.game.IsPaused);
        Assert.Equal(1f, Time.timeScale);

        Hit(rig, "Terrain");                                // a moment of invincibility after coming back
        // Right after the continue a terrain hit does no damage; 1.5 seconds later hits count
        // again.
        Assert.Equal(Defense, rig.motion.Life);
        Seconds(1.5f);
        Hit(rig);                                           // hit again: it smokes again
        Assert.True(rig.motion.damageSmoke.isPlaying);
        Hit(rig, "Terrain");
        Assert.True(Prompt.gameObject.activeSelf);
    }

    [Fact]
    public void CrashingWithTooFewCoins_ContinueOnlyWarns_RestartLoadsTheMissionAfresh()
    {
        Exits();
        var rig = Load();
        WeldaNoIAP.Instance.GiveCoins(1);
        Hit(rig, "Terrain");

        // One coin is below the price of two: continuing leaves the prompt up, the airplane down
        // and the coin unspent.
        Prompt.BuyAct();
        Step();
        Assert.True(Prompt.gameObject.activeSelf);
        Assert.False(rig.motion.gameObject.activeSelf);
        Assert.Equal(1, Coins);

        // Restart loads the same mission anew: a new rig becomes Current, with the airplane active
        // at full armour, and no coin is spent.
        Prompt.RestartAct();
        Step(2);
        Assert.NotSame(rig, Current);
        Assert.Equal(Name, SceneManager.GetActiveScene().name);
        Assert.True(Current.motion.gameObject.activeSelf);
        Assert.Equal(Defense, Current.motion.Life);
        Assert.Equal(1, Coins);
    }

    [Fact]
    public void AfterGivingUpTwice_CrashingAgainOffersASkip_ThatMarksTheMissionSkipped()
    {
        Exits();
        // The mission is set as the next one, with id 1, so the skip below has a mission to mark.
        Player.Instance.SetNextMission(ContentMission(1, MissionName));    // chosen on the mission screen
        WeldaNoIAP.Instance.GiveCoins(4);
        // Each pass crashes, refuses the continue and goes back to the mission screen with time
        // restored; two failures in a row are counted.
        for (int i = 0; i < 2; i++)
        {
            Hit(Load(), "Terrain");
            Assert.False(Prompt.skipObj.activeSelf);
            Prompt.DidntBuy();
            Assert.True(Loaded("MissionScreen"));
            Assert.Equal(1f, Time.timeScale);
        }
        Assert.Equal(2, GameEventsManager.Instance.ConsecutiveMissionsFailed);

        // The third crash offers the skip at 4 coins; taking it spends all four, returns to the
        // mission screen and marks mission 1 skipped but not completed.
        Hit(Load(), "Terrain");
        Assert.True(Prompt.skipObj.activeSelf);
        Assert.Equal("4", Prompt.skipAmntTxt.text);
        Prompt.SkipAct();
        Assert.True(Loaded("MissionScreen"));
        Assert.Equal(0, Coins);
        Assert.True(Player.Instance.IsMissionSkipped(1));
        Assert.False(Player.Instance.IsMissionCompleted(1));
    }

    // ---------------------------------------------------------------- J24 pause, options, quit

    static MissionRig LoadWithPauseMenu()
    {
        Exits();
        // The pause menu and its options screen are added to the rig as it is loaded.
        return Load(r => { PauseMenu(r); PauseOptions(r); });
    }

    [Fact]
    public void BackPausesTheMissionAndItsMenuResumesIt()
    {
        var rig = LoadWithPauseMenu();
        // Escape pauses: time scale drops to 0, the pause menu shows, screen input is hidden and
        // the mover stays put for a second.
        Key(KeyCode.Escape);
        Assert.True(rig.game.IsPaused);
        Assert.True(rig.game.inGameMenu.canvasMenu.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.False(rig.ui.screenInput.gameObject.activeSelf);
        Vector3 stopped = rig.mover.transform.position;
        Seconds(1f);
        Assert.Equal(stopped, rig.mover.transform.position);

        // Back resumes at scale 1 with the input restored, and half a second is enough for the
        // mover to move.
        rig.game.inGameMenu.Back();
        Assert.False(rig.game.IsPaused);
        Assert.False(rig.game.inGameMenu.canvasMenu.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(rig.ui.screenInput.gameObject.activeSelf);
        Seconds(0.5f);
        Assert.NotEqual(stopped, rig.mover.transform.position);

        Host.Pause(true);                                   // the phone leaves the game: it pauses too
        Assert.True(rig.game.IsPaused);
        Host.Pause(false);
        Key(KeyCode.Escape);                                // Back on the menu resumes
        Assert.False(rig.game.IsPaused);
    }

    [Fact]
    public void InvertingThePitchInTheInGameOptions_SavesItAndTheStickLiftsTheNoseOnResume()
    {
        var rig = LoadWithPauseMenu();
        Key(KeyCode.Escape);
        rig.game.inGameMenu.Options();
        Assert.True(rig.game.inOptions.optionsCanvas.activeSelf);
        Assert.False(rig.game.inGameMenu.canvasMenu.activeSelf);

        // Back from the options saves invertY as 1 and Sensitivity as 0.8 in PlayerPrefs and
        // returns to the pause menu, not to the mission.
        rig.game.inOptions.invTgl.isOn = true;
        rig.game.inOptions.sensSlider.value = 0.8f;
        rig.game.inOptions.Back();
        Assert.False(rig.game.inOptions.optionsCanvas.activeSelf);
        Assert.True(rig.game.inGameMenu.canvasMenu.activeSelf);        // back on the pause menu
        Assert.Equal(1, PlayerPrefs.GetInt("invertY"));
        Assert.Equal(0.8f, PlayerPrefs.GetFloat("Sensitivity"));

        // After resuming, a finger held at (300, 300) is dragged 200 pixels up; with the pitch
        // inverted the nose lifts, and forward.y above 0.2 means a climb of more than about 11.5
        // degrees after one second.
        rig.game.inGameMenu.Back();
        var grab = new Vector2(300f, 300f);
        Hold(grab);
        Touch(TouchPhase.Moved, grab + new Vector2(0f, 200f));
        Seconds(1f);
        Assert.True(MoverController.Instance.transform.forward.y > 0.2f, "heading " + MoverController.Instance.transform.forward);
    }

    [Fact]
    public void QuittingAsksFirst_NoKeepsThePauseMenu_YesGoesToTheTitle()
    {
        var rig = LoadWithPauseMenu();
        Key(KeyCode.Escape);
        // Quit asks first; No closes the dialog and leaves the mission paused on its menu.
        rig.game.inGameMenu.Quit();
        Assert.True(rig.game.confirmDial.gameObject.activeSelf);
        Assert.Equal("Are you sure?", rig.game.confirmDial.msgTxt.text);

        rig.game.confirmDial.No();
        Assert.False(rig.game.confirmDial.gameObject.activeSelf);
        Assert.True(rig.game.inGameMenu.canvasMenu.activeSelf);
        Assert.True(rig.game.IsPaused);

        // Yes loads the title screen and logs QuitMission, and time scale is back to 1 within 300
        // frames.
        rig.game.inGameMenu.Quit();
        rig.game.confirmDial.Yes();
        Assert.True(Loaded("TitleScreen"));
        Assert.Contains("Game event: QuitMission (" + MissionName + ", " + PlaneName + ")", Host.Logs);
        Assert.True(Host.RunUntil(() => Time.timeScale == 1f, 300));
    }
}
