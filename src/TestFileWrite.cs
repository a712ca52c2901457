/*
 * On start, logs testMsg and writes it encrypted to a data file, using a passphrase that includes
 * the device name.
 */
using UnityEngine;
using WeldaNo;

public class TestFileWrite : MonoBehaviour
{

    public string testMsg = string.Empty;
    


    // Use this for initialization
    void Start()
    {
        FileUtils fileUtils = new FileUtils();
        CustomLogger.Log("testMsg: " + testMsg);
        fileUtils.SaveEncryptedToFile("testfile1.dat", testMsg, "testpassphrase" + SystemInfo.deviceName);
    }
}
