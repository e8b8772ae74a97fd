using UnityEngine;
using System.Collections;

/// <summary>
/// On the main camera: while enabled, each LateUpdate moves the camera's x and y smoothly toward
/// the player (tag "Player"); z is kept. Without a player it does nothing.
/// </summary>
public class SmoothFollow2D : MonoBehaviour 
{
	// About the time in seconds the camera takes to reach the player.
	public float smoothTime = 0.3f;
	
	private GameObject target;
	private Vector3 velocity;
	
	void OnEnable()
	{
		// Turning it off and on restarts the follow from rest.
		velocity = Vector3.zero;
	}
	
	void LateUpdate()
	{
		// Found again when the player was destroyed or respawned.
		if (target == null)
			target = GameObject.FindWithTag("Player");
		if (target == null)
			return;
		
		Vector3 goal = target.transform.position;
		goal.z = transform.position.z;
		
		transform.position = Vector3.SmoothDamp(transform.position, goal, ref velocity, smoothTime);
	}
}
