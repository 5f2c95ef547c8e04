using UnityEngine;

/// <summary>
/// Plays sounds on tk2dButton events. Needs a tk2dButton on the same object, looked up once in
/// Start.
/// </summary>
public class tk2dButtonSound : MonoBehaviour {

	//Separate strings can be set from inspector and used on multiple destinations.
	public string buttonDownFileName;
	public string buttonUpFileName;
	public string buttonPressedFileName; //Sounds when button is clicked without mouse moving before release.
	
	public bool interuptVO;
	public string vOCategoryName;

	tk2dButton button;

	void Start () {
		button = GetComponent<tk2dButton>();
		button.ButtonDownEvent += OnButtonDown;
		button.ButtonUpEvent += OnButtonUp;
		button.ButtonPressedEvent += OnButtonPressed;
	}
	
	void OnButtonDown (tk2dButton source) {
		//Play the given sound effect.
		if (buttonDownFileName != null && buttonDownFileName != string.Empty){
			
			// On down, voiceover is cut only when a down sound is set; up and pressed cut it
			// whether or not their sound is set. Each fade lasts 0.25 seconds.
			if (interuptVO){
				AudioObject[] existingObjs = AudioController.GetPlayingAudioObjectsInCategory(vOCategoryName, false);
				foreach(AudioObject existing_obj in existingObjs)
				{		   
					existing_obj.Stop(0.25f);
				}
			}
			
			AudioController.Play(buttonDownFileName);
		}
	}
	
	void OnButtonUp(tk2dButton source) {
		
		if (interuptVO){
			AudioObject[] existingObjs = AudioController.GetPlayingAudioObjectsInCategory(vOCategoryName, false);
			foreach(AudioObject existing_obj in existingObjs)
			{          
				existing_obj.Stop(0.25f);
			}
		}
		
		//Play the given sound effect.
		if (buttonUpFileName != null && buttonUpFileName != string.Empty){
			AudioController.Play(buttonUpFileName);
		}
		
	}
	
	void OnButtonPressed(tk2dButton source) {
		if (interuptVO){
			AudioObject[] existingObjs = AudioController.GetPlayingAudioObjectsInCategory(vOCategoryName, false);
			foreach(AudioObject existing_obj in existingObjs)
			{          
				existing_obj.Stop(0.25f);
			}
		}
		//Play the given sound effect.
		if (buttonPressedFileName != null && buttonPressedFileName != string.Empty){
			AudioController.Play(buttonPressedFileName);
		}
	}
}
