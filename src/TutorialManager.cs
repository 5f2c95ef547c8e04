/*
 * Holds the current tutorial stage, which StartTutorial sets directly and TutorialActionCompleted
 * advances.
 */
using UnityEngine;

public class TutorialManager : MonoBehaviour 
{
	public enum TutorialStage2
	{
		None,
		Starting_Salon_Popup,
		Starting_Salon_MapHighlight,
		Starting_Salon_NamePopup,
		Starting_Map_HomeHighlight,
		Starting_Wardrobe_ClothesHighlight,
		Starting_Wardrobe_ItemHighlight,
		Starting_Wardrobe_CoinsPopup,
		Starting_Wardrobe_MapHighlight,
		Starting_Map_StreetHighlight,
		Events,
		Dresscode,
		MiniGameIntro,
		MiniGame
	}
	
	public TutorialStage2 currentTutorialStage {get; private set;}
	
	void Start()
	{
		currentTutorialStage = TutorialStage2.None;
	}
	
	public void StartTutorial(TutorialStage2 tutorialStage)
	{
		currentTutorialStage = tutorialStage;
	}
	
	public void TutorialActionCompleted()
	{
		// Adds one to the enum value, so the stage becomes the next member in declaration order;
		// reordering the enum changes the tutorial sequence.
		currentTutorialStage = currentTutorialStage + 1;
	}
}
