/*
 * Inspector data: badge, mission ids and player id, no behaviour.
 */
using UnityEngine;

public class TestExtraMission : MonoBehaviour {
	
	public int badge;
	public int[] mids;

	public int playerID;
}
