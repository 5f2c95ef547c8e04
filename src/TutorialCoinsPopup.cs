/*
 * Shows the tutorial coins popup and pays its reward once. SetupForTutorialStage fills the labels
 * for the coins stage and gives the HUD the coin icon's screen position as the start point of the
 * money animation. Ok_Btn awards the coins, and after the HUD's coin animation time
 * Ok_Btn_Continue advances the tutorial and closes the popup.
 */
using UnityEngine;

public class TutorialCoinsPopup : MonoBehaviour 
{
	public tk2dTextMesh tutorialTitleLabel;
	public tk2dTextMesh tutorialTextLabel;

	public tk2dTextMesh coinsAmountLabel;
	public tk2dSprite coinsIcon;

	bool coinsGiven;

	public void SetupForTutorialStage()
	{
		coinsGiven = false;
		WorldModule.Instance().currentHUDManager.animatedMoneyStartScreenPos = Camera.main.WorldToScreenPoint(coinsIcon.transform.position);
		
		if(TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Starting_Wardrobe_CoinsPopup)
		{
			tutorialTitleLabel.text = Language.Get("Starting_Wardrobe_CoinsPopup_Title");
			tutorialTextLabel.text = Language.Get("Starting_Wardrobe_CoinsPopup_Text");

			coinsAmountLabel.text = string.Empty + GameBalancing.Instance().tutorialCoinsAwarded;
		}

		tutorialTitleLabel.Commit();
		tutorialTextLabel.Commit();
		coinsAmountLabel.Commit();
	}

	void Ok_Btn()
	{
		// The coinsGiven flag is reset only in SetupForTutorialStage, so repeated presses neither
		// award the coins twice nor schedule a second continue.
		if(coinsGiven) return;
		
		coinsGiven = true;
		PlayerModule.Instance().UserGetsTutorialCoins(GameBalancing.Instance().tutorialCoinsAwarded);
		
		Invoke("Ok_Btn_Continue", WorldModule.Instance().currentHUDManager.diamondCoinAnimationTime);
	}

	private void Ok_Btn_Continue()
	{
		TutorialModule.Instance().TutorialActionCompleted();

		if(TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Starting_Wardrobe_MapHighlight)
		{
			WardrobeRoom.Instance.CloseTutorialCoinsPopup();
		}
		if(TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Starting_Wardrobe_MapHighlightNew)
		{
			WardrobeRoom.Instance.CloseTutorialCoinsPopup();
		}
	}
}
