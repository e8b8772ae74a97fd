/*
 * Moves a golem back and forth and makes it smash. Each frame a 0.3-unit sphere around this object
 * looks for markers by name: FromGolem and ToGolem pick the walking target and facing, and
 * GolemSmasher starts an attack. One second into the attack, SplashLava is sent to the smasher
 * object and the sound plays. Walking halts while isSmash is set.
 */
using UnityEngine;
using System.Collections;

public class GolemSmash : MonoBehaviour {
	public Animation animation;
	private bool isSmash = false;
	private float interval;
	private float revert;
	public GameObject golemObj;
	public float speed = 1.0f;
	public float rotationA;
	public float rotationB;
	public Transform To;
	public Transform From;
	private bool isFrom;
	private bool isTo;
	private float i = 0.0f;
	private float rate;
	private AudioSource golemsmashSound;
	
	// Use this for initialization
	void Start () {
		golemsmashSound = gameObject.AddComponent("AudioSource") as AudioSource;
		golemsmashSound.clip = Game.Manager.GolemSmashSound;
		golemsmashSound.minDistance = 7.0f;
		
		gameObject.AddComponent("soundsystem");
	}
	
	// Update is called once per frame
	void Update () {
		
		Vector3 temp = golemObj.transform.localPosition;
		
		Collider[] HitColliders01 = Physics.OverlapSphere(transform.position, 0.3f);
		for (int i = 0; i < HitColliders01.Length; i++)
		{
			if(HitColliders01[i].transform.name == "GolemSmasher" && interval <= 0 )
			{
				revert = 0.0f;
				animation.CrossFade("attack",0.1f);
				StartCoroutine(delayLava(HitColliders01[i].gameObject));
				isSmash = true;
			}
			
			if(HitColliders01[i].transform.name == "FromGolem")
			{
				isFrom = true;
				isTo = false;
			}
			if(HitColliders01[i].transform.name == "ToGolem")
			{
				isTo = true;
				isFrom = false;
			}
			
		}
		
		if(isSmash)
		{
			// Attack cycle: interval counts up through 2 s of attack. Then walking resumes and
			// revert counts 1 s more before interval returns to 0, which allows the next smash on
			// GolemSmasher contact.
			interval+=Time.deltaTime;
		}
		
		if(interval >= 2)
		{
			isSmash = false;
			revert+=Time.deltaTime;
			animation.CrossFade("walk",0.1f);
		}
		
		if(revert >= 1.0f)
		{
			interval = 0.0f;
		}
		
		if(isFrom)
		{
			MoveObject(golemObj.transform, temp, To.localPosition, speed, rotationA);
		}
		if(isTo)
		{
			MoveObject(golemObj.transform, temp, From.localPosition, speed, rotationB);
		}
	}
	
	void MoveObject (Transform selftransform, Vector3 startpos, Vector3 endpos, float time,float rot)
	{
		
		if(!isSmash)
		{	
			Vector3 rotation = golemObj.transform.localEulerAngles;
		rotation.y = rot;
		golemObj.transform.localEulerAngles = rotation;
		
		// Step length is deltaTime divided by speed, so a larger speed moves slower: speed 2 at
		// 0.02 s per frame moves 0.01 units.
		float rate = Time.deltaTime*(1/time);
		
		selftransform.localPosition = Vector3.MoveTowards(startpos, endpos, rate);
		}
	}
	
	IEnumerator delayLava(GameObject go)
	{
		yield return new WaitForSeconds(1.0f);
		go.SendMessage("SplashLava",SendMessageOptions.DontRequireReceiver);
		golemsmashSound.Play();
	}
}
