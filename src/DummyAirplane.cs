/*
 * Spawns a display copy of an airplane as a child of this object, placed at the local origin with
 * rotationOffset applied and optionally boosting. The copy is either the player's selected plane
 * or customPlaneId, and Start can spawn it automatically.
 */
using UnityEngine;

public class DummyAirplane : MonoBehaviour {

    public bool usePlayerSelected;
    public bool instantiateAtStart;

    public bool useIDIfFirstTime;

    public bool activateBoost;

    public int customPlaneId;

    public Vector3 rotationOffset;

    protected GameObject airpInstance;
    protected Airplane airplane;

    void Start () {
        
        // For a first-time player customPlaneId wins even when usePlayerSelected was set; the
        // field stays changed for this instance's later Instantiate calls.
        if (useIDIfFirstTime && IngameTutorial.IsPlayerFirstTime()) {
            usePlayerSelected = false;
        }
        if (instantiateAtStart) {
            Instantiate();
        }
    }

    public void Instantiate(){
        if (usePlayerSelected) {
            InstantiateByID(Player.Instance.AirplaneID);
        } else {
            InstantiateByID(customPlaneId);
        }
    }

    public void InstantiateByID(int id)
    {
        airpInstance = PlaneManager.Instance.InstantiateCopyNoRotation(id);
        airplane = airpInstance.GetComponent<Airplane>();
        Transform airpT = airpInstance.transform;
        airpT.parent = transform;
        airpT.localPosition = Vector3.zero;
        airpT.localRotation = Quaternion.Euler(rotationOffset);

        if (activateBoost)
        {
            airplane.StartBoost();
        }
    }

    /// <summary>
    /// Takes reference's parent and then copies its world position and rotation, so this object
    /// ends up as a sibling of reference with the same pose.
    /// </summary>
    public void SetTransformAndParent(Transform reference)
    {
        Transform thisT = transform;

        thisT.parent = reference.parent;
        thisT.position = reference.position;
        thisT.rotation = reference.rotation;
    }

}
