/*
 * Activates go when SetConfetti runs, doing nothing if none is assigned.
 */
using UnityEngine;

public class capsulecorp : MonoBehaviour {
	public GameObject go;
	void Start () {}
	
	void Update () {}
	
	private void SetConfetti() {		
		if(go != null){
			go.SetActive(true);
		}
	}
	
}
