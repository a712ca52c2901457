// Failing and finishing a mission (jobs J25 failure: time out, leaving the area, losing the defended target, with the
// retry prompt; J26 results: score, rank, progress saved, new content, campaign end), through the mission scene of
// MissionScenes with its results screen.
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static MissionScenes;

public class FailureAndResultsTests : GameTest
{
    /// <summary>
    /// The name of the second content mission, which winning the first unlocks; the unlock popup
    /// must show it.
    /// </summary>
    const string NextMission = "Operation Next";

    /// <summary>
    /// The results screen is assigned inside Play's placement, so it is only valid after Play has
    /// loaded the scene.
    /// </summary>
    EndMission end;

    // The mission chosen in the menus, with its results screen; place adds what the test needs.
    MissionRig Play(System.Action<MissionRig> place = null)
    {
        Exits();
        return Load(r =>
        {
            // The rig's mission becomes the player's next mission before the pause menu, compass
            // and results are placed.
            Player.Instance.SetNextMission(r.mission);
            PauseMenu(r);
            Compass(r);
            end = Results(r);
            if (place != null) place(r);
        });
    }

    static bool Loaded(string scene)
    {
        // Waits for the named scene to become active; false if it does not within the limit.
        return Host.RunUntil(() => SceneManager.GetActiveScene().name == scene, 300);
    }

    // The failure banner, then the question whether to retry.
    bool RetryAsked(MissionRig rig)
    {
        // Waits up to 15 seconds for the confirm dialog. The failure banner must be showing too,
        // and the prompt must read "Retry?".
        return RunUntil(() => rig.game.confirmDial.gameObject.activeSelf, 15f)
            && end.missionFailed.gameObject.activeSelf && rig.game.confirmDial.msgTxt.text == "Retry?";
    }

    // ---------------------------------------------------------------- J25 failure

    [Fact]
    public void RunningOutOfTime_FailsTheMission_AndRetryingStartsItAgain()
    {
        // The clock with 0 and 3 must still be running at 2.5 seconds and run out by 3.5.
        var rig = Play(r => Clock(r, 0, 3));
        Seconds(2.5f);
        Assert.False(rig.game.MissionEnded);
        Seconds(1f);
        Assert.True(rig.game.MissionEnded);
        Assert.False(Player.Instance.CurrentMission.success);
        Assert.Contains("Game event: MissionFailed (" + MissionName + ", " + PlaneName + ")", Host.Logs);

        Assert.True(RetryAsked(rig));
        // Answering Yes reloads: two steps later Current is a new rig that has not ended, and its
        // clock fails it again 3.5 seconds on.
        rig.game.confirmDial.Yes();
        Step(2);
        Assert.NotSame(rig, Current);
        Assert.False(Current.game.MissionEnded);
        Assert.Contains("Game event: RetriedMissionFailed (" + MissionName + ", " + PlaneName + ")", Host.Logs);
        Seconds(3.5f);
        Assert.True(Current.game.MissionEnded);             // the clock starts again from the top
    }

    [Fact]
    public void WithTheClockPlacedTwice_RunningOutOfTime_StopsAndHidesIt()
    {
        TimeCountDown clock = null;
        // Two clocks in one scene; only the first is kept, to check that its text is hidden once
        // time is up.
        var rig = Play(r => { clock = Clock(r, 0, 3); Clock(r, 0, 3); });
        Assert.True(RunUntil(() => rig.game.MissionEnded, 4f));
        var text = (UITextInstance)typeof(TimeCountDown).GetField("text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(clock);
        Assert.True(text.hidden);
    }

    [Fact]
    public void LeavingTheArea_WarnsAndComingBackInTimeCancels_ButStayingOutAbortsTheMission()
    {
        MissionArea area = null;
        Collider body = null;
        // Trigger messages are sent by hand with the player's collider, so no real flight across
        // the edge is needed.
        var rig = Play(r => { area = Area(r, 2, 3); body = PlayerBody(r); });

        area.SendMessage("OnTriggerExit", body);
        Assert.True(rig.hud.warning.activeSelf);
        Assert.True(area.GetComponent<AudioSource>().isPlaying);
        // Four seconds out is past the first alert. Coming back clears the warning and the sound,
        // and 8 quiet seconds without an end show the countdown was cancelled.
        Seconds(4f);
        area.SendMessage("OnTriggerEnter", body);           // back after the first alert
        Assert.False(rig.hud.warning.activeSelf);
        Assert.False(area.GetComponent<AudioSource>().isPlaying);
        Seconds(8f);
        Assert.False(rig.game.MissionEnded);

        area.SendMessage("OnTriggerExit", body);
        // Out again: still running at 5.5 seconds, ended by 6.5.
        Seconds(5.5f);
        Assert.False(rig.game.MissionEnded);
        Seconds(1f);
        Assert.True(rig.game.MissionEnded);                 // two alerts, three seconds apart: aborted
        Assert.True(RetryAsked(rig));
        rig.game.confirmDial.No();
        // Answering No sends the game to MissionScreen.
        Assert.True(Loaded("MissionScreen"));
        Assert.Contains("Game event: DidNotRetriedMissionFailed (" + MissionName + ", " + PlaneName + ")", Host.Logs);
    }

    [Fact]
    public void BombsOnTheDefendedConvoy_DrainItsLifeBar_AndLosingItFailsTheMission()
    {
        DeffendTarget convoy = null;
        // The convoy has 100 life. One bomb of 40 leaves 60, a fill of 0.6; two leave 20; the
        // third, 120 in all, destroys it.
        var rig = Play(r => convoy = Ally(r, "Convoy", 100));
        var bomb = EnemyBomb(40);
        Seconds(0.5f);
        Assert.Equal("Convoy", rig.hud.tgtNameText.text);
        Assert.True(rig.hud.tgtLifeBarObj.activeSelf);

        for (int i = 0; i < 3; i++)
        {
            // Each bomb is a copy 30 above the convoy. A Step lets it start, then a collision with
            // the convoy's collider is sent by hand.
            var dropped = Object.Instantiate(bomb.gameObject, convoy.transform.position + Vector3.up * 30f, Quaternion.identity);
            Step();
            var ground = convoy.GetComponent<Collider>();
            dropped.SendMessage("OnCollisionEnter", new Collision(ground, new ContactPoint(convoy.transform.position, Vector3.up, null, ground)));
            Step();
            // The bomb must be destroyed by its own impact.
            Assert.True(dropped == null);
            if (i == 0) Assert.Equal(0.6f, rig.hud.tgtLifeBar.fillAmount, 3);
            if (i < 2) Assert.False(rig.game.MissionEnded);
        }
        Assert.True(rig.game.MissionEnded);
        Assert.True(Player.Instance.CurrentMission.failedToProtectedTarget);
        Assert.True(RetryAsked(rig));
    }

    [Fact]
    public void RammingTheDefendedConvoy_LosesItAndThePlane_AndTheRetryPromptComesWithoutAskingForCoins()
    {
        DeffendTarget convoy = null;
        Collider body = null;
        // With destroyOnPlayerCol set, the player's touch destroys the convoy.
        var rig = Play(r => { convoy = Ally(r, "Convoy", 100); convoy.destroyOnPlayerCol = true; body = PlayerBody(r); });
        // Three coins given first; an unchanged count at the end shows that no coin was spent and
        // the coin continue offer never came.
        WeldaNoIAP.Instance.GiveCoins(3);
        Seconds(0.5f);

        convoy.SendMessage("OnTriggerEnter", body);
        Step();
        Assert.False(convoy.gameObject.activeSelf);
        Assert.False(rig.motion.gameObject.activeSelf);
        Assert.True(rig.game.MissionEnded);
        Assert.False(IngameRetryCoins.Instance.gameObject.activeSelf);   // continuing cannot save a lost mission
        Assert.True(RetryAsked(rig));
        Assert.Equal(3, WeldaNoIAP.Instance.GetCoinAmount());
    }

    // ---------------------------------------------------------------- J26 results

    // The player touches the screen (the touch reads as the mouse button, as on the phone).
    static void TouchScreen()
    {
        // Press and release at one point, each followed by a Step, so the down and the up fall in
        // separate frames.
        Host.SetMouse(new Vector3(400f, 300f, 0f), true);
        Step();
        Host.SetMouse(new Vector3(400f, 300f, 0f), false);
        Step();
    }

    // The mission with the game's content (it unlocks the next mission), two enemies on the flight path or, with
    // onlyTarget, the target ahead and a guard elsewhere; the results pay bonuses for kills, streak and armour.
    MissionRig PlayToWin(bool onlyTarget = false, System.Action<MissionRig> place = null)
    {
        Mission first = ContentMission(1, MissionName), next = ContentMission(2, NextMission, 1);
        return Play(r =>
        {
            NewContent(first, next);
            var target = Bunker(r.root.transform, "Tower", new Vector3(0f, Altitude, 300f)).GetComponent<DamageReceiver>();
            target.isMissionTarget = onlyTarget;
            // With onlyTarget the Mast moves 600 right and 3000 ahead, off the line of fire, so
            // only the tower is shot and half the enemies are killed.
            Bunker(r.root.transform, "Mast", onlyTarget ? new Vector3(600f, 15f, 3000f) : new Vector3(0f, Altitude, 600f));
            // Fixed reward and bonuses let the first results test compute the exact total.
            r.mission.reward = 2000;
            end.enemiesKilledBonus = 1000;
            end.killstreakBonus = 100;
            end.remainingArmorBonus = 500;
            if (place != null) place(r);
        });
    }

    // Shoots until the mission is won, then waits for the results to finish showing.
    bool ShootUntilResults(MissionRig rig)
    {
        Hold(On(rig.screenInput.machinegunPos));
        bool won = RunUntil(() => rig.game.MissionEnded, 10f);
        Release(On(rig.screenInput.machinegunPos));
        // Either the touch prompt or the unlock popup ends the wait; when an unlock is due, the
        // popup comes first and the prompt stays hidden.
        return won && RunUntil(() => end.touchToProceedElements.gameObject.activeSelf || UnlockShown, 30f);
    }

    static NewMission Unlocked { get { return Object.FindObjectOfType<NewMission>(); } }

    static bool UnlockShown { get { return Unlocked != null && Unlocked.contentObj.activeSelf; } }

    [Fact]
    public void WinningUnhurtWithEveryKill_ScoresTheTopRank_SavesIt_AndShowsTheMissionItUnlocks()
    {
        var rig = PlayToWin();
        Assert.True(ShootUntilResults(rig));
        // Kill bonus 1000, plus the score earned in flight, plus 100 per step of the best
        // multiplier, plus 2 × 500, plus the 2000 reward. A score of 100 and a multiplier of 2
        // would give 4300, "$4,300.00" in a culture with comma groups.
        int total = 1000 + rig.score.TotalMissionScore + 100 * rig.score.MaxMultiplier + 2 * 500 + 2000;
        Assert.Equal("$" + total.ToString("N2"), end.statsScoresTexts[5].text);
        Assert.Equal(total, Player.Instance.Score);
        // The results show RANK_4, the rank stored for mission 1, and the GotFiveStar event is
        // logged.
        Assert.EndsWith("RANK_4", end.rankText.text);
        Assert.Equal(4, Player.Instance.MissionRank(1));
        Assert.Contains("Game event: GotFiveStar", Host.Logs);

        Assert.True(UnlockShown);
        Assert.Equal(NextMission, Unlocked.messageTxt.text);
        Assert.False(end.touchToProceedElements.gameObject.activeSelf);
        Seconds(1.5f);
        // After 1.5 seconds the popup's button closes it, and only then does the touch prompt
        // appear.
        Unlocked.ButtonAction();
        Assert.False(UnlockShown);
        Assert.True(end.touchToProceedElements.gameObject.activeSelf);
        TouchScreen();
        Assert.True(Loaded("MissionScreen"));

        // Rank, score and completion must survive Relaunch and a fresh LoadStatus, not only live
        // in memory.
        Relaunch();
        Player.Instance.LoadStatus();
        Assert.True(Player.Instance.IsMissionCompleted(1));
        Assert.Equal(4, Player.Instance.MissionRank(1));
        Assert.Equal(total, Player.Instance.Score);
        Assert.Equal(1, Player.Instance.MissionsCompleted);
    }

    [Fact]
    public void ReplayingItHurtWithTheTargetOnly_ShowsALowRankButKeepsTheBest_AndTheUnlockIsNotShownAgain()
    {
        Assert.True(ShootUntilResults(PlayToWin()));
        Seconds(1.5f);
        Unlocked.ButtonAction();
        TouchScreen();
        Assert.True(Loaded("MissionScreen"));

        var rig = PlayToWin(true);
        rig.motion.ApplyDamage(60f);                        // an enemy missile hit: 40% armour left
        Assert.True(ShootUntilResults(rig));
        Assert.EndsWith("RANK_0", end.rankText.text);       // half the enemies, under half the armour
        Assert.True(end.touchToProceedElements.gameObject.activeSelf);
        Assert.False(UnlockShown);
        // The stored best rank stays 4 although this run showed 0, and MissionsCompleted rises to
        // 2 with the second win.
        Assert.Equal(4, Player.Instance.MissionRank(1));
        Assert.Equal(2, Player.Instance.MissionsCompleted);
    }

    [Fact]
    public void WinningTheCampaignsLastMission_PlaysTheEndingFirst_AndMarksTheCampaignCompleted()
    {
        // The campaign is set before loading; its name must appear in the FinishedCampaign event.
        Player.Instance.CurrentCampaignID = "Camp_Basic";
        Player.Instance.CurrentCampaignName = "Basic Training";
        EndingSequence ending = null;
        var rig = PlayToWin(false, r => ending = Ending(r, end));
        Hold(On(rig.screenInput.machinegunPos));
        // The ending canvas comes up while the results canvas is hidden, and the campaign is
        // already marked completed.
        Assert.True(RunUntil(() => ending.canvas.activeSelf, 20f));
        Release(On(rig.screenInput.machinegunPos));
        Assert.True(Player.Instance.IsCurrentCampaignCompleted);
        Assert.Contains("Game event: FinishedCampaign (Basic Training)", Host.Logs);
        Assert.True(ending.panel.activeSelf);
        Assert.False(end.canvas.activeSelf);

        // The touch text being filled marks the end of the ending's texts; its panel is gone by
        // then.
        Assert.True(RunUntil(() => ending.touchText.text != "", 20f));
        Assert.False(ending.panel.activeSelf);
        Assert.Equal("The war is over.", ending.texts[0].text);
        Assert.Equal("Welcome home.", ending.texts[1].text);
        TouchScreen();
        // The touch closes the ending and brings back the results, which then go on to the unlock
        // popup. The stored rank is still 4.
        Assert.False(ending.canvas.activeSelf);
        Assert.True(end.canvas.activeSelf);
        Assert.True(RunUntil(() => UnlockShown, 10f));
        Assert.Equal(4, Player.Instance.MissionRank(1));
    }
}
