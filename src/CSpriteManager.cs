/*
 * Keeps one CSpriteManager in Instance; a newer one destroys the older one's game object.
 */
using UnityEngine;

public class CSpriteManager : SpriteManager {
	
	static CSpriteManager instance;
		
	protected override void Awake () {
		base.Awake ();
		if (instance != null) {
			GameObject.Destroy(instance.gameObject);
		}	
		instance = this;
	}
	public static CSpriteManager Instance {
		get { return instance; }
	}
}
