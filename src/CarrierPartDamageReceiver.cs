/*
 * Relays ApplyDamage from a part to DamageReceived on this object or its parents, such as
 * CarrierController.
 */
using UnityEngine;

public class CarrierPartDamageReceiver : MonoBehaviour {

	void ApplyDamage(float d){
		gameObject.SendMessageUpwards("DamageReceived", d);
	}
}
