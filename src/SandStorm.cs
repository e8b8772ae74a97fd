/*
 * Plays a sand storm particle effect in a cycle: off for interval seconds, then on until count
 * falls to minus duration, then reset. The timer advances only while the game is neither over nor
 * paused, unless isTest is set.
 */
using UnityEngine;

public class SandStorm : MonoBehaviour {
	
	public float interval = 1.0f;
	public float duration = 1.0f;
	private float count;
	public bool isTest;
	
	private ParticleSystem particlesystem;
	
	// Use this for initialization
	void Start () {
		particlesystem = gameObject.GetComponent(typeof(ParticleSystem)) as ParticleSystem;
		particlesystem.Stop();
		count = interval;
	}
	
	// Update is called once per frame
	void Update () {
	 
		if(!isTest)
		{
			if(!Game.Manager.isGameOver && !Game.Manager.PauseGame)
			{
				SandStormOn();
			}
		}else
		{
			SandStormOn();
		}
	}
	
	void SandStormOn()
	{
		count-=Time.deltaTime;
		if(count <= 0.0f)
		{
			particlesystem.Play();
			if(count <= -duration)
			{
				particlesystem.Stop();
				count = interval;
			}
		}
	}
	
	
}
