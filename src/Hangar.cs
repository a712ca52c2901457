/*
 * Runs the hangar scene as a small state machine: briefing, store, ammo selection, takeoff
 * confirmation and takeoff. Screen flows call into this class, which mostly forwards to the
 * AirplaneStore, WeaponsStore and BriefingScreen singletons. Start builds one HangarSlot per
 * airplane info, with slot index equal to airplane index. Each slot works out from PlayerPrefs,
 * purchase or rental checks whether its plane is owned, and holds that plane's ammo. slotIndex is
 * the shared cursor that store, ammo and takeoff calls act on. Taking off loads the slot's ammo
 * into WeaponManager, stores the chosen airplane and slot on Player, saves, and loads the next
 * scene.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;


public class Hangar : MonoBehaviour
{
    /// <summary>
    /// TAKEOFF lets a tap skip the animation; CONFIRM means the zero-ammo prompt is open; Back only
    /// acts in BRIEFING.
    /// </summary>
    enum states
    {
        BRIEFING,
        FRONTVIEW,
        STORE,
        AMMO,
        TAKEOFF,
        CONFIRM
    }

    static Hangar instance;
    public static Hangar Instance { get { return instance; } }

    states state;

    public HangarSlot[] slots;
    public MouseOrbitImproved orbitControll;
    public CamLookAt camLook;
    public FollowTargetLerp followTgt;
    public Transform upperCamPos;
    public Transform lookCamPos;
    public GameObject elevator;
    public GameObject planeSpot;
    public FadeInOut fade;

    public TouchButton upBtn;
    TouchButton takeOffBtn;
    TouchButton backBtn;
    TouchButton storeBtn;
    TouchButton armsBtn;

    public Rect takeOffBtnPos;
    Rect takeOffBtnRct;
    public Texture takeOffTex;
    public Texture takeOffOn;

    public Rect backBtnPos;
    Rect backBtnRct;
    public Texture backTex;
    public Texture backTexOn;

    public Rect storeBtnPos;
    Rect storeBtnRct;
    public Texture storeTex;
    public Texture storeTexOn;

    public Rect armsBtnPos;
    Rect armsBtnRct;
    public Texture armsTex;
    public Texture armsTexOn;

    public Rect confirmProp;
    Rect confirmRct;
    Rect confTakeRct;
    Rect confStrRct;
    Rect confMsgRct;
    public GUIStyle confMsgStl;
    public Texture bgConfirm;

    public Material hangarMat;
    public AudioClip snd_error;
    public float fontProp;
    public GameObject confirmCanvas;

    public UnityEvent onLoad;

    int slotIndex;
    public int SlotIndex { get { return slotIndex; } }

    /// <summary>
    /// Keeps the first instance as the singleton; a later copy destroys its GameObject.
    /// </summary>
    void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
    }

    void Start()
    {
        state = states.BRIEFING;

        AirplaneInfo[] infos = PlaneManager.Instance.airplanesInfos;
        // The serialized slots array is replaced with one new slot per airplane info, so slot n
        // always refers to airplane index n.
        slots = new HangarSlot[infos.Length];
        for (int n = 0; n < slots.Length; n++)
        {
            slots[n] = new HangarSlot();
            slots[n].AirplaneId = PlaneManager.Instance.GetID(n);
            slots[n].id = n;
            slots[n].Start();
        }

        SetupButtons();
        ShowBriefing();

        Player player = Player.Instance;
        int lastSlot = player.SlotIndex;
        int freeAirplane = StateKeeper.Instance.freeAirplane;

        // The free airplane is granted by marking its own slot as bought, using its index as both
        // slot and plane index.
        if (!slots[freeAirplane].IsOccupied)
        {
            slots[freeAirplane].PlaneBrought(freeAirplane);
        }

        AirplaneStore.Instance.InstantiatePlane(lastSlot);
        confirmCanvas.SetActive(false);
        // Font size scales with screen width, e.g. fontProp 0.03 at 1920 px gives 57 after
        // truncation.
        confMsgStl.fontSize = (int)(fontProp * Screen.width);
        ConnectionChecker.Instance.RepeatCheck();
    }

    void Update()
    {
        // A tap during takeoff cancels TakeOffAnim by name and leaves at once; LeaveToMission's
        // enabled check stops a second departure.
        if (state == states.TAKEOFF && Input.GetMouseButtonDown(0))
        {
            StopCoroutine("TakeOffAnim");
            LeaveToMission();
        }

        if (Input.GetKeyUp(KeyCode.Escape))
        {
            Back();
        }
    }

    void FirstShow(int sltId)
    {
        slotIndex = sltId;
        AirplaneStore.Instance.SelectedPlane(slotIndex);
    }

    void ShowSlot(int sltId)
    {
        slots[slotIndex].OnLeft();
        slotIndex = sltId;
    }

    public void SetSlot(int sltId)
    {
        slotIndex = sltId;
    }

    /// <summary>
    /// Wraps around: from the last slot the next one is slot 0.
    /// </summary>
    void NextSlot()
    {
        if (slotIndex + 1 < slots.Length)
            ShowSlot(slotIndex + 1);
        else
            ShowSlot(0);
    }

    /// <summary>
    /// Wraps around: from slot 0 the previous one is the last slot.
    /// </summary>
    void PreviousSlot()
    {
        if (slotIndex - 1 >= 0)
            ShowSlot(slotIndex - 1);
        else
            ShowSlot(slots.Length - 1);
    }

    /// <summary>
    /// Only the briefing state leaves the scene; in every state the cancel sound still plays.
    /// </summary>
    public void Back()
    {
        switch (state)
        {
            case states.BRIEFING:
                LeaveToMap();
                break;
        }
        AudioHolder.Instance.Cancel();
    }

    public void SelectedSlot(int id)
    {
        state = states.FRONTVIEW;
        FirstShow(id);
    }

    public void ShowStore()
    {
        slots[slotIndex].OnLeft();
        state = states.STORE;
        AirplaneStore.Instance.ShowStore();
        AudioHolder.Instance.Click();
    }

    public void ShowWeaponStore()
    {
        confirmCanvas.SetActive(false);
        state = states.AMMO;
        // Reading Weapons runs the slot's lazy Start, so its ammo is loaded before the store shows
        // it.
        WeaponsStore.Instance.ShowStore(slots[slotIndex].Weapons);

        Airplane airplane = PlaneManager.Instance.GetAirplaneCompByIndex(slots[slotIndex].AirplaneIndex);
        if (WeldaNoIAP.HasAirplane(airplane))
        {
            WeaponsStore.Instance.SetIAPFullAmmo();
        }
    }

    public void SelectAirplane()
    {
        // Rebinds the current slot to the plane whose index equals slotIndex before moving on to
        // ammo.
        slots[slotIndex].SetID(slotIndex);
        ShowWeaponStore();
    }

    public void BackFromWeaponStore()
    {
        ShowStore();
        AirplaneStore.Instance.ShowStatus();
    }

    public void BackFromPlaneStore()
    {
        ShowBriefing();
    }

    public void FinishedBriefing()
    {
        orbitControll.ResetTransform();
        orbitControll.gameObject.SetActive(true);
        ShowStore();
    }

    public void ShowBriefing()
    {
        state = states.BRIEFING;
        orbitControll.gameObject.SetActive(false);
        BriefingScreen.Instance.ShowSlides();
    }

    public void ShowHangar()
    {
        state = states.FRONTVIEW;
    }

    public void AddAmmo(CAmmoContainer[] ammo)
    {
        slots[slotIndex].AddAmmo(ammo);
        slots[slotIndex].SaveAmmo();
    }

    /// <summary>
    /// Slot and plane index are the same, so buying plane 4 selects and fills slot 4.
    /// </summary>
    public void PlaneBrought(int planeIndx)
    {
        slotIndex = planeIndx;
        slots[slotIndex].PlaneBrought(planeIndx);
    }

    public void PlaneRented(int planeIndx)
    {
        slotIndex = planeIndx;
        slots[slotIndex].PlaneRented(planeIndx);
    }

    /// <summary>
    /// Returns whether the player owns the airplane at this index. In-app-purchase planes count as
    /// owned only through a purchase of the plane or its pack, whatever the slots say. Other planes
    /// are owned when some occupied slot holds that index.
    /// </summary>
    public bool AlreadyHave(int planeIndx)
    {
        Airplane airplane = PlaneManager.Instance.GetAirplaneCompByIndex(planeIndx);
        if (airplane == null)
        {
            Debug.Log("Airplane with index: [" + planeIndx + "] Dont exist.");
            return false;
        }

        if (airplane.isIAP)
        {
            bool owned = WeldaNoIAP.HasAirplane(airplane.IAP_StoreID);
            if (airplane.isPartOfPack)
            {
                owned = owned || WeldaNoIAP.HasPack(airplane.IAP_PackID);
            }
            return owned;
        }

        for (int n = 0; n < slots.Length; n++)
        {
            if (slots[n].AirplaneIndex == planeIndx && slots[n].IsOccupied)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Takeoff needs an occupied slot. With zero total ammo, the confirm canvas opens and the state
    /// becomes CONFIRM, waiting for ConfirmTakeOff or ConfirmTakeOffWithoutAmmo. Otherwise it
    /// departs immediately.
    /// </summary>
    public void TakeOff()
    {
        if (slots[slotIndex].IsOccupied)
        {
            if (state == states.AMMO || state == states.CONFIRM)
            {
                WeaponsStore.Instance.Hide(false);
            }

            if (slots[slotIndex].TotalAmmo() == 0)
            {
                state = states.CONFIRM;
                confirmCanvas.SetActive(true);
            }
            else
            {
                ConfirmTakeOff();
            }
        }
        else
        {
            Debug.Log("Not Occupied");
        }
        AudioHolder.Instance.Click();
    }

    /// <summary>
    /// Loads the slot's ammo into WeaponManager through slot.TakeOff, then starts TakeOffAnim by
    /// name so Update can stop it.
    /// </summary>
    public void ConfirmTakeOff()
    {
        confirmCanvas.SetActive(false);
        AirplaneStore.Instance.HidePlayerMoney();
        WeaponsStore.Instance.Hide(false);
        state = states.TAKEOFF;
        slots[slotIndex].TakeOff();
        StartCoroutine("TakeOffAnim");
    }

    public void ConfirmTakeOffWithoutAmmo()
    {
        ConfirmTakeOff();
        GameEventsManager.Instance.WentToMissionWithoutAmmo();
    }

    /// <summary>
    /// Waits until the elevator animation stops, then plays the takeoff clip with the look-at
    /// camera instead of orbit control. It leaves at 85% of the clip, e.g. 3.4 s into a 4 s clip.
    /// </summary>
    IEnumerator TakeOffAnim()
    {
        while (elevator.GetComponent<Animation>().isPlaying)
        {
            yield return 0;
        }

        planeSpot.GetComponent<Animation>().Play("takeoff");
        orbitControll.enabled = false;
        camLook.enabled = true;

        yield return new WaitForSeconds(planeSpot.GetComponent<Animation>()["takeoff"].length * 0.85f);
        LeaveToMission();
    }

    /// <summary>
    /// The enabled check makes this run only once. Turning the component off also stops Update from
    /// reacting to more taps or Escape during loading.
    /// </summary>
    void LeaveToMission()
    {
        if (!enabled)
        {
            return;
        }

        Player.Instance.AirplaneID = slots[slotIndex].AirplaneId;
        Player.Instance.SlotIndex = slotIndex;
        Player.Instance.Save();
        enabled = false;
        LoadingScreen.Instance.LoadSceneInstantShow("LoadingScreen");
    }

    /// <summary>
    /// Saves the player and invokes onLoad before loading the mission screen.
    /// </summary>
    void LeaveToMap()
    {
        Player.Instance.Save();
        enabled = false;
        onLoad.Invoke();
        LoadingScreen.Instance.LoadSceneLockTime("MissionScreen");
    }

    /// <summary>
    /// Each button rect is made square from its height, and the take-off button is pushed flush to
    /// the right screen edge.
    /// </summary>
    void SetupButtons()
    {
        takeOffBtnRct = RectUtility.PropToRect(takeOffBtnPos);
        takeOffBtnRct.width = takeOffBtnRct.height;
        takeOffBtnRct.x = Screen.width - takeOffBtnRct.width;

        backBtnRct = RectUtility.PropToRect(backBtnPos);
        backBtnRct.width = backBtnRct.height;

        storeBtnRct = RectUtility.PropToRect(storeBtnPos);
        storeBtnRct.width = storeBtnRct.height;

        armsBtnRct = RectUtility.PropToRect(armsBtnPos);
        armsBtnRct.width = armsBtnRct.height;

        backBtn = new TouchButton(backBtnRct, backTex, backTexOn);
        takeOffBtn = new TouchButton(takeOffBtnRct, takeOffTex, takeOffOn);
        storeBtn = new TouchButton(storeBtnRct, storeTex, null);
        armsBtn = new TouchButton(armsBtnRct, armsTex, null);

        backBtn.onExit = new TouchButton.TouchEvent(Back);
        takeOffBtn.onExit = new TouchButton.TouchEvent(TakeOff);
        storeBtn.onExit = new TouchButton.TouchEvent(ShowStore);
        armsBtn.onExit = new TouchButton.TouchEvent(ShowWeaponStore);

        confirmRct = RectUtility.PropToRect(confirmProp);

        confTakeRct = new Rect(takeOffBtnRct);
        // The confirm buttons sit at 20% in from either side of the confirm box, at its vertical
        // middle. For example, box x 100 and width 500 puts take-off at x 200 and the store
        // button's right edge at x 500.
        confTakeRct.x = confirmRct.x + 0.2f * confirmRct.width;
        confTakeRct.y = confirmRct.y + confirmRct.height * 0.5f;

        confStrRct = new Rect(storeBtnRct);
        confStrRct.x = confirmRct.x + confirmRct.width - 0.2f * confirmRct.width - confStrRct.width;
        confStrRct.y = confirmRct.y + confirmRct.height * 0.5f;

        // The message area is placed relative to confirmRct rather than the whole screen.
        confMsgRct = RectUtility.PropToRect(new Rect(20f, 10f, 60f, 40f), confirmRct);
    }
}

/// <summary>
/// Ownership and ammo state for one hangar slot. Ownership is stored in PlayerPrefs under
/// "pID_hangar" + airplaneId + "player" + playerId, e.g. "pID_hangar5player2". Ammo is stored per
/// weapon under "pid" + playerId + "hid" + id + "aid" + weaponId + "amnt".
/// </summary>
[System.Serializable]
public class HangarSlot
{
    public int id;
    int playerId;

    bool isOccupied;         //if there is a plane here
    int airplaneId;      //airplane id
    int airplaneIndex;

    public Hangar hangar;
    public Transform camPos;
    public Transform lookAt;
    public Transform planeSpot;
    public GameObject gate;
    public GameObject lights;
    public Renderer roofImage;
    public Renderer gateImage;
    [HideInInspector]
    public Rect gateBtnProp;
    Rect gateBtnRct;
    GameObject instantiated;
    GameObject reflection;

    /// <summary>
    /// Per-slot weapon copies from WeaponManager.WeaponsClone; index n lines up with the plane's
    /// ammoLimit[n] and with arrays passed to AddAmmo.
    /// </summary>
    public CAmmoContainer[] weapons;

    Airplane plane;

    public delegate void Callback();

    protected bool started;

    public int ID { get { return id; } }
    public int PlayerId { get { return playerId; } }
    public bool IsOccupied { get { return isOccupied; } }

    public int AirplaneId { get { return airplaneId; } set { airplaneId = value; } }
    public int AirplaneIndex { get { return airplaneIndex; } }


    /// <summary>
    /// Reading Weapons runs Start first, so callers get loaded ammo without calling Start
    /// themselves.
    /// </summary>
    public CAmmoContainer[] Weapons { get { Start(); return weapons; } }




    /// <summary>
    /// The slot loads itself only once. started is set only when the slot turns out occupied, so
    /// for an empty slot each call, including each Weapons read, checks ownership again, and
    /// weapons stays unset until a plane is bought or rented.
    /// </summary>
    public void Start()
    {
        if (started)
        {
            return;
        }

        playerId = Player.Instance.Id;

        isOccupied = Load();

        if (airplaneId < 0 || !isOccupied)
        {
            isOccupied = false;
            return;
        }

        weapons = WeaponManager.WeaponsClone;
        LoadPlane();

        started = true;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Z))
        {
            LastMissionAmmo();
        }
    }

    //save if we have the plane in this slot
    bool Load()
    {
        
        // Ownership holds if the PlayerPrefs key exists, the in-app purchase is present, or a coin
        // plane is currently rented; any one is enough.
        Airplane tmp = PlaneManager.Instance.GetAirplaneCompByID(airplaneId);

        //check if Iap is still valid 
        bool fromIAP = false;
        bool isRented = false;
        if (tmp.isIAP)
        {
            fromIAP = WeldaNoIAP.HasAirplane(tmp);
        }
        if (tmp.costCoins)
        {
            isRented = AirplaneRental.Instance.IsAirplaneRented(tmp);
        }

        int check = PlayerPrefs.GetInt("pID_hangar" + airplaneId + "player" + playerId, -1);

        if (check == -1 && !fromIAP && !isRented)
        {
            return false;
        }

        // airplaneIndex is set only when the slot is owned.
        airplaneIndex = PlaneManager.Instance.CheckIDExists(airplaneId);
        return true;

    }

    void Save()
    {

        // The stored value is the airplane id, but Load only compares it with -1, so the key's
        // presence is what matters.
        PlayerPrefs.SetInt("pID_hangar" + airplaneId + "player" + playerId, airplaneId);
        PlayerPrefs.Save();
    }

    public void LostPlane(int id)
    {
        // Deletes the ownership key for the given id, which may differ from this slot's own
        // airplaneId.
        PlayerPrefs.DeleteKey("pID_hangar" + id + "player" + playerId);
        isOccupied = false;
        PlayerPrefs.Save();
    }

    public void OnArrived()
    {
        Debug.Log("TODO Fix this");
    }

    public void TakeOff()
    {
        WeaponManager.Instance.LoadAmmo(weapons);
    }

    IEnumerator TakingOff(Callback call)
    {
        
        // Turns planeSpot toward 180° yaw with a Slerp step of 2 × deltaTime per frame until the
        // angle is within 0.2° of 180.
        float angle = planeSpot.rotation.eulerAngles.y;
        while(angle < 179.8f || angle > 180.2f)
        {
            planeSpot.rotation = Quaternion.Slerp(planeSpot.rotation, Quaternion.Euler(Vector3.up*180),2*Time.deltaTime);
            yield return 0;
            angle = planeSpot.rotation.eulerAngles.y;
        }

        planeSpot.GetComponent<Animation>().CrossFade("takeoff", 1.5f);

        // The camera fades out a quarter of the way into the takeoff clip, and the callback runs a
        // further 60% later, at 85% in total.
        yield return new WaitForSeconds(planeSpot.GetComponent<Animation>()["takeoff"].length*0.25f);

        Camera.main.GetComponent<FadeInOut>().fadeOut();
        reflection.SetActive(false);

        yield return new WaitForSeconds(planeSpot.GetComponent<Animation>()["takeoff"].length*0.6f);
        call();
    }

    IEnumerator Arrived()
    {
        gate.GetComponent<Animation>().Play("open");

        // Lights come on halfway through the gate's opening clip.
        yield return new WaitForSeconds(gate.GetComponent<Animation>()["open"].length * 0.5f);
        LightsOn();
    }

    public void OnLeft()
    {
    }

    public void PlaneBrought(int planeIndx)
    {
        playerId = Player.Instance.Id;
        airplaneIndex = planeIndx;
        airplaneId = PlaneManager.Instance.GetID(airplaneIndex);

        // Existing weapon copies are kept, so a slot that already has ammo arrays does not lose
        // them.
        if (weapons == null || weapons.Length == 0)
            weapons = WeaponManager.WeaponsClone;

        LoadPlane();

        isOccupied = true;
        Save();

    }

    /// <summary>
    /// Unlike PlaneBrought this never calls Save, so a rented plane stays owned only while the
    /// rental check in Load succeeds.
    /// </summary>
    public void PlaneRented(int planeIndx)
    {
        playerId = Player.Instance.Id;
        airplaneIndex = planeIndx;
        airplaneId = PlaneManager.Instance.GetID(airplaneIndex);

        if (weapons == null || weapons.Length == 0)
            weapons = WeaponManager.WeaponsClone;

        LoadPlane();

        isOccupied = true;
    }
    public void SetID(int planeIndx)
    {
        airplaneIndex = planeIndx;
        airplaneId = (PlaneManager.Instance.GetID(planeIndx));
    }

    void LoadPlane()
    {
        // A null plane skips ammo setup entirely, leaving limits and amounts as they were.
        plane = PlaneManager.Instance.GetAirplaneCompByIndex(airplaneIndex);

        if (plane == null)
        {
            Debug.Log("Null Airplane in Hangar Slot");
            return;
        }

        SetAmmoLimit();
        LoadAmmo();
    }

    /// <summary>
    /// Caps are copied only when ammoLimit has exactly one entry per weapon; a length mismatch or
    /// missing limits leaves maxAmount untouched.
    /// </summary>
    void SetAmmoLimit()
    {
        if (plane.ammoLimit == null || plane.ammoLimit.Length == 0)
        {
            Debug.Log("NO plane ammo limit");
            return;
        }

        if (plane.ammoLimit.Length != weapons.Length)
        {
            Debug.Log("Incompatible length of ammolimit: " + plane.ammoLimit.Length + " and weapons: " + weapons.Length);
            return;
        }

        
        for (int n = 0; n < weapons.Length; n++)
        {
            weapons[n].maxAmount = plane.ammoLimit[n];
        }
    }

    /// <summary>
    /// Copies amounts by position and needs ammo to have at least as many entries as weapons.
    /// </summary>
    public void AddAmmo(CAmmoContainer[] ammo)
    {
        string text = string.Empty;
        for (int n = 0; n < weapons.Length; n++)
        {
            weapons[n].amount = ammo[n].amount;
            text += "sltammo nme: " + weapons[n].aName + " rcvdammo nme: " + ammo[n].aName + " amnt: " + weapons[n].amount + "\n";
        }
    }

    public void LastMissionAmmo()
    {
        AddAmmo(WeaponManager.Weapons);
        SaveAmmo();
    }

    /// <summary>
    /// If this slot flew the last recorded mission, a failed mission that was not free flight
    /// clears all ammo. Otherwise the mission's leftover ammo from WeaponManager is copied and
    /// saved. Any other slot reads its saved amounts, defaulting each to 0.
    /// </summary>
    public void LoadAmmo()
    {
        if (Player.Instance.SlotIndex == id && Player.Instance.currentMission != null)
        {
            if (!Player.Instance.currentMission.success && !Player.Instance.currentMission.freeFlight)
            {
                ClearAmmo();
                Debug.Log("Clear Ammo");
            }
            else
            {
                LastMissionAmmo();
                Debug.Log("Last Mission Ammo");
            }
            return;
        }


        //buy ammo
        for (int n = 0; n < weapons.Length; n++)
        {
            weapons[n].amount = PlayerPrefs.GetInt("pid" + playerId + "hid" + id + "aid" + weapons[n].id + "amnt", 0);
        }
    }

    /// <summary>
    /// Writes every weapon amount to PlayerPrefs but does not call PlayerPrefs.Save.
    /// </summary>
    public void SaveAmmo()
    {
        for (int n = 0; n < weapons.Length; n++)
        {
            PlayerPrefs.SetInt("pid" + playerId + "hid" + id + "aid" + weapons[n].id + "amnt", weapons[n].amount);
        }
    }
    public void ClearAmmo()
    {
        for (int n = 0; n < weapons.Length; n++)
        {
            weapons[n].amount = 0;
        }
    }

    /// <summary>
    /// Sum of all weapon amounts; Hangar.TakeOff opens the confirm prompt when this is 0.
    /// </summary>
    public int TotalAmmo()
    {
        int total = 0;
        for (int n = 0; n < weapons.Length; n++)
        {
            total+=weapons[n].amount;
        }
        return total;
    }

    public void LightsOn()
    {
        lights.SetActive(true);
    }
    public void LightsOff()
    {
        lights.SetActive(false);
    }

    /// <summary>
    /// Forwards this slot's id to the hangar, which switches to the front view and reports the slot
    /// to AirplaneStore.
    /// </summary>
    public void Selected()
    {
        hangar.SelectedSlot(id);
    }
}
