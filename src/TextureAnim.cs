/*
 * Loops a texture flipbook. Start derives a frame interval from fps and calls Play. Play's
 * coroutine steps the main texture offset through offsets forever.
 */
using UnityEngine;
using System.Collections;

public class TextureAnim : MonoBehaviour {

	public float fps;
	public MeshRenderer rend;

	public Vector2[] offsets;
	public Vector2[] tilings;

	private float interval;

	private WaitForSeconds seconds;

	// Use this for initialization
	void Start () {
		// E.g. fps 10 gives 0.1 s per frame; fps 0 leaves interval at 0, so a new frame is shown
		// every update.
		if(fps != 0)
			interval = 1 / fps;

		seconds = new WaitForSeconds(interval);

		Play();
	}
	
	public void Play(){
		StartCoroutine("CPlay");
	}
	
	public IEnumerator CPlay(){

		while(true){
			for(int i = 0; i < offsets.Length; i++){
				rend.material.SetTextureOffset("_MainTex", offsets[i]);
				yield return new WaitForSeconds(interval);
			}
		}
	}
}
