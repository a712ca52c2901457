/*
 * Builds and runs a horizontally scrolling strip of airplane buttons, one per entry in
 * PlaneManager.Instance.airplanesInfos. Each button is tinted by the plane's generation. It gets
 * its name label, a padlock or an ownership checkmark depending on PlaneManager.CheckRequisites
 * and Hangar.AlreadyHave. Tapping a button enlarges it, shrinks the previous one and reports the
 * index to AirplaneStore.SelectedPlane. Show and Hide slide and fade the whole strip vertically.
 * The buttons and namesList lists are filled in the same order as the airplane infos, so a
 * button's index, its userData and its label index all match.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AirplaneMenuSelection : MonoBehaviour 
{
    protected static AirplaneMenuSelection instance;
    public static AirplaneMenuSelection Instance { get { return instance; } }

    /// <summary>
    /// Keeps the first instance as the singleton; any later copy destroys its own GameObject and
    /// returns before touching instance.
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

    public UIToolkit airplaneIcons;
    public UIToolkit textToolkit;
    public UIToolkit hangarIcons;

    public Rect horizontalLayoutPos;
    public float buttonHeightProp;

    public float animationTime;

    public Color firstGenCol;
    public Color secondGenCol;
    public Color thirdGenCol;

    public int animYAmnt;
    public int animXAmnt;

    public int bracketAnimAmnt;

    /// <summary>
    /// Index into buttons of the enlarged button, or -1 while nothing has been selected since
    /// Setup.
    /// </summary>
    int selectedIndex;
    List<UIButton> buttons;
    List<UITextInstance> namesList;

    UIScrollableHorizontalLayout horizontalLayout;


    Vector3 startPos;
    Vector3 leftBracketStartPos;
    Vector3 rightBracketStartPos;

    /// <summary>
    /// While true, Update refreshes the layout every frame so neighbours follow the scaling button;
    /// BtnAnim clears it once the scale tween has had animationTime to finish.
    /// </summary>
    bool updateLayout;

    float btnDimension;

    public bool debug;

    /// <summary>
    /// Waits one frame before Setup, so Hangar.Start has already built the slots that
    /// Hangar.AlreadyHave scans for each button.
    /// </summary>
    IEnumerator Start()
    {
        yield return 0;
        Setup();
    }
    void Setup()
    {
        selectedIndex = -1;
        buttons = new List<UIButton>();
        namesList = new List<UITextInstance>();

        AirplaneInfo[] airps = PlaneManager.Instance.airplanesInfos;
        PlaneManager pMan = PlaneManager.Instance;
        
        // Buttons are square and sized from screen height, e.g. buttonHeightProp 0.2 on a 1080 px
        // screen gives 216 px per side.
        btnDimension = buttonHeightProp * Screen.height;
        
        Rect layoutRect = RectUtility.PropToRect(horizontalLayoutPos);

        horizontalLayout = new UIScrollableHorizontalLayout(10);
        horizontalLayout.beginUpdates();
        // Insets equal to half the layout height leave room at the ends of the strip.
        horizontalLayout.edgeInsets = new UIEdgeInsets((int)(layoutRect.height * 0.5f));
        horizontalLayout.setSize(layoutRect.width, layoutRect.height);
        horizontalLayout.position = new Vector3(layoutRect.x, -layoutRect.y, 0);
        horizontalLayout.alignMode = UIAbstractContainer.UIContainerAlignMode.Center;
        horizontalLayout.verticalAlignMode = UIAbstractContainer.UIContainerVerticalAlignMode.VCenter;
        horizontalLayout.allowTouchBeganWhenMovedOver = false;


        UIText tmpText = new UIText(textToolkit, "Arimo", "Arimo_0.png");
        tmpText.wrapMode = UITextLineWrapMode.CharacterWrap;
        // Labels wrap at 90% of the button width, e.g. 216 - 21.6 = 194.4 px.
        tmpText.lineWrapWidth = btnDimension - btnDimension*0.1f;
        tmpText.alignMode = UITextAlignMode.Center;
        
        AirplaneInfo tmpAir;
        UIButton tmpBtn;
        UITextInstance tmpTextInstance;
        UISprite lockIcon;

        // Two nearly zero-sized transparent sprites go in front of the first airplane button as
        // padding children.
        UISprite tmpSpace = airplaneIcons.addSprite("alphabg.png", 0, 0);
        tmpSpace.setSize(0.01f, 0.01f);
        tmpSpace.zIndex = 15;
        horizontalLayout.addChild(tmpSpace);

        tmpSpace = airplaneIcons.addSprite("alphabg.png", 0, 0);
        tmpSpace.setSize(0.01f, 0.01f);
        tmpSpace.zIndex = 15;
        horizontalLayout.addChild(tmpSpace);

        for(int i = 0 ; i < airps.Length; i++)
        {
            tmpAir = airps[i];

            if(string.IsNullOrEmpty(tmpAir.storeTextureName))
            {
                Debug.Log(tmpAir.pName); 
            }

            tmpBtn = UIButton.create(airplaneIcons, tmpAir.storeTextureName,tmpAir.storeTextureName, 0, 0);
            tmpBtn.beginUpdates();
            tmpBtn.centerize();
            tmpBtn.setSize(btnDimension, btnDimension);
            // The loop index is stored on the button so BtnAction can recover which airplane it
            // stands for.
            tmpBtn.userData = i;

            bool canUse = pMan.CheckRequisites(i);
            // Every airplane gets a text instance, even a locked one whose text stays empty, so
            // namesList stays aligned with buttons.
            tmpTextInstance = tmpText.addTextInstance(string.Empty, 0f, 0f, btnDimension * 0.005f);
            if(canUse)
            {
                tmpTextInstance.text = tmpAir.pName;
                tmpTextInstance.parentUIObject = tmpBtn;
                tmpTextInstance.positionFromTop(0.1f, 0.02f);

                tmpBtn.onTouchUpInside += BtnAction;
            }
            else
            {
                // Planes that fail the requisites get a full-size padlock over the icon instead of
                // a name label.
                lockIcon = hangarIcons.addSprite("CADEADO.png",0,0,-10);
                lockIcon.setSize(btnDimension, btnDimension);
                lockIcon.parentUIObject = tmpBtn;
                lockIcon.positionCenter();
                
                tmpBtn.onTouchUpInside += BtnAction;
            }

            // Generations other than these three keep the default button and label colour.
            switch (tmpAir.generation)
            {
                case Airplane.Generation.FIRST:
                    tmpBtn.color = firstGenCol;
                    tmpTextInstance.color = firstGenCol;
                    break;

                case Airplane.Generation.SECOND:
                    tmpBtn.color = secondGenCol;
                    tmpTextInstance.color = secondGenCol;
                    break;

                case Airplane.Generation.THIRD:
                    tmpBtn.color = thirdGenCol;
                    tmpTextInstance.color = thirdGenCol;
                    break;
            }

            if(Hangar.Instance.AlreadyHave(i))
            {
                lockIcon = hangarIcons.addSprite("checkmark.png", 0, 0, -10);
                // The checkmark is a quarter of the button side, e.g. 54 px for a 216 px button,
                // anchored to the bottom-right corner.
                float dimension = btnDimension * 0.25f;
                lockIcon.setSize(dimension, dimension);

                lockIcon.parentUIObject = tmpBtn;
                lockIcon.positionFromBottomRight(0.05f, 0.05f);
            }

            tmpBtn.touchDownSound = AudioHolder.Instance.click;
            tmpBtn.endUpdates();
            buttons.Add(tmpBtn);
            horizontalLayout.addChild(tmpBtn);
            namesList.Add(tmpTextInstance);

        }


        //blank spacer
        horizontalLayout.addChild(new UISpacer((int)btnDimension, (int)btnDimension*4));

        horizontalLayout.endUpdates();
        horizontalLayout.endUpdates();

        // startPos is the resting position Show animates back to; the strip starts shifted by
        // animXAmnt and hidden until Show is called.
        startPos = horizontalLayout.position;
        horizontalLayout.position = new Vector3(startPos.x + animXAmnt, startPos.y, startPos.z);

        horizontalLayout.hidden = true;
        for (int i  = 0; i < namesList.Count; i++)
        {
            namesList[i].hidden = true;
        }

        // The inspector value is replaced here: the vertical slide distance is 80% of screen
        // height, e.g. 864 px on a 1080 px screen.
        animYAmnt = (int)(0.8f * Screen.height);
    }

    void Update()
    {
        if(updateLayout)
        {
            horizontalLayout.transformChanged();
        }
    }

    /// <summary>
    /// Scales the current selection to 1.5 and, after animationTime, does one last layout refresh
    /// and stops the per-frame refresh.
    /// </summary>
    IEnumerator BtnAnim()
    {
        UIButton tmpBtn = buttons[selectedIndex];

        tmpBtn.scaleTo(animationTime, new Vector3(1.5f, 1.5f, 1.5f) , Easing.Linear.easeIn);
        yield return new WaitForSeconds(animationTime);
        horizontalLayout.transformChanged();
        updateLayout = false;
    }

    void BtnAction(UIButton btn)
    {
        Selected((int)btn.userData);
    }

    void LockedBtnAction(UIButton btn)
    {
        AirplaneStore.Instance.PlaneUnavailable((int)btn.userData);
    }

    /// <summary>
    /// On a new index the old button is tweened back to scale 1 and BtnAnim is restarted by name,
    /// which is what lets StopCoroutine("BtnAnim") cancel a run still in progress.
    /// </summary>
    public void Selected(int indx)
    {
        if (selectedIndex != indx)
        {
            if (selectedIndex != -1)
            {
                buttons[selectedIndex].scaleTo(animationTime, new Vector3(1, 1, 1), Easing.Linear.easeIn);
            }

            selectedIndex = indx;
            StopCoroutine("BtnAnim");
            StartCoroutine("BtnAnim");


            updateLayout = true;
        }
        // AirplaneStore is notified even when the same button is tapped again.
        AirplaneStore.Instance.SelectedPlane(selectedIndex);
    }

    /// <summary>
    /// Cancels a pending Hiding so it cannot hide the strip halfway through this slide-in, then
    /// slides from animYAmnt below startPos up to startPos over 0.5 s while fading in.
    /// </summary>
    public void Show()
    {
        StopCoroutine("Hiding");
        horizontalLayout.hidden = false;

        Vector3 finalPos = new Vector3(startPos.x, startPos.y, startPos.z);
        finalPos.y -= animYAmnt;
        horizontalLayout.positionFromTo(0.5f, finalPos, startPos, Easing.Sinusoidal.easeOut);

        horizontalLayout.alphaFromTo(0.5f, 0, 1, Easing.Linear.easeIn);

        for (int i  = 0; i < namesList.Count; i++)
        {
            namesList[i].hidden = false;            
        }
    }

    /// <summary>
    /// Reverses Show: slides from startPos down by animYAmnt and fades out over 0.5 s, leaving the
    /// actual hiding to the Hiding coroutine.
    /// </summary>
    public void Hide()
    {
        horizontalLayout.hidden = false;


        Vector3 finalPos = new Vector3(startPos.x, startPos.y, startPos.z);
        finalPos.y -= animYAmnt;
        horizontalLayout.positionFromTo(0.5f, startPos, finalPos, Easing.Sinusoidal.easeOut);

        horizontalLayout.alphaFromTo(0.5f, 1, 0, Easing.Linear.easeIn);
        StartCoroutine("Hiding");
    }

    /// <summary>
    /// After animationTime, hides the layout and every label so the faded-out strip stops drawing.
    /// </summary>
    IEnumerator Hiding()
    {
        yield return new WaitForSeconds(animationTime);
        horizontalLayout.hidden = true;
        for (int i  = 0; i < namesList.Count; i++)
        {
            namesList[i].hidden = true;
        }
    }

    public void AddCheckmark(int index)
    {
        UISprite lockIcon = hangarIcons.addSprite("checkmark.png", 0, 0, -10);
        // A checkmark added after a purchase is 1.5 times the one from Setup, e.g. 216 × 0.25 ×
        // 1.5 = 81 px.
        float dimension = btnDimension * 0.25f * 1.5f;
        lockIcon.setSize(dimension, dimension);

        lockIcon.parentUIObject = buttons[index];
        lockIcon.positionFromBottomRight(0.05f, 0.05f);
    }

    public void CenterLayoutOnSelectd()
    {
        // Scrolls by one button width per index, e.g. selection 3 with 216 px buttons scrolls to
        // -648.
        horizontalLayout.scrollTo(-(int)(selectedIndex * btnDimension), true); 
    }

    /// <summary>
    /// Empties the layout and button list and rebuilds everything through Setup, which also resets
    /// the selection to -1 and creates new label lists.
    /// </summary>
    public void Reset()
    {
        horizontalLayout.Clear();
        buttons.Clear();
        Setup();
        
    }
}
