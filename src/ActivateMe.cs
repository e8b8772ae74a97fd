/*
 * Starts this object's TweenPosition once, the first frame a Player-tagged collider comes within 5
 * units; until then the tween stays disabled.
 */
using UnityEngine;

public class ActivateMe : MonoBehaviour {
	
	private bool isActivate;
	private TweenPosition tweenposition;
	
	void Start()
	{
		tweenposition = GetComponent(typeof(TweenPosition)) as TweenPosition;
		tweenposition.enabled = false;
		isActivate = false;
	}
	
	void Update()
	{
		
		if(!isActivate)
		{
			Collider[] hitColliders = Physics.OverlapSphere(transform.position, 5.0f);
			for(int i = 0; i < hitColliders.Length; i++)
			{
				
				if(hitColliders[i].gameObject.tag == "Player")
				{
					// Setting the flag stops all further sphere checks.
					isActivate = true;
					tweenposition.enabled = true;
				}
			}
		}
	}
}
