/*
 * Component whose Start, Update, Completed and Failed methods all have empty bodies.
 */
using UnityEngine;

public class Objective : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void Completed()
    {

    }

    public void Failed()
    {

    }
}
