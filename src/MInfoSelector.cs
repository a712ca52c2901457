/*
 * Chooses the spot set for the current game mode and builds it on the globe. GetMInfosFromGameMode
 * maps the StateKeeper mode to a container prefab. InstantiateMI places that prefab under parent
 * with a zeroed local pose and runs the full, not dot-only, setup. The container's spots are then
 * returned. Each call instantiates a new container, so repeated calls add another set of spots.
 */
using UnityEngine;

public class MInfoSelector : MonoBehaviour
{
    public Transform parent;
    public Transform lookAt;
    public RotateDragSphere earth;
    public GameObject specialMissions;
    public GameObject specialMissionsSurvival;
    public GameObject specialMissionsFreeFlight;
    public GameObject specialMissionsFree;
    public GameObject specialMissionsFreeSurvival;
    public GameObject specialMissionsFreeFreeFlight;

    public MissionInfo[] getMInfos()
    {
        return GetMInfosFromGameMode();
    }

    public MissionInfo[] GetMInfosFromGameMode()
    {
        switch (StateKeeper.Instance.GameMode)
        {
            case StateKeeper.gameMode.CAMPAIGN:
                Debug.Log("CAMPAIGN.");
                return InstantiateMI(specialMissionsFree).GetInfos();

            case StateKeeper.gameMode.SURVIVAL:
                Debug.Log("SURVIVAL.");
                return InstantiateMI(specialMissionsFreeSurvival).GetInfos();
               
            case StateKeeper.gameMode.FREE_FLIGHT:
                Debug.Log("FREE_FLIGHT.");
                return InstantiateMI(specialMissionsFreeFreeFlight).GetInfos();
        }
        // Any other game mode builds nothing and returns null.
        return null;
    }

    MInfoContainer InstantiateMI(GameObject pref)
    {
        GameObject inst = Instantiate(pref, parent.position, parent.rotation);

        Transform instTr = inst.transform;

        instTr.parent = parent;
        // Zeroing the local pose keeps marker positions relative to parent, wherever the prefab
        // was authored.
        instTr.localPosition = Vector3.zero;
        instTr.localRotation = Quaternion.identity;

        MInfoContainer mic = inst.GetComponent<MInfoContainer>();

        mic.SetupMI(earth, lookAt, false);

        return mic;
    }
}
