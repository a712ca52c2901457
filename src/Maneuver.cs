/*
 * Base for airplane maneuvers: it caches the airplane's transform on Start and, when a maneuver
 * begins, stores the callback and runs the subclass's Maneuvering coroutine.
 */
using UnityEngine;
using System.Collections;

public abstract class Maneuver : MonoBehaviour {

    public delegate void Callback ();

    public AirplaneAI airplane;

    protected Transform airplaneTransf;

    protected Callback callback;

    protected void Start () {
        airplaneTransf = airplane.transform;
    }

    public virtual void StartManouver(Callback callback) {
        this.callback = callback;
        StartCoroutine("Maneuvering");
    }

    protected abstract IEnumerator Maneuvering ();
}
