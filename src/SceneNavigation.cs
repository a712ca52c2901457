/*
 * Loads scenes by name or by index into sceneNames, synchronously or asynchronously depending on
 * runAsync; the title screen goes through the loading screen instead.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using System.Collections;

public class SceneNavigation : MonoBehaviour
{
	public string[] sceneNames;
	public bool runAsync;
	
	public void GoToScene (int index)
	{
		// Out-of-range indexes are ignored without any error.
		if (index < 0 || index >= sceneNames.Length)
			return;
		
		GoToScene(sceneNames[index]);
	}
	
	public void GoToTitle()
	{
		LoadingScreen.Instance.LoadSceneLockTime(StateKeeper.Instance.TitleScreenName);
	}

	public void GoToScene (string scenename)
	{
		if (runAsync)
		{
			SceneManager.LoadSceneAsync(scenename);
		}
		else
		{
			SceneManager.LoadScene(scenename);
		}
	}

    /// <summary>
    /// Keeps this object alive across the load and waits until the title screen has set its
    /// instance. It then shows the title screen and destroys itself.
    /// </summary>
    private IEnumerator LoadingTitle()
    {
        DontDestroyOnLoad(gameObject);
        yield return SceneManager.LoadSceneAsync(StateKeeper.Instance.TitleScreenName);
        
        while(!TitleScreen.Instance)
        {
            yield return 0;
        }
        
        TitleScreen.Instance.Show();
        Destroy(gameObject);
    }
}
