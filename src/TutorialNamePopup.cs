/*
 * Name-entry popup for the salon tutorial. Setup localises the labels and shows the tk2d text
 * input. OK validates the text, stores it through PlayerModule, advances the tutorial, closes the
 * popup and opens the Map. Back rewinds the tutorial to Starting_Salon_MapHighlight and closes the
 * popup. Input handlers are hooked in OnEnable and unhooked in OnDisable.
 */
using UnityEngine;

public class TutorialNamePopup : MonoBehaviour
{
	private const int allowedNameChars = 12;
	
	public tk2dTextMesh tutorialTitleLabel;
	public tk2dTextMesh tutorialTextLabel;

	public tk2dAdvancedTextInput textInput;

	
	void OnEnable()
	{
		textInput.onKeyboardCloseEvent += KeyboardCloseHandler;
		textInput.onKeyboardDoneEvent += KeyboardDoneHandler;
		textInput.onTextDeselectedEvent += TextDeselectedHandler;		
	}
	
	void OnDisable()
	{
		textInput.onKeyboardCloseEvent -= KeyboardCloseHandler;
		textInput.onKeyboardDoneEvent -= KeyboardDoneHandler;
		textInput.onTextDeselectedEvent -= TextDeselectedHandler;	
	}
	
	public void Setup()
	{
		Localiser.DoTextLocalisations(gameObject);
		textInput.enabled = true;
		textInput.Show();
		
		tutorialTitleLabel.text = Language.Get("Starting_Salon_NamePopup_Title");
		tutorialTitleLabel.Commit();
		
		tutorialTextLabel.text = Language.Get("Starting_Salon_NamePopup_Text");
		tutorialTextLabel.Commit();
	}
	
	public void Reset()
	{
		textInput.Reset();
	}
	
	void Ok_Btn()
	{
		UserHitOk();
	}
	
	public void UserHitOk()
	{		
		int validateNameErrorCode = ValidateName(textInput.Text);
		if(validateNameErrorCode == 0) {
			
			//chosen name
			PlayerModule.Instance().UserChoseName(textInput.Text);
			textInput.Hide();
			
			// If the stage is Starting_Salon_NamePopup (3), this moves it to
			// Starting_Map_HomeHighlight (4).
			TutorialModule.Instance().TutorialActionCompleted();
			//close and go to map
			ShopManager.Instance.CloseTutorialNamePopup();
			
			NavModule.Instance().GoToScene(NavModule.SceneType.Map);	
			
		} else {
			
			
			// Every non-zero code shows this same message, with [%amount] replaced by 12 and the
			// title hidden.
			string errorMsg = Language.Get("NAME_VALIDATION_ERROR");
			
			errorMsg = errorMsg.Replace("[%amount]", string.Empty+allowedNameChars);	
			
			tutorialTextLabel.text = errorMsg;
			tutorialTextLabel.Commit();
			tutorialTitleLabel.gameObject.SetActive(false);
			
		}
		
	}
	
	void Back_Btn()
	{
		textInput.Hide();
		
		// Unless the stage is already Starting_Salon_MapHighlight, StartTutorial also records the
		// current stage as the pre-branch one.
		TutorialModule.Instance().StartTutorial(TutorialModule.TutorialStage.Starting_Salon_MapHighlight);
		ShopManager.Instance.CloseTutorialNamePopup();
	}
	
	///VALIDATE
	///return 0 = valid
	///return -1 = too short
	///return -2 = too long
	///return -3 = disallowed char
	public int ValidateName(string text)
	{
		//check for too short
		if(text.Length == 0) {
			
			return -1;
		}
		
		// Names of up to 15 characters (allowedNameChars + 3) pass this check. Length is checked
		// before characters, so a 20-character name with a space returns -2, not -3.
		if(text.Length > allowedNameChars+3) {
			
			return -2;
		}			
	
		//check for constrained chars
		string notAllowedChars = " <,>.?/|\"';:{[}]-_=+!@£$%^&*()±§~`";
		// Each listed character, including space, is tested as a one-character substring, and the
		// first match returns -3.
		for(int i=0; i<notAllowedChars.Length; i++) {
			string charToCheck = string.Empty+notAllowedChars[i];
			
			if(text.Contains(charToCheck)) {
				return -3;
			}
		}
		
		
		return 0;
	}
	
	//===========================
	// Editbox feedback
	//===========================
	
	private void KeyboardDoneHandler()
	{		
		if(textInput.Text == string.Empty)
		{
			return;
		}		
		
	}
	
	private void KeyboardCloseHandler()
	{
		
	}
	
	private void TextDeselectedHandler()
	{
		// An empty field is reset when the input loses selection.
		if(textInput.Text == string.Empty)
		{
			Reset();
		}
	}

}
