/*
 * Fills every album help label with text looked up through Language.Get. This happens once, when
 * the object starts.
 */
using UnityEngine;

public class AlbumHelpLocaliseText : MonoBehaviour {
	
	public tk2dTextMesh titleText;
	
	public tk2dTextMesh helpFlippingBodyText, helpFlippingTitleText;
	public tk2dTextMesh helpResizingBodyText, helpResizingTitleText;
	public tk2dTextMesh helpMovingBodyText, helpMovingTitleText;
	public tk2dTextMesh helpRotatingBodyText, helpRotatingTitleText;
	public tk2dTextMesh helpDeletingBodyText, helpDeletingTitleText;
	
	void Start(){
		UpdateText();
	}
	
	/// <summary>
	/// Each topic takes one body key and one title key, in the same order as the fields. The labels
	/// therefore keep the language that was active when Start ran. A renamed key shows whatever
	/// Language.Get returns for an unknown key.
	/// </summary>
	void UpdateText(){
		titleText.text = Language.Get("album_help_title");
	
		helpFlippingBodyText.text = Language.Get("Album_help_flipping_text");
		helpFlippingTitleText.text = Language.Get("Album_help_flipping_title");
		
		helpResizingBodyText.text = Language.Get("Album_help_resizing_text");
		helpResizingTitleText.text = Language.Get("Album_help_resizing_title");
		
		helpMovingBodyText.text = Language.Get("Album_help_moving_text");
		helpMovingTitleText.text = Language.Get("Album_help_moving_title");
		
		helpRotatingBodyText.text = Language.Get("Album_help_rotating_text");
		helpRotatingTitleText.text = Language.Get("Album_help_rotating_title");
		
		helpDeletingBodyText.text = Language.Get("Album_help_deleting_text");
		helpDeletingTitleText.text = Language.Get("Album_help_deleting_title");
	}
}
