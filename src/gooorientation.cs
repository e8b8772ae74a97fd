/*
 * When DestroyMe runs, plays every listed particle system, deactivates every listed object and
 * turns off the sphere collider, then hides its own object 1.1 seconds later through HideMe.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using P31RestKit;

public class gooorientation : MonoBehaviour 
{
	public ParticleSystem[] ps;
	public GameObject[] go;
	
	SphereCollider spherecollider;
	
	void Start () {
		spherecollider = GetComponent<SphereCollider>();
	}	
	void Update () {}
	
	private void DestroyMe()
	{		
		for (int i = 0;i < ps.Length;i++) 
		{
	      	ps[i].Play();
	    }		
		for (int i = 0;i < go.Length;i++) 
		{
	      	go[i].SetActive(false);
	    }
		spherecollider.enabled = false;
		StartCoroutine(HideMe());
	}
	IEnumerator HideMe(){
		yield return new WaitForSeconds(1.1f);
		gameObject.SetActive(false);
	}	
}
