/*
 * Breaks a platform when a qualifying player comes within 1.5 units. Update checks the player's
 * state flags, and BreakMe disables the collider, plays the break animation and sound, and
 * deactivates the object 0.6 s later. Meanwhile Update fades the alpha of the grandchild
 * renderers. Ghost mode turns the collider into a trigger so the player passes through instead.
 */
using UnityEngine;
using System.Collections;

public class BreakablePlatform : MonoBehaviour {
	
	private Animation animation;
	private BoxCollider boxcollider;
	private bool isBreak;
	private bool isAlpha;
	private playerController playerscript;
	private Color color;
	
	private AudioSource breakablesound;
	
	void Start()
	{
		animation = GetComponent(typeof(Animation)) as Animation;
		boxcollider = GetComponent(typeof(BoxCollider)) as BoxCollider;
		animation.CrossFade("idle", 0.2f);
		boxcollider.enabled = true;
		isAlpha = false;
		
		breakablesound = gameObject.AddComponent("AudioSource") as AudioSource;
		breakablesound.clip = Game.Manager.BreakableSound;
		breakablesound.minDistance = 7.0f;
		
		gameObject.AddComponent("soundsystem");
	}
	
	void Update()
	{
		if(!isBreak)
		{
			Collider[] hitColliders = Physics.OverlapSphere(transform.position, 1.5f);
			for(int i = 0; i < hitColliders.Length; i++)
			{
				if(hitColliders[i].gameObject.tag == "Player")
				{
					if(!playerscript)
					{
					playerscript = hitColliders[i].gameObject.GetComponent(typeof(playerController)) as playerController;
					}
					if(playerscript.isGhostMode)
					{
						boxcollider.isTrigger = true;
						return;
					}else
					{
						boxcollider.isTrigger = false;
					}
					
					// Breaks only when breaking or supercharge is active with a start angle of at
					// least 90, or in special ghost mode, and never while the player is on a
					// breakable wall; a supercharge is used up by the break.
					if(((playerscript.BreakableEnable || playerscript.isSupercharger) && playerscript.startAngle >= 90.0f) || playerscript.isSpecialGhost)
			    	{
						if(!playerscript.isOnBreakableWall)
						{
							if(playerscript.isSupercharger)
							{
								playerscript.pwrupSupercharger();
							}
							BreakMe();
						}
				   }
				}
			}
		}
		
		if(isBreak && !isAlpha)
		{
			foreach (Transform child in transform)
   			{
				foreach(Transform child2 in child)
				{
					if(child2.renderer != null)
					{
						color = child2.renderer.material.color;
			       			// At 2.1 per second, an alpha of 1 reaches zero in about 0.48 s,
			       			// inside the 0.6 s before deactivation.
			       			color.a -= Time.deltaTime*2.1f;
						if(color.a <= 0.0f)
						{
							color.a = 0.0f;
							isAlpha = true;
						}
						child2.renderer.material.SetColor("_Color", color);
					}
				}
			}
		}
	}
	
	void BreakMe()
	{
		isBreak = true;
		boxcollider.enabled = false;
		animation.CrossFade("break", 0.2f);
		breakablesound.Play();
		StartCoroutine(DestroyObject());
	}
	
	IEnumerator DestroyObject()
	{
		yield return new WaitForSeconds(0.6f);
		
		gameObject.SetActive(false);
	}
}
