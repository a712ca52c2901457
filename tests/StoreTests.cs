// J10 airplane store (browse, buy with enough and too little money, a locked airplane's requisites, select),
// J11 renting an airplane with coins for a number of missions, J12 weapons store (ammo bought and sold per slot, saved).
using UnityEngine;
using Xunit;
using static HangarScenes;

public class StoreTests : GameTest
{
    /// <summary>
    /// Replaced on each Launch, so after Relaunch the test drives a fresh HangarScenes instead of
    /// the one from before the restart.
    /// </summary>
    HangarScenes scenes;

    /// <summary>
    /// xUnit builds a new instance for every fact, so each test begins with a profile and a mission
    /// already picked.
    /// </summary>
    public StoreTests()
    {
        Launch();
    }

    /// <summary>
    /// Called again after Relaunch in the ammo test, so that test reaches the store the same way it
    /// did before the restart.
    /// </summary>
    void Launch()
    {
        scenes = new HangarScenes();
        scenes.PickProfileAndMission();
    }

    /// <summary>
    /// Store and Weapons read the singletons on every access, so after a relaunch they point at the
    /// current instances.
    /// </summary>
    static AirplaneStore Store { get { return AirplaneStore.Instance; } }
    static WeaponsStore Weapons { get { return WeaponsStore.Instance; } }

    /// <summary>
    /// Leaves the weapons store open on the airplane just bought, whose missile rack the first test
    /// shows starting at "00 / 08".
    /// </summary>
    void BuyAffordable()
    {
        scenes.EnterStore();
        scenes.Browse(Affordable);
        Click(Store.buy);
        // RunUntil waits up to the given bound, here 60, and returns false if the weapons store
        // never opens, failing the assert instead of hanging.
        Assert.True(Host.RunUntil(() => WeaponsStoreOpen, 60));
    }

    // J10

    [Fact]
    public void BuyingAnAffordableAirplanePaysForItAndOpensItsWeapons()
    {
        scenes.EnterStore();
        scenes.Browse(Affordable);
        Assert.True(Store.buy.gameObject.activeSelf);

        Click(Store.buy);
        // Score holds the player's money, so buying leaves StartingMoney minus AffordablePrice.
        Assert.Equal(StartingMoney - AffordablePrice, Player.Instance.Score);
        Assert.True(Host.RunUntil(() => WeaponsStoreOpen, 60));
        Assert.Equal(Affordable, Hangar.Instance.SlotIndex);
        Assert.Equal("00 / 08", Weapons.wpnTexts[MissileRack].text);
    }

    [Fact]
    public void TappingBuyTwiceChargesTheAirplaneOnce()
    {
        scenes.EnterStore();
        scenes.Browse(Affordable);
        Click(Store.buy);
        // The step between the two taps lets the first purchase take effect, so the second tap
        // meets an airplane already bought.
        Host.Step();
        Click(Store.buy);

        Assert.Equal(StartingMoney - AffordablePrice, Player.Instance.Score);
    }

    [Fact]
    public void BuyingTooDearAnAirplaneKeepsTheMoneyAndFlashesIt()
    {
        scenes.EnterStore();
        scenes.Browse(Expensive);
        Click(Store.buy);
        Host.Step();

        // A red money text is the flash shown when the price is more than Score.
        Assert.Equal(Color.red, Store.moneyText.color);
        Assert.Equal(StartingMoney, Player.Instance.Score);
        Assert.False(Hangar.Instance.AlreadyHave(Expensive));
        Assert.True(Store.canvas.activeSelf);
    }

    [Fact]
    public void TryingToBuyALockedAirplaneShowsTheMissionItNeeds()
    {
        scenes.EnterStore();
        scenes.Browse(Locked);
        Click(Store.buy);
        Host.Step();

        Assert.True(Store.planeLockedWindow.contentObj.activeSelf);
        Assert.Contains("Harbor Strike", Store.planeLockedWindow.messageTxt.text);
        Assert.Equal(StartingMoney, Player.Instance.Score);
        Assert.False(Hangar.Instance.AlreadyHave(Locked));
    }

    // J11

    [Fact]
    public void RentingAnAirplaneWithCoinsLastsItsNumberOfMissions()
    {
        WeldaNoIAP.Instance.GiveCoins(50);
        scenes.EnterStore();
        scenes.Browse(Rental);
        Click(Store.rent);
        // The coins are taken at the tap, before the weapons store has opened.
        Assert.Equal(50 - RentCoins, WeldaNoIAP.Instance.GetCoinAmount());
        Assert.True(Host.RunUntil(() => WeaponsStoreOpen, 60));
        Assert.Equal(Rental, Hangar.Instance.SlotIndex);

        Airplane rented = PlaneManager.Instance.GetAirplaneCompByIndex(Rental);
        // Before each of the RentMissions completions the airplane must still be rented; after the
        // last one the store offers rent again and the airplane is not owned.
        for (int i = 0; i < RentMissions; i++)
        {
            Assert.True(AirplaneRental.Instance.IsAirplaneRented(rented));
            AirplaneRental.Instance.MissionCompleted(rented);  // as GameController.MissionCompleted does
        }

        scenes.EnterStore();
        scenes.Browse(Rental);
        Assert.True(Store.rent.gameObject.activeSelf);
        Assert.False(Hangar.Instance.AlreadyHave(Rental));
    }

    [Fact]
    public void RentingWithTooFewCoinsOffersCoinsAndRentsNothing()
    {
        WeldaNoIAP.Instance.GiveCoins(RentCoins - 1);
        scenes.EnterStore();
        scenes.Browse(Rental);
        Click(Store.rent);
        // Thirty steps give the coin offer time to appear.
        Host.Step(30);

        Assert.True(scenes.coinsOffer.activeSelf);
        Assert.Equal(RentCoins - 1, WeldaNoIAP.Instance.GetCoinAmount());
        Assert.False(WeaponsStoreOpen);
        Assert.False(Hangar.Instance.AlreadyHave(Rental));
    }

    // J12

    [Fact]
    public void BoughtAndSoldAmmoIsPaidAndKeptForTheAirplanesSlot()
    {
        scenes.EnterStore();
        Click(Store.select);
        Assert.True(Host.RunUntil(() => WeaponsStoreOpen, 60));
        // Select takes the airplane the store shows first, whose bomb rack starts at two of four.
        Assert.Equal("02 / 04", Weapons.wpnTexts[BombRack].text);

        Click(Weapons.wpnButtons[BombRack]);
        // The taps move the bombs from 2 to 4 and back to 3, so the net cost is one bomb price:
        // StartingMoney minus AmmoPrices[BombRack].
        Tap(Weapons.StartAdd, Weapons.StopAdd);
        Tap(Weapons.StartAdd, Weapons.StopAdd);
        Tap(Weapons.StartRemove, Weapons.StopRemove);
        Assert.Equal("03 / 04", Weapons.wpnTexts[BombRack].text);
        Assert.Equal(StartingMoney - AmmoPrices[BombRack], Player.Instance.Score);
        // Leaving the weapons store and stepping before Relaunch, then expecting "03 / 04" again,
        // checks that the load is kept across a restart.
        Click(scenes.weaponsBack);
        Host.Step(30);

        Relaunch();
        Launch();
        scenes.EnterStore();
        Click(Store.select);
        Assert.True(Host.RunUntil(() => WeaponsStoreOpen, 60));
        Assert.Equal("03 / 04", Weapons.wpnTexts[BombRack].text);
    }

    [Fact]
    public void SellingTheFreeAirplanesFreeHalfLoadGivesNoMoney()
    {
        scenes.EnterStore();
        Click(Store.select);
        Assert.True(Host.RunUntil(() => WeaponsStoreOpen, 60));

        Click(Weapons.wpnButtons[BombRack]);
        // Removing one bomb goes from 2 to 1 with Score unchanged, because selling the free
        // starting load pays nothing.
        Tap(Weapons.StartRemove, Weapons.StopRemove);

        Assert.Equal("01 / 04", Weapons.wpnTexts[BombRack].text);
        Assert.Equal(StartingMoney, Player.Instance.Score);
    }

    [Fact]
    public void BuyingAmmoWithTooLittleMoneyAddsNone()
    {
        BuyAffordable();
        // Score is set to one less than a missile costs, so the add must be refused.
        Player.Instance.Score = AmmoPrices[MissileRack] - 1;  // a profile that spent all but this

        Tap(Weapons.StartAdd, Weapons.StopAdd);

        Assert.Equal("00 / 08", Weapons.wpnTexts[MissileRack].text);
        Assert.Equal(AmmoPrices[MissileRack] - 1, Player.Instance.Score);
        Assert.Equal(Color.red, Weapons.moneyText.color);
    }

    [Fact]
    public void SellingFromAnEmptyRackChangesNothing()
    {
        BuyAffordable();

        // A remove at zero keeps the rack at zero and pays nothing back.
        Tap(Weapons.StartRemove, Weapons.StopRemove);

        Assert.Equal("00 / 08", Weapons.wpnTexts[MissileRack].text);
        Assert.Equal(StartingMoney - AffordablePrice, Player.Instance.Score);
    }
}
