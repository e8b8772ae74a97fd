/*
 * Turns a lava hazard on and off, and tells the object named Hit to die while lava is on. Without
 * isTrigger it cycles on a timer; with isTrigger it turns on only through ManualLavaOn and clears
 * its on flag after a countdown.
 */
using UnityEngine;

public class LavaSpawn : MonoBehaviour {
	
	public float interval = 5.0f;
	public float duration = 5.0f;
	public bool isTrigger = false;
	
	private float count;
	private float countmanual = 0.5f;
	
	public ParticleSystem particlesystem;
	private ParticleSystem selfparticle;
	private BoxCollider collider;
	
	private bool isLavaOn;
	
	// Use this for initialization
	void Start () {
		selfparticle = gameObject.GetComponent(typeof(ParticleSystem)) as ParticleSystem;
		collider = gameObject.GetComponent(typeof(BoxCollider)) as BoxCollider;
		collider.enabled = false;
		count = interval;
		selfparticle.Stop();
		particlesystem.Stop();
		collider.enabled = true;
	}
	
	// Update is called once per frame
	void Update () {
	  
		if(!isTrigger)
		{
			LavaOn();
		}
		else
		{
			if(isLavaOn)
			{
				countmanual-=Time.deltaTime;
				if(countmanual <=0.0f)
				{
					isLavaOn = false;
					countmanual = duration;
				}
			}
		}
	}
	
	void LavaOn()
	{
		count-=Time.deltaTime;
		if(count <= 0.0f)
		{
			particlesystem.Play();
			selfparticle.Play();
			isLavaOn = true;
			
			// With interval 5 and duration 5, lava is off for 5 s, then on while count runs from 0
			// to -5, then the cycle restarts.
			if(count <= -duration)
			{
				isLavaOn = false;
				count = interval;
			}
		}
	}
	
	public void ManualLavaOn()
	{
		isLavaOn = true;
		particlesystem.Play();
		selfparticle.Play();
	}
	void OnTriggerStay(Collider other) 
	{
		
		if(!isLavaOn)
		{
			return;
		}
	
		if (other.gameObject.name == "Hit")
		{			
			other.gameObject.SendMessage("LavaPlayerDead",SendMessageOptions.DontRequireReceiver);
		}
	}
}
