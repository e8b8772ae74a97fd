/*
 * Controls a yeti's attacks and the ice drop. A sphere cast along the yeti's up axis looks for the
 * player within 10 units. At 1.5 to 2.8 units with matching rotation, the yeti swipes left or
 * right and stops ice drops; otherwise it plays its attack and sets the HUD's isIceDrop. When the
 * player is lost, it returns to idle once.
 */
using UnityEngine;

public class YettiAttack : MonoBehaviour {
	
	public bool isTest;
	
	public Animation animation;
	public float sphersize = 8.0f;
	public bool isNear = false;
	private bool isIdle = false;
	public LayerMask layer;
	public GameObject parentObj;
	
	// Use this for initialization
	void Start () {
		AttackOn(false);
	}
	
	// Update is called once per frame
	void Update () {
		
		if(!isTest)
		{
			if(Game.Manager.PauseGame || Game.Manager.isGameOver)
			{
				return;
			}
		}
	  
	  RaycastHit hit;
	  if (Physics.SphereCast (transform.position, sphersize, transform.up, out hit, 10.0f,layer))
	  {
	     	if(hit.transform.tag == "Player")
			{
				
				float distance = Vector3.Distance(transform.position, hit.transform.position);
				if(distance <= 2.8f && distance >= 1.5f)
				{
					// A player straight to the yeti's left gives a vector along transform.right,
					// an angle of 0, and so a left attack.
					float anglePlayerObj = Vector3.Angle(transform.position - hit.transform.position, this.transform.right);
					if(hit.transform.localRotation.y == parentObj.transform.localRotation.y)
					{
						if(anglePlayerObj <= 90.0f)
						{
							AttackDirection("left");
						}else
						{
							AttackDirection("right");
						}
					}else
					{
						AttackOn(true);
					}
				}else
				{
					AttackOn(true);
				}
				
				isNear = true;
				isIdle = false;
			}
			else
			{
				if(isNear == true)
				{
					isNear = false;
				}
			}
	  }
	  else
	  {
		if(isNear == true)
		{
			isNear = false;
		}
	  }
		
		  // isIdle stops the idle cross-fade from being restarted every frame.
		  if(!isNear && !isIdle )
		  {
			 AttackOn(false);
		  }
	}
	

	void AttackOn(bool isAttack)
	{
		
		if(isAttack)
		{	
			if(!isTest)
			{
			   hud.Manager.isIceDrop = true;
			}
			animation.CrossFade("attack",0.2f);
		}
		else
		{
			if(!isTest)
			{
			hud.Manager.isIceDrop = false;
			}
			animation.CrossFade("idle",0.2f);
			isIdle = true;
		}
	}
	
	void AttackDirection(string dir)
	{
		if(!isTest)
		{
			hud.Manager.isIceDrop = false;
		}
		if(dir == "left")
		{
			animation.CrossFade("leftattack",0.2f);
		}
		else
		{
			animation.CrossFade("rightattack",0.2f);
		}
	}
}
