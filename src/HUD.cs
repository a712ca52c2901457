/*
 * In-game head-up display on a canvas: the player's life bar, a life bar for a boss or a defended
 * target, the mission's kill count, the incoming-missile warning and the general warning. The
 * warning either stays on (ConstantWarning until StopConstantWarning) or flashes for warningTime
 * (Warning). Disable hides the whole display on death or at the mission end; Reset shows it again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class HUD : MonoBehaviour
{
	static HUD instance;
	public static HUD Instance
	{
		get { return instance; }
	}

	public GameObject canvas;
	public Image playerLifeBar;

	public GameObject tgtLifeBarObj;
	public Image tgtLifeBar;
	public Text tgtNameText;

	public Text killsText;

	public GameObject missileWarning;
	public GameObject warning;
	public float warningTime = 2f;

	bool constantWarning;

	void Awake ()
	{
		if (instance != null)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
	}

	void Start ()
	{
		tgtLifeBarObj.SetActive(false);
		missileWarning.SetActive(false);
		warning.SetActive(false);
	}

	public void Disable ()
	{
		canvas.SetActive(false);
	}

	public void Reset ()
	{
		canvas.SetActive(true);
	}

	public void PlayerDamaged ()
	{
		playerLifeBar.fillAmount = AirplaneMotion.Instance.LifeNormalized;
	}

	public void CreateTgtLifeBar (string tgtName)
	{
		tgtNameText.text = tgtName;
		tgtLifeBar.fillAmount = 1f;
		tgtLifeBarObj.SetActive(true);
	}

	public void DefendTargetHit (float normLife)
	{
		tgtLifeBar.fillAmount = normLife;
	}

	public void HideTgtLifebar ()
	{
		tgtLifeBarObj.SetActive(false);
	}

	/// <summary>
	/// Called after the mission has counted the kill, so the text shows it, e.g. 3/8.
	/// </summary>
	public void TargetDestroyed ()
	{
		killsText.text = MissionManager.Instance.CurrentMission.KillsBalance;
	}

	public void ShowMissileWarning ()
	{
		missileWarning.SetActive(true);
	}

	public void HideMissileWarning ()
	{
		missileWarning.SetActive(false);
	}

	public void ConstantWarning ()
	{
		constantWarning = true;
		warning.SetActive(true);
	}

	public void StopConstantWarning ()
	{
		constantWarning = false;
		warning.SetActive(false);
	}

	public void Warning ()
	{
		StopCoroutine("Warn");
		StartCoroutine("Warn");
	}

	IEnumerator Warn ()
	{
		warning.SetActive(true);
		yield return new WaitForSeconds(warningTime);
		// A constant warning started meanwhile keeps the sign on.
		warning.SetActive(constantWarning);
	}
}
