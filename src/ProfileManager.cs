/*
 * Empty MonoBehaviour whose Start and Update do nothing.
 */
using UnityEngine;

public class ProfileManager : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }
}
