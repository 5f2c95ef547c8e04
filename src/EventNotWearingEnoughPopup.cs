using UnityEngine;

/// <summary>
/// Localises popup text; OK sends HideEventNotWearingEnoughPopup up the hierarchy.
/// </summary>
public class EventNotWearingEnoughPopup : MonoBehaviour {

	public void Setup() {
		Localiser.DoTextLocalisations(gameObject);
	}
	
	private void Ok_Btn() {
		SendMessageUpwards("HideEventNotWearingEnoughPopup");
	}
}
