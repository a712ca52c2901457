// J13 in-app store and J14 coins: the store opens, pages and buys through the billing stand-in (unpaid), restores
// nothing, and what the player owns (items, coins) is saved encrypted and read back at the next launch.
using System.IO;
using System.Linq;
using System.Text;
using GoogleMobileAds;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using S = StoreAndServicesScenes;

public class IapAndCoinsTests : GameTest
{
    /// <summary>
    /// Set by the Title scene builder when the scene is built; it stays null until S.Boot has run
    /// that builder.
    /// </summary>
    ShowStoreCallbacks storeButton;

    /// <summary>
    /// The store and message prefabs are made before the scene is registered and booted, so both
    /// exist when the store button is used.
    /// </summary>
    void TitleWithStoreButton()
    {
        S.IAPStorePrefab();
        Scenes.MsgWindowPrefab();
        Host.RegisterScene("Title", () =>
        {
            var root = S.SceneRoot("Title");
            storeButton = S.StoreButton(root);
            root.SetActive(true);
        });
        S.Boot("Title");
    }

    /// <summary>
    /// Presses and then releases the mouse at (10, 10), with one step after each, so the game sees
    /// a press frame followed by a release frame.
    /// </summary>
    static void Tap()
    {
        Host.SetMouse(new Vector3(10, 10, 0), true);
        Host.Step();
        Host.SetMouse(new Vector3(10, 10, 0), false);
        Host.Step();
    }

    /// <summary>
    /// Escape is held down for one step and then released for one step, in the same way as the
    /// mouse in Tap.
    /// </summary>
    static void Escape()
    {
        Host.SetKey(KeyCode.Escape, true);
        Host.Step();
        Host.SetKey(KeyCode.Escape, false);
        Host.Step();
    }

    /// <summary>
    /// Only the active item buttons count, in the order of the panel, so unused slots on a page are
    /// left out.
    /// </summary>
    static string[] Shown(IAPStore store)
    {
        return store.itemsPanel.storeItemsButtons.Where(b => b.gameObject.activeSelf).Select(b => b.name.text).ToArray();
    }

    /// <summary>
    /// Reads the raw bytes of a saved file under dataPath as UTF-8, so the tests can check that a
    /// plain word does not appear in it.
    /// </summary>
    string SavedText(string file)
    {
        return Encoding.UTF8.GetString(File.ReadAllBytes(Path.Combine(dataPath, file)));
    }

    [Fact]
    public void PlayerOpensStoreOnline_PagesThrough_UnpaidBuyIsDeniedAndStaysLocked_RestoreFindsNothing()
    {
        // LocalWeb is disposed when the block ends, and the assertions that need a connection all
        // run inside this block.
        using (new LocalWeb())
        {
            TitleWithStoreButton();
            // The store only opens online, so the test waits until the connection check succeeds.
            Assert.True(Host.RunUntil(() => ConnectionChecker.IsConnected, 300));
            // The listener lambdas capture these counters, and the assertions then read how often
            // each event fired.
            int hidden = 0, bought = 0;
            storeButton.onHide.AddListener(() => hidden++);
            storeButton.onItemBrought.AddListener(() => bought++);

            storeButton.OnButton();
            Host.Step();
            var store = IAPStore.Instance;
            Assert.True(store.canvas.activeInHierarchy);
            Assert.Equal(new[] { "No Ads", "A-10", "F-35" }, Shown(store));
            Assert.Equal("$0.99", store.itemsPanel.storeItemsButtons[0].price.text);
            // Two active page marks out of three: three items on the first page, then "Starter
            // Pack" alone on the second.
            Assert.Equal(new[] { true, true, false }, store.itemsPanel.pageMarker.marks.Select(m => m.gameObject.activeSelf));
            store.itemsPanel.Next();
            Assert.Equal(new[] { "Starter Pack" }, Shown(store));
            // Calling Next on the last page goes back to the first page.
            store.itemsPanel.Next();
            Assert.Equal("No Ads", Shown(store)[0]);

            // With no approval, the purchase begins but is never confirmed, so the item stays
            // locked and the store is not left waiting.
            store.itemsPanel.storeItemsButtons[0].OnSelected();
            Assert.Contains("Game event: BeginIapPurchese (no_ads)", Host.Logs);
            Assert.DoesNotContain(Host.Logs, l => l.Contains("ConfirmedIapPurchase"));
            Assert.False(WeldaNoIAP.HasNoADS());
            Assert.False(store.IsLockedWaiting());
            Assert.Equal(0, bought);

            store.RestoreItemPurchases();
            var message = WindowMessage.Instance;
            Assert.Equal("There is nothing to restore.", message.msgTxt.text);
            // The restore message locks the store, so the tap on a second item starts no purchase
            // until the message is closed.
            Assert.True(store.IsLockedWaiting());
            store.itemsPanel.storeItemsButtons[1].OnSelected();   // a tap on an item while the message is up
            Assert.DoesNotContain("Game event: BeginIapPurchese (airp_a10)", Host.Logs);
            // Twenty steps pass before the tap that closes the message, here and in the other
            // message tests below.
            Host.Step(20);
            Tap();
            Assert.False(message.gameObject.activeSelf);
            Assert.False(store.IsLockedWaiting());

            Escape();
            Assert.False(store.canvas.activeInHierarchy);
            // Closing the store with Escape fires onHide exactly once.
            Assert.Equal(1, hidden);
            Assert.Contains("Game event: ClosedIAPStore", Host.Logs);
            Assert.DoesNotContain(Host.Logs, l => l.StartsWith("Exception"));
        }
    }

    [Fact]
    public void PlayerTapsStoreOffline_SeesConnectionError_AndNoStoreOpens()
    {
        TitleWithStoreButton();
        int hidden = 0;
        storeButton.onHide.AddListener(() => hidden++);

        // Offline, the button shows the connection message and never builds an IAPStore; closing
        // that message fires onHide.
        storeButton.OnButton();
        var message = WindowMessage.Instance;
        Assert.Equal("Offline", message.titleTxt.text);
        Assert.Equal("Could not connect. Check your connection.", message.msgTxt.text);
        Assert.Null(Object.FindObjectOfType<IAPStore>());
        Host.Step(20);
        Tap();
        Assert.Equal(1, hidden);
    }

    [Fact]
    public void AMessageShownAsAnotherCloses_RunsItsOwnCallbackWhenClosed()
    {
        Scenes.MsgWindowPrefab();
        bool secondClosed = false;
        // The first message's close callback shows a second message. The test checks that the
        // second one appears and runs its own callback when it is closed.
        WindowMessage.Instance.Show("Offline", "first", () => WindowMessage.Instance.Show("Offline", "second", () => secondClosed = true));
        Host.Step(20);
        Tap();
        Assert.Equal("second", WindowMessage.Instance.msgTxt.text);
        Host.Step(20);
        Tap();

        Assert.True(secondClosed);
    }

    [Fact]
    public void StarterPackAsksBeforeBuying_NoStartsNothing_AndAnUnpaidBuyEndsCancelled()
    {
        S.IAPStorePrefab();
        var store = IAPStore.Instance;
        // The store is shown without the title scene, and Next goes to the page whose first button
        // is the starter pack.
        store.Show();
        Host.Step();
        store.itemsPanel.Next();
        var dialog = store.confirmDialog;

        store.itemsPanel.storeItemsButtons[0].OnSelected();
        Assert.True(dialog.gameObject.activeSelf);
        Assert.Equal("Starter Pack", dialog.titleTxt.text);
        // No closes the dialog without beginning a purchase. Yes begins one, but without approval
        // the pack is not owned.
        dialog.No();
        Assert.DoesNotContain(Host.Logs, l => l.Contains("BeginIapPurchese"));
        Assert.False(store.IsLockedWaiting());

        store.itemsPanel.storeItemsButtons[0].OnSelected();
        dialog.Yes();
        Assert.Contains("Game event: BeginIapPurchese (pack_starter)", Host.Logs);
        Assert.False(store.IsLockedWaiting());
        Assert.False(WeldaNoIAP.HasPack("pack_starter"));

        var root = S.SceneRoot("Hangar");
        var offer = S.StarterPack(root);
        root.SetActive(true);
        Host.Step();
        int bought = 0, cancelled = 0;
        // The offer takes a bought callback and a cancelled callback; the unpaid Buy below fires
        // only the cancelled one.
        offer.Show(() => bought++, () => cancelled++);
        Assert.True(offer.canvas.activeSelf);
        Assert.Equal("open", offer.btnImg.sprite.name);
        offer.Buy();
        Assert.Equal(0, bought);
        Assert.Equal(1, cancelled);
        Assert.False(offer.canvas.activeSelf);
        // The button sprite changes from "open" to "closed" when the offer closes.
        Assert.Equal("closed", offer.btnImg.sprite.name);
    }

    [Fact]
    public void PaidNoAdsUnlocks_IsSavedEncrypted_AndAfterRelaunchStaysOwned_WithNoMenuBanner()
    {
        S.IAPStorePrefab();
        IAPStore.Instance.Show();
        // Only the no_ads purchase is approved, so the selection confirms at once.
        Host.PurchaseApprover = id => id == "no_ads";
        IAPStore.Instance.itemsPanel.storeItemsButtons[0].OnSelected();
        Assert.Contains("Game event: ConfirmedIapPurchase (no_ads)", Host.Logs);
        // An owned item's price text is replaced by dashes.
        Assert.Equal("-----", IAPStore.Instance.itemsPanel.storeItemsButtons[0].price.text);
        // The saved purchase file does not hold the item id as plain text.
        Assert.DoesNotContain("no_ads", SavedText(".fo_dat"));

        Relaunch();
        // After the relaunch, ownership is read back from the saved file; the owned item shows its
        // already-have image, and selecting it begins no purchase.
        Assert.True(WeldaNoIAP.HasNoADS());
        S.IAPStorePrefab();
        var store = IAPStore.Instance;
        store.Show();
        var noAds = store.itemsPanel.storeItemsButtons[0];
        Assert.True(noAds.alreadyHaveImage.enabled);
        noAds.OnSelected();
        Assert.DoesNotContain(Host.Logs, l => l.Contains("BeginIapPurchese"));

        // The ads menu sees the no-ads item and shows no ad.
        S.AdsMenu("Menu");
        Host.Step();
        Assert.Contains("Player brought no ads item", Host.Logs);
        Assert.Empty(AdsHost.Showing);
    }

    [Fact]
    public void WatchingARewardedVideoOnline_AddsACoin_KeptEncryptedAfterRelaunch()
    {
        CoinsManager coins = null;
        using (new LocalWeb())
        {
            // The builder sets coins each time the Hangar scene is built, so after the relaunch
            // below it points at the new menu.
            Host.RegisterScene("Hangar", () => coins = S.CoinsMenu());
            S.Boot("Hangar");
            Assert.True(Host.RunUntil(() => ConnectionChecker.IsConnected, 300));
            Host.Step();
            // A first launch starts with a gift of 3 coins.
            Assert.Equal("3", coins.amountTxt.text);   // the first-time gift
            int gained = 0;
            coins.onGotCoins.AddListener(() => gained++);

            coins.OnGetCoinsAct();
            Assert.Single(AdsHost.Showing.OfType<RewardBasedVideoAd>());
            // Finishing the rewarded video adds one coin (3 → 4) and fires onGotCoins once.
            AdsHost.Finish();
            Assert.Equal("4", coins.amountTxt.text);
            Assert.Equal(1, gained);
            Assert.DoesNotContain("coins", SavedText(".foc_dat"));
        }

        // After the relaunch, the scene is loaded directly with no connection, and the coin count
        // of 4 is read back from the saved file.
        Relaunch();
        Host.RegisterScene("Hangar", () => coins = S.CoinsMenu());
        SceneManager.LoadScene("Hangar");
        Host.Step(2);
        Assert.Equal("4", coins.amountTxt.text);
    }

    [Fact]
    public void AskingForCoinsOffline_ShowsNoVideoMessage_AndNoVideoPlays()
    {
        Scenes.MsgWindowPrefab();
        CoinsManager coins = null;
        Host.RegisterScene("Hangar", () => coins = S.CoinsMenu());
        S.Boot("Hangar");
        Host.Step();
        Assert.Equal("3", coins.amountTxt.text);

        // Offline, asking for coins shows a message, plays no video and leaves the count at 3.
        coins.OnGetCoinsAct();
        Assert.Equal("No video available right now.", WindowMessage.Instance.msgTxt.text);
        Assert.Empty(AdsHost.Showing);
        Assert.Equal(3, WeldaNoIAP.Instance.GetCoinAmount());
    }

    [Fact]
    public void AfterACrash_ContinuePaysItsCoins_SkipWithoutEnoughCoinsOnlyWarns_EscapeGivesUp()
    {
        S.RetryCoinsMission();
        Host.Step();
        var retry = IngameRetryCoins.Instance;
        retry.Setup();
        bool continued = false, skipped = false, gaveUp = false;

        // With 3 coins, a continue costs 2 and a skip costs 4, as the two amount texts show.
        retry.Show(true, () => continued = true, () => gaveUp = true, () => skipped = true);
        Host.Step();
        Assert.Equal(3, WeldaNoIAP.Instance.GetCoinAmount());
        Assert.True(retry.skipObj.activeSelf);
        Assert.Equal("2", retry.restoreAmntTxt.text);
        Assert.Equal("4", retry.skipAmntTxt.text);

        // A skip that costs more than the coins held only plays a sound: the window stays open,
        // the skip callback is not called and the count stays at 3.
        retry.SkipAct();
        Assert.False(skipped);
        Assert.True(retry.gameObject.activeSelf);
        Assert.True(retry.GetComponentInChildren<AudioSource>().isPlaying);
        Assert.Equal(3, WeldaNoIAP.Instance.GetCoinAmount());

        // The continue is paid (3 − 2 = 1), its callback runs and the window closes.
        retry.BuyAct();
        Assert.True(continued);
        Assert.False(retry.gameObject.activeSelf);
        Assert.Equal(1, WeldaNoIAP.Instance.GetCoinAmount());

        // Show(false) hides the skip option, and Escape gives up through the give-up callback.
        retry.Show(false, () => continued = true, () => gaveUp = true, () => skipped = true);
        Assert.False(retry.skipObj.activeSelf);
        Escape();
        Assert.True(gaveUp);
        Assert.False(retry.gameObject.activeSelf);
    }
}
