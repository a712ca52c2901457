/*
 * Draws a half-transparent blue cube in the editor over this object's collider bounds, or a unit
 * cube at its position when it has no collider.
 */
using UnityEngine;

public class GizmoController : MonoBehaviour {


  void OnDrawGizmos()
  {
    Gizmos.color = new Color(0, 0, 1, 0.5f);
    Vector3 size = Vector3.one;
    Vector3 pos = transform.position;
    if (GetComponent<Collider> ()) {
      size = GetComponent<Collider> ().bounds.size;
      pos = GetComponent<Collider> ().bounds.center;
    }

    Gizmos.DrawCube(pos, size);
  }

}
