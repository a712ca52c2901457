/*
 * In Start, and only when StateKeeper reports that the pixelated texture fix is in use, runs each
 * setup step whose flag is set, then fires onUsePixFix. The steps set mat as the shared material
 * of each listed renderer, deactivate and then activate the listed objects, and turn off occlusion
 * culling on the cameras found.
 */
using UnityEngine;

public class PixelatedTextureFix : MonoBehaviour 
{
	public Material mat;
	public bool setupRenderers = false;
	public bool setupGameObjects = false;
	public bool keepOldWater = false;
	public bool turnOffOcclusion = false;
	public GameObject waterFixPref;
	public GameObject[] toDisable;
	public GameObject[] toEnable;
	public Renderer[] renderers;
	public UnityEngine.Events.UnityEvent onUsePixFix;
	// Use this for initialization
	void Start () 
	{
		if (StateKeeper.Instance.UsePixelatedTextureFix()) {
			if (setupRenderers)
				SetupRenderers ();
			if (setupGameObjects)
				SetupGameObjects ();
			if (turnOffOcclusion)
				TurnOffOcclusion ();
			onUsePixFix.Invoke();
		}
	}

	private void SetupRenderers()
	{
		if (mat == null || renderers == null || renderers.Length == 0)
			return;
		for (int i=0; i<renderers.Length; ++i) 
		{
			renderers [i].sharedMaterial = mat;
		}
	}

	private void SetupGameObjects()
	{
		// toDisable is processed before toEnable, so an object listed in both ends up active.
		if (toDisable != null && toDisable.Length > 0) {
			for (int i=0; i<toDisable.Length; ++i) {
				toDisable[i].SetActive(false);
			}
		}
		if (toEnable != null && toEnable.Length > 0) {
			for (int i=0; i<toEnable.Length; ++i) {
				toEnable[i].SetActive(true);
			}
		}
	}

	private void TurnOffOcclusion()
	{
		// FindObjectsOfType returns only active cameras, so a camera enabled after Start keeps
		// occlusion culling.
		Camera[] cameras = FindObjectsOfType<Camera> ();
		if (cameras != null && cameras.Length > 0) {
			for(int i=0; i<cameras.Length; ++i)
			{
				cameras[i].useOcclusionCulling = false;
			}
		}
	}
}
