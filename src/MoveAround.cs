/*
 * Moves this object back and forth forever between its starting local position and To. It sets the
 * y rotation to rotationA on the outward leg and rotationB on the way back.
 */
using UnityEngine;
using System.Collections;

public class MoveAround : MonoBehaviour {
	
	public float rotationA;
	public float rotationB;
	public float speed = 1.0f;
	public Transform To;
	
	// Use this for initialization
	IEnumerator Start () {
		Vector3 From = transform.localPosition;
		
		while (true)
		{
			yield return StartCoroutine( MoveObject(this.transform, From, To.localPosition, speed, rotationA));
			yield return StartCoroutine( MoveObject(this.transform, To.localPosition, From, speed, rotationB));
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	IEnumerator MoveObject (Transform selftransform, Vector3 startpos, Vector3 endpos, float time, float rot) {
	float i = 0.0f;
	// speed is the leg duration in seconds: speed 2 gives rate 0.5, so i reaches 1 after 2 s.
	float rate = 1.0f/time;
	Vector3 rotation = this.transform.localEulerAngles;
	rotation.y = rot;
	transform.localEulerAngles = rotation;
	 
	while (i < 1.0f) {
	i += Time.deltaTime * rate;
	selftransform.localPosition = Vector3.Lerp(startpos, endpos, i);
	yield return null;
	}
	}

}
