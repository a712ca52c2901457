/*
 * Loading screen shown before a mission. Start looks up the next mission's scene and shows the tip
 * after the last one shown. It records that tip in Player.LastHintIndex, so each load moves on by
 * one and wraps to 0 past the end. LoadLevel waits five seconds in total, raises onLoad and then
 * passes the scene name to LoadingScreen, falling back to "AirBase" when the name is null or
 * empty.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class Loading : MonoBehaviour 
{
	public Texture loadIcon;
	public string[] messages;

	public float   changeTime; // in sec
	public float   rotateSpeed;

	public Rect msgPos;
	public Rect loadIconPos;

	int msgIndex;

	Vector2 pivot;
	float	rotAngle = 0;

	public Renderer bgRenderer;
	public UnityEvent onLoad;
	public Text text;

	Rect rect;

	// Use this for initialization
	void Start() 
	{
		int index = Player.Instance.NextMissionID;
		string sceneName = MissionManager.Instance.GetMissionByID(index).scene;

		messages = MissionManager.Instance.GetTips();
		rect 	 = new Rect(0f , 0f , Screen.width , Screen.height);

		msgPos		= RectUtility.PropToRect(msgPos);
		loadIconPos = RectUtility.PropToRect(loadIconPos);
		// Makes the icon square using its pixel height.
		loadIconPos.width = loadIconPos.height;

		pivot.x     = (loadIconPos.x + loadIconPos.width ) * 0.5f;
		pivot.y     = (loadIconPos.y + loadIconPos.height) * 0.5f;

		msgIndex    = Player.Instance.LastHintIndex;
		msgIndex++;
		// For example, with 3 tips and a last index of 2, the index becomes 3 and wraps to 0.
		msgIndex = msgIndex >= messages.Length ? 0 : msgIndex;

		StartCoroutine(LoadLevel(sceneName));
		text.text  = messages[msgIndex];
		Player.Instance.LastHintIndex = msgIndex;
	}

	IEnumerator LoadLevel(string name)
	{
		if (string.IsNullOrEmpty(name))
		{
			Debug.Log("Invalid scene name. Loading default.");
			name = "AirBase";
		}
		yield return new WaitForSeconds(1f);

		yield return new WaitForSeconds(4f);

		onLoad.Invoke();

		LoadingScreen.Instance.LoadGameplayScene(name);
	}


	IEnumerator ChangeMessages()
	{
		// Loops forever, showing each tip for changeTime seconds and saving its index before
		// moving on.
		while (true)
		{
			text.text  = messages[msgIndex];
			Player.Instance.LastHintIndex = msgIndex;

			yield return new WaitForSeconds(changeTime);

			msgIndex++;
			msgIndex = msgIndex >= messages.Length ? 0 : msgIndex;
		}
	}
}
