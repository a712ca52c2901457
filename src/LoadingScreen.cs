using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

/// <summary>
/// Manages the loading screen
/// </summary>
public class LoadingScreen : MonoBehaviour {
    static LoadingScreen instance; 

    /// <summary>
    /// The main animator
    /// </summary>
    public ShowHideUIElement showHideUI;

    /// <summary>
    /// The panel image.
    /// </summary>
    public UnityEngine.UI.Image panelImg;
    /// <summary>
    /// The animated loading icon
    /// </summary>
    public UnityEngine.UI.Image loadingIconImg;
    /// <summary>
    /// The loading text animator.
    /// </summary>
    public UnityEngine.UI.Text loadingTxt;

    /// <summary>
    /// The time to wait before loading the scene (FadeIn) - in seconds
    /// </summary>
    public float showTime = 1;
    /// <summary>
    /// The lock time - in seconds
    /// </summary>
    public float lockTime = 1.5f;

    /// <summary>
    /// Game default target fps
    /// </summary>
    public float targetFps = 60;

    /// <summary>
    /// Gets the instance.
    /// </summary>
    /// <value>The instance.</value>
    public static LoadingScreen Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = Instantiate(Resources.Load("LoadingCanvas") as GameObject);

                instance = go.GetComponent<LoadingScreen>();
                instance.Setup();


                DontDestroyOnLoad(go);
            }

            return instance;
        }
    }

    void Awake () {
	}
		
    /// <summary>
    /// Setups this LoadingScreen
    /// </summary>
    public void Setup(){
        Hide();
    }

    /// <summary>
    /// Hides the loading screen
    /// </summary>
    public void Hide(){
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Sets the config to the default loading screen
    /// </summary>
    void DefaultConfig(){
        panelImg.enabled = true;
        loadingIconImg.enabled = true;
        loadingTxt.enabled = true;
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Loads the scene
    /// </summary>
    /// <param name="sceneName">Scene name.</param>
    public void LoadScene(string sceneName){
        DefaultConfig();

        this.StartCoroutine("LoadAsync", sceneName);
    }

    /// <summary>
    /// Loads the scene and lock the application timeScale = 0 for a while
    /// </summary>
    /// <param name="sceneName">Scene name.</param>
    public void LoadSceneLockTime(string sceneName)
    {
        DefaultConfig();
        this.StartCoroutine("LoadAsyncLockTime", sceneName);
    }

    /// <summary>
    /// Loads the gameplay sceneModal and lock the application timeScale = 0 for a while
    /// </summary>
    /// <param name="sceneName">Scene name.</param>
    public void LoadGameplayScene(string sceneName)
    {
        DefaultConfig();

        panelImg.enabled = false;
        loadingTxt.enabled = false;

        this.StartCoroutine("LoadGameplaySceneAsync", sceneName);
    }

    public void LoadSceneInstantShow(string sceneName){
        DefaultConfig();

        loadingTxt.enabled = false;
        this.StartCoroutine("LoadInstantShow", sceneName);
    }

    IEnumerator WaitForFrames(float seconds)
    {
        int frames = (int)(targetFps * seconds);

        for (int i = 0; i < frames; ++i)
            yield return 0;
    }

    IEnumerator LoadAsync(string sceneName)
    {
        showHideUI.Show();

        yield return WaitForFrames(showTime);

        yield return SceneManager.LoadSceneAsync(sceneName);

        showHideUI.Hide();
    }

    IEnumerator LoadAsyncLockTime(string sceneName){
        showHideUI.Show();

        yield return WaitForFrames(showTime);

        Time.timeScale = 0.00001f;

        yield return SceneManager.LoadSceneAsync(sceneName);

        yield return WaitForFrames(lockTime);

        showHideUI.Hide();

        Time.timeScale = 1;
    }

    IEnumerator LoadGameplaySceneAsync(string sceneName)
    {        
        yield return SceneManager.LoadSceneAsync(sceneName);
        
        Time.timeScale = 0.00001f;
        panelImg.enabled = true;
        
        yield return WaitForFrames(lockTime);
        
        showHideUI.Hide();
        
        Time.timeScale = 1;
    }

    IEnumerator LoadInstantShow(string sceneName)
    {
        showHideUI.Show();

        yield return WaitForFrames(showTime);

        SceneManager.LoadScene(sceneName);

        yield return WaitForFrames(0.2f);

        Hide();
    }
}
