/*
 * Asks the player to confirm deleting a photo and shows the photo at 0.7 scale.
 */
using UnityEngine;

public class DeletePhotoConfirmPopup : MonoBehaviour {
	
	public AlbumScrapPiece albumScrapPiece;
	
	private AlbumScrap myScrap;
	private bool fromPhotoStack;
	
	public void SetupForScrap(AlbumScrap scrap, bool fromStack){
		Localiser.DoTextLocalisations(gameObject);
		
		myScrap = scrap;
		// Decides which owner receives the answer. A photo stack sends it to AlbumEditor;
		// otherwise it goes to AlbumDesk.
		fromPhotoStack = fromStack;
		
		albumScrapPiece.SetupForPopupAtScale(scrap, 0.7f);
	}
	
	//================================ Button Functions // ================================ //

	void DeleteYes_Btn(){
		// The popup is always hidden through AlbumEditor, even when the answer goes to AlbumDesk.
		// It is hidden before the choice is forwarded.
		AlbumEditor.Instance.HideDeletePhotoPopup();
		if (fromPhotoStack){
			AlbumEditor.Instance.DeletePhotoConfirmationChosen(true, myScrap);
		} else {
			AlbumDesk.Instance.DeletePhotoConfirmationChosen(true, myScrap);
		}
	}
	
	void DeleteNo_Btn(){
		AlbumEditor.Instance.HideDeletePhotoPopup();
		if (fromPhotoStack){
			AlbumEditor.Instance.DeletePhotoConfirmationChosen(false, myScrap);
		} else {
			AlbumDesk.Instance.DeletePhotoConfirmationChosen(false, myScrap);
		}
	}
	
	//================================ //Button Functions ================================ //
	
}
