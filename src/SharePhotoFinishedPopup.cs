/*
 * Shows the result message of a share action and closes through AlbumEditor.
 */
using UnityEngine;

public class SharePhotoFinishedPopup : MonoBehaviour {
	
	public tk2dTextMesh titleLabel;
	
	public void SetupWithTitle(string title){
		// Localisation runs first so that the title set next is not overwritten. Commit then
		// rebuilds the label mesh with the new text.
		Localiser.DoTextLocalisations(gameObject);
		titleLabel.text = title;
		titleLabel.Commit();
	}
	
	//================================ Button Functions // ================================ //
	
	void Ok_Btn(){
		AlbumEditor.Instance.HideSharePhotoFinishedPopup();
	}
	
	//================================ //Button Functions ================================ //
}
