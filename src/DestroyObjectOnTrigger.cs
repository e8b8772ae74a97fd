/*
 * Destroys the whole game object of any collider entering this trigger.
 */
using UnityEngine;

public class DestroyObjectOnTrigger : MonoBehaviour {
	
	void OnTriggerEnter(Collider _collider) {
		Destroy (_collider.gameObject);
	}

}
