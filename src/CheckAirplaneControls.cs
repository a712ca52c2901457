/*
 * Gives tutorial steps yes/no checks on the player's controls and shows or hides parts of the HUD.
 * Each Check method answers by firing onTrue or onFalse, so one pair of events serves whichever
 * check a step wires up. Weapon switching is tracked by a flag that ScreenInput sets through the
 * callback registered by SetupWeaponSwitchCheck, and CheckWeaponSwitched consumes that flag.
 */
using UnityEngine;
using UnityEngine.Events;

public class CheckAirplaneControls : MonoBehaviour {
    public UnityEvent onTrue;
    public UnityEvent onFalse;

    public UnityEvent onCalibrated;

    public AdjustAccelerometer adjustAccel;

    protected bool changedWeapon = false;
    void Start()
    {
        changedWeapon = false;
    }

    public void CheckIsBoosting () {
        if (MoverController.Instance.IsBoosting()){
            onTrue.Invoke();
        }
               
        else
            onFalse.Invoke();
    }

    public void CheckIsAccelerometer()
    {
        if (StateKeeper.Instance.MMControl == MovementControl.Accelerometer) {
            onTrue.Invoke();
        } else
            onFalse.Invoke();

    }

    public void CalibrateAccel()
    {
        // onCalibrated fires from the callback handed to adjustAccel.Show, so it fires only when
        // that component invokes the callback.
        adjustAccel.Show(delegate
        {
            onCalibrated.Invoke();
        });
    }

    public void ShowAllControls(bool show)
    {
        ShowWeaponsControls(show);
        ShowWeaponsSelection(show);
        ShowBoostControls(show);
        ShowPauseControl(show);
        ShowRadar(show);
    }

    public void ShowWeaponsControls(bool show) {
        ScreenInput.Instance.ShowWeaponsBtns(show);
    }

    public void ShowWeaponsSelection(bool show)
    {
        ScreenInput.Instance.ShowWeaponsSelectionBtns(show);
    }
    public void ShowBoostControls(bool show) {
        ScreenInput.Instance.ShowBoost(show);
    }

    public void ShowPauseControl(bool show) {
        ScreenInput.Instance.ShowPauseBtns(show);
    }

    public void ShowRadar(bool show) {
        if (show) {
            RadarCamera.Instance.Starter();
        } else {
            RadarCamera.Instance.Stop();
        }
        ScreenInput.Instance.ShowCompass(show);
    }

    public void SetupWeaponSwitchCheck()
    {
        ScreenInput.Instance.SetWeaponChangedAction(WeaponSwitched);
    }

    /// <summary>
    /// A true answer clears the flag, so each switch is reported once. Until SetupWeaponSwitchCheck
    /// has run, the flag becomes true only if something calls WeaponSwitched directly.
    /// </summary>
    public void CheckWeaponSwitched()
    {
        if (changedWeapon){
            onTrue.Invoke();
            changedWeapon = false;
        }else
            onFalse.Invoke();
    }

    public void WeaponSwitched(){
        changedWeapon = true;
    }
}
