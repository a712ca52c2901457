// Scenes and prefabs for the store, coins, ads and Google Play tests: the GameObjects Unity would load, with the game's
// components and their inspector fields set. Scene objects are filled while inactive, then activated (Awake after the
// fields, as Unity does); prefabs sit under an inactive holder kept across scene loads.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using AD;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Scenes;

static class StoreAndServicesScenes
{
    // ---- building blocks ----
    public static GameObject Obj(string name, GameObject parent = null, bool ui = false)
    {
        // A null parent leaves the object at the scene root; ui adds only a RectTransform, with no
        // other component.
        var go = Child(name, parent != null ? parent.transform : null);
        if (ui) go.AddComponent<RectTransform>();
        return go;
    }

    public static Text Label(string name, GameObject parent, string text = "")
    {
        // The default empty text leaves the label blank.
        var t = Add<Text>(name, parent.transform, true);
        t.text = text;
        return t;
    }

    public static GameObject Prefab(string path)
    {
        // The holder is inactive, so the prefab's components do not wake while it waits;
        // RegisterPrefab makes the path loadable as a prefab.
        var go = Obj(path, Holder(path + " (asset)"), true);
        Host.RegisterPrefab(path, go);
        return go;
    }

    public static GameObject SceneRoot(string name)
    {
        // Made inactive so callers can set inspector fields before SetActive(true), when the
        // components' Awake runs.
        var go = Obj(name);
        go.SetActive(false);
        return go;
    }

    // ---- boot and connection ----
    // What FirstCheck does at boot: asks the connection state, then the first menu loads (a scene change rechecks it).
    public static void Boot(string scene)
    {
        // The read is the connection ask; its value is unused, and 100 steps pass before the first
        // menu scene loads.
        bool unused = ConnectionChecker.IsConnected;
        Host.Step(100);
        SceneManager.LoadScene(scene);
        // One step after the load lets the new scene's objects start.
        Host.Step();
    }

    // ---- popups from Resources ----
    public static ItemInfo Item(string id, string name, ItemInfo.ItemType type)
    {
        // isPack follows the type, so only PACK items are packs; the description repeats the name.
        return new ItemInfo { id = id, name = name, description = name, itemType = type, isPack = type == ItemInfo.ItemType.PACK };
    }

    // The store with three item buttons a page, four items: two pages.
    public static void IAPStorePrefab()
    {
        var go = Prefab("IAPStore");
        var store = go.AddComponent<IAPStore>();
        store.itemRegistry = go.AddComponent<ItemRegistry>();
        store.itemRegistry.items = new[]
        {
            Item("no_ads", "No Ads", ItemInfo.ItemType.UTIL),
            Item("airp_a10", "A-10", ItemInfo.ItemType.AIRPLANE),
            Item("airp_f35", "F-35", ItemInfo.ItemType.AIRPLANE),
            Item("pack_starter", "Starter Pack", ItemInfo.ItemType.PACK),
        };
        store.canvas = Obj("Canvas", go, true);
        // The canvas and, further down, the waiting panel are made inactive.
        store.canvas.SetActive(false);

        store.itemsPanel = Add<ItemsPanel>("Items", store.canvas.transform, true);
        var marker = store.itemsPanel.pageMarker = Add<PageMarker>("Pages", store.itemsPanel.transform, true);
        marker.currentPageSpt = new Sprite();
        marker.otherPageSpt = new Sprite();
        // Marks and buttons are both built in the same loop of three, so changing the buttons per
        // page means changing both arrays and the loop together.
        marker.marks = new Image[3];
        store.itemsPanel.storeItemsButtons = new StoreItem[3];
        for (int i = 0; i < 3; i++)
        {
            marker.marks[i] = Add<Image>("Mark" + i, marker.transform, true);
            var b = store.itemsPanel.storeItemsButtons[i] = Add<StoreItem>("Item" + i, store.itemsPanel.transform, true);
            b.image = Add<Image>("Image", b.transform, true);
            b.alreadyHaveImage = Add<Image>("Owned", b.transform, true);
            b.priceBg = Add<Image>("PriceBg", b.transform, true);
            b.name = Label("Name", b.gameObject);
            b.price = Label("Price", b.gameObject);
            b.newTag = Obj("New", b.gameObject, true);
        }

        store.lockedWaitingPanel = Obj("Waiting", store.canvas, true);
        store.lockedWaitingPanel.SetActive(false);
        store.confirmDialog = ConfirmDialog(store.canvas, "Buy");
    }

    public static ConfirmDialogUI ConfirmDialog(GameObject parent, string yes)
    {
        // Only the yes label differs per caller; No always reads Cancel, and the title and message
        // start empty.
        var dialog = Add<ConfirmDialogUI>("Confirm", parent.transform, true);
        dialog.msgTxt = Label("Message", dialog.gameObject);
        dialog.titleTxt = Label("Title", dialog.gameObject);
        dialog.yesTxt = Label("Yes", dialog.gameObject, yes);
        dialog.noTxt = Label("No", dialog.gameObject, "Cancel");
        return dialog;
    }

    // The menu's store button.
    public static ShowStoreCallbacks StoreButton(GameObject menu)
    {
        return Add<ShowStoreCallbacks>("StoreButton", menu.transform, true);
    }

    // The hangar's starter pack offer.
    public static StarterPackStore StarterPack(GameObject menu)
    {
        var s = Add<StarterPackStore>("StarterPack", menu.transform, true);
        s.canvas = Obj("Canvas", s.gameObject, true);
        s.storeBtn = Obj("StoreButton", s.gameObject, true);
        s.btnImg = s.storeBtn.AddComponent<Image>();
        // The open and closed sprites are named so the two can be told apart.
        s.sptStoreOpen = new Sprite { name = "open" };
        s.sptStoreClosed = new Sprite { name = "closed" };
        return s;
    }

    // ---- coins ----
    public static AdInfo VideoAd()
    {
        return new AdInfo { adType = AdInfo.AdType.REWARDED_VIDEO, adName = "coins video", adUnitSpcmAnd = "video-unit" };
    }

    public static CoinsManager Coins(GameObject parent)
    {
        var c = Add<CoinsManager>("Coins", parent.transform, true);
        // The coins object carries its own AudioSource, and the get-coins object's CanvasRenderer
        // is the only entry in canvRends.
        c.gameObject.AddComponent<AudioSource>();
        c.getCoinBtns = Obj("GetCoins", c.gameObject, true);
        c.canvRends = new[] { c.getCoinBtns.AddComponent<CanvasRenderer>() };
        c.amountTxt = Label("Amount", c.gameObject);
        return c;
    }

    // The coins panel of the hangar, with the rewarded video started in the scene.
    public static CoinsManager CoinsMenu()
    {
        var root = SceneRoot("Hangar");
        Obj("Video", root).AddComponent<RewardedADsStarter>().adinfo = VideoAd();
        var coins = Coins(root);
        // The video starter and the coins both wake when the root is activated, after their fields
        // are set.
        root.SetActive(true);
        return coins;
    }

    // The continue-or-skip panel the mission loads from Resources, and the mission it prices.
    public static Mission RetryCoinsMission()
    {
        var panel = Prefab("IngameRetryCoins");
        var retry = panel.AddComponent<IngameRetryCoins>();
        // CoinsManager is a separate registered prefab, and the panel holds a reference to that
        // prefab object.
        retry.coinsManagerPref = Coins(Prefab("CoinsManager")).gameObject;
        retry.coinsMarker = Obj("CoinsMarker", panel, true).GetComponent<RectTransform>();
        retry.skipObj = Obj("Skip", panel, true);
        retry.restoreAmntTxt = Label("RestoreCost", panel);
        // The skip cost label sits under the skip object, while the restore cost label sits
        // directly on the panel.
        retry.skipAmntTxt = Label("SkipCost", retry.skipObj);

        var root = SceneRoot("Mission");
        Obj("Video", root).AddComponent<RewardedADsStarter>().adinfo = VideoAd();
        var manager = Obj("MissionManager", root).AddComponent<MissionManager>();
        var mission = Obj("Mission", manager.gameObject).AddComponent<Mission>();
        // Different restore and skip costs, 2 and 4, let the two prices be told apart.
        mission.restoreCost = 2;
        mission.skipCost = 4;
        root.SetActive(true);
        return mission;
    }

    // ---- ads ----
    public static AdInfo Ad(AdInfo.AdType type, AdInfo.AdAction action, bool atEnd, string unit)
    {
        return new AdInfo { adType = type, adAction = action, executeAtEnd = atEnd, adName = unit, adUnitSpcmAnd = unit };
    }

    // A menu scene's ads: its banner at start, an interstitial cached at start and shown when the scene ends.
    public static AdBehaviour AdsMenu(string name)
    {
        var root = SceneRoot(name);
        var ads = Obj("Ads", root).AddComponent<AdBehaviour>();
        ads.appId = new AdInfo { adUnitSpcmAnd = "app-id" };
        // The first two entries have executeAtEnd false and the last two true: at start the banner
        // shows and the interstitial is cached; at the end the banner is hidden and the cached
        // interstitial shown.
        ads.ads = new[]
        {
            Ad(AdInfo.AdType.BANNER, AdInfo.AdAction.SHOW, false, "menu-banner"),
            Ad(AdInfo.AdType.INTERSTITIAL, AdInfo.AdAction.CACHE, false, "menu-interstitial"),
            Ad(AdInfo.AdType.BANNER, AdInfo.AdAction.HIDE, true, "menu-banner"),
            Ad(AdInfo.AdType.INTERSTITIAL, AdInfo.AdAction.SHOW, true, "menu-interstitial"),
        };
        // The promo prefab is assigned before the root is activated.
        ads.spcmMessagePref = AdMessagePrefab();
        root.SetActive(true);
        return ads;
    }

    // The in-house promo the ads object spawns: three message images and the store links.
    static GameObject AdMessagePrefab()
    {
        var go = Prefab("AdMessage");
        var m = go.AddComponent<AdMessage>();
        m.siteURL = "https://example.com/games";
        m.playstoreURL = "https://play.example.com/store/apps/developer";
        m.amazonURL = "https://amazon.example.com/apps";
        m.canvas = Obj("Canvas", go, true);
        m.titleTxt = Label("Title", m.canvas);
        // The three promo images are children of the promo canvas.
        m.messages = new[] { Obj("Promo0", m.canvas, true), Obj("Promo1", m.canvas, true), Obj("Promo2", m.canvas, true) };
        return go;
    }

    // The old promo popup drawn with OnGUI, its close button at the top-right corner of the panel.
    public static InAdWindow PromoWindow()
    {
        var root = SceneRoot("Promo");
        var w = root.AddComponent<InAdWindow>();
        w.playstoreURL = "https://play.example.com/store/apps/developer";
        w.promos = new Texture[] { new Texture2D(4, 4), new Texture2D(4, 4) };
        w.btnClose = new TouchButton(new Rect(), null, null);
        w.btnStore = new TouchButton(new Rect(), null, null);
        w.textstyle = new GUIStyle();
        w.closeBtnProp = 10f;
        // The close and store buttons start with empty Rects, and the image area is set as
        // fractions: 0.1 offsets, 0.8 width and height.
        w.centerImgProp = new Rect(0.1f, 0.1f, 0.8f, 0.8f);
        w.transitionSpeed = 2f;
        root.SetActive(true);
        return w;
    }

    // ---- Google Play ----
    public static GPlayMenu GooglePlayBox()
    {
        var root = SceneRoot("Title");
        var menu = Add<GPlayMenu>("GooglePlay", root.transform, true);
        menu.boxText = Label("Box", menu.gameObject);
        menu.iconImg = Add<Image>("Icon", menu.transform, true);
        menu.loggedSptGPlay = new Sprite { name = "logged" };
        menu.offlineSptGPlay = new Sprite { name = "offline" };
        // showAtStart is set while the root is inactive, so it is in place when the component
        // wakes.
        menu.showAtStart = true;
        // The sign-out dialog is a sibling under the root and is not assigned to any field of the
        // menu.
        ConfirmDialog(root, "Sign out");
        root.SetActive(true);
        return menu;
    }
}

// A web server on this machine for the game's connection check: the WWW stand-in is pointed at it while it runs.
sealed class LocalWeb : IDisposable
{
    readonly HttpListener listener = new HttpListener();
    /// <summary>
    /// Read when the object is made, so Dispose can put back the old value, or remove the variable
    /// if it was unset.
    /// </summary>
    readonly string previous = Environment.GetEnvironmentVariable("UNITY_WWW_HOST");

    public LocalWeb()
    {
        // Port 0 lets the system pick a free port; the probe is stopped so HttpListener can bind
        // that same port.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        // One context request is pending at a time; each Answer asks for the next.
        listener.BeginGetContext(Answer, null);
        // The variable is set only once the listener has started.
        Environment.SetEnvironmentVariable("UNITY_WWW_HOST", "127.0.0.1:" + port);
    }

    void Answer(IAsyncResult result)
    {
        try
        {
            var context = listener.EndGetContext(result);
            // The next request is asked for before this one is written, so a slow reply does not
            // hold up the next.
            listener.BeginGetContext(Answer, null);
            byte[] body = Encoding.UTF8.GetBytes("<html>ok</html>");
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
        catch (Exception) { }
    }

    public void Dispose()
    {
        // The variable is restored before the listener closes.
        Environment.SetEnvironmentVariable("UNITY_WWW_HOST", previous);
        listener.Close();
    }
}
