/*
 * Help popup for the album. It starts hidden, scrolls its content sideways through a DraggerMenu,
 * and opens only when no other popup is registered.
 */
using UnityEngine;

public class AlbumHelp : MonoBehaviour {
	
	public GameObject popupObject;
	public DraggerMenu albumHelpDraggerMenu;
	private Vector3 albumHelpContentHolderStartPos;
	
	void Awake()
	{
		popupObject.SetActive(false);
	}
	
	// Use this for initialization
	void Start () 
	{
		albumHelpContentHolderStartPos = albumHelpDraggerMenu.moverTransform.localPosition;
		SetAlbumHelpDraggerScrollLimits();
	}
	
	void SetAlbumHelpDraggerScrollLimits()
	{
		// Content scrolls left from its starting x down to a fixed limit of -1460.
		float albumHelpMenuDragEnd = -1460f;
		albumHelpDraggerMenu.SetScrollLimits(albumHelpMenuDragEnd, albumHelpContentHolderStartPos.x);
	}
	
	#region popup
	public void AlbumHelp_Btn()
	{
		if(WorldModule.Instance().currentHUDManager.CheckIsShowingPopup()) return;
		
		WorldModule.Instance().currentHUDManager.SetIsShowingPopup(true, popupObject);
		popupObject.SetActive(true);
		
		// Text is localised each time the popup opens.
		Localiser.DoTextLocalisations(popupObject);
	}
	public void AlbumHelpClose_Btn()
	{
		WorldModule.Instance().currentHUDManager.SetIsShowingPopup(false);
		popupObject.SetActive(false);
	}
	#endregion
}
