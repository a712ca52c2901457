/*
 * Tints the listed materials and sprites with the colour chosen in the inspector for the current
 * game mode, once at Start.
 */
using UnityEngine;

public class ColorFromGameMode : MonoBehaviour {

	public Material[] materials;
	public SpriteRenderer[] sprites;
	public Color campaign;
	public Color survival;
	public Color freeflight;

	// Use this for initialization
	void Start () {
	
		// An unlisted game mode keeps this white.
		Color color = Color.white;
		switch(StateKeeper.Instance.GameMode)
		{
		case(StateKeeper.gameMode.CAMPAIGN):
			color = campaign;
			break;
		case(StateKeeper.gameMode.SURVIVAL):
			color = survival;
			break;
		case(StateKeeper.gameMode.FREE_FLIGHT):
			color = freeflight;
			break;
		default:
			break;
		}

		SetMaterialColors(color);
		SetSpriteColors(color);
	}

	void SetMaterialColors(Color color)
	{
		// A null or empty array is skipped.
		if(materials == null || materials.Length == 0)
			return;

		for(int i = 0; i < materials.Length; i++)
		{
			materials[i].color = color;
		}
	}

	void SetSpriteColors(Color color)
	{
		if(sprites == null || sprites.Length == 0)
			return;

		for(int i = 0; i < sprites.Length; i++)
		{
			sprites[i].color = color;
		}
	}
}
