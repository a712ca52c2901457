// The start: does what Unity does when the game is launched. It builds, in code, the boot scene (FirstCheck and its
// ProgressBar), the LoadingCanvas prefab and the title scene FirstCheck loads, registers them with the engine stand-in,
// and steps frames until the title screen is shown. The game's Debug.Log lines print as they happen.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Example
{
    /// <summary>
    /// Creates a GameObject named name under parent (a null parent leaves it at the scene root) and
    /// returns the new T component. Under an inactive parent, Unity holds back the component's
    /// Awake until that parent is switched on.
    /// </summary>
    static T Add<T>(string name, Transform parent) where T : Component
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        return go.AddComponent<T>();
    }

    static void Main()
    {
        // A fresh, uniquely named temporary folder on every run means no saved data from an
        // earlier run is found. The folder is deleted again before exit.
        string dataPath = Path.Combine(Path.GetTempPath(), "example-" + Guid.NewGuid().ToString("N"));
        Host.Reset(dataPath);  // a first start: nothing saved yet

        // Prefabs are assets, outside every scene: kept under an inactive holder that scene loads leave alone.
        var assets = new GameObject("Assets");
        // While the holder is inactive, the prefab's LoadingScreen never wakes or starts, so it
        // stays a template instead of acting as a live loading screen.
        assets.SetActive(false);
        UnityEngine.Object.DontDestroyOnLoad(assets);
        // Every inspector field of the prefab is set here, before anything could ever activate it.
        var loading = Add<LoadingScreen>("LoadingCanvas", assets.transform);
        loading.showHideUI = Add<ShowHideUIElement>("Panel", loading.transform);
        loading.panelImg = loading.showHideUI.gameObject.AddComponent<Image>();
        loading.loadingIconImg = Add<Image>("LoadingIcon", loading.showHideUI.transform);
        loading.loadingTxt = Add<Text>("LoadingText", loading.showHideUI.transform);
        Host.RegisterPrefab("LoadingCanvas", loading.gameObject);

        Host.RegisterScene("FirstCheck", BuildBootScene);
        Host.RegisterScene(StateKeeper.Instance.TitleScreenName, BuildTitleScene);
        // Loading index 0 starts from the boot scene, and FirstCheck then moves on to the title
        // scene registered above.
        SceneManager.LoadScene(0);

        // RunUntil steps frames until the check is true or 2000 frames have passed.
        // GameObject.Find only finds active objects, so the inactive tutorial prompt counts only
        // once it has been shown. The active title menu counts for a returning player.
        bool shown = Host.RunUntil(() => TitleScreen.Instance != null
            && (TitleScreen.Instance.titleMenu.activeSelf || GameObject.Find("TutorialPrompt") != null), 2000);
        if (!shown)
            Console.WriteLine("Title screen not shown after " + Time.frameCount + " frames");
        else if (TitleScreen.Instance.titleMenu.activeSelf)
            Console.WriteLine("Title screen shown: title menu, after " + Time.frameCount + " frames");
        else
            Console.WriteLine("Title screen shown: first start, tutorial prompt, after " + Time.frameCount + " frames");
        Directory.Delete(dataPath, true);
        // The exit code is 0 when the title screen was shown and 1 otherwise, so a calling script
        // can test the result.
        Environment.Exit(shown ? 0 : 1);
    }

    static void BuildBootScene()
    {
        var bar = Add<ProgressBar>("ProgressBar", null);
        bar.imgBar = bar.gameObject.AddComponent<Image>();
        // FirstCheck's Awake runs during AddComponent, before progressBar is set, so only its
        // later Start can rely on the bar.
        Add<FirstCheck>("FirstCheck", null).progressBar = bar;
    }

    // The scene's objects wake once all their inspector fields are set, as when Unity loads a scene.
    static void BuildTitleScene()
    {
        var root = new GameObject("TitleScene");
        // With the root inactive, no child's Awake or OnEnable runs while its fields are still
        // unset. The activation at the end wakes them all at once.
        root.SetActive(false);
        Transform r = root.transform;

        var audio = Add<AudioSource>("Audio", r).gameObject.AddComponent<AudioHolder>();
        var fade = Add<FadeInOut>("Fade", r);

        var title = Add<TitleScreen>("Title", r);
        title.titleMenu = new GameObject("TitleMenu");
        title.titleMenu.transform.SetParent(title.transform);
        // The menu starts hidden. Its activeSelf is how Main tells a returning player's title menu
        // from a first start.
        title.titleMenu.SetActive(false);
        title.versionTxt = Add<Text>("Version", title.transform);
        title.fade = fade;

        var options = Add<OptionScreen>("Options", r);
        options.titleScreen = title;
        options.fade = fade;
        options.btnGroup = new GameObject("OptionButtons");
        options.btnGroup.transform.SetParent(options.transform);
        options.sndTgl = Add<Toggle>("Sound", options.btnGroup.transform);
        options.mscTgl = Add<Toggle>("Music", options.btnGroup.transform);
        options.atmTgl = Add<Toggle>("Clouds", options.btnGroup.transform);
        options.touchTgl = Add<Toggle>("Touch", options.btnGroup.transform);
        options.accelTgl = Add<Toggle>("Accelerometer", options.btnGroup.transform);
        options.invtTgl = Add<Toggle>("Invert", options.btnGroup.transform);
        options.expCtrlTgl = Add<Toggle>("Advanced", options.btnGroup.transform);
        options.slider = Add<Slider>("Sensitivity", options.btnGroup.transform);
        options.confirmDiag = Add<ConfirmDialog>("ConfirmDialog", r);
        options.confirmDiag.msgTxt = Add<Text>("Message", options.confirmDiag.transform);
        // The options screen and the title screen share one About screen.
        options.about = title.about = Add<About>("About", r);
        title.options = options;

        title.profileScr = Add<ProfileNewUI>("Profiles", r);
        title.moreGames = Add<MoreGamesScreen>("MoreGames", r);
        title.chooseController = Add<ChooseControllerUI>("ChooseController", r);

        var tutorial = Add<TouchToTutorial>("TutorialPrompt", r);
        // The prompt stays hidden until the title screen raises onTutorial, which calls Show
        // through the listener added below.
        tutorial.gameObject.SetActive(false);
        tutorial.fade = fade;
        tutorial.chooseController = title.chooseController;
        tutorial.versionTxt = Add<Text>("Version", tutorial.transform);
        title.onTutorial.AddListener(tutorial.Show);

        var logo = Add<LogoScreen>("Logo", r);
        logo.hProp = 0.5f;
        logo.duration = 2f;
        logo.fade = fade;
        logo.title = title;

        root.SetActive(true);
    }
}
