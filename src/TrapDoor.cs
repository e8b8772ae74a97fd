/*
 * Flips a trap door platform around z. After a 0.3 s delay, interval counts down; when it runs
 * out, RotatePlatform turns the door a little each frame until it reaches a rest angle, which
 * restarts the countdown. A player dragged on a rotating surface is released while the door moves.
 * The countdown pauses with the game unless isTest is set.
 */
using UnityEngine;
using System.Collections;

public class TrapDoor : MonoBehaviour {

   	public float offset;
   	public float interval;
	public bool isTest;
	private float intervalholder;
	public bool isVertical;
	
	private float zrotation;
	private Vector3 eulerangles;
	
	private GameObject target;
	private playerController playerscript;
	private bool isReady;
	
	// Use this for initialization
	IEnumerator Start () {
		
		intervalholder = interval;
		
		yield return new WaitForSeconds(0.3f);
		isReady = true;
		if(!isTest && target == null)
		{
			target = GameObject.FindWithTag("Player");
			playerscript = target.GetComponent(typeof(playerController)) as playerController;	
		}
	}
	// Update is called once per frame
	void Update () {
		
		if(isReady)
		{
			if(!isTest)
			{
			if(!Game.Manager.PauseGame && !Game.Manager.isGameOver)
		{
			intervalholder -=Time.deltaTime;
			if(intervalholder <= 0.0f)
			{
				RotatePlatform();
			}
			}
			}
			else
			{
			intervalholder -=Time.deltaTime;
			if(intervalholder <= 0.0f)
			{
				RotatePlatform();
			}
			}
		}
	}
	
	void RotatePlatform()
	{
		
		eulerangles =gameObject.transform.localEulerAngles;
		eulerangles.x = 0.0f;
		eulerangles.y =180.0f;
		// The step per frame is offset plus deltaTime degrees: offset 5 at 60 frames per second
		// turns about 5.02 degrees a frame.
		eulerangles.z +=Time.deltaTime+offset;
		
		if(!isTest)
		{
		if(playerscript.isDragged && playerscript.onRotating)
		{
			playerscript.ReturnToNormal();
			playerscript.SetPlayerObj(true);
			playerscript.isDragged=false;
			playerscript.isHold=false;
			if(!isTest)
			{
			Game.Manager.isHold=false;
			}
			if(playerscript.enablePrediction)
			{
				playerscript.predictionLine.SetVertexCount(0);
			}
		}
		}
		
		if(!isVertical)
		{
		if(eulerangles.z >= 360.0f)
		{
			eulerangles.z = 0.0f;
			intervalholder = interval;
		}
		// Rest angles are 180 and 0 when horizontal, and 90 and 270 when vertical. Each snap
		// window is 20 degrees wide, so a larger step can pass over it.
		if(eulerangles.z >= 160.0f && eulerangles.z <= 180.0f)
		{
			eulerangles.z = 180.0f;
			intervalholder = interval;
		}
		}else
		{
		if(eulerangles.z <= 90.0f && eulerangles.z >= 70.0f)
		{
			eulerangles.z = 90.0f;
			intervalholder = interval;
		}
		
		if(eulerangles.z >= 250.0f && eulerangles.z <= 270.0f)
		{
			eulerangles.z = 270.0f;
			intervalholder = interval;
		}
		}
		
		gameObject.transform.localEulerAngles=eulerangles;
		
		
	}
}
