/*
 * Scene component pairing an airplane with an integer array of requisites.
 */
using UnityEngine;

public class PlaneContainer : MonoBehaviour
{
  public Airplane airplane;
  public int[] requisites;
}
