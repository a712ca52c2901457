/*
 * Waits 0.1 seconds after start, starts the plane's boost, then disables its Airplane component.
 */
using UnityEngine;
using System.Collections;

public class SpawnAirplane : MonoBehaviour {
    public PlaneManager pMan;
	// Use this for initialization
	IEnumerator Start () {
        Airplane airp = pMan.Airplane;
		yield return new WaitForSeconds(0.1f);
        airp.StartBoost();
        airp.enabled = false;
	}
}
