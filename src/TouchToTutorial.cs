/*
 * Prompt that leads into the tutorial scene. Show fills the version label and activates the
 * prompt. GoToTutorial plays a click and fades, then opens the controller chooser with
 * LoadTutorial and GoToTutorial itself as its two callbacks. LoadTutorial loads StateKeeper's
 * tutorial scene.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TouchToTutorial : MonoBehaviour {

    public FadeInOut fade;
    public ChooseControllerUI chooseController;

    public UnityEvent onShow;
    public UnityEvent onGoToTutorial;
    public UnityEvent onLoad;

    public Text versionTxt;

    public void Show()
    {
        versionTxt.text = StateKeeper.Instance.Version;
        gameObject.SetActive(true);
        onShow.Invoke();
    }
    public void GoToTutorial()
    {
        onGoToTutorial.Invoke();

        AudioHolder.Instance.Click();
        fade.fadeIn();
        chooseController.Show(LoadTutorial, GoToTutorial);
    }

    void LoadTutorial()
    {
        onLoad.Invoke();
        LoadingScreen.Instance.LoadScene(StateKeeper.Instance.TutorialScene);
    }


}
