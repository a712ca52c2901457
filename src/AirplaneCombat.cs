/*
 * Holds the player's weapon state: which ammo container is active, how much each container holds,
 * and whether a cooldown blocks firing. Start pulls the ammo array from WeaponManager, the launch
 * points from the current airplane, and the shared MissilePool and LockTarget, so it must run
 * before Shoot or any ammo switch. Every ammo change plays a sound, clears locked targets and puts
 * LockTarget in single or multi mode from the container's isMulti flag. Shoot spends one round,
 * may start a cooldown, and passes a target or none to FireMissile, which steps through the launch
 * points in turn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Plane combat functions
/// </summary>
public class AirplaneCombat : MonoBehaviour
{
    /// <summary>
    /// Replaced in Start by WeaponManager.Weapons, so positions in this array are what ammoId,
    /// SetWeaponsAmmo and the pool-type switch in FireMissile index.
    /// </summary>
    public CAmmoContainer[] missiles;
    public float delay;
    public AudioClip switchAmmo;
    public AudioClip noAmmo;

    /// <summary>
    /// The first component to wake registers here; any later one destroys its own GameObject in
    /// Awake.
    /// </summary>
    static AirplaneCombat instance;

    /// <summary>
    /// Index into mPositions of the next launch point; it advances after every launch and wraps
    /// back to 0.
    /// </summary>
    int mPosId;
    int ammoId;
    AudioSource weaponAudio;
    MissileController lastCameraMissile;
    Transform[] mPositions;
    LockTarget lockTarget;
    MissilePool missilePool;
    Touch missileTouch;
    Touch ammoChangeTouch;
    Rect missileArea;
    Rect ammoChangeArea;
    /// <summary>
    /// Stays true until the CoolingDown coroutine finishes; Shoot refuses to fire while it is set.
    /// </summary>
    bool coolDown;

    public static AirplaneCombat Instance {
        get { return instance; }
    }

    public CAmmoContainer CurrentMissile
    {
        get {
            return missiles[ammoId];
        }
    }

    public int CurrentMissileID
    {
        get
        {
            return ammoId;
        }
    }

    // Use this for initialization
    void Awake ()
    {
        if(instance != null)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
    }

    void Start()
    {
        lockTarget = LockTarget.Instance;
        // Needs a child named "Sounds" that carries an AudioSource.
        weaponAudio = transform.Find("Sounds").GetComponent<AudioSource>();

        if (!StateKeeper.Instance.SoundOn)
        {
            weaponAudio.mute = true;
        }
        missiles = WeaponManager.Weapons;
        mPositions = PlaneManager.Instance.Airplane.missileLaunchPos;
        missilePool = MissilePool.Instance;
    }

    public void Reset()
    {
        coolDown = false;
    }
	
    /// <summary>
    /// Copies counts by position, e.g. ammo {4,0,2} over three containers sets their amounts to 4,
    /// 0 and 2; a length mismatch logs an error and changes nothing.
    /// </summary>
    public void SetWeaponsAmmo(int[] ammo)
    {
        if(ammo.Length != missiles.Length)
        {
            Debug.LogError("Weapons with different Length");
            return;
        }
        for (int i = 0; i < ammo.Length; i++)
        {
            missiles[i].amount = ammo[i];
        }
    }

	// Update is called once per frame
	void Update ()
    {
        if(Input.GetKeyUp(KeyCode.F))
        {
            Shoot();
        }

        if(Input.GetKeyUp(KeyCode.Comma))
        {
            NextAmmo();
        }
    }

    public void SetAmmo(int index)
    {
        if(index >= missiles.Length)
        {
            Debug.LogError("Invalid Ammo ID");
            return;
        }
        weaponAudio.clip = switchAmmo;
        weaponAudio.Play();
        lockTarget.ClearTargets();

        ammoId = index;

        Debug.Log("Setting Ammo: " + ammoId + "  " + missiles[ammoId].aName);
        if (missiles[ammoId].isMulti)
        {
            lockTarget.SetMultiTarget();
            Debug.Log("Is Multi");
        }
        else
        {
            lockTarget.SetSingleTarget();
            Debug.Log("Is Not Multi");
        }
    }

    /// <summary>
    /// Steps forward and then skips empty containers with wrap-around. Example: amounts {3,0,0,5}
    /// with ammoId 0 moves to 1, skips 1 and 2, and stops at 3 with skipped = 2.
    /// </summary>
    public void NextAmmo()
    {
        weaponAudio.clip = switchAmmo;
        weaponAudio.Play();
        lockTarget.ClearTargets();

        ammoId++;
        if (ammoId >= missiles.Length)
        {
            ammoId = 0;
        }

        int skipped = 0;
        while (skipped < missiles.Length && missiles[ammoId].amount == 0)
        {
            ammoId++;
            if (ammoId >= missiles.Length)
            {
                ammoId = 0;
            }
            skipped++;
        }

        // If every container is empty the loop has gone all the way round, so the selection falls
        // back to index 0.
        if (skipped >= missiles.Length) ammoId = 0;

        if (missiles[ammoId].isMulti)
        {
            lockTarget.SetMultiTarget();
        }
        else
        {
            lockTarget.SetSingleTarget();
        }
    }

    /// <summary>
    /// Mirror of NextAmmo going backwards: with amounts {3,0,0,5} and ammoId 0, the index wraps to
    /// 3, which has ammo, so nothing is skipped.
    /// </summary>
    public void PrevAmmo()
    {
        weaponAudio.clip = switchAmmo;
        weaponAudio.Play();
        lockTarget.ClearTargets();

        ammoId--;
        if (ammoId < 0)
        {
            ammoId = missiles.Length - 1;
        }

        int skipped = 0;
        while (skipped < missiles.Length && missiles[ammoId].amount == 0)
        {
            ammoId--;
            if (ammoId < 0)
            {
                ammoId = missiles.Length - 1;
            }
            skipped++;
        }

        if (skipped >= missiles.Length) ammoId = 0;

        if (missiles[ammoId].isMulti)
        {
            lockTarget.SetMultiTarget();
        }
        else
        {
            lockTarget.SetSingleTarget();
        }
    }
	
    public void Shoot ()
    {
        // An empty container and an active cooldown both give the same noAmmo sound.
        if (CurrentMissile.amount <= 0 || coolDown)
        {
            weaponAudio.clip = noAmmo;
            weaponAudio.Play();
            return;
        }
            
        var ammo = CurrentMissile;
        ammo.amount--;

        if(ammo.cooldown > 0)
        {
            CoolDown(ammo.cooldown);
        }

        // Unguided ammo launches with no target; every other type takes LockTarget's nearest
        // target.
        if (ammo.type == AmmoType.UNGUIDED_MISSILE)
        {
            FireMissile(null);
        }
        else
        {
            FireMissile(lockTarget.NearestTarget());
        }        
    }

    private void CoolDown(float t)
    {
        coolDown = true;
        // The HUD cooldown display gets the same duration as the coroutine, so both end together.
        ScreenInput.Instance.MissileCooldowm(t);
        StartCoroutine("CoolingDown", t);
    }

    IEnumerator CoolingDown(float t)
    {
        yield return new WaitForSeconds(t);
        coolDown = false;
    }

    void FireMissile(GameObject tgt)
    {        
        var type = MissilePool.Type.SIMPLE;
        Transform target = null;
        if (tgt) target = tgt.transform;

        // Pool type follows the container's position: 0 SIMPLE, 1 MULTI, 2 BOMB, 3 AGM, 4 ROCKET;
        // any other index keeps the SIMPLE default.
        switch (ammoId)
        {
            case 0:
                type = MissilePool.Type.SIMPLE;
                break;
            case 1:
                type = MissilePool.Type.MULTI;
                break;
            case 2:
                type = MissilePool.Type.BOMB;
                break;
            case 3:
                type = MissilePool.Type.AGM;
                break;
            case 4:
                type = MissilePool.Type.ROCKET;
                break;
        }

        // The missile starts with the plane's current speed from AirplaneMotion.
        missilePool.PlayerLaunch(type, mPositions[mPosId], target, AirplaneMotion.Instance.Speed);


        mPosId++;
        if (mPosId >= mPositions.Length)
        {
            mPosId = 0;
        }
    }

    /// <summary>
    /// Spawns the current container's prefab directly at the next launch point with the plane's
    /// rotation, then hands it this object as owner and no target.
    /// </summary>
    void FireMissile()
    {
        //SpawmMissile
        var fire = Instantiate(CurrentMissile.prefab, mPositions[mPosId].position, this.transform.rotation);

        mPosId++;
        if (mPosId >= mPositions.Length)
        {
            mPosId = 0;
        }

        if (fire)
        {
            MissileController mis = fire.GetComponent<MissileController>();

            if (mis != null)
            {
                mis.Owner = gameObject;
                mis.Starter(null, AirplaneMotion.Instance.Speed);
            }
        }
    }
}
