using UnityEngine;

public class ParticleLayer : MonoBehaviour {

  //layerhieght: The distance from the camera to the near clip plane. Used to compensate for the smaller fov of the "cliped layer".
  public float layerhieght; 

  //scalehack: Wether or not scale the camera to zoom it in. Needed if your using meshes not particles.
  public bool scalehack;

  Vector3 position;
  Transform theParent;

  void Start()
  {
    position = transform.localPosition;
  }

  void LateUpdate () {

    GameObject camera = Camera.main.gameObject;
    Vector3 distance = camera.transform.position - transform.position;
    float dist = distance.magnitude;

    if (transform.parent) {

      if (dist > layerhieght || layerhieght < 0) {
        if (scalehack) {
          transform.localScale = Vector3.one;
          transform.localPosition = Vector3.zero;
          theParent = transform.parent;
          transform.parent = Camera.main.transform;
          Camera.main.transform.localScale = Vector3.one * (1f / dist * (dist - layerhieght));
          transform.parent = theParent;
          Camera.main.transform.localScale = Vector3.one;
        }
        else{
          transform.position = transform.parent.TransformPoint (position) + (distance.normalized * layerhieght);
        }
      }
    }
  }

}
