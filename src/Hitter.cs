/*
 * When an object named "Hit" enters this trigger, it sets the game-over flag and sends
 * "PlayerDead" to that object 0.3 seconds later, unless hud.Manager.playerscript.isSpecialTraps is
 * set.
 */
using UnityEngine;
using System.Collections;

public class Hitter : MonoBehaviour {
	bool isDead;
	public float sphersize = 2.0f;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Because this resets every frame, isDead only blocks repeat hits within the same frame.
		isDead = false;	
	}

	void OnTriggerEnter(Collider other){
		if(other.transform.name =="Hit" && !isDead){
			if(hud.Manager.playerscript.isSpecialTraps){return;}
			isDead = true;
			Game.Manager.isGameOver = true;
			StartCoroutine(delayDeath(other.gameObject));
		}
	}

	IEnumerator delayDeath(GameObject go){
		yield return new WaitForSeconds(0.3f);
		go.SendMessage("PlayerDead",SendMessageOptions.DontRequireReceiver);
	}
}
