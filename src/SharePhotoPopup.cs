/*
 * Offers the ways to share one photo scrap: email it or save it to the device gallery. Each result
 * is reported through AlbumEditor's finished popup.
 */
using UnityEngine;

public class SharePhotoPopup : MonoBehaviour {
	
	public AlbumScrapPiece albumScrapPiece;
	
	private AlbumScrap myScrap;
	
	void OnEnable(){
	}
	
	void OnDisable(){
	}
	
	public void SetupForScrap(AlbumScrap scrap){
		Localiser.DoTextLocalisations(gameObject);
		
		// The scrap is kept because both button handlers build the file path from its spriteName.
		myScrap = scrap;
		albumScrapPiece.SetupForPopupAtScale(scrap, 1f);
	}
	
	//================================ Button Functions // ================================ //
	
	void Close_Btn(){
		AlbumEditor.Instance.HideSharePhotoPopup();
	}
	
	void Email_Btn(){
		// spriteName doubles as the photo's file name in the documents folder, the same name
		// AlbumScrapPiece loads its thumbnails from.
		string path = UtilityFunctions.GetDocsPathForFileName(myScrap.spriteName);
		
		Debug.Log("Email filepath '"+path+"'");
		
		string recipient = string.Empty;
		string subject = Language.Get("EMAIL_SUBJECT");
		string body = Language.Get("EMAIL_BODY");
		// The photo file at path is passed as the attachment. The flag before it is passed as
		// false.
		EtceteraAndroid.showEmailComposer(recipient, subject, body, false, path);
		
		// The popup closes as soon as the composer is opened. Any outcome reported later reaches
		// MailComposerFinishedWithResult.
		AlbumEditor.Instance.HideSharePhotoPopup();
	}
	
	void SavePhoto_Btn(){
		string filename = myScrap.spriteName;
		string path = UtilityFunctions.GetDocsPathForFileName(filename);
		
		Debug.Log("Save photo filepath '"+path+"'");
		
		// The result popup follows what the gallery save returns.
		bool saved = EtceteraAndroid.saveImageToGallery(path, "Shopaholic2");
		
		AlbumEditor.Instance.ShowSharePhotoFinishedPopup(Language.Get(saved ? "SAVE_PHOTO_RESULT_SUCCEEDED" : "SAVE_PHOTO_RESULT_FAILED"));
	}
	
	//================================ //Button Functions ================================ //
	
	
	
	//================================ Etcetera Functions // ================================ //
	
	
	private void MailComposerFinishedWithResult(string result){
		// The result is compared against exact, case sensitive strings. Any other value, such as
		// "sent", is logged but shows no popup.
		Debug.Log("Email composer finished with message: '"+result+"'");
		
		if (result == "Sent"){
			AlbumEditor.Instance.ShowSharePhotoFinishedPopup(Language.Get("EMAIL_RESULT_SENT"));
		}
		if (result == "Saved"){
			AlbumEditor.Instance.ShowSharePhotoFinishedPopup(Language.Get("EMAIL_RESULT_SAVED"));
		}
		if (result == "Cancelled"){
			AlbumEditor.Instance.ShowSharePhotoFinishedPopup(Language.Get("EMAIL_RESULT_CANCELLED"));
		}
		if (result == "Failed"){
			AlbumEditor.Instance.ShowSharePhotoFinishedPopup(Language.Get("EMAIL_RESULT_FAILED"));
		}
	}
	
	/// <summary>
	/// Shows the same success message as SavePhoto_Btn does when the gallery save returns true.
	/// </summary>
	private void SaveImageToPhotoAlbumSucceeded(){
		AlbumEditor.Instance.ShowSharePhotoFinishedPopup(Language.Get("SAVE_PHOTO_RESULT_SUCCEEDED"));
	}
	
	private void SaveImageToPhotoAlbumFailed(string error){
		// The error is only logged; the player sees the generic failure text.
		Debug.LogWarning("SaveImageToPhotoAlbumFailed with error '"+error+"'.");
		
		AlbumEditor.Instance.ShowSharePhotoFinishedPopup(Language.Get("SAVE_PHOTO_RESULT_FAILED"));
	}
	
	//================================ //Etcetera Functions ================================ //
}
