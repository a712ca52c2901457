/*
 * Serializable airplane store entry: texture, name, generation, free flag.
 */
using UnityEngine;

[System.Serializable]
public class AirplaneInfo {
	
	public string storeTextureName;
	public string pName;	
	public Airplane.Generation generation;	
	public bool freeVersion;
	
}
