/*
 * Crumbles a platform after the player lands on it. The first Player collision starts a 0.3 s
 * timer that steps through breakingtexture. After the last step the collider is turned off, the
 * rigidbody falls under gravity, and the object deactivates 0.4 s later. A player attached through
 * isCollapse is unparented, made to fall and returned to its normal state.
 */
using UnityEngine;
using System.Collections;

public class Collapsing : MonoBehaviour {
	
	public Texture[] breakingtexture;
	private bool isBreak;
	private bool isGone;
	private int cnt;
	private float count;
	private Transform player;
	private BoxCollider boxcollider;
	
	private playerController playerscript;
	
	// Use this for initialization
	void Start () {
		
		
		gameObject.SetActive(true);
		
		rigidbody.useGravity = false;
		rigidbody.isKinematic=true;	
		
		renderer.material.mainTexture = breakingtexture[0];
		boxcollider = gameObject.GetComponent(typeof(BoxCollider)) as BoxCollider;
		
		boxcollider.enabled = true;
		isBreak = false;
		isGone = false;
		cnt=0;
		count = 0.3f;
		player = null;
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
		
		// The isBreak guard stops later collisions from restarting the sequence or replacing the
		// cached player.
		if (collisionInfo.collider.tag == "Player" && !isBreak) {
			isBreak = true;
			player = collisionInfo.collider.gameObject.transform;
			
			if(player != null)
			{
				playerscript = collisionInfo.collider.gameObject.GetComponent(typeof(playerController)) as playerController;
			}
		}
	}
	
	
	void AnimateBreak()
	{
		cnt++;
		// With four textures, frames 1, 2 and 3 show at 0.3, 0.6 and 0.9 s, and the platform falls
		// at 1.2 s.
		if(cnt >= breakingtexture.Length)
		{
			boxcollider.enabled = false;
			
			if(playerscript.isCollapse)
			{
				player.parent = null;
				player.rigidbody.useGravity = true;
				playerscript.isGrounded = false;
				playerscript.isDragged = false;
			}
			cnt=0;
			isGone = true;	
			
			rigidbody.useGravity = true;
			rigidbody.isKinematic=false;
			
			renderer.material.mainTexture = breakingtexture[breakingtexture.Length-1];
			StartCoroutine(DestroyMe());
		}
		else
		{
			renderer.material.mainTexture = breakingtexture[cnt];
		}
	}
	
	IEnumerator DestroyMe()
	{
		yield return new WaitForSeconds(0.4f);
		if(playerscript.isCollapse)
		{
			playerscript.isDragged = false;
			playerscript.isHold = false;
			playerscript.ReturnToNormal();
		}
		
		player = null;
		gameObject.SetActive(false);
		
		rigidbody.useGravity = false;
		rigidbody.isKinematic=true;
		
	}
}
