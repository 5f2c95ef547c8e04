using UnityEngine;

public class tk2dUIItemSound : MonoBehaviour {

	//Separate strings can be set from inspector and used on multiple destinations.
	public string buttonDownFileName;
	public string buttonUpFileName;
	public string buttonReleaseFileName; //Sound when released on the button.
	public string buttonClickedFileName; //Sound when click finished without mouse moving away from button.
	
	tk2dUIItem uiItem;

	void Start () {
		uiItem = GetComponent<tk2dUIItem>();
		
		// Without a tk2dUIItem no handlers are hooked, so the handlers below never run with uiItem
		// null.
		if (uiItem == null) return;
		
		uiItem.OnDown += OnButtonDown;
		uiItem.OnUp += OnButtonUp;
		// OnRelease plays the release sound; OnClick plays the clicked sound only when a click
		// completes.
		uiItem.OnRelease += OnButtonReleased;
		uiItem.OnClick += OnButtonClicked;
	}

	void OnButtonDown () {
		// No sound while the item is disabled.
		if (!uiItem.enabled) return;
		
		//Play the given sound effect.
		if (buttonDownFileName != null && buttonDownFileName != string.Empty){
			AudioController.Play(buttonDownFileName);
		}
	}
	
	void OnButtonUp() {
		if (!uiItem.enabled) return;
		
		//Play the given sound effect.
		if (buttonUpFileName != null && buttonUpFileName != string.Empty){
			AudioController.Play(buttonUpFileName);
		}
	}
	
	void OnButtonReleased() {
		if (!uiItem.enabled) return;
		
		//Play the given sound effect.
		if (buttonReleaseFileName != null && buttonReleaseFileName != string.Empty){
			AudioController.Play(buttonReleaseFileName);
		}
	}
	
	void OnButtonClicked() {
		if (!uiItem.enabled) return;
		
		//Play the given sound effect.
		if (buttonClickedFileName != null && buttonClickedFileName != string.Empty){
			AudioController.Play(buttonClickedFileName);
		}
	}
}
