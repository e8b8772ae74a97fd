using UnityEngine;

public class LavaSplash : MonoBehaviour {
	
	public LavaSpawn[] lavascript;
	
	// Use this for initialization
	void Start () {
	
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Reached by SendMessage from GolemSmash. It turns on every listed LavaSpawn.
	/// </summary>
	void SplashLava()
	{
		for(int i = 0; i < lavascript.Length; i++)
		{
			lavascript[i].ManualLavaOn();
		}
	}
}
