/*
 * Static audio helpers built on AudioController.
 */
using UnityEngine;

public class AudioHelper : MonoBehaviour {
	
	//VO sfx methods.
	public static void StopExistingVO(){
		// Stops each playing object in the "Hub Voiceover" category with a 0.25 second fade.
		AudioObject[] existingObjs = AudioController.GetPlayingAudioObjectsInCategory("Hub Voiceover", false);
		foreach(AudioObject existing_obj in existingObjs)
		{          
			existing_obj.Stop(0.25f);
		}
	}
	
	/// <summary>
	/// Returns the length in seconds of the item's first clip. It returns 0 and logs when the item,
	/// or its first sub item, is null.
	/// </summary>
	public static float GetAudioItemDuration(string fileName){
		AudioItem tmpAudioItem = AudioController.GetAudioItem(fileName);
		
		if (tmpAudioItem != null){
			if (tmpAudioItem.subItems[0] != null){
				return tmpAudioItem.subItems[0].Clip.length;
			} else {
				Debug.Log("No Audio subitem was found");
			}
		} else {
			Debug.Log("No Audio item was found");
		}
		return 0;
	}
}
