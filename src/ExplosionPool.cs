/*
 * Reuses a fixed set of explosion objects instead of creating new ones. Start instantiates three
 * simple and two huge explosions. Explode restarts the next one of the requested type at the given
 * position, cycling round-robin, so a fourth simple explosion cuts off the first. Explode needs
 * Start to have built the pools first.
 */
using UnityEngine;

public class ExplosionPool : MonoBehaviour {

	public enum ExplosionType{
		simple,
		huge
	}

	

	//---Singleton implementation---
	private static ExplosionPool instance;
	public  static ExplosionPool Instance{
		get{
			return instance;
		}
	}

	/// <summary>
	/// Parameters.
	/// </summary>
	
    public GameObject simpleExp;
    public GameObject hugeExp;

	const uint maxSimple = 3;
	const uint maxHuge = 2;

	uint simpleIndx;
	uint hugeIndx;

	ExplosionController[] simplePool;
	ExplosionController[] hugePool;


	//---Runtime---
    private uint currentExp = 0;	//explosion index

	// Use this for initialization
	void Awake () {

		if(instance != null){
			Destroy(gameObject);
			return;
		}

		instance = this;
	}

	void Start(){

		//Create pool of explosions
		
		//simple exp
		simplePool = new ExplosionController[maxSimple];
		
		GameObject clone;
		for(uint i=0; i < maxSimple; i++){
			
			clone = GameObject.Instantiate(simpleExp, Vector3.zero, Quaternion.identity);
			simplePool[i] = clone.GetComponent<ExplosionController>();
		}

		//huge exp
		hugePool = new ExplosionController[maxHuge];

		for(uint i=0; i < maxHuge; i++){
			
			clone = GameObject.Instantiate(hugeExp, Vector3.zero, Quaternion.identity);
			hugePool[i] = clone.GetComponent<ExplosionController>();
		}

	}
	
    public void Explode(ExplosionType expType, Vector3 position){

		switch(expType){
			case ExplosionType.simple:

			// Stopping first lets an explosion that is still playing restart at the new spot.
			simplePool[simpleIndx].Stop();
			simplePool[simpleIndx].Play(position);
			
			// Wraps the index: 2 advances to 3, which equals maxSimple, so it returns to 0.
			simpleIndx += 1;
			if(simpleIndx >= maxSimple)
			  simpleIndx = 0;

				break;
			case ExplosionType.huge:
			
			hugePool[hugeIndx].Stop();
			hugePool[hugeIndx].Play(position);
			
			hugeIndx += 1;
			if(hugeIndx >= maxHuge)
			  hugeIndx = 0;

				break;
		}

    }

	
}
