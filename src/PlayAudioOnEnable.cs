using UnityEngine;

public class PlayAudioOnEnable : MonoBehaviour {

	//Separate strings can be set from insector and used on multiple destinations.
	public string sfxFileName;

	/// <summary>
	/// Plays every time the object is enabled, not just once; a null or empty name plays nothing.
	/// </summary>
	void OnEnable () 
	{
		//Play the given sound effect.
		if (sfxFileName != null && sfxFileName != string.Empty){
			AudioController.Play(sfxFileName);
		}
	}
	
	void Start () {
	
	}
	
	void Update () {
	
	}
}
