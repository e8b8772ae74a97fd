/*
 * Drives a looping walk-and-jump cycle for an object with a Rigidbody and an Animation. The object
 * walks at its starting local position and counts down, then plays a jump clip. It then rises with
 * gravity off, and gravity pulls it back down. Update runs one step per frame unless the game is
 * paused or over, and isTest skips that check.
 */
using UnityEngine;

public class CatWalk : MonoBehaviour {
	
	public Animation animation;
	public bool isTest = false;
		
	/// <summary>
	/// Seconds left before the next jump starts. Each cycle resets it to offset.
	/// </summary>
	private float count = 2;
	public float offset = 2;
	public float height = 5;
	private bool isjumping = false;
	/// <summary>
	/// Resting local position, captured in Start. Jump heights are measured from it.
	/// </summary>
	Vector3 tempos;
	
	private bool jumpanim = false;
	
	public bool onJumping = false;
	
	// Use this for initialization
	void Start () {
		this.gameObject.rigidbody.useGravity = false;
		tempos = this.gameObject.transform.localPosition;

		count = offset;
	}
	
	// Update is called once per frame
	void Update () {
		if(!isTest)
		{

			if(!Game.Manager.PauseGame && !Game.Manager.isGameOver)
			{
				Jump ();
			}
		}
		else
		{
			Jump();
		}
	}
	
	
	/// <summary>
	/// Example with offset 2: the object walks for 1.5 s and plays "jump" for the last 0.5 s. It
	/// then climbs at 3.5 units/s, so with height 5 it rises for about 1.43 s before gravity takes
	/// over. While it falls, no branch runs until it is back within 0.1 of the resting height.
	/// </summary>
	void Jump()
	{
			if(this.gameObject.transform.localPosition.y >= tempos.y+height)
			{
				this.gameObject.rigidbody.useGravity = true;
				isjumping = false;
			animation.CrossFade("landing",0.2f);
			}
			else if(this.gameObject.transform.localPosition.y <= tempos.y+0.1f && !isjumping)
			{
				this.gameObject.transform.localPosition = tempos;
					
				
				if(!jumpanim && !isjumping)
				{
					animation.CrossFade("walk",0.2f);
				}
				count -= Time.deltaTime;

				if(count <= 0.5f)
				{
					if(!jumpanim && count > 0)
					{
						jumpanim = true;
						animation.CrossFade("jump",0.2f);
					}
					if(count <= 0)
					{
						count = offset;
						isjumping = true;
						jumpanim = false;	
						this.gameObject.rigidbody.useGravity = false;	
					}
				}
			}
			else if(isjumping)
			{
				this.transform.Translate(Vector3.up*(Time.deltaTime*3.5f));
		}
	}
}
