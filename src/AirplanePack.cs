using System.Linq;
using UnityEngine;

public class AirplanePack : MonoBehaviour
{
  //Pack to load airplanes and missions
  public PlaneContainer[] specialMiFreeAirplanes;

  //In this form PlaneManager can load planes from gameObjects
  public PlaneContainer[] getAirplanes()
  {
    return specialMiFreeAirplanes;
  }
}
