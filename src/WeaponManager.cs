/*
 * Keeps the weapon ammo containers in one instance that persists across scenes and destroys
 * duplicates. Static accessors expose either the live array or localized copies. Ammo counts can
 * be loaded, set to an airplane's limits, or restored for a retry. The same index links weapons,
 * loaded ammo and airplane limits, and Start writes each container's id as its index.
 */
using UnityEngine;

public class WeaponManager : MonoBehaviour
{
    static WeaponManager instance = null;

    public static WeaponManager Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
        DontDestroyOnLoad(this);
    }

    public static CAmmoContainer[] Weapons
    {
        // Returns the live array, so edits made through it change the manager's ammo.
        get { return instance.weapons; }
    }

    public static CAmmoContainer[] WeaponsClone
    {
        get { return instance.CloneWeapons(); }
    }


    public CAmmoContainer[] weapons;
    int[] startingAmnt;

    public float time;

    // Use this for initialization
    void Start()
    {
        for (int i = 0; i < weapons.Length; i++)
            weapons[i].id = i;
    }

    public CAmmoContainer[] GetLocalizedAmmo()
    {
        for (int i = 0; i < weapons.Length; i++)
        {
            weapons[i].id = i;
            // Descriptions are refreshed from their tags on every call, so a language change shows
            // up next time.
            weapons[i].discription = Localization.GlobalStr(weapons[i].discTag);
        }
        return weapons;
    }

    void Update()
    {
        time += Time.deltaTime;
    }

    /// <summary>
    /// Copies counts by index, so ammo needs at least as many entries as weapons. The copied counts
    /// become the baseline that SetStartingAmmo restores.
    /// </summary>
    public void LoadAmmo(CAmmoContainer[] ammo)
    {
        startingAmnt = new int[weapons.Length];

        for (int i = 0; i < weapons.Length; i++)
        {
            weapons[i].amount = ammo[i].amount;
            startingAmnt[i] = weapons[i].amount;
        }
    }

    public void SetAirplaneMax(Airplane plane)
    {
        // Lengths must match; on a mismatch it logs and leaves every count unchanged.
        if (plane.ammoLimit.Length != weapons.Length)
        {
            Debug.LogError("Incomatible ammo lenght.");
            return;
        }

        for (int i = 0; i < weapons.Length; i++)
            weapons[i].amount = plane.ammoLimit[i];
    }

    public void Retry()
    {
        SetStartingAmmo();
    }

    /// <summary>
    /// LoadAmmo must have run first, since it is what fills startingAmnt.
    /// </summary>
    public void SetStartingAmmo()
    {
        for (int i = 0; i < weapons.Length; i++)
            weapons[i].amount = startingAmnt[i];
    }

    private CAmmoContainer[] CloneWeapons()
    {
        CAmmoContainer[] cloneAmmo = new CAmmoContainer[weapons.Length];

        for (int i = 0; i < weapons.Length; i++)
        {
            weapons[i].discription = Localization.GlobalStr(weapons[i].discTag);
            cloneAmmo[i] = weapons[i].Clone();
        }

        return cloneAmmo;
    }
}
