/*
 * Shows a calibration prompt with one centered touch button. Releasing the button calibrates the
 * accelerometer, hides the prompt and runs the callback given to Show. Start builds the layout and
 * leaves the component disabled, so nothing draws until Show.
 */
using UnityEngine;

public class AdjustAccelerometer : MonoBehaviour
{
    public Texture areaTexture;
    public float textPropSize;
    public GUIStyle textstyle;

    public Rect areaProp;
    public Rect btnProp;
    public Rect txtProp;

    protected string msg;

    protected Rect area;
    protected Rect btnRct;

    protected Rect bgRct;

    protected Rect txtRct;

    public TouchButton centerBtn;

    ChooseController.Callback callback;

    // Use this for initialization
    void Start()
    {
        bgRct = new Rect(0f, 0f, Screen.width, Screen.height);

        area = RectUtility.PropToRect(areaProp);

        txtRct = RectUtility.PropToRect(txtProp);

        int size = (int)(textPropSize * Screen.height);
        textstyle.fontSize = size;

        Rect rct = RectUtility.PropToRectHSqr(btnProp);
        // Centers the square button horizontally inside the panel area.
        rct.x = area.x + area.width * 0.5f - rct.width * 0.5f;
        centerBtn.SetRectAndArea(rct);
        centerBtn.onExit = Calibrate;

        msg = Localization.GlobalStr("OPT_ACCEL_CAL");
        enabled = false;

    }

    public void Show(ChooseController.Callback call)
    {
        callback = call;
        enabled = true;
    }

    void Calibrate()
    {
        GameInput.Instance.CalibrateAccelerometer();
        enabled = false;
        if (callback != null)
            callback();
    }

    void OnGUI()
    {
        // A very low depth draws this panel above GUI that uses higher depth values.
        GUI.depth = -1100;
        GUI.DrawTexture(area, areaTexture);
        GUI.Label(txtRct, msg, textstyle);

        centerBtn.CheckAndDrawOnGUI();

    }

}
