/*
 * Turns authored mission markers into live map spots and keeps them so they can be shown, hidden
 * or removed as a group. SetupMI instantiates one MissionInfo prefab per MInfo marker at that
 * marker's position and rotation. It copies the marker's mission settings across, then runs either
 * the full or the dot-only setup on the new spot. The resulting array is what GetInfos,
 * SetAllActive and Clear work on, so those assume SetupMI has run.
 */
using System;
using UnityEngine;

using UnityEngine.UI;

public class MInfoContainer : MonoBehaviour
{
    /// <summary>
    /// Filled by SetupMI in the same order as missionInfos, and set back to null by Clear.
    /// </summary>
    MissionInfo[] mInfos;
    public MInfo[] missionInfos;
    public GameObject mInfoPref;
    public GameObject mInfoDotPref;
    public float dotScale = 1.0f;

    public void SetupMI(RotateDragSphere earth, Transform lookTgt, bool dotOnly)
    {
        Transform myTr = transform;

        mInfos = new MissionInfo[missionInfos.Length];
        for (int i = 0; i < mInfos.Length; i++)
        {
            MInfo mi = missionInfos[i];
            GameObject gMI = Instantiate(mInfoPref, mi.transform.position, mi.transform.rotation);
            gMI.transform.parent = myTr;
            mInfos[i] = gMI.GetComponent<MissionInfo>();
            mInfos[i].earth = earth;
            mInfos[i].mission = mi.mission;
            mInfos[i].targetScrnPos = mi.targetScrnPos;
            mInfos[i].freeLocked = mi.freeLocked;
            mInfos[i].optionalMission = mi.optionalMission;
            mInfos[i].commingSoon = mi.commingSoon;
            mInfos[i].useCustomDotTexture = mi.useCustomDotTexture;
            mInfos[i].customDotTexture = mi.customDotTexture;
            mInfos[i].GetComponent<LookAtTarget>().target = lookTgt;

            if (dotOnly)
            {
                // Dot mode ignores the marker's screen position; SetupDotOnly later scales these
                // percentages to pixels, e.g. 25% and 60% of a 1920×1080 screen give (480, 648).
                mInfos[i].targetScrnPos = new Vector3(25, 60, 0);
                mInfos[i].SetupDotOnly();
            }
            else
            {
                mInfos[i].Setup();
            }

            // Applied after either setup so the dot size is the same in both modes.
            mInfos[i].SetDotScale(dotScale);
        }
    }

    public void SetAllActive(bool val)
    {
        for (int i = 0; i < mInfos.Length; i++)
        {
            mInfos[i].gameObject.SetActive(val);
        }
    }

    public void Clear()
    {
        if (mInfos == null || mInfos.Length == 0)
        {
            return;
        }

        for (int i = 0; i < mInfos.Length; i++)
        {
            Destroy(mInfos[i].gameObject);
        }

        Array.Clear(mInfos, 0, mInfos.Length);
        mInfos = null;
    }

    public MissionInfo[] GetInfos()
    {
        return mInfos;
    }
}
