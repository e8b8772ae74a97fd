/*
 * Spins this object around z by offset degrees per frame, wrapping to minrotation once maxrotation
 * is reached. It starts after a 0.3 s delay and stops while the game is over or paused or the
 * player is in a whirlpool.
 */
using UnityEngine;
using System.Collections;

public class rotate360 : MonoBehaviour {
	
	public float maxrotation = 360.0f;
	public float offset = 1.0f;
	public float minrotation;
	
	private GameObject target;
	private playerController playerscript;
	private bool isReady;
	
	// Use this for initialization
	IEnumerator Start () {
		
		yield return new WaitForSeconds(0.3f);
		isReady = true;
		if( target == null)
			target = GameObject.FindWithTag("Player");
		playerscript = target.GetComponent(typeof(playerController)) as playerController;	
	}
	
	// Update is called once per frame
	void Update () {
		
		if(isReady && !Game.Manager.isGameOver && !Game.Manager.PauseGame && !playerscript.isWhirlpool)
		{
			Vector3 temp = gameObject.transform.localEulerAngles;
		
			if(temp.z >= maxrotation)
			{
				temp.z = minrotation;
			}else
			{
				temp.z += offset;
			}
			gameObject.transform.localEulerAngles = temp;
		}
	}
}
