/*
 * Reparents transf under parent and snaps it to that parent's origin with no local rotation;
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
        transf.parent = parent;
        transf.localPosition = Vector3.zero;
        transf.localRotation = Quaternion.identity;
    }
}
