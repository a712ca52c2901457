/*
 * Shows the distance between two transforms as a GUI label on every GUI pass, in edit mode too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class DebugDistance : MonoBehaviour {

	public Transform transf1;
	public Transform transf2;
	float dist;
	
	void OnGUI(){
		dist = Vector3.Distance(transf1.position, transf2.position);
		GUILayout.Label( string.Empty + dist );
	}
}
