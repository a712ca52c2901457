// J9, the hangar: the briefing's slides and their skip; take off (asked first when the airplane carries no ammo),
// the player saved, the loading screen's tip and the mission's scene.
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static HangarScenes;

public class HangarTests : GameTest
{
    readonly HangarScenes scenes;

    /// <summary>
    /// xUnit builds a new instance of the class for each fact, so every test starts with a profile
    /// and a mission already picked through this constructor.
    /// </summary>
    public HangarTests()
    {
        scenes = new HangarScenes();
        scenes.PickProfileAndMission();
    }

    /// <summary>
    /// The name is read again on each access, so the RunUntil conditions below see the scene change
    /// as soon as it happens.
    /// </summary>
    static string Scene { get { return SceneManager.GetActiveScene().name; } }

    [Fact]
    public void WatchingTheBriefingAndTakingOffFliesTheMissionAfterATip()
    {
        SceneManager.LoadScene("Hangar");
        // The null check comes first in the && so that briefMsg is never read before the briefing
        // screen exists.
        Assert.True(Host.RunUntil(() => BriefingScreen.Instance != null && BriefingScreen.Instance.briefMsg.text == Briefing1, 600));
        Assert.True(Host.RunUntil(() => AirplaneStore.Instance.select.gameObject.activeSelf, 900));

        Click(AirplaneStore.Instance.select);
        // Selecting the airplane opens the weapons store, where the missile rack shows three of
        // six.
        Assert.True(Host.RunUntil(() => WeaponsStoreOpen, 60));
        Assert.Equal("03 / 06", WeaponsStore.Instance.wpnTexts[MissileRack].text);
        Click(scenes.takeOff);

        Assert.True(Host.RunUntil(() => Scene == "LoadingScreen", 300));
        // One more step after the loading scene becomes active, so that Loading has set its tip
        // text before the test reads it.
        Host.Step();
        Assert.Contains(Object.FindObjectOfType<Loading>().text.text, Tips);
        Assert.True(Host.RunUntil(() => Scene == MissionScene, 600));
        // The mission starts with the three missiles the store showed as "03 / 06" before take
        // off.
        Assert.Equal(3, WeaponManager.Weapons[MissileRack].amount);
    }

    [Fact]
    public void SkippingTheBriefingGoesStraightToTheAirplaneStore()
    {
        SceneManager.LoadScene("Hangar");
        Host.Step(3);
        // The briefing is skipped three times, with one step after each click so that every click
        // is handled before the next one.
        for (int i = 0; i < 3; i++)
        {
            Click(scenes.skip);
            Host.Step();
        }

        Assert.True(AirplaneStore.Instance.canvas.activeSelf);
        Assert.False(BriefingScreen.Instance.canvas.activeSelf);
        Assert.Contains("Game event: SkippedBreafing", Host.Logs);
    }

    [Fact]
    public void TakingOffWithNoAmmoAsksFirstThenSavesThePlayerAndLeaves()
    {
        scenes.EnterStore();
        scenes.Browse(Affordable);
        Click(AirplaneStore.Instance.buy);
        Assert.True(Host.RunUntil(() => WeaponsStoreOpen, 60));

        Click(scenes.takeOff);
        // Sixty steps pass, and the scene is still the hangar, because an airplane with no ammo
        // asks for confirmation instead of taking off.
        Host.Step(60);
        Assert.True(Hangar.Instance.confirmCanvas.activeSelf);
        Assert.Equal("Hangar", Scene);

        Click(scenes.takeOffAnyway);
        Assert.True(Host.RunUntil(() => Scene == "LoadingScreen", 300));
        Assert.Contains("Game event: WentToMissionWithoutAmmo", Host.Logs);

        // After the relaunch, LoadStatus reads the saved player back: the bought slot is kept, and
        // the score is the starting money minus the price of that airplane.
        Relaunch();
        Player.Instance.LoadStatus();
        Assert.Equal(Affordable, Player.Instance.SlotIndex);
        Assert.Equal(StartingMoney - AffordablePrice, Player.Instance.Score);
    }
}
