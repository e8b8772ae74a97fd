using UnityEngine;

public class RenamePlatform : MonoBehaviour {
	
	public PlatformList plantformName;
	
	public enum PlatformList 
		{
		 Corner,
		 Cube,
		 Moving,
		 Ice,
		 Collapsing,
		 Bounce,
		}
	// Use this for initialization
	void Awake () {
		
		// The name becomes the enum member's name, so Ice gives "Ice". Start repeats it if the
		// name changed after Awake.
		transform.name = ""+plantformName;
		
	}
	void Start () {
		
		if(transform.name != ""+plantformName)
		{
			transform.name = ""+plantformName;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
