using UnityEngine;
using System.Collections;

public class PlayMusicOnEnable : MonoBehaviour {

	//Separate strings can be set from insector and used on multiple destinations.
	public string musicFileName;
	public float delay = 0.5f;
	
	void OnEnable () 
	{
		// Started by name. The music starts after delay seconds (0.5 by default) and is skipped if
		// that track is already playing.
		StartCoroutine("StartMusic");
	}
	
	IEnumerator StartMusic(){
		yield return new WaitForSeconds(delay);
		//Play the given music.
		if (!AudioController.IsPlaying(musicFileName)){
			AudioController.PlayMusic(musicFileName);
		}
	}
	
	void Start () {
	
	}
	
	void Update () {
	
	}
}
