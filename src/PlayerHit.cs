/*
 * Turns the player's trigger contacts and received messages into state changes on the
 * playerController found on parentObj. Start caches that controller, and every handler reads it.
 * Goo and Capsule are handled on entry, Water on exit, and Water, lava, spikes and rocks on stay.
 * Each hazard is checked against the player's flags before PlayerDead is called. LavaPlayerDead,
 * PlayerHitCat, PlayerHitSnake and WhirlpoolEffect are not called within this class; as
 * parameterless methods they can be reached by name through SendMessage.
 */
using UnityEngine;
using System.Collections;

public class playerHit : MonoBehaviour {

	public GameObject parentObj;
	private playerController playerscript;
	private bool isDead;
	private bool isUnderwater;
	
	// Use this for initialization
	void Start () {
		isDead = false;
		isUnderwater = false;
		playerscript = parentObj.GetComponent<playerController>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	//##################//
	//EVENT              //
	//##################//
	void OnTriggerEnter(Collider other) {
		
		//COLLISION WITH GOO
		if (other.transform.name == "Goo" && !playerscript.isTest && !Game.Manager.isGameOver) {
			if(!playerscript.isTest){
				hud.Manager.CountGoo();
				hud.Manager.goosound.Play();
			}
			// With DontRequireReceiver, this does nothing if the goo has no DestroyMe method.
			other.gameObject.SendMessage("DestroyMe", SendMessageOptions.DontRequireReceiver);
		}
		
		// Reaching the Capsule ends the level: the player is detached, stopped and shown the
		// completed panel.
		if(other.transform.name == "Capsule" && !playerscript.isDead) {
			
			playerscript.isDragged = false;
			playerscript.isHold = false;
			playerscript.ReturnToNormal();
			playerscript.follow2D.enabled = false;
			parentObj.transform.parent = null;


			if (playerscript.isTest) {
				Game.Manager.isGameOver = true;
			}

			parentObj.rigidbody.velocity = Vector3.zero;
			parentObj.rigidbody.useGravity = false;
			parentObj.rigidbody.drag = 0;
			var pos = parentObj.transform.position;
			// Pushes the player to z = 100 before HideParent deactivates it two seconds later.
			pos.z = 100.0f;
			parentObj.transform.position = pos;
			hud.Manager.SetCompletedPanel();

			StartCoroutine(HideParent());
			other.gameObject.SendMessage("SetConfetti", SendMessageOptions.DontRequireReceiver);
			playerscript.StopBGMusic();
			playerscript.EndMusic("victory");
		}
		
	}

	/// <summary>
	/// Leaving water clears underwater state unless the player is immune or dead.
	/// </summary>
	void OnTriggerExit(Collider other ){
		if (other.gameObject.name == "Water") {
			if(!playerscript.isImmuneUnderwater && !playerscript.isDead){
				playerscript.isUnderWater = false;
				playerscript.SetUnderWater (false);
			}
		}
	}


	/// <summary>
	/// Using Stay rather than Enter repeats the water check on every physics step, so the player
	/// goes underwater as soon as the tutorial or scanning flags clear.
	/// </summary>
	void OnTriggerStay(Collider other) {
		if(other.gameObject.name == "Water") {
			if(!playerscript.isUnderWater) {
				if(!playerscript.isImmuneUnderwater && !playerscript.isDead) {
					if(!playerscript.isTest) {
						if(hud.Manager.isTutorial || hud.Manager.isScanning) {
							return;
						}
					}
					
					playerscript.isUnderWater = true;
					playerscript.SetUnderWater(true);
				}
			}
		}
		
		if (other.gameObject.name == "WaterLava" && !playerscript.isDead) {
			if(playerscript.isSpecialGhost){
				return ;
			}
			if(!playerscript.isImmuneLava){
				PlayerDead();	
			}
		}
		
		// Checks run in order and the first protecting flag returns, so antihazard is only
		// consumed when ghost mode and special traps are both off.
		if(other.name == "Spike1" || other.name == "Rock") {
			if(!playerscript.isDead) {
				
				if(playerscript.isGhostMode) {
					return;
				}
				
				if(playerscript.isSpecialTraps){
					return ;
				}
				
				//antihazard
				if(playerscript.isAntihazard) {
					// Antihazard deactivates the hazard instead of killing the player.
					other.gameObject.SetActive(false);
					playerscript.pwrupAntihazard();
					return;
				}
				
				//forcefield, no die
				if(playerscript.isForcefield) {
					return;
				}
				
				//hardskin no die
				if( (playerscript.isHardSkin1 && playerscript.chargehardshell1holder>0)
				   || 
				   (playerscript.isHardSkin2 && playerscript.chargehardshell2holder>0)
				   ) {
					playerscript.activatehardshell = true;
					return;
				}
				
				if(playerscript.isSpecialGhost){
					return ;
				}
				
				PlayerDead();			
				// isDead is set after PlayerDead, so later stays on this hazard stop at the isDead
				// check above.
				playerscript.isDead = true;
				playerscript.sleepTimer = 0;
				playerscript.isGrounded = true;
				playerscript.isSliding = false;
				playerscript.isBouncing = false;
				playerscript.isReady = false;
				playerscript.isOnBreakableWall = false;
				playerscript.isSpring = false;
				playerscript.onRotating = false;
				
				// physcis
				parentObj.rigidbody.velocity = Vector3.zero;
				parentObj.rigidbody.useGravity = false;
				parentObj.rigidbody.drag = 0;	
				playerscript.FreezePlayerRotation(true);
				playerscript.transform.up = Vector3.up;
				// A player facing y = 180 is turned to y = 0, with x and z taken from this
				// object's own rotation.
				if(parentObj.transform.eulerAngles.y == 180) {
					Vector3 ang = transform.eulerAngles;
					ang.y = 0;
					parentObj.transform.eulerAngles = ang;
				}

				playerscript.StopFlightSound ("stop", "stretch");
			}
		}
	}
	
	// UTILITY //
	void PlayerDead() {
		playerscript.PlayerDead ();
	}
	
	/// <summary>
	/// Works like the lava stay check, but antihazard and flameburst immunity also protect the
	/// player.
	/// </summary>
	void LavaPlayerDead(){
		if (!playerscript.isDead) {
			if(playerscript.isAntihazard){
				return ;
			}
			
			if(playerscript.isSpecialGhost){
				return ;
			}
			if(!playerscript.isImmuneFlameburst){
				PlayerDead();
			}
		}
	}
	
	/// <summary>
	/// Ignored while the player is dead, has special traps, or is immune to cats.
	/// </summary>
	void PlayerHitCat(){
		if (!playerscript.isDead) {
			if(playerscript.isSpecialTraps){
				return ;
			}
			if(!playerscript.isImmuneCats){
				PlayerDead();
			}
		}
	}
	
	/// <summary>
	/// Ignored while the player is dead, has special traps, or is immune to snakes.
	/// </summary>
	void PlayerHitSnake(){
		if (!playerscript.isDead) {
			if(playerscript.isSpecialTraps){
				return ;
			}
			if(!playerscript.isImmuneSnakes){
				PlayerDead();
			}
		}
	}
	
	
	// IE //
	IEnumerator HideParent() {
		yield return new WaitForSeconds (2);
		parentObj.SetActive (false);
	}
	
	/// <summary>
	/// Stops the player and disables gravity but leaves drag unchanged.
	/// </summary>
	void WhirlpoolEffect() {
		playerscript.isWhirlpool = true;
		playerscript.OffAllTrail ();
		
		parentObj.rigidbody.velocity = Vector3.zero;
		parentObj.rigidbody.useGravity = false;
	}
	

	
	
	
}
