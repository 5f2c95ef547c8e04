/*
 * Makes sure one object named "AudioController" exists, creating it from the prefab if none is
 * found.
 */
using UnityEngine;

public class CreateAudioController : MonoBehaviour {
	
	public AudioController audioControllerPrefab;
	
	void Start () {
		
		GameObject existingAudioController = GameObject.Find("AudioController");
		
		if (existingAudioController == null){
			//Create new.
			AudioController newlyCreatedController = (AudioController)Instantiate(audioControllerPrefab, new Vector3(0f,0f,0f), Quaternion.identity);
			// The rename lets the Find call above detect this instance on later scene starts.
			newlyCreatedController.gameObject.name = "AudioController";
		}
	}
	
	void Update () {
		
	}
}
