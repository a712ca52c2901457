// Scenes and prefabs for the boot, title, profile and options tests: the GameObjects Unity would load, with the game's
// components, their inspector fields and the listeners the inspector wires. Scene objects are filled while inactive,
// then activated (Awake after the fields, as Unity does); prefabs sit under an inactive holder kept across scene loads.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Scenes;

/// <summary>
/// Builds the menu scenes from registration callbacks and keeps references to the parts of the last
/// scene built. BuildTitle and BuildInGameOptions overwrite these fields each time they run, so
/// after a reload the fields point at the new objects.
/// </summary>
class MenuScenes
{
    // What the last built scene holds, for the test to act on and look at.
    public TitleScreen title;
    /// <summary>
    /// These are set by BuildTitle and stay null until the title scene has been built.
    /// </summary>
    public Button campaignBtn, survivalBtn, freeFlightBtn, optionsBtn;
    public TouchToTutorial tutorialPrompt;
    public OptionScreen options;
    public Button qualityBtn, resetBtn, optionsBackBtn;
    public QualitySelecttion quality;
    public ConfirmDialog confirm;
    public Button yesBtn, noBtn;
    public ProfileNewUI profiles;
    /// <summary>
    /// Three slots, Profile0 to Profile2; the same array becomes profiles.profileBtns, so the test
    /// and ProfileNewUI index the same buttons.
    /// </summary>
    public ProfileButton[] slots;
    public MusicController music;
    /// <summary>
    /// Only BuildInGameOptions sets this field, and that builder is registered under the scene name
    /// "Mission".
    /// </summary>
    public InGameOptions inGameOptions;

    // Registers the prefabs and scenes ("FirstCheck" first) and launches the game: Unity loads the first scene.
    public void Launch()
    {
        // The two prefab builders run before any scene is registered or loaded.
        LoadingCanvasPrefab();
        MsgWindowPrefab();

        Host.RegisterScene("FirstCheck", BuildBoot);
        Host.RegisterScene("TitleScreen", BuildTitle);
        // MissionScreen has an empty builder: the scene can be loaded, but nothing is placed in
        // it.
        Host.RegisterScene("MissionScreen", () => { });
        Host.RegisterScene("Mission", BuildInGameOptions);
        // Index 0 is the first scene registered above. The Step that follows runs the frame in
        // which the load completes.
        SceneManager.LoadScene(0);
        Host.Step();
    }

    // Steps until the title scene shows its menu or, on a first start, the tutorial prompt.
    public bool RunUntilTitleShown()
    {
        // The null check covers the frames before BuildTitle runs. tutorialPrompt is set in that
        // same build, so once title is non-null it is too. The value 600 is the limit passed to
        // Host.RunUntil.
        return Host.RunUntil(() => title != null && (title.titleMenu.activeSelf || tutorialPrompt.gameObject.activeSelf), 600);
    }

    public static void Click(Button button)
    {
        // Calls the button's click handler with no pointer event data, then steps one frame so
        // that anything reacting to onClick gets a frame to run.
        button.OnPointerClick(null);
        Host.Step();
    }

    public static void Tap()
    {
        // Press and release happen at the same point, one frame each, so code that polls the mouse
        // sees a down frame and then an up frame.
        Host.SetMouse(new Vector3(640, 360, 0), true);
        Host.Step();
        Host.SetMouse(new Vector3(640, 360, 0), false);
        Host.Step();
    }

    public static void PressEscape()
    {
        // The key is held for exactly one frame and released on the next, the same pattern as Tap.
        Host.SetKey(KeyCode.Escape, true);
        Host.Step();
        Host.SetKey(KeyCode.Escape, false);
        Host.Step();
    }

    // ---- building blocks ----
    static Button Btn(string name, GameObject parent, UnityAction onClick)
    {
        // Wires onClick in code, where a scene would use the inspector's listener. The button is
        // returned so the caller can keep it for Click.
        var b = Add<Button>(name, parent.transform);
        b.onClick.AddListener(onClick);
        return b;
    }

    static Toggle Tgl(string name, GameObject parent, UnityAction<bool> onChanged)
    {
        // The listener receives the toggle's new bool value on each change.
        var t = Add<Toggle>(name, parent.transform);
        t.onValueChanged.AddListener(onChanged);
        return t;
    }

    // ---- scenes ----
    void BuildBoot()
    {
        // There is no inactive root here. The bar's Image sits on the bar's own object, and
        // FirstCheck only holds a reference to the bar.
        var bar = Add<ProgressBar>("ProgressBar", null);
        bar.imgBar = bar.gameObject.AddComponent<Image>();
        Add<FirstCheck>("FirstCheck", null).progressBar = bar;
    }

    void BuildTitle()
    {
        var root = Child("TitleScene", null);
        // Everything is built under an inactive root, so no component wakes with empty fields.
        root.SetActive(false);
        Add<AudioSource>("Audio", root.transform).gameObject.AddComponent<AudioHolder>().cancel = new AudioClip();
        var fade = Add<FadeInOut>("Fade", root.transform);
        Add<GameInput>("GameInput", root.transform);

        // The selector gets its MusicController and a MusicContainer on the same object, with a
        // one-clip inGameMusics array, so that array is never empty.
        music = Add<AudioSource>("Music", root.transform).gameObject.AddComponent<MusicController>();
        music.playStageMusic = false;
        var pack = music.gameObject.AddComponent<MusicPackSelector>();
        pack.music = music;
        pack.specialMisisons = music.gameObject.AddComponent<MusicContainer>();
        pack.specialMisisons.inGameMusics = new[] { new AudioClip() };

        title = Add<TitleScreen>("Title", root.transform);
        title.fade = fade;
        title.versionTxt = Add<Text>("Version", title.transform);
        title.titleMenu = Child("TitleMenu", title.transform);
        // The menu starts hidden; RunUntilTitleShown waits for TitleScreen to turn it on.
        title.titleMenu.SetActive(false);
        // Each listener is a TitleScreen method, so Click on these buttons runs the game's own
        // handlers.
        campaignBtn = Btn("Campaign", title.titleMenu, title.StartGampaignMode);
        survivalBtn = Btn("Survival", title.titleMenu, title.StartSurvivalMode);
        freeFlightBtn = Btn("FreeFlight", title.titleMenu, title.StartFreeFlightMode);
        optionsBtn = Btn("Options", title.titleMenu, title.Options);

        // The chained assignment gives the test and the game the same OptionScreen instance.
        options = title.options = Add<OptionScreen>("Options", root.transform);
        options.titleScreen = title;
        options.fade = fade;
        // All the option toggles, the slider and the three buttons share this one group object.
        var group = options.btnGroup = Child("OptionButtons", options.transform);
        options.sndTgl = Tgl("Sound", group, options.SoundToggle);
        options.mscTgl = Tgl("Music", group, options.MusicTottle);
        options.atmTgl = Tgl("Clouds", group, options.AtmToggle);
        options.touchTgl = Tgl("Touch", group, options.TouchScreenTgl);
        options.accelTgl = Tgl("Accelerometer", group, options.AccelTgl);
        options.invtTgl = Tgl("Invert", group, options.InvertControl);
        options.expCtrlTgl = Tgl("Advanced", group, options.ToggleAdvControl);
        options.slider = Add<Slider>("Sensitivity", group.transform);
        options.slider.onValueChanged.AddListener(options.SensibilityChanged);
        qualityBtn = Btn("Quality", group, options.ChooseGraphicsQuality);
        resetBtn = Btn("ResetProfiles", group, options.ConfirmReset);
        optionsBackBtn = Btn("Back", group, options.Back);

        // The quality component's canvas is its own GameObject; panel and alert are children of
        // it.
        quality = options.qualitySelect = Add<QualitySelecttion>("QualityCanvas", root.transform);
        quality.canvas = quality.gameObject;
        quality.panel = Child("Panel", quality.canvas.transform);
        quality.alert = Child("Alert", quality.canvas.transform);
        // The order is Low, Medium, High, each toggle wired to its matching setter.
        quality.toggles = new[] { Tgl("Low", quality.panel, quality.SetLow), Tgl("Medium", quality.panel, quality.SetMedium),
                                  Tgl("High", quality.panel, quality.SetHigh) };

        confirm = options.confirmDiag = Add<ConfirmDialog>("ConfirmDialog", root.transform);
        confirm.msgTxt = Add<Text>("Message", confirm.transform);
        yesBtn = Btn("Yes", confirm.gameObject, confirm.Yes);
        noBtn = Btn("No", confirm.gameObject, confirm.No);

        // One About instance is shared by OptionScreen and TitleScreen.
        options.about = title.about = Add<About>("About", root.transform);
        title.moreGames = Add<MoreGamesScreen>("MoreGames", root.transform);
        title.chooseController = Add<ChooseControllerUI>("ChooseController", root.transform);

        profiles = title.profileScr = Add<ProfileNewUI>("Profiles", root.transform);
        slots = new ProfileButton[3];
        for (int i = 0; i < slots.Length; i++)
        {
            var slot = slots[i] = Add<ProfileButton>("Profile" + i, profiles.transform);
            slot.statTxt = Add<Text>("Stat", slot.transform);
            slot.centerTxt = Add<Text>("Center", slot.transform);
            slot.icon = Add<Image>("Icon", slot.transform);
            slot.centerBtn = Btn("Pick", slot.gameObject, slot.BtnAction);
            slot.eraseBtn = Btn("Erase", slot.gameObject, slot.DelAction);
        }
        profiles.profileBtns = slots;

        tutorialPrompt = Add<TouchToTutorial>("TutorialPrompt", root.transform);
        // The prompt is hidden at start. title.onTutorial calls Show, which is the other state
        // RunUntilTitleShown accepts.
        tutorialPrompt.gameObject.SetActive(false);
        tutorialPrompt.fade = fade;
        // The prompt uses the same ChooseControllerUI instance as the title.
        tutorialPrompt.chooseController = title.chooseController;
        tutorialPrompt.versionTxt = Add<Text>("Version", tutorialPrompt.transform);
        title.onTutorial.AddListener(tutorialPrompt.Show);

        var logo = Add<LogoScreen>("Logo", root.transform);
        logo.hProp = 0.5f;
        logo.duration = 2f;
        logo.fade = fade;
        // The logo is given the shared fade and the title it works with; it is the last object
        // added under the root.
        logo.title = title;

        // Activating the root wakes everything built above in one step, after every field has been
        // set.
        root.SetActive(true);
    }

    // The in-flight options of a mission scene.
    void BuildInGameOptions()
    {
        // Same inactive-root pattern as BuildTitle, so InGameOptions wakes with its toggles and
        // slider already assigned.
        var root = Child("MissionScene", null);
        root.SetActive(false);
        // Unlike the title scene, this AudioHolder gets no cancel clip.
        Add<AudioSource>("Audio", root.transform).gameObject.AddComponent<AudioHolder>();
        Add<GameInput>("GameInput", root.transform);
        inGameOptions = Add<InGameOptions>("InGameOptions", root.transform);
        var canvas = inGameOptions.optionsCanvas = Child("OptionsCanvas", root.transform);
        inGameOptions.tchTgl = Tgl("Touch", canvas, inGameOptions.ToggleTouch);
        inGameOptions.accTgl = Tgl("Accelerometer", canvas, inGameOptions.ToggleAccel);
        inGameOptions.advTgl = Tgl("Advanced", canvas, inGameOptions.ToggleAdv);
        inGameOptions.invTgl = Tgl("Invert", canvas, inGameOptions.ToggleInvert);
        inGameOptions.accelTxt = Add<Text>("AccelText", canvas.transform);
        inGameOptions.sensSlider = Add<Slider>("Sensitivity", canvas.transform);
        // The slider's listener receives each new float value.
        inGameOptions.sensSlider.onValueChanged.AddListener(inGameOptions.SetSensitivity);
        // Wakes the mission scene's objects together, once all the wiring is done.
        root.SetActive(true);
    }
}
