using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class FirstCheck : MonoBehaviour 
{
	public ProgressBar progressBar;
	
	static bool firstStart = true;


	IEnumerator Start () 
	{
        yield return new WaitForSeconds(1);

        int qual = PlayerPrefs.GetInt("Quality", StateKeeper.Instance.DefaultQualityLevel);
	    if (QualitySettings.GetQualityLevel() != qual)
	        QualitySettings.SetQualityLevel(qual);

	    if (firstStart)
        {
            #if !UNITY_WEBGL
            bool con = ConnectionChecker.IsConnected;
            #endif
            GameEventsManager.Instance.OpenedGame();
            firstStart = false;
        }

        LoadingScreen.Instance.Setup();
		yield return new WaitForSeconds(0.5f);

		AsyncOperation asyncop = SceneManager.LoadSceneAsync(StateKeeper.Instance.TitleScreenName);
		progressBar.Begin (asyncop);
		yield return asyncop;
	}

	void Ready()
	{
	}
}
