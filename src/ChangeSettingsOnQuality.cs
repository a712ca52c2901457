/*
 * On Awake, fires onDefault and then one of onLow, onMedium or onHigh for a saved Quality
 * preference of 0, 1 or 2. StateKeeper's default level is used when nothing is saved, and any
 * other value fires only onDefault.
 */
using UnityEngine;

public class ChangeSettingsOnQuality : MonoBehaviour {

	public UnityEngine.Events.UnityEvent onDefault;
	public UnityEngine.Events.UnityEvent onLow;
	public UnityEngine.Events.UnityEvent onMedium;
	public UnityEngine.Events.UnityEvent onHigh;

	// Use this for initialization
	void Awake () 
	{
		onDefault.Invoke();
		int quality = PlayerPrefs.GetInt("Quality", StateKeeper.Instance.DefaultQualityLevel);
		switch (quality) 
		{
		case 0:
			onLow.Invoke();
			break;
		case 1:
			onMedium.Invoke();
			break;
		case 2:
			onHigh.Invoke();
			break;
		}
	}
	
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
