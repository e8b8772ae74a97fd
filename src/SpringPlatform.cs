/*
 * Launches the player off a spring pad. After a 0.3 s delay, Start finds the Player-tagged object,
 * spawns the particle prefab as a child 3 units back on local z, and collects its child particle
 * systems. Each Player collision then unparents the player, copies this platform's rotation, sets
 * a launch velocity and plays the particles.
 */
using UnityEngine;
using System.Collections;

public class SpringPlatform : MonoBehaviour {
	
	public GameObject particleInstantiate;
	public GameObject dirObj;
	
	private GameObject particleObj;
	private ParticleSystem particlesystem;
	private ParticleSystem[] childparticlesystem;
	private int count;
	private float bounceForce = 20.0f;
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
		
		particleObj = Object.Instantiate(particleInstantiate, gameObject.transform.position, Quaternion.identity) as GameObject;
		particleObj.transform.parent = gameObject.transform;
		Vector3 newpos = Vector3.zero;
		newpos.z = -3.0f;
		particleObj.transform.localPosition = newpos;
		particlesystem = particleObj.GetComponent(typeof(ParticleSystem)) as ParticleSystem;
		
		count = 0;
		childparticlesystem = new ParticleSystem[2];
		foreach (Transform child in particleObj.transform)
    	{
			childparticlesystem[count] = child.gameObject.GetComponent(typeof(ParticleSystem)) as ParticleSystem;
			// count ends as the number of child systems stored, which bounds the play loop.
			count++;
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnCollisionEnter (Collision hit) {
		if(hit.gameObject.tag == "Player")
		{
			playerscript.gameObject.transform.parent = null;
			playerscript.gameObject.transform.localEulerAngles = gameObject.transform.localEulerAngles;
			// The launch points from this platform toward dirObj. With dirObj one unit above and
			// pullforce 10, dir is (0,-1,0), velocity is (0,-11.5,0), and the rigidbody moves up
			// at 11.5.
			playerscript.dir = (gameObject.transform.position - (dirObj.transform.position));
			playerscript.velocity = playerscript.dir * (playerscript.pullforce+1.5f);
			playerscript.rigidbody.useGravity = false;
			playerscript.rigidbody.drag = 0.0f;
			playerscript.rigidbody.velocity = -playerscript.velocity;
			particlesystem.Play();
			
			for(int i = 0; i < count; i++)
			{
				childparticlesystem[i].Play();
			}
					
		}
	}
	
	
}
