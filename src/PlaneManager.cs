using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// This is base class, only handles the instatiation of the planes 
/// no player checks or control, no complements like lock and missiles
/// Instantiate the plane based on the last awaded plane to the player
/// </summary>
public class PlaneManager : MonoBehaviour
{
    static PlaneManager instance;

    Airplane airplane;
    /// <summary>
    /// List of Airplane Prefabs
    /// </summary>
    public List<GameObject> airplanes;
    public AirplanePack pack;
    public AirplaneInfo[] airplanesInfos;
    
    public bool debug;
    public int planeIndex;

    public static PlaneManager Instance { get { return instance; } }

    /// <summary>
    /// Airplane instance used
    /// </summary>
    public Airplane Airplane {
        get {
            if (airplane == null)
            {
                if (debug)
                {
                    if (Application.isEditor || GameController.Instance.IsTutorial())
                    {
                        Instantiate(planeIndex);
                    }
                    else
                    {
                        Instantiate(Player.Instance.AirplaneID);
                    }
                }
                else
                {
                    Instantiate(Player.Instance.AirplaneID);
                }
            }            
            return airplane;
        }
    }
    /// <summary>
    /// List of Airplane Prefabs
    /// </summary>
    public List<GameObject> Airplanes {
        get {
            return airplanes; 
        }
    }

    private void Awake()
    {
        if(Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        LoadPack();
    }

    private void LoadPack()
    {
        var packCont = pack.getAirplanes();
        airplanesInfos = new AirplaneInfo[packCont.Length];
        airplanes = new List<GameObject>();
        for (int i = 0; i < packCont.Length; i++)
        {
            var plane = packCont[i].airplane;
            //AirplaneInfo container to input on the sale panel
            airplanesInfos[i] = plane.airplaneInfo;
            //get previous plane to be purchased
            plane.missionPreRequisite = packCont[i].requisites;
            airplanes.Add(plane.gameObject);
        }
    }

    /// <summary>
    /// Instantiate the plane based on id
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public GameObject Instantiate(int id)
    {
        int index = CheckIDExists(id);
        if(index < 0)
        {
            Debug.LogError("AirplaneID dont exist :" + id);
            return null;
        }
        return InstantiateByIndex(index);
    }

    public GameObject InstantiateCopyNoRotation(int id)
    {
        int index = CheckIDExists(id);
        if(index < 0)
        {
            Debug.LogError("AirplaneID dont exist :" + id);
            return null;
        }
        return InstantiateCopyByIndexNoRotation(index);
    }

    /// <summary>
    /// Instantiate the plane based on index
    /// </summary>
    /// <param name="index"></param>
    public GameObject InstantiateByIndex(int index)
    {
        if(index < 0 || index >= Airplanes.Count)
        {
            Debug.LogError("Invalid Airplane Index: " + index);
            return null;
        }
        GameObject air = Instantiate(Airplanes[index], 
            transform.position + Airplanes[index].transform.position, transform.rotation);
        air.transform.parent = transform;
        airplane = air.GetComponent<Airplane>();
        airplane.id = index;
        return air;
    }

    public GameObject InstantiateCopyByIndexNoRotation(int index)
    {
        if(index < 0 || index >= Airplanes.Count)
        {
            Debug.LogError("Invalid Airplane Index: " + index);
            return null;
        }
        return Instantiate(Airplanes[index],
            transform.position + Airplanes[index].transform.position, Quaternion.identity);
    }

    /// <summary>
    /// Gets a copy of the plane Airplane Comp by the ID
    /// this instance doenst check the player or anything else
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public Airplane InstantiateCompByID(int id)
    {
        int index = CheckIDExists(id);
        if (index < 0)
        {
            Debug.LogError("AirplaneID dont exist :" + id);
            return null;
        }
        GameObject air = Instantiate(Airplanes[index]);
        return air.GetComponent<Airplane>();
    }

    /// <summary>
    /// Gets a copy of the plane Airplane Comp by the indexof others
    /// this instance doenst check the player or anything else
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public Airplane InstantiateCompByIndex(int index)
    {
        if (index < 0 || index >= Airplanes.Count)
        {
            Debug.LogError("Invalid Airplane Index: " + index);
            return null;
        }
        GameObject air = Instantiate(Airplanes[index]);
        return air.GetComponent<Airplane>();
    }

    /// <summary>
    /// Gets a copy of the plane Airplane Comp by the store ID
    /// this instance doenst check the player or anything else
    /// </summary>
    /// <param name="storeID"></param>
    /// <returns></returns>
    public Airplane InstantiateCompByStoreID(string storeID)
    {
        if (string.IsNullOrEmpty(storeID)) return null;
        var airs = Airplanes;
        for (int i = 0; i < airs.Count; i++)
        {
            Airplane an = airs[i].GetComponent<Airplane>();
            if (an.isIAP && an.IAP_StoreID.Equals(storeID))
            {
                GameObject air = Instantiate(airs[i]);
                an = air.GetComponent<Airplane>();
                return an;
            }
        }
        return null;
    }

    /// <summary>
    /// Verify that the ID exist on the list
    /// and return index
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public int CheckIDExists(int id)
    {
        Airplane airplane;
        for (int i = 0; i < Airplanes.Count; i++)
        {
            airplane = Airplanes[i].GetComponent<Airplane>();
            if (airplane != null && airplane.id == id)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Gets plane id based on index
    /// </summary>
    /// <param name="indx"></param>
    /// <returns></returns>
    public int GetID(int indx)
    {
        if (indx < 0 || indx >= Airplanes.Count)
        {
            Debug.LogError("Invalid Airplane Index: " + indx);
            return -1;
        }
        return Airplanes[indx].GetComponent<Airplane>().id;
    }

    /// <summary>
    /// Gets the Airplane Components in the list
    /// the comps are not copies, as result dont
    /// edit any thing that is not inteded to those
    /// these components are references
    /// </summary>
    /// <returns></returns>
    public Airplane[] GetAirplanesComp()
    {
        Airplane[] planes = new Airplane[Airplanes.Count];
        for (int i = 0; i < Airplanes.Count; i++)
        {
            planes[i] = Airplanes[i].GetComponent<Airplane>();
        }
        return planes;
    }

    /// <summary>
    /// Gets the Airplane Comp in the list by ID
    /// the comps are not copies, as result dont
    /// edit any thing that is not inteded to those
    /// these components are references
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public Airplane GetAirplaneCompByID(int id)
    {
        int index = CheckIDExists(id);
        if(index == -1)
            return null;
        return Airplanes[index].GetComponent<Airplane>();
    }

    /// <summary>
    /// Gets the Airplane Comp in the list by Index
    /// the comps are not copies, as result dont
    /// edit any thing that is not inteded to those
    /// these components are references
    /// </summary>
    /// <param name="indx"></param>
    /// <returns></returns>
    public Airplane GetAirplaneCompByIndex(int indx)
    {
        if (indx < 0 || indx >= Airplanes.Count)
        {
            Debug.LogError("Invalid Airplane Index: " + indx);
            return null;
        }
        return Airplanes[indx].GetComponent<Airplane>();
    }

    /// <summary>
    /// Gets the Airplane Comp in the list by Store ID
    /// the comps are not copies, as result dont
    /// edit any thing that is not inteded to those
    /// these components are references
    /// </summary>
    /// <param name="storeID"></param>
    /// <returns></returns>
    public Airplane GetAirplaneCompByStoreID(string storeID)
    {
        if (string.IsNullOrEmpty(storeID)) return null;
        var airs = Airplanes;
        for (int i = 0; i < airs.Count; i++)
        {
            Airplane an = airs[i].GetComponent<Airplane>();
            if (an.isIAP && an.IAP_StoreID.Equals(storeID))
            {
                return an;
            }
        }
        return null;
    }

    /// <summary>
    /// Verify is the index is valid
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public bool IsIDValid(int id)
    {
        return id >= 0 && id < Airplanes.Count;
    }

    /// <summary>
    /// Gets if the plane is a IAP based on the list
    /// </summary>
    /// <param name="indx"></param>
    /// <returns></returns>
    public bool IsIAPByIndex(int indx)
    {
        var ap = GetAirplaneCompByIndex(indx);
        if (ap != null)
        {
            return ap.isIAP;
        }
        return false;
    }

    /// <summary>
    /// Gets plane object based on id
    /// </summary>
    /// <param name="indx"></param>
    /// <returns></returns>
    public GameObject GetAirplaneObjByID(int id)
    {
        int index = CheckIDExists(id);
        if(index < 0)
        {
            Debug.LogError("Invalid Airplane ID: " + id);
            return null;
        }
        return Airplanes[index];
    }

    /// <summary>
    /// Gets plane object based on index
    /// </summary>
    /// <param name="indx"></param>
    /// <returns></returns>
    public GameObject GetAirplaneObjByIndex(int indx)
    {
        if(indx < 0 || indx >= Airplanes.Count)
        {
            Debug.LogError("Invalid Airplane Index: " + indx);
            return null;
        }
        return Airplanes[indx];
    }

    /// <summary>
    /// Return the position of the plane adjusted by the point
    /// to instantiate it in the correct position
    /// </summary>
    /// <returns></returns>
    public Vector3 AdjustedVectorPos()
    {
        return Airplanes[airplane.id].transform.position;
    }

    /// <summary>
    /// Check if the prerequisites are met to use this plane
    /// </summary>
    /// <param name="indx"></param>
    /// <returns></returns>
    public bool CheckRequisites(int indx)
    {        
        var air = Airplanes[indx].GetComponent<Airplane>();
        if (air == null) return false;
        if (!air.isAvailable) return false;
        return air.CheckRequisites() || StateKeeper.Instance.CheatPlanes;
    }

    /// <summary>
    /// Check if the plane meets requisites
    /// and if dont return a false if the requisites are null
    /// </summary>
    /// <param name="indx"></param>
    /// <returns></returns>
    public bool CheckRequisitesNoNull(int indx)
    {
        var air = Airplanes[indx].GetComponent<Airplane>();
        return air.CheckRequisites() &&  !(air.MissionPreRequisite == null || air.MissionPreRequisite.Length == 0);        
    }

    public bool[] DoesPlayerHaveAllAirplanes()
    {
        int id = Player.Instance.Id;
        int len = Airplanes.Count;
        int IAPs = 0;
        int IAPBought = 0;
        int locked = 0;
        int lockUnlocked = 0;

        bool[] res = new bool[2];

        for (int i = 0; i < len; i++)
        {
            var ap = GetAirplaneCompByIndex(i);
            if(ap.isIAP)
            {
                IAPs++;
                if (WeldaNoIAP.HasAirplane(ap))
                {
                    IAPBought++;
                }
            }
            else
            {
                locked++;
                var unlocked = PlayerPrefs.GetInt("pID_hangar" + ap.id + "player" + id, -1);
                if (unlocked != -1)
                {
                    lockUnlocked++;
                }
            }
        }

        res[0] = locked == lockUnlocked;
        res[1] = IAPs == IAPBought;
        return res;
    }
}
