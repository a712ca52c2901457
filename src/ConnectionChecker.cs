using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Checks if the device is connected to the internet
/// </summary>
public class ConnectionChecker : MonoBehaviour
{
    static ConnectionChecker instance;
    bool isConnected;

    float lastChecked = float.MinValue;
    float checkInterval = 3f; //3 segs
    float repeatInterval = 4;

    /// <summary>
    /// Gets the instance.
    /// </summary>
    /// <value>The instance.</value>
    public static ConnectionChecker Instance
    {
        get
        {
            if (instance == null)
            {
                var go = new GameObject("ConnectionChecker");
                DontDestroyOnLoad(go);

                instance = go.AddComponent<ConnectionChecker>();
                instance.Setup();
            }

            return instance;
        }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is connected.
    /// </summary>
    /// <value><c>true</c> if this instance is connected; otherwise, <c>false</c>.</value>
    public static bool IsConnected
    {
        get{
            return Instance.isConnected;
        }
    }

    void Setup()
    {
        CheckIsConnected(null);

        SceneManager.activeSceneChanged += (scn1, scn2) =>
        {
            StopRepeatCheck();
            CheckIsConnected(null);
        };
    }

    /// <summary>
    /// Rechecks if the device is connected to internet
    /// </summary>
    public void Recheck(){
        CheckIsConnected(null);
    }

    /// <summary>
    /// Calls recheck in repeat for a short while (to avoid spamming).
    /// </summary>
    public void RepeatCheck(){
        if(IsInvoking("Recheck")){
            return;
        }

        InvokeRepeating("Recheck", 0, repeatInterval);
    }

    /// <summary>
    /// Stops the repeat check.
    /// </summary>
    void StopRepeatCheck(){
        CancelInvoke("Recheck");
    }

    /// <summary>
    /// Checks if the device is connected to the internet
    /// </summary>
    /// <param name="callback">The callback to call with the result of the check</param>
    public void CheckIsConnected(Action<bool> callback)
    {
        if(HasCheckedRecently()){
            if(callback != null){
                callback(isConnected);
            }

            Debug.Log("Checked Connection Status recently");
            return;
        }

        StartCoroutine(CheckAsync(callback == null ? CallbackDummie : callback));
    }

    /// <summary>
    /// Sets the is connected status
    /// </summary>
    void SetIsConnected(bool isConnected)
    {
        this.isConnected = isConnected;

        Debug.Log("[Connection Status] : " + (isConnected ? "Connected" : "Disconected"));
    }

    /// <summary>
    /// Example Callback
    /// </summary>
    /// <param name="res">to the callback</param>
    void CallbackDummie(bool res){
    }

    /// <summary>
    /// Determines whether this instance has checked for connection recently.
    /// </summary>
    /// <returns><c>true</c> if this instance has checked recently; otherwise, <c>false</c>.</returns>
    bool HasCheckedRecently(){
        return Time.realtimeSinceStartup < lastChecked + checkInterval;
    }

    /// <summary>
    /// Checks the is connected with www async.
    /// </summary>
    /// <returns>The is connected async.</returns>
    /// <param name="callback">Callback.</param>
    IEnumerator CheckAsync(Action<bool> callback){
        WWW www = new WWW("http://www.google.com");
        yield return www;

        if(www.error != null){
            SetIsConnected(false);

            if(callback != null){
                callback(false);
            }
        }
        else {
            SetIsConnected(true);
            if(callback != null){
                callback(true);
            }
        }
        www.Dispose();

        lastChecked = Time.realtimeSinceStartup;
    }
}
