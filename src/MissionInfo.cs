/*
 * Drives one mission spot on the globe: its look for each state, its buttons and its details
 * dialog. Setup, or SetupDotOnly for non-interactive dots, must run once after the fields are
 * assigned. It wires the Button3D callbacks, turns targetScrnPos from screen percentages into
 * pixels, and picks the unlocked, completed, locked or extra-mission branch from the player's
 * progress. Tapping the spot then calls ShowDialog, which closes other dialogs through
 * SelectMission and asks the globe to bring this spot to targetScrnPos.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class MissionInfo : MonoBehaviour
{
    public RotateDragSphere earth;
    public Button3D mapSpot;
    public Button3D selectMissison;
    public GameObject dialog;
    public GameObject pulsingObj;
    public GameObject newMissionLabel;
	public L8nTextMeshWrapped missionName;
    public TextMesh missionReward;
    public TextMesh missionType;
    public TextMesh selectTxt;
    public Mission mission;
    /// <summary>
    /// Authored as percentages of screen width and height; Setup or SetupDotOnly rescales it to
    /// pixels in place, so it may only be rescaled once.
    /// </summary>
    public Vector3 targetScrnPos;
    public float centerSpeed;
    public HideWhenInvisible renderHide;
    public Material lockedMaterial;
    public Material checkedMaterial;
    public Material freeMaterial;
    public Texture[] badgesTextures;
    public Renderer spotRend;
    public Renderer thumb;
    public TextMesh progressTxt;
    public Texture customDotTexture;
    public bool freeLocked = false;
    public bool optionalMission = false;
    public bool commingSoon = false;
    
    private bool showingDialog = false;
    protected bool dotOnly = false;
    public bool ShowingDialog { get { return showingDialog; } }

    public bool useCustomDotTexture = false;

    /// <summary>
    /// Set for spots that fail their prerequisites, are coming soon, are full-version only, or are
    /// extra missions the player has not yet qualified for.
    /// </summary>
    private bool locked = false;
    public bool Locked { get { return locked; } }

    public bool IsShowingDialog { get { return showingDialog; } }

    public void Setup()
    {
        mission.LocalizeStrings();
        if(dialog)
            dialog.SetActive(false);

        // Runs before the lock checks because those branches overwrite callbacks set here, such as
        // the select button's onExit.
        SetupButtons();

        // Set before branching so the locked branch can still replace it with the locked material.
        if (optionalMission)
        {
            spotRend.material = freeMaterial;
        }

        if (checkPassesRequisites())
        {
            SetupUnlockButtons();
        }
        else
        {
            SetupLockedButtons();
            locked = true;
        }
    }

    public void SetupDotOnly()
    {
        dotOnly = true;
        // Dot-only spots take no taps; OnFocus is how they respond.
        mapSpot.enabled = false;
        selectMissison.enabled = false;
        
        if (optionalMission)
        {
            spotRend.material = freeMaterial;
        }

        if (checkPassesRequisites())
        {
            SetupUnlockButtons();
        }
        else
        {
            SetupLockedButtons();
            locked = true;
        }

        dialog.SetActive(false);
        pulsingObj.SetActive(false);
        // Unlike SetupButtons, y is not flipped here, so it stays measured from the bottom of the
        // screen.
        targetScrnPos.x *= 0.01f * Screen.width;
        targetScrnPos.y *= 0.01f * Screen.height;
    }

    public void SetDotScale(float scale)
    {
        mapSpot.transform.localScale = Vector3.one * scale;
    }

    private void SetCustomDotTexture()
    {
        float scale = 0.25f;
        spotRend.material.color = Color.white;
        spotRend.transform.localScale = new Vector3(scale, scale, scale);
        spotRend.material.mainTexture = customDotTexture;
    }

    /// <summary>
    /// Free-version and coming-soon spots stay locked even with the missions cheat on. Otherwise
    /// the cheat or an empty prerequisite list unlocks, and failing that every prerequisite must be
    /// completed.
    /// </summary>
    private bool checkPassesRequisites()
    {
        if (freeLocked) return false;

        if (commingSoon) return false;

        if (StateKeeper.Instance.CheatMissions)
            return true;

        if (mission.PreRequisite.Count == 0) return true;

        bool unlock = true;

        for (int i = 0; i < mission.PreRequisite.Count; i++)
        {
            // Once one prerequisite fails, && short-circuits and the remaining ones are not
            // queried.
            unlock = unlock && Player.Instance.IsMissionCompleted(mission.PreRequisite[i]);
        }

        return unlock;
    }

    //=======================================================================
    private bool CheckExtraMission()
    {
        // Averages the player's rank over the prerequisite missions and qualifies only on an
        // average of exactly 4, e.g. ranks 4, 4, 4 give 12 / 3 = 4 (true) while 4, 4, 3 give about
        // 3.67 (false).
        float counter = 0;
        Player player = Player.Instance;

        for (int i = 0; i < mission.PreRequisite.Count; i++)
        {
            counter = counter + player.MissionRank(mission.PreRequisite[i]);
        }

        float ratio =  counter / mission.PreRequisite.Count;

        Debug.Log("Score ratio: " + ratio);

        return ratio == 4;
    }

    //=======================================================================
    private void SetupButtons()
    {
        // A tap toggles the dialog, and the dialog closes when the spot leaves view, through
        // either the button or the HideWhenInvisible helper.
        mapSpot.onEnter = ShowDialog;
        mapSpot.onBecameInvisible = HideDialog;
        selectMissison.onExit = ChooseLevel;

        renderHide.onHide = HideDialog;

        // Percentages become pixels and y is flipped, e.g. y = 60 on a 1080-pixel screen gives
        // 648, then 1080 − 648 = 432.
        targetScrnPos.x *= 0.01f * Screen.width;
        targetScrnPos.y *= 0.01f * Screen.height;
        targetScrnPos.y = Screen.height - targetScrnPos.y;

        missionName.text = mission.missionName;
        if (mission.type == MissionType.FREEFLIGHT)
        {
            missionReward.text = string.Empty;
        }
        else if (mission.type == MissionType.SURVIVAL)
        {
            missionReward.text = string.Empty;
        }
        else
        {
            // "00,0" pads to at least three digits and adds group separators, so 1500 shows as
            // 1,500 under an English culture.
            missionReward.text = Localization.GlobalStr("MAP_REWARD") + ": $" + mission.reward.ToString("00,0");
        }
        
        missionType.text = Localization.GlobalStr("MAP_TYPE") + ": " + mission.TypeText;
        selectTxt.text = Localization.GlobalStr("MENU_SELECT");

        thumb.material = mission.thumbnail;
    }

    //=======================================================================
    private void SetupUnlockButtons()
    {
        // Difficulty is the default progress text; SetupCheckedButtons replaces it for completed
        // missions.
        progressTxt.text = mission.GetDifficult();

        bool completed = Player.Instance.IsMissionCompleted(mission.missionID);
        
        if (completed)
        {
            SetupCheckedButtons();
            
        }
        else
        {
            if (mission.newMission)
            { 
                newMissionLabel.SetActive(true); 
            }

            if (useCustomDotTexture)
            {
                SetCustomDotTexture();
            }
            
        }

        // An unqualified extra mission stays visible but blinks. Tapping it shows the unlock
        // message instead of the dialog.
        if (mission.extraMission)
        {
            if (!CheckExtraMission())
            {
                locked = true;
                mapSpot.onEnter = ShowExtraMissionMessage;
                StartCoroutine("BlinkExtraMission");
            }
        }
    }

    //=======================================================================
    private void SetupLockedButtons()
    {
        // Replaces whatever material Setup chose; the select button now alerts instead of starting
        // the mission.
        spotRend.material = lockedMaterial;
        selectMissison.onExit = AlertLocked;
       
        if (commingSoon)
        {
            progressTxt.text = Localization.GlobalStr("MAP_COMING_SOON");
        }
        else
        {
             progressTxt.text = Localization.GlobalStr("MAP_MISS_LOCK");
        }

        if (mission.newMission)
        {
            newMissionLabel.SetActive(true);
        }

        // Full-version-only text overrides the locked or coming-soon text above and is nudged 0.05
        // world units up. The select button then opens the SelectMission ad instead.
        if (freeLocked)
        {
            progressTxt.text = Localization.GlobalStr("FREE_AVAIL1");
            progressTxt.transform.Translate(Vector3.up * 0.05f, Space.World);
            selectMissison.onExit = LevelAvailableOnFullVersion;
        }
    }

    //=======================================================================
    private void SetupCheckedButtons()
    {

        // A rank of -1 means no badge, so the generic checked material is used; any other rank
        // indexes badgesTextures and must be within its length.
        int rank = Player.Instance.MissionRank(mission.missionID);
        if (rank != -1)
        {
            spotRend.transform.localScale = new Vector3(0.4650243f, 0.4650243f, 0.4650243f);
            spotRend.material.mainTexture = badgesTextures[rank];
            spotRend.material.color = Color.white;
        }
        else
        {
            spotRend.material = checkedMaterial;
        }

        // Free-flight missions show the best time formatted by Timer instead of the completed
        // label.
        if (mission.type == MissionType.FREEFLIGHT)
        {
            float time = Player.Instance.GetMissionTime(mission.missionID);
            string bestTime = Localization.GlobalStr("MAP_BESTIME");
            bestTime = bestTime + " " + Timer.FormatFloatTime(time);
            progressTxt.text = bestTime;
        }
        else
        {
            progressTxt.text = Localization.GlobalStr("MAP_MISS_COMP");
        }
    }

    //=======================================================================
    public void ShowDialog()
    {
        AudioHolder.Instance.Click();
        earth.StopRotation();
        // A second tap on an open dialog closes it.
        if (showingDialog)
        {
            HideDialog();
        }
        else
        {
            // Closing every other dialog first keeps at most one open.
            SelectMission.Instance.HideAll();
            showingDialog = true;
            StopCoroutine("CHideDialog");
            dialog.SetActive(true);
            dialog.GetComponent<Animation>().Play("showOut");
            // The globe turns until this spot sits at targetScrnPos and ignores touches for half a
            // second meanwhile.
            earth.CenterPosition(targetScrnPos, transform);
        }
    }

    /// <summary>
    /// Centres the globe on the spot without opening a dialog; in dot mode the pulsing marker shows
    /// only while focused.
    /// </summary>
    public void OnFocus(bool focus)
    {
        if (focus)
        {
            earth.StopRotation();
            earth.CenterPosition(targetScrnPos, transform);
            if (dotOnly)
            {
                pulsingObj.SetActive(true);
            }
        }
        else
        {
            if (dotOnly)
            {
                pulsingObj.SetActive(false);
            }
        }
    }

    //=======================================================================
    private void ShowExtraMissionMessage()
    {
        string msg = Localization.GlobalStr("FREE_EXTRAMSG");

        string t = Localization.GlobalStr("FREE_ULK_MIS");

        WindowMessage.Instance.Show(t, msg, null);
    }

    public void CenterSpot()
    {
    }

   

    public void HideDialog()
    {
        // The activeInHierarchy check matters because Unity cannot start a coroutine on an
        // inactive object.
        if (gameObject.activeInHierarchy && gameObject != null && showingDialog)
        {
            StartCoroutine("CHideDialog");
            StopCoroutine("CenterOnScreen");
            showingDialog = false;
        }
    }

    //=======================================================================
    private IEnumerator CHideDialog()
    {
        // Deactivates the dialog only after the closing clip's full length, so the animation is
        // not cut short.
        dialog.GetComponent<Animation>().CrossFade("showIn");
        yield return new WaitForSeconds(
            dialog.GetComponent<Animation>()["showIn"].length);
        dialog.SetActive(false);
    }

    private void AlertLocked()
    {
        AudioHolder.Instance.Denied();
        // Every locked tap blinks; only coming-soon spots also get a message with the mission name
        // filled in.
        StartCoroutine("BlinkLock");
        if (commingSoon)
        {
            string t = Localization.GlobalStr("MAP_COMING_SOON");
            string msg = Localization.GlobalStr("MAP_MIS_SOON");
            msg = string.Format(msg, mission.missionName);

			WindowMessage.Instance.Show(t, msg, null);
        }

    }

    private IEnumerator BlinkLock()
    {
        Material mat = spotRend.material;
        // Five 0.1-second steps give red, white, red, white, red, then white is restored, about
        // half a second in all.
        for (int i = 0; i < 5; i++)
        {
            if (i % 2 == 0)
            {
                mat.color = Color.red;
            }
            else
            {
                mat.color = Color.white;
            }
            spotRend.material = mat;
            yield return new WaitForSeconds(0.1f);
        }
        mat.color = Color.white;
        spotRend.material = mat;
    }

    //=======================================================================
    private void ChooseLevel()
    {
        // The dialog is closed before SelectMission starts the chosen mission.
        HideDialog();

        AudioHolder.Instance.Confirm();

        SelectMission.Instance.ChooseLevel(mission);
    }

    private void LevelAvailableOnFullVersion()
    {
        SelectMission.Instance.ShowAd(mission.missionName);
    }

    public void CheckTouch(Touch tch)
    {
        // Both buttons get every touch and each decides for itself whether it was hit.
        mapSpot.CheckTouch(tch);
        selectMissison.CheckTouch(tch);
    }

    public void ActivateButtons()
    {
        mapSpot.enabled = true;
        selectMissison.enabled = true;
    }

    public void DeactivateButtons()
    {
        mapSpot.enabled = false;
        selectMissison.enabled = false;
    }

    IEnumerator BlinkExtraMission()
    {
        // Every 0.25 seconds the spot swaps between its current material and freeMaterial. The
        // loop has no exit, so it runs until the object is disabled or destroyed.
        int cnt = 0;
        Material mat = spotRend.material;
        while(true)
        {
            yield return new WaitForSeconds(0.25f);
            
            if(cnt%2 == 0 )
            {
                spotRend.material = mat;
            }
            else
            {
                spotRend.material = freeMaterial;
            }
            cnt++;
        }
    }
}
