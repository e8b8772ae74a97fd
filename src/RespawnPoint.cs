/*
 * A checkpoint that moves the start transform (looked up by the name Start if unset) to this point
 * when the player enters.
 */
using UnityEngine;

public class RespawnPoint : MonoBehaviour {
	
	//transform to reset
	public Transform startPoint;
	
	
	//Find the starting point
	public void Start () {
		if (startPoint == null){
			startPoint = GameObject.Find("Start").GetComponent<Transform>();
		}
	}
	
	public void OnTriggerEnter(Collider col){
		
		if (col.CompareTag("Player")){
			
			startPoint.position = transform.position;
		}
		
		
	}
}
