/*
 * Overrides the player's per-weapon ammo with the ammount array. If focusOnAmmo is set, it also
 * selects ammoFocusIndex and advances the on-screen weapon before refreshing the ammo text.
 */
using UnityEngine;

public class SetCustomPlayerAmmo : MonoBehaviour
{
    public bool focusOnAmmo;

    public int ammoFocusIndex;

    public int[] ammount;

    public void SetAmmo()
    {
        AirplaneCombat.Instance.SetWeaponsAmmo(ammount);
        if (this.focusOnAmmo)
        {
            AirplaneCombat.Instance.SetAmmo(ammoFocusIndex);
            ScreenInput.Instance.NextWeapon();
        }
        ScreenInput.Instance.SetAmmoText();
    }
}
