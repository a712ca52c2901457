/*
 * Moves transf to target's world position, and also to its rotation when copyRotation is set;
 * SetTarget lets events change the target before MoveToPosition runs.
 */
using UnityEngine;

public class SetPositionToTarget : MonoBehaviour
{

    public Transform target;
    public Transform transf;
    public bool copyRotation;

    public void SetTarget(Transform target)
    {
        this.target = target;
    }

    public void MoveToPosition()
    {
        transf.position = target.position;
        if (copyRotation)
            transf.rotation = target.rotation;
    }
}
