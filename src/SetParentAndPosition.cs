/*
 * Reparents transf under the given transform and snaps it to that transform's origin with no local rotation;
 * SetPosition runs this with the configured parent.
 */
using UnityEngine;

public class SetParentAndPosition : MonoBehaviour
{
    public Transform transf;
    public Transform parent;

    public void SetPosition()
    {
        SetTransformAndParent(parent);
    }

    public void SetTransformAndParent(Transform reference)
    {
        transf.parent = reference;
        transf.localPosition = Vector3.zero;
        transf.localRotation = Quaternion.identity;
    }
}
