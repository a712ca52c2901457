// Survival (job J27): waves of enemies, each cleared wave shown in its window, the last wave completing the mission,
// through the mission scene of MissionScenes with a survival mission in it.
using System.Linq;
using Survival;
using UnityEngine;
using Xunit;
using static MissionScenes;

public class SurvivalTests : GameTest
{
    // The enemies still fighting (a destroyed one falls for a while before it is gone).
    static DamageReceiver[] Enemies
    {
        get { return GameObject.FindGameObjectsWithTag("Enemy").Select(e => e.GetComponent<DamageReceiver>()).Where(e => e.HitPointsLeft > 0f).ToArray(); }
    }

    // The given number of enemies is hit for all their hit points, one after the other.
    static void DestroyEnemies(int count)
    {
        foreach (DamageReceiver enemy in Enemies.Take(count))
        {
            enemy.ApplyDamage(EnemyHitPoints);
            Step();
        }
    }

    [Fact]
    public void ClearingEachWave_ShowsItCleared_TheNextComesAfterTheWindow_AndTheLastWaveWinsTheMission()
    {
        StateKeeper.Instance.SetGameMode(StateKeeper.gameMode.SURVIVAL);
        SurvivalManager survival = null;
        EndMission end = null;
        int newWaves = 0, lastStands = 0;
        var rig = Load(r =>
        {
            Player.Instance.SetNextMission(r.mission);
            Compass(r);
            end = Results(r);
            GameObject tank = Bunker(Assets, "Tank", Vector3.zero).gameObject;
            survival = Waves(r, SurvivalWave(2f, tank, 2), SurvivalWave(1f, tank, 1));
            survival.onNewWave.AddListener(() => newWaves++);
            survival.onLastStand.AddListener(() => lastStands++);
        });
        Assert.Equal("01/02", survival.currentWaveText.text);
        Seconds(1.5f);
        Assert.Empty(Enemies);
        Seconds(1f);
        Assert.Equal(2, Enemies.Length);
        Assert.Equal("0/2", survival.currentEnemiesText.text);
        Seconds(0.5f);
        Assert.Equal(1, newWaves);
        Assert.Equal(0, lastStands);

        DestroyEnemies(1);
        Assert.Equal("1/2", survival.currentEnemiesText.text);
        DestroyEnemies(1);
        Assert.Equal("2/2", survival.currentEnemiesText.text);
        Assert.True(RunUntil(() => survival.scoreWnd.gameObject.activeSelf, 4f));
        Assert.Equal("Wave 1 / 2 Cleared", survival.scoreWnd.title.text);
        Assert.Equal("2\n100%", survival.scoreWnd.rightBlock.text);
        Assert.False(survival.waveProgressObj.activeSelf);
        Seconds(3f);
        Assert.Empty(Enemies);                              // the next wave waits for the window
        Assert.False(rig.game.MissionEnded);

        survival.scoreWnd.Close();
        Assert.Equal("02/02", survival.currentWaveText.text);
        Seconds(1.6f);
        Assert.Single(Enemies);
        Assert.Equal("0/1", survival.currentEnemiesText.text);
        Assert.Equal(1, lastStands);

        DestroyEnemies(1);
        Assert.True(RunUntil(() => survival.scoreWnd.gameObject.activeSelf, 4f));
        Assert.Equal("Wave 2 / 2 Cleared", survival.scoreWnd.title.text);
        Assert.False(rig.game.MissionEnded);
        survival.scoreWnd.Close();
        Assert.True(rig.game.MissionEnded);
        Assert.True(Player.Instance.CurrentMission.success);

        Assert.True(RunUntil(() => end.touchToProceedElements.gameObject.activeSelf, 20f));
        Assert.EndsWith("3/3", end.statsNamesTexts[0].text);
        Assert.True(Player.Instance.IsMissionCompleted(rig.mission.missionID));
    }
}
