/*
 * Collapses a platform through animation clips. The first Player collision plays a sound (unless
 * isTest) and starts a 0.3 s timer that steps through the base, first, second and third clips.
 * After the fourth step, DestroyMe waits 0.3 s and releases a player still parented to the
 * platform from its hold. It then waits 0.2 s more, detaches that player with gravity on, and
 * deactivates the platform.
 */
using UnityEngine;
using System.Collections;

public class Collapsing3d : MonoBehaviour {
	
	private Animation animation;
	
	private bool isBreak;
	public bool isTest;
	private bool isGone;
	private int cnt;
	private float count;
	private Transform player;
	private BoxCollider boxcollider;
	
	private playerController playerscript;
	
	private AudioSource collapsingsound;
	
	// Use this for initialization
	void Start () {
		
		animation = GetComponent(typeof(Animation)) as Animation;
		animation.CrossFade("base",0.2f);
		
		gameObject.SetActive(true);
		
		rigidbody.useGravity = false;
		rigidbody.isKinematic=true;	
		
		boxcollider = gameObject.GetComponent(typeof(BoxCollider)) as BoxCollider;
		
		boxcollider.enabled = true;
		isBreak = false;
		isGone = false;
		cnt=0;
		count = 0.3f;
		player = null;
		
		if(!isTest)
		{
		collapsingsound = gameObject.AddComponent("AudioSource") as AudioSource;
		collapsingsound.clip = Game.Manager.CollapsingSound;
		collapsingsound.minDistance = 7.0f;
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		if(isBreak && !isGone)
		{
			count -=Time.deltaTime;
			if(count <= 0.0f)
			{
				count = 0.3f;
				AnimateBreak();
			}
		}
	}
	
	void OnCollisionEnter (Collision collisionInfo) {
		
		if (collisionInfo.collider.tag == "Player" && !isBreak) {
			isBreak = true;
			player = collisionInfo.collider.gameObject.transform;
			
			if(player != null)
			{
				playerscript = collisionInfo.collider.gameObject.GetComponent(typeof(playerController)) as playerController;
			}
			if(!isTest)
			{
				collapsingsound.Play();
			}
		}
	}
	
	
	void AnimateBreak()
	{
		cnt++;
		// Steps land at 0.3, 0.6, 0.9 and 1.2 s after contact. The fourth plays third and ends the
		// sequence, so the platform disappears about 1.7 s after the first touch.
		if(cnt >= 4)
		{
						
			SetAnimation(cnt);
			
			cnt=0;
			isGone = true;	
			
			StartCoroutine(DestroyMe());
		}
		else
		{
			SetAnimation(cnt);
		}
	}
	
	void SetAnimation(int num)
	{
		
		// cnt is incremented before each call, so the first step is case 1 and replays the base
		// clip already set in Start.
		switch(num)
		{
			case 1:
			animation.CrossFade("base",0.2f);
			break;
			
			case 2:
			animation.CrossFade("first",0.2f);
			break;
			
			case 3:
			animation.CrossFade("second",0.2f);
			break;
			
			case 4:
			animation.CrossFade("third",0.2f);
			break;
			
		}
		
	}
	
	IEnumerator DestroyMe()
	{
		yield return new WaitForSeconds(0.3f);
		
		// Only a player whose parent is this platform is released, so one that has already jumped
		// off is left alone; the parent is checked again after the second wait.
		if(player != null && player.parent == transform)
		{
			if(player != null)
			{
			playerscript.ReturnToNormal();
			}
			if(player != null)
			{
			playerscript.isDragged = false;
			}
			if(player != null && !isTest)
			{
			Game.Manager.isHold = false;
			}
			if(player != null)
			{
			playerscript.isHold = false;
			}
		}
		
		yield return new WaitForSeconds(0.2f);
		if(player != null && player.parent == transform)
		{
			if(player != null)
			{
			playerscript.isCollapse = false;
			}
			
			if(player != null)
			{
			playerscript.isGrounded = false;
			}
			if(player != null)
			{
				playerscript.rigidbody.useGravity = true;
			}
			if(player != null)
			{
				playerscript.transform.parent = null;
			}
		}
		
		gameObject.SetActive(false);
	}
}
