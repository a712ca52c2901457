// Building blocks shared by the scene builders (tests/*Scenes.cs): named objects under a parent, the inactive holders
// that keep assets across scene loads, and the prefabs several test groups load from Resources (LoadingCanvas, MsgWindow).
using UnityEngine;
using UnityEngine.UI;

static class Scenes
{
    public static GameObject Child(string name, Transform parent, Vector3 localPosition = default(Vector3))
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.transform.localPosition = localPosition;
        return go;
    }

    // A UI object (ui) gets a RectTransform before its component, as in a canvas.
    public static T Add<T>(string name, Transform parent, bool ui = false) where T : Component
    {
        var go = Child(name, parent);
        if (ui) go.AddComponent<RectTransform>();
        return go.AddComponent<T>();
    }

    // Assets live outside every scene: kept under an inactive holder that scene loads leave alone.
    public static GameObject Holder(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        Object.DontDestroyOnLoad(go);
        return go;
    }

    public static void LoadingCanvasPrefab()
    {
        var loading = Add<LoadingScreen>("LoadingCanvas", Holder("LoadingCanvas (asset)").transform);
        loading.showHideUI = Add<ShowHideUIElement>("Panel", loading.transform);
        loading.panelImg = loading.showHideUI.gameObject.AddComponent<Image>();
        loading.loadingIconImg = Add<Image>("Icon", loading.showHideUI.transform);
        loading.loadingTxt = Add<Text>("Text", loading.showHideUI.transform);
        Host.RegisterPrefab("LoadingCanvas", loading.gameObject);
    }

    public static void MsgWindowPrefab()
    {
        var msg = Add<WindowMessage>("MsgWindow", Holder("MsgWindow (asset)").transform);
        msg.titleTxt = Add<Text>("Title", msg.transform);
        msg.msgTxt = Add<Text>("Message", msg.transform);
        msg.footTxt = Add<Text>("Foot", msg.transform);
        msg.centerIcon = Add<Image>("Icon", msg.transform);
        msg.nukeSprite = new Sprite();
        Host.RegisterPrefab("MsgWindow", msg.gameObject);
    }
}
