// Unity's part for the hangar tests: the assets (five airplane prefabs in their pack, the game content with one campaign
// and its mission, the LoadingCanvas prefab) and the scenes built in code as Unity would load them: "Hangar" (briefing
// room, hangar, airplane store and carousel, weapons store), "LoadingScreen" (tips) and the mission's scene.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Scenes;

/// <summary>
/// The constructor builds the shared assets and registers a builder for each scene name. Tests then
/// call PickProfileAndMission, EnterStore and Browse to reach the airplane store, and read the
/// buttons BuildHangar stores.
/// </summary>
public class HangarScenes
{
    public const string MissionScene = "HarborStrike";
    public const string Briefing1 = "Enemy ships are in the harbor.";
    public static readonly string[] Tips = { "Lock on before you fire a missile.", "Bombs fall where the aim mark points." };

    // Airplanes by their index in the pack (= hangar slot).
    public const int Free = 0, Affordable = 1, Rental = 2, Locked = 3, Expensive = 4;
    /// <summary>
    /// StartingMoney, 40000, covers AffordablePrice at 15000 but falls 50000 short of
    /// ExpensivePrice at 90000.
    /// </summary>
    public const int StartingMoney = 40000, AffordablePrice = 15000, ExpensivePrice = 90000, RentCoins = 30, RentMissions = 2;
    // Weapons by slot: missile, multi missile, bomb, AGM, rockets.
    public const int MissileRack = 0, BombRack = 2;
    /// <summary>
    /// Indexed by weapon id through Ammo: missile 300, multi missile 600, bomb 400, AGM 800,
    /// rockets 200.
    /// </summary>
    public static readonly int[] AmmoPrices = { 300, 600, 400, 800, 200 };

    public readonly Mission mission;
    readonly Campaign campaign;
    readonly GameContentController content;
    readonly AirplanePack pack;
    /// <summary>
    /// Counts the planes made so far. Each new plane takes the next id, so ids 0 to 4 match the
    /// pack indices.
    /// </summary>
    int planes;

    // Scene objects of the hangar loaded last that no singleton holds.
    public Button skip, takeOff, takeOffAnyway, weaponsBack;
    public GameObject coinsOffer;

    public HangarScenes()
    {
        Transform a = Holder("Assets").transform;
        LoadingCanvasPrefab();

        campaign = Add<Campaign>("Campaign", a);
        campaign.id = campaign.campaign_name = campaign.english_name = "Camp_Basic";
        // A CSV table with a KEY column and an en-US column. Rows TIP_1 and TIP_2 carry the two
        // Tips strings, so tests can compare the loading screen's text with Tips.
        campaign.tipsText = new TextAsset("KEY,en-US\nTIPS,Tips\nTIP_1," + Tips[0] + "\nTIP_2," + Tips[1] + "\n");
        mission = Add<Mission>("Mission2", campaign.transform);
        mission.missionID = 2;
        mission.scene = MissionScene;
        // Row M_BF1 holds Briefing1, the text the briefing's first message can be checked against.
        mission.localizedStrings = new TextAsset("KEY,en-US\nM_NAME,Harbor Strike\nM_BF1," + Briefing1 + "\nM_BF2,Sink them before they sail.\n");
        mission.briefingMessages = new[] { new BriefingMessage(), new BriefingMessage() };
        campaign.missions.Add(mission);
        content = Add<GameContentController>("GameContent", a);
        content.specialMissionFree.campaigns = new[] { campaign };

        pack = Add<AirplanePack>("AirplanePack", a);
        // The order fixes the indices named above. Raptor costs no money but is switched to coins
        // below. Thunder alone is given a requisite, mission 2.
        pack.specialMiFreeAirplanes = new[]
        {
            Plane(a, "Falcon", 0f, new[] { 6, 4, 4, 2, 2 }),
            Plane(a, "Hornet", AffordablePrice, new[] { 8, 4, 4, 2, 2 }),
            Plane(a, "Raptor", 0f, new[] { 8, 6, 4, 2, 4 }),
            Plane(a, "Thunder", 30000f, new[] { 8, 6, 6, 4, 4 }, mission.missionID),
            Plane(a, "Titan", ExpensivePrice, new[] { 10, 8, 6, 4, 4 }),
        };
        var rental = pack.specialMiFreeAirplanes[Rental].airplane;
        // The rental plane costs RentCoins, 30, and is lent for RentMissions, 2.
        rental.costCoins = true;
        rental.coinsPrice = RentCoins;
        rental.rentalDuration = RentMissions;

        Host.RegisterScene("Hangar", BuildHangar);
        Host.RegisterScene("LoadingScreen", BuildLoading);
        // The mission scene is only an empty HarborWorld object.
        Host.RegisterScene(MissionScene, () => new GameObject("HarborWorld"));
    }

    PlaneContainer Plane(Transform assets, string name, float price, int[] ammoLimit, params int[] requisites)
    {
        var plane = Add<Airplane>(name, assets);
        plane.id = planes++;
        plane.pName = plane.airplaneInfo.pName = name;
        plane.airplaneInfo.storeTextureName = name + ".png";
        plane.isAvailable = true;
        plane.price = price;
        plane.ammoLimit = ammoLimit;
        plane.body = Child("Body", plane.transform);
        plane.LeftTrail = Child("LeftTrail", plane.transform);
        plane.RightTrail = Child("RightTrail", plane.transform);
        var container = plane.gameObject.AddComponent<PlaneContainer>();
        container.airplane = plane;
        // Requisites are empty for every plane but Thunder.
        container.requisites = requisites;
        return container;
    }

    static CAmmoContainer Ammo(int id, string name)
    {
        // The price is looked up in AmmoPrices by id, so id must lie between 0 and 4.
        return new CAmmoContainer { id = id, aName = name, discTag = "", price = AmmoPrices[id] };
    }

    // What the profile screen and the mission choice leave behind: profile 0 picked, the campaign's mission chosen.
    public void PickProfileAndMission()
    {
        Player player = Player.Instance;
        player.Id = 0;
        // A new profile is made only when none with id 0 exists. After Relaunch the saved one is
        // loaded again, not replaced.
        if (!player.ExistID(0))
            player.NewPlayer();
        Player.Instance.LoadStatus();
        Player.Instance.ChoosedCampaign(campaign);
        Player.Instance.SetNextMission(mission);
    }

    // Into the hangar, the briefing skipped step by step, until the airplane store is open.
    public void EnterStore()
    {
        SceneManager.LoadScene("Hangar");
        Host.Step(3);
        // Each of the three Skip clicks is followed by a frame. The store must then show its
        // canvas and price within 300 frames, or Reached fails.
        for (int i = 0; i < 3; i++)
        {
            Click(skip);
            Host.Step();
        }
        Reached(Host.RunUntil(() => AirplaneStore.Instance.canvas.activeSelf && AirplaneStore.Instance.priceTransf.gameObject.activeSelf, 300));
    }

    // The player taps an airplane in the carousel; its price and center button show once it is up on the lift.
    public void Browse(int index)
    {
        // The price shows only once the chosen plane is up on the lift, so Browse waits up to 300
        // frames for it.
        AirplaneMenuSelection.Instance.Selected(index);
        Host.Step();
        Reached(Host.RunUntil(() => AirplaneStore.Instance.priceTransf.gameObject.activeSelf, 300));
    }

    public static bool WeaponsStoreOpen { get { return WeaponsStore.Instance.storeCam.gameObject.activeSelf; } }

    public static void Click(Button button)
    {
        // This calls OnPointerClick on the button with null event data, with no event system in
        // play.
        button.OnPointerClick(null);
    }

    // A hold button (the weapons store's + and -) pressed for one frame.
    public static void Tap(System.Action press, System.Action release)
    {
        // One frame passes between press and release.
        press();
        Host.Step();
        release();
    }

    static void Reached(bool condition)
    {
        Xunit.Assert.True(condition, "the hangar did not get there");
    }

    // The scene's objects wake once all their inspector fields are set, as when Unity loads a scene.
    void BuildHangar()
    {
        var weapons = new GameObject("WeaponManager");
        // The object is created inactive and switched on only after its weapons array is set. Its
        // Awake therefore sees the five slots.
        weapons.SetActive(false);
        weapons.AddComponent<WeaponManager>().weapons = new[]
        {
            Ammo(0, "Missile"), Ammo(1, "Multi missile"), Ammo(2, "Bomb"), Ammo(3, "AGM"), Ammo(4, "Rockets"),
        };
        weapons.SetActive(true);

        var root = new GameObject("Hangar");
        // The whole hangar is built under an inactive root. Activating it at the end wakes every
        // component with its fields already set.
        root.SetActive(false);
        Transform r = root.transform;

        Add<AudioSource>("Audio", r).gameObject.AddComponent<AudioHolder>();
        Add<PlaneManager>("PlaneManager", r).pack = pack;
        Add<MissionManager>("MissionManager", r).contentController = content;

        var briefing = Add<BriefingScreen>("Briefing", r);
        briefing.cameraObj = Child("BriefingCamera", briefing.transform);
        briefing.cameraAnim = briefing.cameraObj.AddComponent<Animation>();
        briefing.camLook = briefing.cameraObj.AddComponent<MouseOrbitImproved>();
        briefing.followTgt = briefing.cameraObj.AddComponent<FollowTargetLerp>();
        briefing.projectorGroup = Child("Projector", briefing.transform);
        briefing.projectorRend = briefing.projectorGroup.AddComponent<MeshRenderer>();
        briefing.noteBookRend = Add<MeshRenderer>("Notebook", briefing.transform);
        briefing.toolkitText = Add<UIToolkit>("BriefingText", briefing.transform);
        briefing.skipAllBtn = new TouchButton(new Rect(), null, null);
        briefing.canvas = Child("BriefingCanvas", briefing.transform);
        briefing.briefMsg = Add<Text>("Message", briefing.canvas.transform);
        skip = Add<Button>("Skip", briefing.canvas.transform);
        // Skip calls SkipAll, the button EnterStore clicks three times.
        skip.onClick.AddListener(briefing.SkipAll);
        // Short turn-on, typing and message intervals keep the briefing brief in test time.
        briefing.timeToTurnOn = 0.5f;
        briefing.typingInterval = 0.02f;
        briefing.msgInterval = 1f;

        var hangar = Add<Hangar>("Hangar", r);
        hangar.orbitControll = Add<MouseOrbitImproved>("HangarCamera", r);
        hangar.camLook = hangar.orbitControll.gameObject.AddComponent<CamLookAt>();
        // The look-at camera starts disabled, with its target already set to the runway spot.
        hangar.camLook.enabled = false;
        hangar.elevator = Add<Animation>("Elevator", r).gameObject;
        hangar.planeSpot = Add<Animation>("RunwaySpot", r).gameObject;
        hangar.camLook.target = hangar.planeSpot.transform;
        hangar.confirmCanvas = Child("NoAmmoConfirm", hangar.transform);
        takeOffAnyway = Add<Button>("TakeOffAnyway", hangar.confirmCanvas.transform);
        // The no-ammo confirm offers two ways on: take off anyway, or open the weapons store.
        takeOffAnyway.onClick.AddListener(hangar.ConfirmTakeOffWithoutAmmo);
        Add<Button>("BuyAmmo", hangar.confirmCanvas.transform).onClick.AddListener(hangar.ShowWeaponStore);

        var store = Add<AirplaneStore>("AirplaneStore", r);
        store.gameObject.AddComponent<AudioSource>();
        store.hangarObj = Add<Animation>("Lift", r).gameObject;
        store.planeSpot = Child("LiftSpot", store.hangarObj.transform).transform;
        store.toolkitText = Add<UIToolkit>("StoreText", store.transform);
        store.canvas = Child("StoreCanvas", store.transform);
        Transform c = store.canvas.transform;
        store.select = Add<Button>("Select", c);
        store.select.onClick.AddListener(store.SelectBtnAct);
        store.buy = Add<Button>("Buy", c);
        store.buy.onClick.AddListener(store.CheckBuy);
        store.rent = Add<Button>("Rent", c);
        store.rent.onClick.AddListener(store.CheckRent);
        store.priceTransf = Add<RectTransform>("Price", c);
        store.priceUiText = store.priceTransf.gameObject.AddComponent<Text>();
        store.packMsgUiText = Add<Text>("PackMessage", c);
        store.descriptionText = Add<Text>("Description", c);
        store.infoText = Add<Text>("Info", c);
        store.infoValueText = Add<Text>("InfoValues", c);
        store.coinImg = Add<Image>("Coin", c);
        store.lockedWaitingPanel = Child("Waiting", store.transform);
        store.moneyObj = Child("Money", store.transform);
        store.moneyText = Add<Text>("MoneyText", store.moneyObj.transform);
        coinsOffer = Child("CoinsOffer", store.transform);
        coinsOffer.SetActive(false);
        // The coins offer stays hidden until the store raises onNotEnoughCoins.
        store.onNotEnoughCoins.AddListener(() => coinsOffer.SetActive(true));

        var locked = Add<NewContentWindow>("LockedWindow", r);
        locked.ignoreOldUI = true;
        locked.contentObj = Child("LockedPanel", locked.transform);
        locked.titleTxt = Add<Text>("Title", locked.contentObj.transform);
        locked.messageTxt = Add<Text>("Message", locked.contentObj.transform);
        store.planeLockedWindow = locked;

        var carousel = Add<AirplaneMenuSelection>("Carousel", r);
        carousel.airplaneIcons = Add<UIToolkit>("AirplaneIcons", r);
        carousel.textToolkit = Add<UIToolkit>("CarouselText", r);
        carousel.hangarIcons = Add<UIToolkit>("HangarIcons", r);
        carousel.horizontalLayoutPos = new Rect(0f, 70f, 100f, 25f);
        carousel.buttonHeightProp = 0.2f;
        carousel.animationTime = 0.3f;

        var ws = Add<WeaponsStore>("WeaponsStore", r);
        ws.gameObject.AddComponent<AudioSource>();
        ws.storeCam = Add<Camera>("WeaponCamera", ws.transform);
        ws.textToolkit = ws.hangarIcons = Add<UIToolkit>("WeaponText", ws.transform);
        ws.canvas = Child("WeaponsCanvas", ws.transform);
        Transform w = ws.canvas.transform;
        ws.wpnMdls = new GameObject[5];
        ws.wpnButtons = new Button[5];
        ws.wpnTexts = new Text[5];
        ws.wpnNames = new Text[5];
        ws.uiScaler = new UIScaler[5];
        for (int i = 0; i < 5; i++)
        {
            // The loop index is copied because a C# for-loop variable is shared by every closure.
            // Without the copy, each button would call SelectedWeapon(5).
            int slot = i;
            ws.wpnMdls[i] = Child("Model" + i, ws.transform);
            ws.wpnButtons[i] = Add<Button>("Weapon" + i, w);
            ws.wpnButtons[i].onClick.AddListener(() => ws.SelectedWeapon(slot));
            ws.uiScaler[i] = ws.wpnButtons[i].gameObject.AddComponent<UIScaler>();
            ws.wpnTexts[i] = Add<Text>("Amount", ws.wpnButtons[i].transform);
            ws.wpnNames[i] = Add<Text>("Name", ws.wpnButtons[i].transform);
        }
        ws.weaponDescriptionText = Add<Text>("Description", w);
        ws.weaponPriceText = Add<Text>("Price", w);
        ws.wpnAddBtn = Add<Button>("Add", w);
        ws.wpnAddImg = ws.wpnAddBtn.gameObject.AddComponent<Image>();
        ws.wpnRemoveBtn = Add<Button>("Remove", w);
        ws.wpnRemoveImg = ws.wpnRemoveBtn.gameObject.AddComponent<Image>();
        ws.autoBuyBtn = Add<Button>("BuyAll", w);
        ws.autoBuyImg = ws.autoBuyBtn.gameObject.AddComponent<Image>();
        // Buy-all adds one of each weapon.
        ws.autoBuyAmmount = new[] { 1, 1, 1, 1, 1 };
        ws.moneyObj = Child("Money", ws.transform);
        ws.moneyText = Add<Text>("MoneyText", ws.moneyObj.transform);
        takeOff = Add<Button>("TakeOff", w);
        // Take-off lives on the weapons store's canvas but calls the hangar's TakeOff.
        takeOff.onClick.AddListener(hangar.TakeOff);
        weaponsBack = Add<Button>("Back", w);
        weaponsBack.onClick.AddListener(ws.Back);

        root.SetActive(true);
    }

    void BuildLoading()
    {
        var root = new GameObject("Loading");
        root.SetActive(false);
        // The loading scene gets its own MissionManager over the same content, and a Loading
        // component whose tip goes into the Tip text.
        Add<MissionManager>("MissionManager", root.transform).contentController = content;
        Add<Loading>("Loading", root.transform).text = Add<Text>("Tip", root.transform);
        root.SetActive(true);
    }
}
