/*
 * Tutorial popup whose texts depend on the current stage. SetupForTutorialStage fills the labels
 * for four popup stages, leaves them as they are for any other stage, and then commits both
 * labels. Ok_Btn moves the tutorial forward one step and uses the new stage to choose which screen
 * closes the popup.
 */
using UnityEngine;

public class TutorialPopup : MonoBehaviour 
{
	public tk2dTextMesh tutorialTitleLabel;
	public tk2dTextMesh tutorialTextLabel;
	
	// Use this for initialization
	void Start () {
	
	}
	
	public void SetupForTutorialStage() 
	{
		Localiser.DoTextLocalisations(gameObject);
		
		if(TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Starting_Salon_Popup) {
			
			
			tutorialTitleLabel.text = string.Empty;
			tutorialTextLabel.text = Language.Get("Starting_Salon_Popup");
			
			
		} else if(TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Events_Map_Popup) {
			
			
			tutorialTitleLabel.text = Language.Get("Events_Store_Popup_Title");
			tutorialTextLabel.text = Language.Get("Events_Store_Popup_Text");
			
		}else if(TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.MiniGame_Store_Popup){
			
			tutorialTitleLabel.text = Language.Get("MiniGame_Store_Popup_Title");
			tutorialTextLabel.text = Language.Get("MiniGame_Store_Popup_Text");
			
		}else if(TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Laundry_Wardrobe_Popup){
			// The [%time] placeholder in the laundry text is replaced with WardrobeDresser's
			// laundryPopupTime, formatted with its unit.
			string popupText = Language.Get("Laundry_Wardrobe_Popup_Text");			
			string time = UtilityFunctions.GetTimeAndUnitStringFromTimeSpan(WardrobeDresser.Instance.laundryPopupTime, true);
			popupText = popupText.Replace("[%time]", time);	

			tutorialTitleLabel.text = string.Empty;
			tutorialTextLabel.text = popupText;
		}
		
		tutorialTitleLabel.Commit();
		tutorialTextLabel.Commit();		
	}
	
	//EVENT HANDLERS
	void Ok_Btn()
	{
		
		// The stage is advanced first, so the checks below test the new stage. 1→2 and 33→34 close
		// the popup through ShopManager, 21→22 through MapScreenMgr, and 36→37 through
		// WardrobeRoom. Any other resulting stage closes nothing.
		TutorialModule.Instance().TutorialActionCompleted();
		
		if(TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Starting_Salon_MapHighlight)
		{
			//close popup and unlock map
			ShopManager.Instance.CloseTutorialPopup();			
		}
		
		if(TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Events_Map_EventHighlight)
		{
			//close popup and unlock map
			MapScreenMgr.Instance.CloseTutorialPopup();
		}
		
		if(TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.MiniGame_Store_MapHighlight)
		{
			ShopManager.Instance.CloseTutorialPopup();
		}
		if(TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Laundry_Wardrobe_PopupClosed){
			WardrobeRoom.Instance.CloseTutorialPopup();
		}
	}
}
