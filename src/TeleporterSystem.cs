/*
 * Teleports the player. Once ready after 0.3 s, an object named Hit that enters the trigger while
 * the player is not dragged has its parent moved to OutObj. The parent is turned to the rotation
 * of OutBase's parent and launched from OutBase away from dirObj.
 */
using UnityEngine;
using System.Collections;

public class TeleporterSystem : MonoBehaviour {
	
	public GameObject dirObj;
	public GameObject OutObj;
	public GameObject OutBase;
	public ParticleSystem particlesystem;
	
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
		
	}
	
	void OnTriggerEnter(Collider other) {
		
		if(isReady && other.transform.name == "Hit" && !playerscript.isDragged)
		{
			particlesystem.Play();
			other.transform.parent.gameObject.transform.position = OutObj.transform.position;
			other.transform.parent.gameObject.transform.localEulerAngles = OutBase.transform.parent.gameObject.transform.localEulerAngles;
			playerscript.dir = (OutBase.transform.position - (dirObj.transform.position));
			// Unlike the spring pad, pullforce gets no 1.5 added, and drag is left unchanged.
			playerscript.velocity = playerscript.dir * playerscript.pullforce;
			playerscript.rigidbody.useGravity = false;
			playerscript.rigidbody.velocity = -playerscript.velocity;
		}
	}
}
