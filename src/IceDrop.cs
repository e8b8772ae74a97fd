/*
 * Repeatedly drops an ice object from fromObj toward toObj while the HUD manager's isIceDrop is
 * set. After count seconds the TweenPosition is enabled. Once the ice is no more than 0.5 units
 * above toObj, it is snapped back and the delay restarts. When isIceDrop clears, ice that is
 * already falling finishes its drop and resets.
 */
using UnityEngine;
using System.Collections;

public class IceDrop : MonoBehaviour {
	
	
	public GameObject iceObj;
	public GameObject fromObj;
	public GameObject toObj;
	public float count = 0.6f;
	private float countholder;
	private bool isDead;
	private TweenPosition tweenposition;
	
	
	// Use this for initialization
	IEnumerator Start () {
		ReturnToOriginal();
		
		countholder = count;
		
		// The tween is fetched only after this short wait, then disabled, and the ice is reset
		// again.
		yield return new WaitForSeconds(0.05f);
		
		tweenposition = iceObj.GetComponent(typeof(TweenPosition)) as TweenPosition;
		tweenposition.enabled = false;
		ReturnToOriginal();
	}
	
	// Update is called once per frame
	void Update () {
		
		if(Game.Manager.isGameOver || Game.Manager.PauseGame)
		{
			return;
		}
		
		
		if(hud.Manager.isIceDrop && !isDead)
		{
				countholder-=Time.deltaTime;
				if(countholder <= 0.0f)
				{
					if(iceObj.transform.localPosition.y <= toObj.transform.localPosition.y+0.5f)
					{	
						tweenposition.enabled = false;
						ReturnToOriginal();
					}
					else
					{
						tweenposition.enabled = true;
					}
				}
		}
		if(!hud.Manager.isIceDrop)
		{
			if(iceObj.transform.localPosition.y <= toObj.transform.localPosition.y+0.5f)
			{	
				tweenposition.enabled = false;
				ReturnToOriginal();
			}
		}
	}
	
	void ReturnToOriginal()
	{
		countholder = count;
		iceObj.transform.localPosition = fromObj.transform.localPosition;
	}

}
