/*
 * Localises popup text; OK sends HideAllEventsDonePopup up the hierarchy.
 */
using UnityEngine;

public class AllEventsDonePopup : MonoBehaviour {

	public void Setup() {
		Localiser.DoTextLocalisations(gameObject);
	}
	
	private void Ok_Btn() {
		SendMessageUpwards("HideAllEventsDonePopup");
	}
}
