// Scenes and prefabs for the language, links, campaign and mission choice tests: the GameObjects Unity would load, with
// the game's components and their inspector fields set. Scene objects are filled under an inactive root, then activated
// (Awake after the fields, as Unity does); prefabs sit under an inactive holder kept across scene loads. Inspector-wired
// events are wired with AddListener; a button inside a prefab clone is clicked by calling the method its onClick names.
using System;
using System.Linq;
using MELVOLIO;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Scenes;

static class MenuChoiceScenes
{
    /// <summary>
    /// The scene names the builders below are registered under and that the tests open.
    /// </summary>
    public const string Title = "TitleScreen", CreditsScene = "Credits", Carousel = "MissionMenu", Globe = "MissionGlobe", HangarScene = "HangarScreen";
    public const string SiteUrl = "https://studio.example.com", StoreUrl = "https://play.example.com/store/apps/sky-rally",
        FullVersionUrl = "https://play.example.com/store/apps/air-combat-full";

    // About's link buttons, in screen proportions (inspector values)
    const float LinkSize = 0.1f, LinkSpacing = 0.02f, LinksTop = 0.7f;

    // ---- building blocks ----
    static GameObject Obj(string name, GameObject parent, params Type[] components)
    {
        // With no parent, the object is created at the root of the scene.
        var go = Child(name, parent != null ? parent.transform : null);
        foreach (var t in components) go.AddComponent(t);
        return go;
    }

    static Text Label(string name, GameObject parent)
    {
        return Add<Text>(name, parent.transform);
    }

    /// <summary>
    /// The listener is added here as inspector wiring would be.
    /// </summary>
    static Button Button(string name, GameObject parent, UnityAction onClick)
    {
        var b = Add<Button>(name, parent.transform);
        b.onClick.AddListener(onClick);
        return b;
    }

    /// <summary>
    /// Deactivated right after it is made. A root made this way delays the Awake of everything
    /// under it until SetActive(true).
    /// </summary>
    static GameObject Hidden(string name, GameObject parent)
    {
        var go = Obj(name, parent);
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// Each prefab sits under its own holder named after the path; only prefabs marked register are
    /// known to Host by their path.
    /// </summary>
    static GameObject Prefab(string path, bool register = false)
    {
        var go = Obj(path, Holder(path + " (asset)"));
        if (register) Host.RegisterPrefab(path, go);
        return go;
    }

    // ---- what the tests do ----
    public static void Open(string scene)
    {
        // SceneManager.LoadScene takes effect on a later frame, so two steps run before the scene
        // is read.
        SceneManager.LoadScene(scene);
        Host.Step(2);
    }

    public static void Click(string button)
    {
        // GameObject.Find only finds active objects, so clicking a hidden button throws instead of
        // clicking.
        GameObject.Find(button).GetComponent<Button>().onClick.Invoke();
        Host.Step();
    }

    public static string TextOf(string name)
    {
        return GameObject.Find(name).GetComponent<Text>().text;
    }

    public static bool Shown(string name)
    {
        // True only while the object is active in the hierarchy, because Find skips inactive
        // objects and objects under inactive parents.
        return GameObject.Find(name) != null;
    }

    public static void PressBack()
    {
        Host.SetKey(KeyCode.Escape, true);
        Host.Step();
        Host.SetKey(KeyCode.Escape, false);
        Host.Step();
    }

    // A mouse click at a GUI point (origin top-left), as the immediate-mode GUI reads it.
    public static void ClickGui(float x, float y)
    {
        // The mouse position has its origin at the bottom-left, so the GUI y is flipped.
        var at = new Vector3(x, Screen.height - y, 0f);
        Host.SetMouse(at, true);
        Host.Step();
        Host.SetMouse(at, false);
        Host.Step();
    }

    // About draws its links in a row: 0 site, 1 facebook, 2 twitter, 3 youtube.
    public static void ClickAboutLink(int index)
    {
        float size = LinkSize * Screen.height, spacing = LinkSpacing * Screen.height;
        // Worked numbers on a 1920×1080 screen: size 108 and spacing 21.6; index 0 gives x = 960 −
        // 216 − 43.2 = 700.8, with its centre at 754.8, and each higher index moves right by
        // 129.6.
        float x = Screen.width * 0.5f - 2 * size - 2 * spacing + index * (size + spacing);
        // The y is the top of the links plus half a button; on a 1080-pixel screen that is 756 +
        // 54 = 810 in GUI coordinates.
        ClickGui(x + size * 0.5f, LinksTop * Screen.height + size * 0.5f);
    }

    public static T[] Items<T>() where T : Component
    {
        // Only active components are returned.
        return UnityEngine.Object.FindObjectsOfType<T>();
    }

    // A carousel item is tapped once to bring it to the middle, then tapped to pick it.
    public static void Pick(LayoutListItem item)
    {
        // An item that is not focused takes one click to come to the middle, then another to be
        // picked; a focused item takes just one.
        if (!item.IsFocused) item.OnClick();
        item.OnClick();
        Host.Step();
    }

    public static void Tap(Transform target)
    {
        // Camera.main needs the camera tagged MainCamera, as the mission menu builder does.
        var at = Camera.main.WorldToScreenPoint(target.position);
        foreach (var phase in new[] { TouchPhase.Began, TouchPhase.Ended })
        {
            // The touch begins and ends on successive steps, and afterwards the touch list is
            // cleared for one more step.
            Host.SetTouches(new Touch { fingerId = 0, position = new Vector2(at.x, at.y), phase = phase });
            Host.Step();
        }
        Host.SetTouches();
        Host.Step();
    }

    // What the title screen leaves behind when the player starts a game mode.
    public static void ComeFromTitle(StateKeeper.gameMode mode)
    {
        StateKeeper.Instance.SetGameMode(mode);
        StateKeeper.Instance.cameFromStartMenu = true;
    }

    // ---- title scene: title menu, options, language list, about and more games; the credits scene ----
    public static void RegisterTitle()
    {
        // The LanguageManager is registered by its path and lists three languages. The string
        // tables only have English and Portuguese columns.
        var manager = Prefab("LanguageManager", true).AddComponent<LanguageManager>();
        manager.languages = new[]
        {
            new Language { name = "English", code = "en-US" },
            new Language { name = "Português", code = "pt-BR" },
            new Language { name = "Français", code = "fr-FR" },   // listed, but the string tables lack it
        };
        // This prefab is not registered; it is handed to ChooseLanguage as the prefab for its
        // buttons.
        var langButton = Prefab("LangButton");
        langButton.AddComponent<Button>();
        langButton.AddComponent<LangButton>().text = Label("Name", langButton);

        // The builder runs on every load of the title, so each load makes new scene objects that
        // share the one language button prefab.
        Host.RegisterScene(Title, () => BuildTitle(langButton));
        Host.RegisterScene(CreditsScene, () => Obj("Credits", null, typeof(Credits)));
    }

    static void BuildTitle(GameObject langButton)
    {
        // Every field is set while the root is inactive, and the root is activated at the end so
        // that Awake sees them.
        var root = Hidden("Title", null);
        Add<AudioHolder>("Audio", root.transform);
        var fade = Add<FadeInOut>("Fade", root.transform);
        var title = Add<TitleScreen>("TitleScreen", root.transform);
        var options = Add<OptionScreen>("Options", root.transform);
        var languages = Add<ChooseLanguage>("Languages", root.transform);
        var about = Add<About>("About", root.transform);
        var moreGames = Add<MoreGamesScreen>("MoreGames", root.transform);

        title.fade = fade;
        title.options = options;
        title.about = about;
        title.moreGames = moreGames;
        title.titleMenu = Obj("TitleMenu", title.gameObject);
        Button("Options Button", title.titleMenu, title.Options);
        Button("Credits Button", title.titleMenu, title.Credits);
        Button("More Games Button", title.titleMenu, title.MoreGames);
        title.versionTxt = Label("Version", title.titleMenu);
        // The caption is localized through its string tag, which is what the language tests read.
        Label("Version Caption", title.titleMenu).gameObject.AddComponent<L8nTextUI>().strTag = "ABOUT_VERSION";

        options.titleScreen = title;
        options.fade = fade;
        options.about = about;
        options.chooseLang = languages;
        options.btnGroup = Obj("OptionButtons", options.gameObject);
        Button("Language Button", options.btnGroup, options.ChooseLang);
        Button("About Button", options.btnGroup, options.About);
        options.sndTgl = Add<Toggle>("Sound", options.btnGroup.transform);
        options.mscTgl = Add<Toggle>("Music", options.btnGroup.transform);
        options.atmTgl = Add<Toggle>("Clouds", options.btnGroup.transform);
        options.touchTgl = Add<Toggle>("Touch", options.btnGroup.transform);
        options.accelTgl = Add<Toggle>("Tilt", options.btnGroup.transform);
        options.invtTgl = Add<Toggle>("Invert", options.btnGroup.transform);
        options.expCtrlTgl = Add<Toggle>("Expert", options.btnGroup.transform);
        options.slider = Add<Slider>("Sensitivity", options.btnGroup.transform);

        languages.canvas = Obj("LanguageCanvas", languages.gameObject);
        languages.panel = Obj("LanguagePanel", languages.canvas);
        languages.btnPref = langButton;
        // A language chosen in the list is passed on to the options screen.
        languages.onLanguageChanged.AddListener(options.LanguageChoosed);

        about.URLsite = SiteUrl;
        about.URLfacebook = "https://social.example.com/studio";
        about.URLtwitter = "https://micro.example.com/studio";
        about.URLyoutybe = "https://video.example.com/studio";
        // These values match the constants that ClickAboutLink uses, so the link points it
        // computes land on About's buttons.
        about.btnProp = LinkSize;
        about.spacing = LinkSpacing;
        about.btnLinksH = LinksTop;
        about.textAreaProp = new Rect(10, 10, 80, 50);
        about.textFntProp = 0.05f;

        // Named "Sky Rally" so that Click("Sky Rally") can find the button.
        var store = Add<GameStoreInfo>("Sky Rally", moreGames.transform);
        store.gameName = "Sky Rally";
        store.googlePlayUrl = StoreUrl;
        store.siteUrl = "https://sky-rally.example.com";
        store.gamesScreen = moreGames;
        store.gameObject.AddComponent<Button>().onClick.AddListener(store.OnClick);
        Button("More Games Back", moreGames.gameObject, moreGames.Back);

        root.SetActive(true);
    }

    // ---- mission choice scenes: campaign list, then the mission carousel or the globe ----
    public static void RegisterMissionMenus()
    {
        LoadingCanvasPrefab();

        var missionInfo = MissionInfoPrefab();
        var desert = Campaign("camp_desert", "Desert Storm", missionInfo,
            Mission(101, "Oasis Raid", "Ataque ao Oásis", MissionType.DESTROY),
            Mission(102, "Pipeline Guard", "Guarda do Oleoduto", MissionType.DEFEND, 101),
            Mission(103, "Dune Sweep", "Varredura nas Dunas", MissionType.DESTROY));
        // The third desert mission is marked freeLocked; the globe test uses it to reach the
        // full-version ad.
        desert.infoContainerPrefab.GetComponent<MInfoContainer>().missionInfos[2].freeLocked = true;
        var pacific = Campaign("camp_pacific", "Pacific Front", missionInfo, Mission(201, "Island Hop", "Salto de Ilhas", MissionType.DESTROY));
        var arctic = Campaign("camp_arctic", "Arctic Watch", missionInfo, Mission(301, "Ice Shelf", "Plataforma de Gelo", MissionType.DEFEND));
        // The Arctic campaign requires the desert campaign, and the advanced campaign is sold in
        // the store under its own ID.
        arctic.requisites.Add("camp_desert");
        var advanced = Campaign("camp_advanced", "Advanced Edition", missionInfo, Mission(401, "Night Strike", "Ataque Noturno", MissionType.DESTROY));
        advanced.isIAP = true;
        advanced.IAP_StoreID = "camp_advanced_edition";
        var survival = Campaign("SMSurv", "Survival", missionInfo, Mission(501, "Last Stand", "Última Resistência", MissionType.SURVIVAL));
        var freeFlight = Campaign("SMFF", "Free Flight", missionInfo, Mission(601, "Canyon Run", "Corrida no Cânion", MissionType.FREEFLIGHT));
        // Four campaigns, with survival and free flight kept in separate lists.
        var content = new Content
        {
            campaigns = new[] { desert, pacific, arctic, advanced },
            survivals = new[] { survival },
            freeFlights = new[] { freeFlight },
        };

        var campButton = CampButtonPrefab();
        var missionItem = MissionItemPrefab();
        // Both menu scenes share one content and one set of prefabs; the flag picks the globe or
        // the carousel.
        Host.RegisterScene(Carousel, () => BuildMissionMenu(content, campButton, missionItem, false));
        Host.RegisterScene(Globe, () => BuildMissionMenu(content, campButton, missionItem, true));
        Host.RegisterScene(HangarScene, () => new GameObject("Hangar"));
    }

    static Mission Mission(int id, string english, string portuguese, MissionType type, params int[] prerequisites)
    {
        var mission = Prefab("Mission " + id).AddComponent<Mission>();
        mission.missionID = id;
        mission.type = type;
        mission.reward = 1500;
        // A CSV table with KEY, en-US and pt-BR columns and a single M_NAME row.
        mission.localizedStrings = new TextAsset("KEY,en-US,pt-BR\nM_NAME," + english + "," + portuguese + "\n");
        mission.thumbnail = new Material(null) { mainTexture = new Texture2D(256, 256) };
        mission.prerequisite.AddRange(prerequisites);
        return mission;
    }

    // A campaign and the container of its map markers, one a mission, in a row before the camera.
    static Campaign Campaign(string id, string name, GameObject missionInfo, params Mission[] missions)
    {
        var campaign = Prefab(name).AddComponent<Campaign>();
        campaign.id = id;
        // The display name and the English name are both set to the name given.
        campaign.campaign_name = campaign.english_name = name;
        campaign.missions.AddRange(missions);

        var markers = Prefab(name + " Markers");
        var container = markers.AddComponent<MInfoContainer>();
        container.mInfoPref = container.mInfoDotPref = missionInfo;
        container.missionInfos = missions.Select((m, i) =>
        {
            var marker = Obj("Marker " + m.missionID, markers);
            // The markers sit 3 units apart, at x = 3i − 3: three missions give x = −3, 0 and 3,
            // at y −1 and z −0.5.
            marker.transform.localPosition = new Vector3(3f * i - 3f, -1f, -0.5f);
            return new MInfo { transform = marker.transform, mission = m, targetScrnPos = new Vector3(50f, 40f, 0f) };
        }).ToArray();
        campaign.infoContainerPrefab = markers;
        return campaign;
    }

    static Button3D Button3D(string name, GameObject parent, Vector3 position)
    {
        var button = Add<Button3D>(name, parent.transform);
        button.transform.localPosition = position;
        // The two corners at (−0.5, 0.5) and (0.5, −0.5) mark out a unit square around the button.
        button.c00 = Obj("c00", button.gameObject).transform;
        button.c00.localPosition = new Vector3(-0.5f, 0.5f, 0f);
        button.c11 = Obj("c11", button.gameObject).transform;
        button.c11.localPosition = new Vector3(0.5f, -0.5f, 0f);
        return button;
    }

    static GameObject MissionInfoPrefab()
    {
        var go = Prefab("MissionInfo");
        go.AddComponent<LookAtTarget>();
        var info = go.AddComponent<MissionInfo>();
        info.renderHide = go.AddComponent<HideWhenInvisible>();
        info.mapSpot = Button3D("Spot", go, Vector3.zero);
        info.spotRend = info.mapSpot.gameObject.AddComponent<MeshRenderer>();
        info.lockedMaterial = new Material(null);
        info.checkedMaterial = new Material(null);
        info.freeMaterial = new Material(null);
        // Five badge slots, matching the five rank sprites of the mission item.
        info.badgesTextures = new Texture[5];
        info.progressTxt = Add<TextMesh>("Progress", go.transform);
        info.pulsingObj = Obj("Pulse", go);
        info.newMissionLabel = Hidden("New", go);
        info.dialog = Obj("Dialog", go, typeof(Animation));
        info.selectMissison = Button3D("Select", info.dialog, new Vector3(0f, 2f, 0f));
        info.selectTxt = info.selectMissison.gameObject.AddComponent<TextMesh>();
        info.missionName = Add<L8nTextMeshWrapped>("Name", info.dialog.transform);
        info.missionName.textMesh = info.missionName.gameObject.AddComponent<TextMesh>();
        info.missionReward = Add<TextMesh>("Reward", info.dialog.transform);
        info.missionType = Add<TextMesh>("Type", info.dialog.transform);
        info.thumb = Add<MeshRenderer>("Thumb", info.dialog.transform);
        return go;
    }

    static GameObject CampButtonPrefab()
    {
        var go = Prefab("CampButton");
        go.AddComponent<RectTransform>();
        var button = go.AddComponent<CampButtom>();
        button.image = Add<Image>("Image", go.transform);
        button.lockedImg = Add<Image>("Lock", go.transform);
        button.lockedObjs = Hidden("Locked", go);
        button.priceTxt = Label("Price", button.lockedObjs);
        button.unlockedObjs = Hidden("Unlocked", go);
        button.mAccompTxt = Label("Accomplished", button.unlockedObjs);
        button.newTagObj = Hidden("New", go);
        return go;
    }

    static GameObject MissionItemPrefab()
    {
        var go = Prefab("MissionItem");
        go.AddComponent<RectTransform>();
        var item = go.AddComponent<MissionLayoutListItem>();
        item.title = Label("Title", go);
        item.icon = Add<Image>("Thumb", go.transform);
        item.progressTxt = Label("Progress", go);
        item.typeTxt = Label("Type", go);
        item.rewardTxt = Label("Reward", go);
        item.badgeImg = Add<Image>("Badge", go.transform);
        // The badge starts disabled; the rank sprites are named "rank 0" to "rank 4".
        item.badgeImg.enabled = false;
        item.lockedImg = Add<Image>("Lock", go.transform);
        item.badgeSprites = Enumerable.Range(0, 5).Select(rank => new Sprite { name = "rank " + rank }).ToArray();
        item.newMissionLabel = Hidden("New", go);
        return go;
    }

    static UIListHorizontalLayout Layout(string name, GameObject parent, GameObject itemPrefab)
    {
        var go = Obj(name, parent, typeof(RectTransform));
        // The list is 1280×400. Its scroll content is also the parent of the items, so the items
        // are created under "Content".
        go.GetComponent<RectTransform>().sizeDelta = new Vector2(1280f, 400f);
        var layout = go.AddComponent<UIListHorizontalLayout>();
        layout.itemPrefab = itemPrefab;
        layout.snapOnSelect = true;
        layout.snapSpeed = 10f;
        layout.scrollrect = go.AddComponent<RALVEVANScrollRect>();
        layout.scrollrect.content = Obj("Content", go, typeof(RectTransform)).GetComponent<RectTransform>();
        layout.parentTransf = layout.scrollrect.content;
        return layout;
    }

    static void BuildMissionMenu(Content content, GameObject campButton, GameObject missionItem, bool globe)
    {
        var root = Hidden(globe ? "Globe Menu" : "Mission Menu", null);
        Add<AudioHolder>("Audio", root.transform);
        var cam = Add<Camera>("Main Camera", root.transform);
        // Tagged so that Camera.main finds it, 10 units behind the origin.
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0f, 0f, -10f);
        var controller = Add<GameContentController>("Content", root.transform);
        controller.specialMissionFree = content;

        var earth = Add<RotateDragSphere>("Earth", root.transform);
        earth.transform.position = new Vector3(0f, 0f, 10f);
        // The spinning part of the earth is nested under a tilt object.
        earth.childObj = Obj("Spin", Obj("Tilt", earth.gameObject));
        earth.centerSpeed = 0.01f;

        var selector = Add<CampaignSelector>("Campaigns", root.transform);
        selector.contentController = controller;
        selector.canvas = Obj("Campaign Canvas", selector.gameObject);
        selector.buttonsPanel = Obj("Campaign Buttons", selector.canvas);
        // The same layout serves as both the layout and the layout group.
        selector.layout = selector.layoutGroup = Layout("Campaign List", selector.canvas, campButton);
        selector.layout.onSelectionChanged.AddListener(selector.FocusedOnIndex);
        selector.lockedWaitingPanel = Hidden("Waiting Store", selector.canvas);
        // Showing or hiding the selector turns its canvas on or off.
        selector.onShow.AddListener(() => selector.canvas.SetActive(true));
        selector.onHide.AddListener(() => selector.canvas.SetActive(false));

        if (globe)
        {
            // On the globe, a picked campaign goes to SelectMission, which places its markers
            // under "Markers" and uses the one camera.
            var picker = Add<SelectMission>("Globe", root.transform);
            picker.earth = earth;
            picker.lookAt = earth.transform;
            picker.parent = Obj("Markers", root).transform;
            picker.cameras = new[] { cam };
            picker.fovConstant = 100f;
            picker.canvas = Obj("Globe Canvas", picker.gameObject);
            picker.campaignSelector = selector;
            selector.onSelectd.AddListener(picker.CampaignSelected);

            var ad = Add<AdMessage>("Full Version Ad", root.transform);
            ad.siteURL = SiteUrl;
            ad.playstoreURL = FullVersionUrl;
            ad.canvas = Obj("Ad Canvas", ad.gameObject);
            ad.titleTxt = Label("Ad Title", ad.canvas);
            // Two pictures; the globe test expects the second one when the ad is opened a second
            // time.
            ad.messages = new[] { Obj("Ad Picture 1", ad.canvas), Obj("Ad Picture 2", ad.canvas) };
            Button("Get Full Version", ad.canvas, ad.CenterBtnAct);
            Button("Close Ad", ad.canvas, ad.Back);
        }
        else
        {
            // In the carousel, a picked campaign fills the mission list, and Back goes back to the
            // campaign list.
            var menu = Add<SelectMissionMenu>("Missions", root.transform);
            menu.earth = earth;
            menu.lookAt = earth.transform;
            menu.layout = Layout("Mission List", menu.gameObject, missionItem);
            menu.layout.onSelectionChanged.AddListener(menu.FocusedOnIndex);
            menu.onShow.AddListener(() => menu.layout.gameObject.SetActive(true));
            menu.onHide.AddListener(() => menu.layout.gameObject.SetActive(false));
            menu.onBack.AddListener(selector.BackToCampaign);
            selector.onSelectd.AddListener(menu.CampaignSelected);
        }
        // Everything is wired before activation, so Awake and Start find their fields set.
        root.SetActive(true);
    }
}
