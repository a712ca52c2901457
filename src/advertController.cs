/*
 * Spins the object about its local up axis at 60 degrees per second, independent of frame rate.
 */
using UnityEngine;

public class AdvertController : MonoBehaviour
{

    void Update()
    {
        transform.Rotate(60f * Vector3.up * Time.deltaTime);
    }
}
