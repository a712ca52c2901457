/*
 * Runs a weapon ammo shop as a singleton: the player selects a weapon, buys or sells single rounds
 * (with press-and-hold repeat) or auto-buys in bulk, paying from and refunding to
 * Player.Instance.Score. The weapons array is the shared state; Start fills it from WeaponManager,
 * ShowStore replaces it with the caller's array, and every buy, sell and label update reads it by
 * index, so it must line up with wpnButtons, wpnTexts, wpnNames, wpnMdls and uiScaler. ShowStore
 * needs Start to have run first, because CreateButtons creates the amntTxt and wpnNameTxt
 * instances that it animates. Closing hands the array to Hangar.AddAmmo, fades the texts, and
 * after 0.3 s the Hiding coroutine returns control to the Hangar.
 */
using UnityEngine;
using System.Collections;

public class WeaponsStore : MonoBehaviour
{
    private static WeaponsStore instance;
        
    /// <summary>
    /// CLOSED until ShowStore sets SELLING; Update ignores Escape in any other state.
    /// </summary>
    StoreState state;

    public Camera storeCam;
    public Rect planeIcnProp;
    private Rect planeIcnRct;

    public int numButtns;
    public float btnSpacing;

    public Rect weaponAreaProp;
    private Rect weaponAreaRct;

    public Rect weaponBGProp;
    private Rect weaponBGRct;

    public Rect wpnAddProp;
    private Rect wpnAddRct;

    public Rect wpnRmvProp;
    private Rect wpnRmvRct;

    public Rect infAmntProp;
    private Rect infAmntRct;

    public Rect btnAmntProp;
    private Rect btnAmntRct;
    float btnAmntX;

    public Rect backProp;
    private Rect backRct;

    public GameObject[] wpnMdls;

    public Rect descriptProp;
    public Rect descriptTextProp;
    private Rect descriptRct;

    public Rect infoProp;
    private Rect infoRct;

    public Rect priceProp;
    public Rect priceTxtProp;
    public Rect amntProp;
    public Rect wpnNameProp;
    
    public Rect buyAllProp;
        
    private Rect wpnNameRct;

    private Rect centerMsgRct;
    private Rect centerArrowRct;

    private Rect buyAllRct;

    float spacing;
    Rect btnSize;
    // --------------------Ammount per weapon
    //[1]CMissile, [2]MultiCMissile, [3]Bomb, [4]Agm
    public int[] autoBuyAmmount;
    int index;
    /// <summary>
    /// Index into weapons and the parallel UI arrays for the weapon on show; SelectedWeapon reads
    /// it to hide the previous model before moving it.
    /// </summary>
    int selectedIndx;
    bool hasBrougth;	

    bool showStats;
    public AudioClip buyAllSnd;
    public UIToolkit textToolkit;
    public UIToolkit hangarIcons;
    
    UITextInstance amntTxt;
    UITextInstance wpnNameTxt;
    
    UIButton missileBtn;
    UIButton multiMissileBtn;
    UIButton bombBtn;
    UIButton agmBtn;
    
    int currentBtnIdx;

    public UnityEngine.UI.Button[] wpnButtons;

    public UnityEngine.UI.Text[] wpnTexts;
    public UnityEngine.UI.Text[] wpnNames;

    public UIScaler[] uiScaler;

    CAmmoContainer[] weapons;

    float desiredY;
    float startY;
    
    public static WeaponsStore Instance
    {
        get
        {
            return instance;
        }
    }

    public bool HasBrougth
    {
        get
        {
            return hasBrougth;
        }
    }

	public UnityEngine.Events.UnityEvent onShow;
	public UnityEngine.Events.UnityEvent onHide;

    public UnityEngine.UI.Text weaponDescriptionText;
    public UnityEngine.UI.Text weaponPriceText;

    public GameObject canvas;

	public UnityEngine.UI.Button wpnAddBtn;
	public UnityEngine.UI.Button wpnRemoveBtn;
	public UnityEngine.UI.Button autoBuyBtn;
	
	public UnityEngine.UI.Image wpnAddImg;
	public UnityEngine.UI.Image wpnRemoveImg;
	public UnityEngine.UI.Image autoBuyImg;

	public GameObject moneyObj;
	public UnityEngine.UI.Text moneyText;

    /// <summary>
    /// Set by LockButtons; while true, BuyAll and the start and stop of the hold-to-repeat
    /// coroutines do nothing.
    /// </summary>
    protected bool weaponsLocked;
	/// <summary>
	/// True while BlinkMoney runs, so repeated failures during a held button do not start
	/// overlapping blinks or replay the denied sound.
	/// </summary>
	bool alertingNoMoney;

	/// <summary>
	/// Keeps the first instance and destroys the whole GameObject of any later one; the return
	/// stops a duplicate from overwriting instance.
	/// </summary>
	void Awake()
	{
        if (instance != null)
        {
            Destroy(this.gameObject);
            return;
        }

        instance = this;
	}

	void Start()
	{
        state = StoreState.CLOSED;
        // Must come before CreateButtons, which writes the weapon names from this array.
        weapons = WeaponManager.Instance.GetLocalizedAmmo();

        CreateButtons();

        Rect cmRct = new Rect();
        cmRct.width = infoRct.width;
        cmRct.height = infoRct.height;
        cmRct.x = weaponAreaRct.x;
        cmRct.y = weaponAreaRct.y + infoRct.y;

        // Turns the top-down y into the camera's bottom-up pixel y: with Screen.height 1080,
        // height 300 and y 200 the camera starts at 1080 - 300 - 200 = 580.
        cmRct.y = Screen.height - cmRct.height - cmRct.y;
        storeCam.pixelRect = cmRct;
        storeCam.gameObject.SetActive(false);

        selectedIndx = 0;

        // Starts at 1 because model 0 was already activated by SelectedWeapon(0) inside
        // CreateButtons and matches selectedIndx 0.
        for (int i = 1; i < wpnMdls.Length; i++)
        {
            wpnMdls[i].SetActive(false);
        }

        // The canvas stays off until ShowStore turns it on.
        canvas.SetActive(false);
    }

    void Update()
    {
        // R rebuilds the layout in any state; only the Escape check below depends on SELLING.
        if (Input.GetKeyUp(KeyCode.R))
        {
            CreateButtons();
        }

        if (state != StoreState.SELLING)
        {
            return;
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Back();
        }
    }

    /// <summary>
    /// Treats each button as a square the height of the icon rect and splits the leftover width
    /// over the gaps: width 500, height 100 and 4 buttons give (500 - 400) / 3 ≈ 33.3.
    /// </summary>
    private void SetButtonsSize()
    {
        planeIcnRct = RectUtility.PropToRect(planeIcnProp);

        spacing = planeIcnRct.width - (planeIcnRct.height * wpnButtons.Length);
        spacing = spacing / (wpnButtons.Length - 1);
    }

    /// <summary>
    /// Builds the layout rects, fills the weapon names, creates the amount and name text instances,
    /// selects weapon 0 and then hides everything until ShowStore; wpnNames needs at least
    /// weapons.Length entries.
    /// </summary>
    private void CreateButtons()
    {
        SetButtonsSize();

        backRct = RectUtility.PropToRect(backProp);
        backRct.width = backRct.height;

        infoRct = RectUtility.PropToRect(infoProp);

        descriptRct = RectUtility.PropToRect(descriptProp);
        descriptTextProp = RectUtility.PropToRect(descriptTextProp);

        weaponAreaRct = RectUtility.PropToRect(weaponAreaProp);        
        
        priceProp = RectUtility.PropToRect(priceProp);

        wpnAddRct = RectUtility.PropToRect(wpnAddProp, weaponAreaRct);

        Rect subRct = new Rect();

        subRct.width = wpnAddRct.width;
        subRct.height = wpnAddRct.height;
        subRct.x = weaponAreaRct.x;
        subRct.y = weaponAreaRct.y + wpnAddRct.y;

        wpnRmvRct = RectUtility.PropToRect(wpnRmvProp, weaponAreaRct);

        subRct.y = weaponAreaRct.y + wpnRmvRct.y;

        buyAllRct = RectUtility.PropToRect_RightHSqr(buyAllProp);

        UIText fontPaper = new UIText(textToolkit, "Arimo", "Arimo_0.png");
        fontPaper.wrapMode = UITextLineWrapMode.MinimumLength;
        fontPaper.lineWrapWidth = descriptTextProp.width;
        fontPaper.alignMode = UITextAlignMode.Center;

        for (int  i = 0; i < weapons.Length; i++)
        {
            wpnNames[i].text = weapons[i].aName;
        }
        
        infAmntRct = RectUtility.PropToRect(infAmntProp, weaponAreaRct);

        btnAmntRct = RectUtility.PropToRect(btnAmntProp, btnSize);
        btnAmntX = btnAmntRct.x;

        wpnNameRct = RectUtility.PropToRect(wpnNameProp);

        priceProp = RectUtility.PropToRect(priceProp);

        centerMsgRct = RectUtility.PropToRect(new Rect(0, 10, 100, 60));
        centerArrowRct = new Rect(centerMsgRct);
        centerArrowRct.y += centerArrowRct.y * 2f;


        fontPaper = new UIText(textToolkit, "Arimo", "Arimo_0.png");
        fontPaper.wrapMode = UITextLineWrapMode.MinimumLength;
        fontPaper.lineWrapWidth = descriptTextProp.width;

        amntProp = RectUtility.PropToRect(amntProp);
        // Text scale follows the rect height: a height of 100 gives a scale of 0.35.
        amntTxt = fontPaper.addTextInstance("00/00", (int)amntProp.x, (int)amntProp.y, amntProp.height * 0.0035f);
        amntTxt.zIndex = -10;

        wpnNameProp = RectUtility.PropToRect(wpnNameProp);
        wpnNameTxt = fontPaper.addTextInstance(string.Empty, (int)wpnNameProp.x, (int)wpnNameProp.y, wpnNameProp.height * 0.0035f);

        priceTxtProp = RectUtility.PropToRect(priceTxtProp);

        // Has to come after both text instances exist, because SelectedWeapon writes to them.
        SelectedWeapon(0);
        // Called here because SelectedWeapon(0) returns before touching uiScaler when 0 is already
        // selectedIndx.
        uiScaler[0].Show();

        DisableAll();
    }

    /// <summary>
    /// Replaces weapons with the given array, then refreshes money, fades in the texts and writes
    /// every button label; ammo needs at least wpnButtons.Length entries.
    /// </summary>
    public void ShowStore(CAmmoContainer[] ammo)
    {
        UpdatePlayerMoney();

        canvas.SetActive(true);
		onShow.Invoke();

        weapons = ammo;

        state = StoreState.SELLING;
        storeCam.gameObject.SetActive(true);

        float time = 0.3f;

        amntTxt.hidden = false;
        amntTxt.alphaFromTo(time, 0, 1, Easing.Linear.easeIn);

        wpnNameTxt.hidden = false;
        wpnNameTxt.alphaFromTo(time, 0, 1, Easing.Linear.easeIn);

        // The free airplane is topped up to half load before the labels are written, so they show
        // the raised amounts.
        if (Hangar.Instance.SlotIndex == StateKeeper.Instance.freeAirplane)
        {
            SetHalfAmmo();
        }

        for (int i = 0; i < wpnButtons.Length; i++)
        {
            Debug.Log(wpnTexts[i]);
            Debug.Log(weapons[i]);
            wpnTexts[i].text = weapons[i].amount.ToString("00") + " / " + weapons[i].maxAmount.ToString("00");
        }

        amntTxt.text = (weapons[selectedIndx].amount).ToString("00") + " / " + (weapons[selectedIndx].maxAmount).ToString("00");
    }

    /// <summary>
    /// Also stops any running hold coroutines, because StopAdd and StopRemove refuse to act once
    /// weaponsLocked is set and could not stop them later.
    /// </summary>
    public void LockButtons()
    {
        Color c = new Color(1, 1, 1, 0.5f);

        wpnAddBtn.enabled = false;
        wpnRemoveBtn.enabled = false;
        autoBuyBtn.enabled = false;

        wpnRemoveImg.color = c;
        wpnAddImg.color = c;
        autoBuyImg.color = c;
        weaponsLocked = true;
        StopCoroutine("AddingAmmo");
        StopCoroutine("RemovingAmmo");
    }

    public void UnlockButtons()
    {
        wpnAddBtn.enabled = true;
        wpnRemoveBtn.enabled = true;
        autoBuyBtn.enabled = true;

        wpnRemoveImg.color = Color.white;
        wpnAddImg.color = Color.white;
        autoBuyImg.color = Color.white;
        weaponsLocked = false;
    }

    /// <summary>
    /// Raises each weapon at or below half of maxAmount (floored) to that half, or to 1 when the
    /// half floors to 0, and never lowers an amount and never charges. Example: max 5 gives 2, so
    /// an amount of 1 becomes 2; max 1 gives 0, so an amount of 0 becomes 1.
    /// </summary>
    void SetHalfAmmo()
    {
        CAmmoContainer c;
        int rest = 0;

        for (int i = 0; i < weapons.Length; i++)
        {
            c = weapons[i];
            rest = (int)(c.maxAmount * 0.5f);
            if (c.amount <= rest)
            {
                if (rest == 0)
                {
                    c.amount = 1;
                }
                else
                {
                    c.amount = rest;
                }
            }
        }
    }

    /// <summary>
    /// Fills every weapon to maxAmount without charging and refreshes all labels; wpnTexts needs at
    /// least weapons.Length entries.
    /// </summary>
    void SetFullAmmo()
    {
        Debug.Log("Set full ammo");
        for (int i = 0; i < weapons.Length; i++)
        {
            weapons[i].amount = weapons[i].maxAmount;
            wpnTexts[i].text = weapons[i].amount.ToString("00") + " / " + weapons[i].maxAmount.ToString("00");
        }
        amntTxt.text = (weapons[selectedIndx].amount).ToString("00") + " / " + (weapons[selectedIndx].maxAmount).ToString("00");
    }

    public void SetIAPFullAmmo()
    {
        SetFullAmmo();
    }

    public void Back()
    {
        Close();
        AudioHolder.Instance.Cancel();
    }

    /// <summary>
    /// The ammo goes to the Hangar before Hide, and Hide(true) makes the Hangar take over once the
    /// fade ends.
    /// </summary>
    public void Close()
    {        
        state = StoreState.CLOSED;
        Hangar.Instance.AddAmmo(weapons);
        Hide(true);
    }

    public void Hide(bool toHangar)
    {
        // Hide(false) disables this component, which stops Update and with it the R and Escape
        // keys.
        this.enabled = toHangar;

        float time = 0.3f;

        amntTxt.alphaFromTo(time, 1, 0, Easing.Linear.easeIn);
        wpnNameTxt.alphaFromTo(time, 1, 0, Easing.Linear.easeIn);
        storeCam.gameObject.SetActive(false);
		onHide.Invoke();
        StartCoroutine("Hiding", toHangar);
    }

    IEnumerator Hiding(bool toHangar)
    {
        // Waits out the 0.3 s text fade started in Hide before hiding the texts and camera.
        yield return new WaitForSeconds(0.3f);

        if (toHangar)
        {
            Hangar.Instance.BackFromWeaponStore();
        }

        DisableAll();
    }

    /// <summary>
    /// Swaps the visible model and rewrites the description, name, amount and price for idx;
    /// reselecting the current index refreshes the texts but leaves the uiScaler highlight alone.
    /// </summary>
    public void SelectedWeapon(int idx)
    {
        wpnMdls[selectedIndx].SetActive(false);
        wpnMdls[idx].SetActive(true);

        showStats = true;

        weaponDescriptionText.text = string.Empty + weapons[idx].discription;

        wpnNameTxt.text = weapons[idx].aName;

        amntTxt.text = weapons[idx].amount.ToString("00") + " / " + weapons[idx].maxAmount.ToString("00");

        // N2 formats with two decimals and group separators in the current culture, such as 1500
        // as 1,500.00.
        weaponPriceText.text = "Price: $" + weapons[idx].price.ToString("N2");

        if (idx == selectedIndx)
        {
            return;
        }

        uiScaler[selectedIndx].Hide();
        uiScaler[idx].Show();

        selectedIndx = idx;
    }

    IEnumerator Selecting()
    {
        yield return new WaitForSeconds(0.5f);
    }

    void BtnSelect(UIButton btn)
    {
        // The button's userData holds its weapon index as an int.
        SelectedWeapon((int)btn.userData);
    }

    void DisableAll()
    {
        wpnNameTxt.hidden = true;
        amntTxt.hidden = true;
        storeCam.gameObject.SetActive(false);
    }

    void Buy()
    {
    }



    /// <summary>
    /// Repeats passes in which weapon i gets up to autoBuyAmmount[i] rounds, each only while it is
    /// below max and affordable, until all are full, Score is 50 or less, or 51 passes have run.
    /// Example: counts {2,1}, Score 100, prices 10 and 30: the first pass buys two and one for 50,
    /// and the loop stops at Score 50.
    /// </summary>
    public void BuyAll()
    {
        if (weaponsLocked)
        {
            return;
        }

        Player player = Player.Instance;

        // With under 50, nothing is bought and only the no-money alert fires.
        if (player.Score < 50)
        {
            NotEnoughMoney();
            return;
        }

        if (IsFullyLoaded())
        {
            return;
        }

        bool breaker = true;
        int cnt = 0;

        while (!IsFullyLoaded() && (player.Score > 50 && breaker))
        {
            for (int i = 0; i < autoBuyAmmount.Length; i++)
            {
                for (int j = 0; j < autoBuyAmmount[i]; j++)
                {
                    if ((weapons[i].amount < weapons[i].maxAmount) && weapons[i].price <= player.Score)
                    {
                        weapons[i].amount++;
                        player.Score -= weapons[i].price;
                    }
                }
            }

            cnt ++;

            if(cnt > 50){
                breaker = false;
            }
        }

        UpdatePlayerMoney();

        for (int i = 0; i < weapons.Length; i++)
        {
            wpnTexts[i].text = weapons[i].amount.ToString("00") + " / " + weapons[i].maxAmount.ToString("00");
        }
        amntTxt.text = (weapons[selectedIndx].amount).ToString("00") + " / " + (weapons[selectedIndx].maxAmount).ToString("00");
        GetComponent<AudioSource>().clip = buyAllSnd;
        GetComponent<AudioSource>().Play();
    }

    /// <summary>
    /// Returns true as soon as no entry is below maxAmount, including for an empty array.
    /// </summary>
    private bool IsFullyLoaded()
    {
        for (int i = 0; i < weapons.Length; i++)
        {
            if (weapons[i].amount < weapons[i].maxAmount)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Buys one round of the selected weapon; when it is already at max or unaffordable, the
    /// no-money alert fires instead.
    /// </summary>
    void WpnAdd()
    {
        if (weapons[selectedIndx].amount < weapons[selectedIndx].maxAmount && Player.Instance.Score >= weapons[selectedIndx].price)
        {
            weapons[selectedIndx].amount++;
            Player.Instance.Score -= weapons[selectedIndx].price;
            UpdatePlayerMoney();
            amntTxt.text = (weapons[selectedIndx].amount).ToString("00") + " / " + (weapons[selectedIndx].maxAmount).ToString("00");
            // Copies the same label to the selected weapon's button text.
            wpnTexts[selectedIndx].text = amntTxt.text;

            AudioHolder.Instance.Click();
        }
        else
        {
            NotEnoughMoney();
        }
    }

    /// <summary>
    /// Sells one round of the selected weapon; at zero rounds the no-money alert fires instead.
    /// </summary>
    void WpnRmv()
    {
        if (weapons[selectedIndx].amount > 0)
        {
            weapons[selectedIndx].amount--;
            // On the free airplane the half load that ShowStore gives was never paid for.
            if (Hangar.Instance.SlotIndex != StateKeeper.Instance.freeAirplane || weapons[selectedIndx].amount >= Mathf.Max(1, (int)(weapons[selectedIndx].maxAmount * 0.5f)))
            {
                // maxAmount 6 sets a floor of 3, so 4 to 3 refunds but 3 to 2 does not; with
                // maxAmount 1 the floor is 1, so the last round is never refunded there.
                Player.Instance.Score += weapons[selectedIndx].price;
            }
            UpdatePlayerMoney();
            amntTxt.text = (weapons[selectedIndx].amount).ToString("00") + " / " + (weapons[selectedIndx].maxAmount).ToString("00");
            wpnTexts[selectedIndx].text = amntTxt.text;

            AudioHolder.Instance.Click();
        }
        else
        {
            NotEnoughMoney();
        }
    }

	public void StartAdd()
	{
        if (weaponsLocked)
        {
            return;
        }

        // Started by name so that StopCoroutine("AddingAmmo") in StopAdd and LockButtons can end
        // it.
        StartCoroutine("AddingAmmo");
    }

	public void StopAdd()
	{
        if (weaponsLocked)
        {
            return;
        }

        StopCoroutine("AddingAmmo");
	}

	public void StartRemove()
	{
        if (weaponsLocked)
        {
            return;
        }

        // Started by name so that StopRemove and LockButtons can end it with StopCoroutine.
        StartCoroutine("RemovingAmmo");
	}

	public void StopRemove()
	{
        if (weaponsLocked)
        {
            return;
        }

        StopCoroutine("RemovingAmmo");
	}

	/// <summary>
	/// One purchase at once, then after a 0.3 s hold one every 0.08 s (about 12 a second) until
	/// stopped by name.
	/// </summary>
	IEnumerator AddingAmmo()
	{
		WpnAdd();
		yield return new WaitForSeconds(0.3f);

		while(true)
		{
			WpnAdd();
			yield return new WaitForSeconds(0.08f);
		}
	}

	/// <summary>
	/// Same timing as AddingAmmo, selling instead of buying.
	/// </summary>
	IEnumerator RemovingAmmo()
	{
		WpnRmv();
		yield return new WaitForSeconds(0.3f);

		while(true)
		{
			WpnRmv();
			yield return new WaitForSeconds(0.08f);
		}
	}

	public void UpdatePlayerMoney()
	{
		// Same N2 format as the weapon price.
		moneyText.text = "$" + Player.Instance.Score.ToString("N2");
	}

    public void HidePlayerMoney()
    {
        moneyObj.SetActive(false);
    }

    public void ShowPlayerMoney()
    {
        moneyObj.SetActive(true);
    }

	public void NotEnoughMoney()
	{
        if (alertingNoMoney)
        {
            return;
        }

		AudioHolder.Instance.Denied();
		StartCoroutine("BlinkMoney");
	}

	/// <summary>
	/// Five 0.15 s steps give red, white, red, white, red, and the color is then forced back to
	/// white, about 0.75 s in total.
	/// </summary>
	IEnumerator BlinkMoney()
	{
        alertingNoMoney = true;
		for(int i = 0; i < 5; i ++)
		{
			moneyText.color = i % 2 == 0 ? Color.red : Color.white;
			yield return new WaitForSeconds(0.15f);
		}
		moneyText.color = Color.white;
        alertingNoMoney = false;
    }

    private enum StoreState
    {
        CLOSED = 0,
        SELLING = 1,
    }
}
