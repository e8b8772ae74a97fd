using UnityEngine;

/// <summary>
/// Copies NGUI's global sound volume onto every AudioSource on this GameObject and keeps it in
/// sync.
/// </summary>
public class soundsystem : MonoBehaviour {
	private AudioSource[] audiosource;
	private float soundvolume;
	// Use this for initialization
	void Start () {
		audiosource = gameObject.GetComponents<AudioSource>();
		SetSoundVolume();
	}
	
	// Update is called once per frame
	void Update () {
		// Polls each frame, so a volume change made elsewhere lands on the next frame; sources
		// added after Start are never picked up.
		if(soundvolume != NGUITools.soundVolume){
			SetSoundVolume();
		}
	}
	
	private void SetSoundVolume(){
		soundvolume = NGUITools.soundVolume;
		foreach(AudioSource audio in audiosource){
			audio.volume = NGUITools.soundVolume;
		}
	}
}
