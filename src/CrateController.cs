using UnityEngine;
using System.Collections;

public class CrateController : MonoBehaviour {

	public Animation animation;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetAnimation(){
		animation.CrossFade("destroy",0.2f);
		StartCoroutine(HideMe());
	}

	IEnumerator HideMe(){
		// Waits 0.7 seconds so the destroy animation can play before the crate is deactivated.
		yield return new WaitForSeconds(0.7f);
		gameObject.SetActive(false);
	}
}
