/*
 * Turns this object to face the main camera every frame, when one exists.
 */
using UnityEngine;

public class LookAtCamera : MonoBehaviour
{
  void LateUpdate()
  {
    Camera camera = Camera.main;
    if (camera)
      transform.LookAt(camera.transform);
  }
}
