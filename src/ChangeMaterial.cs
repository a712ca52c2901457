/*
 * Assigns one material to every listed renderer, through either the material or the sharedMaterial
 * property.
 */
using UnityEngine;

public class ChangeMaterial : MonoBehaviour {

	public Renderer[] rend;
	public Material mat;

	public void Apply()
	{
		for(int i=0; i<rend.Length; ++i)
		{
			rend[i].material = mat;
		}
	}

	public void ApplyShared()
	{
		for(int i=0; i<rend.Length; ++i)
		{
			rend[i].sharedMaterial = mat;
		}
	}
}
