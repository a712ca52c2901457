// Scenes and prefabs for the boot, title, profile and options tests: the GameObjects Unity would load, with the game's
// components, their inspector fields and the listeners the inspector wires. Scene objects are filled while inactive,
// then activated (Awake after the fields, as Unity does); prefabs sit under an inactive holder kept across scene loads.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

class MenuScenes
{
    // What the last built scene holds, for the test to act on and look at.
    public TitleScreen title;
    public Button campaignBtn, survivalBtn, freeFlightBtn, optionsBtn;
    public TouchToTutorial tutorialPrompt;
    public OptionScreen options;
    public Button qualityBtn, resetBtn, optionsBackBtn;
    public QualitySelecttion quality;
    public ConfirmDialog confirm;
    public Button yesBtn, noBtn;
    public ProfileNewUI profiles;
    public ProfileButton[] slots;
    public MusicController music;
    public InGameOptions inGameOptions;

    // Registers the prefabs and scenes ("FirstCheck" first) and launches the game: Unity loads the first scene.
    public void Launch()
    {
        var loading = Add<LoadingScreen>("LoadingCanvas", Asset());
        loading.showHideUI = Add<ShowHideUIElement>("Panel", loading.gameObject);
        loading.panelImg = loading.showHideUI.gameObject.AddComponent<Image>();
        loading.loadingIconImg = Add<Image>("Icon", loading.showHideUI.gameObject);
        loading.loadingTxt = Add<Text>("Text", loading.showHideUI.gameObject);
        Host.RegisterPrefab("LoadingCanvas", loading.gameObject);

        var msg = Add<WindowMessage>("MsgWindow", Asset());
        msg.titleTxt = Add<Text>("Title", msg.gameObject);
        msg.msgTxt = Add<Text>("Message", msg.gameObject);
        msg.footTxt = Add<Text>("Foot", msg.gameObject);
        msg.centerIcon = Add<Image>("Icon", msg.gameObject);
        msg.nukeSprite = new Sprite();
        Host.RegisterPrefab("MsgWindow", msg.gameObject);

        Host.RegisterScene("FirstCheck", BuildBoot);
        Host.RegisterScene("TitleScreen", BuildTitle);
        Host.RegisterScene("MissionScreen", () => { });
        Host.RegisterScene("Mission", BuildInGameOptions);
        SceneManager.LoadScene(0);
        Host.Step();
    }

    // Steps until the title scene shows its menu or, on a first start, the tutorial prompt.
    public bool RunUntilTitleShown()
    {
        return Host.RunUntil(() => title != null && (title.titleMenu.activeSelf || tutorialPrompt.gameObject.activeSelf), 600);
    }

    public static void Click(Button button)
    {
        button.OnPointerClick(null);
        Host.Step();
    }

    public static void Tap()
    {
        Host.SetMouse(new Vector3(640, 360, 0), true);
        Host.Step();
        Host.SetMouse(new Vector3(640, 360, 0), false);
        Host.Step();
    }

    public static void PressEscape()
    {
        Host.SetKey(KeyCode.Escape, true);
        Host.Step();
        Host.SetKey(KeyCode.Escape, false);
        Host.Step();
    }

    // ---- building blocks ----
    static GameObject Asset()
    {
        var holder = new GameObject("(assets)");
        holder.SetActive(false);
        UnityEngine.Object.DontDestroyOnLoad(holder);
        return holder;
    }

    static GameObject Obj(string name, GameObject parent)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        return go;
    }

    static T Add<T>(string name, GameObject parent) where T : Component
    {
        return Obj(name, parent).AddComponent<T>();
    }

    static Button Btn(string name, GameObject parent, UnityAction onClick)
    {
        var b = Add<Button>(name, parent);
        b.onClick.AddListener(onClick);
        return b;
    }

    static Toggle Tgl(string name, GameObject parent, UnityAction<bool> onChanged)
    {
        var t = Add<Toggle>(name, parent);
        t.onValueChanged.AddListener(onChanged);
        return t;
    }

    // ---- scenes ----
    void BuildBoot()
    {
        var bar = Add<ProgressBar>("ProgressBar", null);
        bar.imgBar = bar.gameObject.AddComponent<Image>();
        Add<FirstCheck>("FirstCheck", null).progressBar = bar;
    }

    void BuildTitle()
    {
        var root = Obj("TitleScene", null);
        root.SetActive(false);
        Add<AudioSource>("Audio", root).gameObject.AddComponent<AudioHolder>();
        var fade = Add<FadeInOut>("Fade", root);
        Add<GameInput>("GameInput", root);

        music = Add<AudioSource>("Music", root).gameObject.AddComponent<MusicController>();
        music.playStageMusic = false;
        var pack = music.gameObject.AddComponent<MusicPackSelector>();
        pack.music = music;
        pack.specialMisisons = music.gameObject.AddComponent<MusicContainer>();
        pack.specialMisisons.inGameMusics = new[] { new AudioClip() };

        title = Add<TitleScreen>("Title", root);
        title.fade = fade;
        title.versionTxt = Add<Text>("Version", title.gameObject);
        title.titleMenu = Obj("TitleMenu", title.gameObject);
        title.titleMenu.SetActive(false);
        campaignBtn = Btn("Campaign", title.titleMenu, title.StartGampaignMode);
        survivalBtn = Btn("Survival", title.titleMenu, title.StartSurvivalMode);
        freeFlightBtn = Btn("FreeFlight", title.titleMenu, title.StartFreeFlightMode);
        optionsBtn = Btn("Options", title.titleMenu, title.Options);

        options = title.options = Add<OptionScreen>("Options", root);
        options.titleScreen = title;
        options.fade = fade;
        var group = options.btnGroup = Obj("OptionButtons", options.gameObject);
        options.sndTgl = Tgl("Sound", group, options.SoundToggle);
        options.mscTgl = Tgl("Music", group, options.MusicTottle);
        options.atmTgl = Tgl("Clouds", group, options.AtmToggle);
        options.touchTgl = Tgl("Touch", group, options.TouchScreenTgl);
        options.accelTgl = Tgl("Accelerometer", group, options.AccelTgl);
        options.invtTgl = Tgl("Invert", group, options.InvertControl);
        options.expCtrlTgl = Tgl("Advanced", group, options.ToggleAdvControl);
        options.slider = Add<Slider>("Sensitivity", group);
        options.slider.onValueChanged.AddListener(options.SensibilityChanged);
        qualityBtn = Btn("Quality", group, options.ChooseGraphicsQuality);
        resetBtn = Btn("ResetProfiles", group, options.ConfirmReset);
        optionsBackBtn = Btn("Back", group, options.Back);

        quality = options.qualitySelect = Add<QualitySelecttion>("QualityCanvas", root);
        quality.canvas = quality.gameObject;
        quality.panel = Obj("Panel", quality.canvas);
        quality.alert = Obj("Alert", quality.canvas);
        quality.toggles = new[] { Tgl("Low", quality.panel, quality.SetLow), Tgl("Medium", quality.panel, quality.SetMedium),
                                  Tgl("High", quality.panel, quality.SetHigh) };

        confirm = options.confirmDiag = Add<ConfirmDialog>("ConfirmDialog", root);
        confirm.msgTxt = Add<Text>("Message", confirm.gameObject);
        yesBtn = Btn("Yes", confirm.gameObject, confirm.Yes);
        noBtn = Btn("No", confirm.gameObject, confirm.No);

        options.about = title.about = Add<About>("About", root);
        title.moreGames = Add<MoreGamesScreen>("MoreGames", root);
        title.chooseController = Add<ChooseControllerUI>("ChooseController", root);

        profiles = title.profileScr = Add<ProfileNewUI>("Profiles", root);
        slots = new ProfileButton[3];
        for (int i = 0; i < slots.Length; i++)
        {
            var slot = slots[i] = Add<ProfileButton>("Profile" + i, profiles.gameObject);
            slot.statTxt = Add<Text>("Stat", slot.gameObject);
            slot.centerTxt = Add<Text>("Center", slot.gameObject);
            slot.icon = Add<Image>("Icon", slot.gameObject);
            slot.centerBtn = Btn("Pick", slot.gameObject, slot.BtnAction);
            slot.eraseBtn = Btn("Erase", slot.gameObject, slot.DelAction);
        }
        profiles.profileBtns = slots;

        tutorialPrompt = Add<TouchToTutorial>("TutorialPrompt", root);
        tutorialPrompt.gameObject.SetActive(false);
        tutorialPrompt.fade = fade;
        tutorialPrompt.chooseController = title.chooseController;
        tutorialPrompt.versionTxt = Add<Text>("Version", tutorialPrompt.gameObject);
        title.onTutorial.AddListener(tutorialPrompt.Show);

        var logo = Add<LogoScreen>("Logo", root);
        logo.hProp = 0.5f;
        logo.duration = 2f;
        logo.fade = fade;
        logo.title = title;

        root.SetActive(true);
    }

    // The in-flight options of a mission scene.
    void BuildInGameOptions()
    {
        var root = Obj("MissionScene", null);
        root.SetActive(false);
        Add<AudioSource>("Audio", root).gameObject.AddComponent<AudioHolder>();
        Add<GameInput>("GameInput", root);
        inGameOptions = Add<InGameOptions>("InGameOptions", root);
        var canvas = inGameOptions.optionsCanvas = Obj("OptionsCanvas", root);
        inGameOptions.tchTgl = Tgl("Touch", canvas, inGameOptions.ToggleTouch);
        inGameOptions.accTgl = Tgl("Accelerometer", canvas, inGameOptions.ToggleAccel);
        inGameOptions.advTgl = Tgl("Advanced", canvas, inGameOptions.ToggleAdv);
        inGameOptions.invTgl = Tgl("Invert", canvas, inGameOptions.ToggleInvert);
        inGameOptions.accelTxt = Add<Text>("AccelText", canvas);
        inGameOptions.sensSlider = Add<Slider>("Sensitivity", canvas);
        inGameOptions.sensSlider.onValueChanged.AddListener(inGameOptions.SetSensitivity);
        root.SetActive(true);
    }
}
