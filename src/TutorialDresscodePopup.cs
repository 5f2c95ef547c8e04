/*
 * Fills a tutorial popup with the dress code text and icon for an item tag; its OK handler
 * advances the tutorial and then closes the popup.
 */
using UnityEngine;

public class TutorialDresscodePopup : MonoBehaviour
{
	public tk2dTextMesh titleLabel;
	public DressCodeIcon dressCodeIcon;

	public void SetupWithTag(Item.ItemTag tag)
	{
		Localiser.DoTextLocalisations(gameObject);

		string dressCode = Item.GetDressCodeTutorialTextForTag(tag);
		titleLabel.text = dressCode;
		titleLabel.Commit();
		
		dressCodeIcon.SetupForItemTag(tag, true, Color.white);
	}

	private void Ok_Btn()
	{	
		TutorialModule.Instance().TutorialActionCompleted();
		MapScreenMgr.Instance.CloseTutorialDresscodePopup();
	}


}
