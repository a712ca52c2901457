/*
 * Tracks a carrier's hit points and redraws its life bar each time damage arrives. DamageReceived
 * is private, so it is reached by message, as CarrierPartDamageReceiver sends it. When hit points
 * reach zero, it spawns three explosions along the hull and starts the Die coroutine.
 */
using UnityEngine;
using UnityEngine.UI;

public class CarrierController : MonoBehaviour {

	public Transform explosion;

	private float hitPoints;
	public float totalPoints = 1000f;

	private SpriteManager.Sprite lifeSprite;

	private float spriteCoefficient = 0.5f;

	// Use this for initialization
	void Start () {
		hitPoints = totalPoints;
	}

	private void DamageReceived(float d){
		// Once the carrier is destroyed, further damage is ignored, so the explosions spawn only
		// once.
		if(hitPoints <= 0f)
			return;

		hitPoints -= d;

		// The old bar sprite and its object are removed before a new one is made, so only one bar
		// exists.
		if(lifeSprite != null){
			Destroy(lifeSprite.client);
			CSpriteManager.Instance.RemoveSprite(lifeSprite);
		}
		lifeSprite = null;
		
		if(hitPoints > 0f)
		{
			// For example, 500 of 1000 points gives 0.5. The bar is then 200*0.5*0.5 = 50 wide,
			// and its x shifts left by 100*0.5*0.5 = 25.
			float lifePercent = hitPoints / totalPoints;

			GameObject go = new GameObject("_CarrierLifeSprite");
			go.transform.position = new Vector3(-Screen.width * spriteCoefficient + 136 * spriteCoefficient - 
			                                    100 * spriteCoefficient * (1f - lifePercent), 424f, 1f);

			// The three bands, under 0.33, under 0.66 and the rest, differ only in one AddSprite
			// argument.
			if(lifePercent < 0.33f){
				lifeSprite = CSpriteManager.Instance.AddSprite(go, 200 * spriteCoefficient * lifePercent, 30 * spriteCoefficient, 0, 144, 40, 8, false);
			}else if(lifePercent < 0.66f){
				lifeSprite = CSpriteManager.Instance.AddSprite(go, 200 * spriteCoefficient * lifePercent, 30 * spriteCoefficient, 0, 137, 40, 8, false);
			}else{
				lifeSprite = CSpriteManager.Instance.AddSprite(go, 200 * spriteCoefficient * lifePercent, 30 * spriteCoefficient, 0, 129, 40, 8, false);
			}
		}else{
			// Explosions appear 10 units up, at the centre and 80 units ahead and behind along the
			// carrier's forward axis.
			Vector3 forward = transform.forward * 80f;

			Instantiate(explosion, transform.position + Vector3.up*10f, Quaternion.identity);
			Instantiate(explosion, transform.position + Vector3.up*10f +forward, Quaternion.identity);
			Instantiate(explosion, transform.position + Vector3.up*10f - forward, Quaternion.identity);
			StartCoroutine(StaticMethods.Die(3f, false));
		}
	}
}
