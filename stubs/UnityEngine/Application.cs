// Stand-in for the Unity engine: Application on an Android player. LoadLevel goes to SceneManager; OpenURL records
// the URL in Host.OpenedUrls; Quit sets Host.QuitRequested; persistentDataPath is the folder given to Host.Reset.
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Application
    {
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static string persistentDataPath { get { return Host.persistentDataPath; } }
        public static int targetFrameRate { get; set; } = -1;

        public static int loadedLevel { get { return SceneManager.GetActiveScene().buildIndex; } }
        public static void LoadLevel(int index) { SceneManager.LoadScene(index); }
        public static void LoadLevel(string name) { SceneManager.LoadScene(name); }

        public static void OpenURL(string url)
        {
            Host.OpenedUrls.Add(url);
            Debug.Log("Application.OpenURL: " + url);
        }

        public static void Quit()
        {
            Host.QuitRequested = true;
            Debug.Log("Application.Quit");
        }
    }
}
