// J7 campaign choice, J8 mission choice (the carousel and the globe).
using System.Linq;
using MELVOLIO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static MenuChoiceScenes;

public class CampaignAndMissionChoiceTests : GameTest
{
    /// <summary>
    /// Each test starts with the mission-choice scenes registered, since xUnit runs the constructor
    /// before every test.
    /// </summary>
    public CampaignAndMissionChoiceTests()
    {
        RegisterMissionMenus();
    }

    static string[] MissionTitles()
    {
        // Titles in the order Items returns the list items; empty while no campaign's missions are
        // listed.
        return Items<MissionLayoutListItem>().Select(i => i.title.text).ToArray();
    }

    static CampButtom Campaign(int index)
    {
        // The carousel here has four campaigns: 0 and 1 open, 2 locked behind campaign 0, 3 sold
        // in the store.
        return Items<CampButtom>()[index];
    }

    static bool ReachesHangar()
    {
        return Host.RunUntil(() => SceneManager.GetActiveScene().name == HangarScene, 400);
    }

    // ---- J7 campaign choice ----
    [Fact]
    public void ChoosingAnOpenCampaign_ListsItsMissionsInTheCarousel()
    {
        ComeFromTitle(StateKeeper.gameMode.CAMPAIGN);
        Open(Carousel);
        Assert.Equal(4, Items<CampButtom>().Length);
        // Campaign 0 shows as open with none of its three missions done, campaign 2 as locked;
        // picking 0 closes the campaign canvas, lists its missions and logs the choice.
        Assert.True(Campaign(0).unlockedObjs.activeSelf);
        Assert.Equal("0/3", Campaign(0).mAccompTxt.text);
        Assert.True(Campaign(2).lockedObjs.activeSelf);

        Pick(Campaign(0));

        Assert.False(Shown("Campaign Canvas"));
        Assert.Equal(new[] { "Oasis Raid", "Pipeline Guard", "Dune Sweep" }, MissionTitles());
        Assert.Contains("Game event: ChoosedCampaign (Desert Storm)", Host.Logs);
    }

    [Fact]
    public void ACampaignOpensOnlyAfterTheCampaignItRequiresIsCompleted()
    {
        ComeFromTitle(StateKeeper.gameMode.CAMPAIGN);
        Open(Carousel);

        // A locked campaign keeps the canvas open and lists nothing.
        Pick(Campaign(2));
        Assert.True(Shown("Campaign Canvas"));
        Assert.Empty(MissionTitles());

        // Campaign 0 is picked first so it is the chosen campaign when SetCampaignCompleted runs;
        // coming from the title again rebuilds the carousel, where campaign 2 now opens.
        Pick(Campaign(0));
        Player.Instance.SetCampaignCompleted();   // as the results of the campaign's last mission do
        ComeFromTitle(StateKeeper.gameMode.CAMPAIGN);
        Open(Carousel);
        Assert.True(Campaign(2).unlockedObjs.activeSelf);
        Pick(Campaign(2));

        Assert.Equal(new[] { "Ice Shelf" }, MissionTitles());
    }

    [Fact]
    public void BuyingTheStoreCampaign_WhenThePaymentIsDeclined_LeavesItLocked()
    {
        ComeFromTitle(StateKeeper.gameMode.CAMPAIGN);
        Open(Carousel);
        var advanced = Campaign(3);
        Assert.True(advanced.lockedObjs.activeSelf);

        // Picking the store campaign starts a purchase logged with its product id; the payment is
        // declined, so it stays locked, no waiting screen is left up and no missions are listed.
        Pick(advanced);

        Assert.Contains("Game event: BeginIapPurchese (camp_advanced_edition)", Host.Logs);
        Assert.True(advanced.lockedObjs.activeSelf);
        Assert.False(advanced.unlockedObjs.activeSelf);
        Assert.False(Shown("Waiting Store"));
        Assert.Empty(MissionTitles());
    }

    [Fact]
    public void SurvivalMode_GoesStraightToTheOnlySurvivalCampaign()
    {
        // Survival skips the campaign canvas for its single campaign, and its mission shows an
        // empty reward text.
        ComeFromTitle(StateKeeper.gameMode.SURVIVAL);
        Open(Carousel);

        Assert.False(Shown("Campaign Canvas"));
        Assert.Equal(new[] { "Last Stand" }, MissionTitles());
        Assert.Equal("", Items<MissionLayoutListItem>()[0].rewardTxt.text);
    }

    [Fact]
    public void ComingBackFromTheHangar_ReopensTheChosenCampaignsMissions()
    {
        ComeFromTitle(StateKeeper.gameMode.CAMPAIGN);
        Open(Carousel);
        Pick(Campaign(1));
        Pick(Items<MissionLayoutListItem>()[0]);
        Assert.True(ReachesHangar());

        // Opening the carousel after the hangar skips the canvas and lists campaign 1's missions
        // again.
        Open(Carousel);

        Assert.False(Shown("Campaign Canvas"));
        Assert.Equal(new[] { "Island Hop" }, MissionTitles());
    }

    // ---- J8 mission choice ----
    [Fact]
    public void PickingAMissionInTheCarousel_LoadsTheHangarForIt()
    {
        ComeFromTitle(StateKeeper.gameMode.CAMPAIGN);
        Open(Carousel);
        Pick(Campaign(0));
        var oasis = Items<MissionLayoutListItem>()[0];
        // The reward uses the N0 format, so its digit grouping follows the current culture: 1500
        // reads 1,500 under en-US.
        Assert.Equal("Reward: $" + 1500.ToString("N0"), oasis.rewardTxt.text);
        Assert.Equal("Type: Attack", oasis.typeTxt.text);
        Assert.Equal("Easy", oasis.progressTxt.text);

        // Picking an open mission loads the hangar, makes it the next mission and logs the choice.
        Pick(oasis);

        Assert.True(ReachesHangar());
        Assert.Equal(101, Player.Instance.NextMissionID);
        Assert.Contains("Game event: ChoosedMission (Oasis Raid)", Host.Logs);
    }

    [Fact]
    public void ALockedMission_OnlyBlinks_UntilItsPrerequisiteIsWon()
    {
        ComeFromTitle(StateKeeper.gameMode.CAMPAIGN);
        Open(Carousel);
        Pick(Campaign(0));
        var guard = Items<MissionLayoutListItem>()[1];
        // Mission 1 needs mission 0 won; until then picking it keeps the carousel up even after
        // 100 frames.
        Assert.Equal("Mission Locked", guard.progressTxt.text);
        Assert.True(guard.lockedImg.enabled);

        Pick(guard);
        Host.Step(100);
        Assert.Equal(Carousel, SceneManager.GetActiveScene().name);

        Pick(Items<MissionLayoutListItem>()[0]);
        Assert.True(ReachesHangar());
        // The result is added as winning mission 0 would add it; reopened, mission 0 shows
        // completed with its rank badge, and mission 1 opens and leads on to the hangar.
        Player.Instance.AddMissionResult(new MissionResult { success = true, rank = 3 });   // the won mission's results
        Open(Carousel);
        var items = Items<MissionLayoutListItem>();
        Assert.Equal("Mission Completed", items[0].progressTxt.text);
        Assert.Equal("rank 3", items[0].badgeImg.sprite.name);
        Assert.False(items[1].lockedImg.enabled);
        Pick(items[1]);

        Assert.True(ReachesHangar());
        Assert.Equal(102, Player.Instance.NextMissionID);
    }

    [Fact]
    public void AMissionWhosePrerequisiteWasSkippedWithCoins_IsOpen()
    {
        ComeFromTitle(StateKeeper.gameMode.CAMPAIGN);
        Open(Carousel);
        Pick(Campaign(0));
        Pick(Items<MissionLayoutListItem>()[0]);
        Assert.True(ReachesHangar());
        // Mission 0 is made current and then skipped; it still reads Easy rather than completed,
        // yet mission 1 is no longer locked.
        Player.Instance.NewMission("Oasis Raid", "Falcon", "");
        Player.Instance.SkippedMission();   // what paying coins to skip the mission does

        Open(Carousel);

        var items = Items<MissionLayoutListItem>();
        Assert.Equal("Easy", items[0].progressTxt.text);
        Assert.False(items[1].lockedImg.enabled);
    }

    [Fact]
    public void TappingAMissionOnTheGlobe_ThenItsSelectButton_LoadsTheHangarForIt()
    {
        ComeFromTitle(StateKeeper.gameMode.CAMPAIGN);
        Open(Globe);
        Pick(Campaign(0));
        var oasis = Items<MissionInfo>()[0];
        Assert.False(oasis.dialog.activeSelf);

        // On the globe a tap on the mission's map spot opens its dialog, whose select button then
        // loads the hangar.
        Tap(oasis.mapSpot.transform);
        Assert.True(oasis.dialog.activeSelf);
        Assert.Equal("Oasis Raid", oasis.missionName.text);
        Tap(oasis.selectMissison.transform);

        Assert.True(ReachesHangar());
        Assert.Equal(101, Player.Instance.NextMissionID);
    }

    [Fact]
    public void AMissionNameLongerThanItsGlobeLabel_WrapsBetweenItsWords()
    {
        StateKeeper.Instance.lang = "pt-BR";   // a player who chose Portuguese
        ComeFromTitle(StateKeeper.gameMode.CAMPAIGN);
        Open(Globe);
        var desert = Items<GameContentController>()[0].specialMissionFree.campaigns[0];
        // wrapWidth is set on the prefab's MissionInfo before the campaign is picked, so the items
        // made from it wrap at 12 characters. Each word keeps its trailing space: "Varredura " is
        // 10 characters and adding "nas " would make 14, so the line breaks before "nas", and "nas
        // Dunas " fits in 10.
        desert.infoContainerPrefab.GetComponent<MInfoContainer>().mInfoPref.GetComponent<MissionInfo>().missionName.wrapWidth = 12;
        Pick(Campaign(0));

        Assert.Equal("Varredura \nnas Dunas ", Items<MissionInfo>()[2].missionName.text);
    }

    [Fact]
    public void ALockedMissionOnTheGlobe_RefusesItsSelectButton()
    {
        ComeFromTitle(StateKeeper.gameMode.CAMPAIGN);
        Open(Globe);
        Pick(Campaign(0));
        var guard = Items<MissionInfo>()[1];
        Assert.Equal("Mission Locked", guard.progressTxt.text);

        // Select on a locked mission's dialog is refused: after 60 frames the globe is still the
        // active scene and NextMissionID is still 0.
        Tap(guard.mapSpot.transform);
        Tap(guard.selectMissison.transform);
        Host.Step(60);

        Assert.Equal(Globe, SceneManager.GetActiveScene().name);
        Assert.Equal(0, Player.Instance.NextMissionID);
    }
}
