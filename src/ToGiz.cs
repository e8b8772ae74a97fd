/*
 * Moves this object from its starting local position to the local position of go, using a
 * TweenPosition it adds in Start. While isReturn is set, it recycles the object: on reaching the
 * target it hides childObj and the collider, snaps back to the start, and after two seconds tweens
 * to the target again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class ToGiz : MonoBehaviour {
	
	private TweenPosition topos;
	public GameObject go;
	public float duration;
	public float delay;
	GameObject objTo;
	GameObject objFrom;
	
	public bool steepercurves = true;
	public AnimationCurve animationcurve = new AnimationCurve(new Keyframe(0, 0, 0, 1), new Keyframe(1, 1, 1, 0 ));
	public UITweener.Style style = UITweener.Style.PingPong;
	
	Vector3 startpos;
	SphereCollider spherecollider;

	public bool PlayOnWake = true;
	
	public bool isReturn = false;
	public GameObject childObj = null;
	
	void Start() {

		spherecollider = GetComponent<SphereCollider>();
		
		startpos = gameObject.transform.localPosition;
		
		topos = gameObject.AddComponent("TweenPosition") as TweenPosition;
		topos.duration = duration;
		topos.from = gameObject.transform.localPosition;
		topos.to = go.transform.localPosition;
		topos.animationCurve = animationcurve;
		topos.style = style;
		topos.delay = delay;
		topos.steeperCurves = steepercurves;
		topos.ignoreTimeScale = false;
		
		if(PlayOnWake) {
			topos.enabled = true;
		} else {
			topos.enabled = false;
		}
	}
	
	void Update () {
		
		if(isReturn) {
			ReturnObstacle();
		}
		
	}

	void ReturnObstacle() {
				
		// Unity's Vector3 equality is approximate, so this fires once the tween lands within a
		// tiny distance of the target.
		if(gameObject.transform.localPosition == go.transform.localPosition){			
			// Cleared first so that later frames spent at the target do not start the coroutine
			// again; it is set back only after the full 2 s wait.
			isReturn = false;
			if(childObj != null) {
				childObj.SetActive(false);
			}			
			if(spherecollider != null) {
				spherecollider.enabled = false;
			}
			StartCoroutine(ReturnPosition());			
		}		
	}
	
	IEnumerator ReturnPosition(){
		
		yield return new WaitForSeconds(0.2f);
		
		transform.localPosition = startpos;
		topos.delay = 0;
		
		yield return new WaitForSeconds(1.8f);		
		isReturn = true;
		
		if(childObj != null) {
			childObj.SetActive(true);
		}	
		if(spherecollider != null) {
			spherecollider.enabled = true;
		}		
		TweenPosition pos = TweenPosition.Begin(gameObject, duration, go.transform.localPosition);		
		pos.method = UITweener.Method.Linear;
		
	}	
	
}
