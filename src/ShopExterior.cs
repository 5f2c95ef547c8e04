/*
 * Presents one shop on the street: its sprite, a locked bubble with the diamond price, an unlock
 * particle effect and a tutorial highlight. SetupForShop places everything from the shop's data
 * and then applies the shop's current status. UpdateForShopStatus can be called again after that
 * status changes. Taps go through Shop_Btn to the street screen, unless the HUD reports a popup
 * showing.
 */
using UnityEngine;

public class ShopExterior : MonoBehaviour
{
	public tk2dSprite shopSprite;
	public StrictButton shopButton;

	public ParticleSystem unlockedEmitter;

	public GameObject lockedBubble;
	public tk2dTextMesh lockedAmountLabel;
	
	public TutorialHighlight tutorialHighlight;
	
	public Shop myShop { get; private set; }
	
	public void SetupForShop(Shop shop)
	{
		Localiser.DoTextLocalisations(gameObject);
		myShop = shop;
		
		transform.localPosition = shop.exteriorPos;
		transform.localScale = new Vector3(1,1,1);
		
		shopSprite.gameObject.transform.localScale = new Vector3(shop.exteriorScale * 2,shop.exteriorScale * 2, 1);
		shopSprite.SetSprite(myShop.exteriorTexture);
		
		unlockedEmitter.transform.localPosition = new Vector3(0,1,-0.01f);
		unlockedEmitter.transform.localScale = new Vector3(1,1,1);
		
		tutorialHighlight.transform.localPosition = new Vector3(0,1,-0.01f);
		tutorialHighlight.transform.localScale = new Vector3(0.5f,0.5f,1);
		
		SetupLockedGUIPos();
		
		UpdateForShopStatus();
		
		tutorialHighlight.gameObject.SetActive(false);
		
		// In the four listed tutorial stages, only the exterior whose shop owns the tutorial item
		// gets the highlight and the street arrow.
		if(TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Events_Street_StoreHighlight
			|| TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Events_Store_ItemHighlight
			|| TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Starting_Street_BohoHighlight
			|| TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Starting_Boho_VestHighlight)
		{
			if(TutorialModule.Instance().GetShopOfTutorialItem() == shop)
			{
				// The highlight's world position is saved and restored around
				// StartWithCircleRadius, so the highlight stays at the offset set above.
				var tutHighlightPos = tutorialHighlight.transform.position;
				tutorialHighlight.StartWithCircleRadius(1.5f, transform);
				tutorialHighlight.transform.position = tutHighlightPos;
				
				StreetScreenMgr.Instance.StartTutorialArrow(gameObject);
			}
		}
	}

	public void SetButtonCamera(Camera camera)
	{
		shopButton.viewCamera = camera;
	}

	public void UpdateForShopStatus()
	{
		// Particles play only for a shop that started locked, is now unlocked and has not been
		// visited yet.
		if(myShop.startsLocked && !myShop.locked && !myShop.visited)
		{
			unlockedEmitter.Play();
		}
		else
		{
			unlockedEmitter.Stop();
		}
		
		if(myShop.locked)
		{
			lockedBubble.SetActive(true);
			lockedAmountLabel.text = string.Empty + myShop.unlockDiamonds;
			lockedAmountLabel.Commit();
		}
		else
		{
			lockedBubble.SetActive(false);
		}
	}
	
	/// <summary>
	/// The limits are symmetric screen fractions: a limit of 0.1 gives a left limit of 0.1 and a
	/// right limit of 0.9.
	/// </summary>
	public void ChangeButtonXLimit(float limit)
	{
		shopButton.xScreenLeftLimit = limit;
		shopButton.xScreenRightLimit = 1 - limit;
	}
	
	void SetupLockedGUIPos()
	{
		lockedBubble.transform.localPosition = new Vector3(0,1.8f,-0.01f);
	}

	void Shop_Btn()
	{
		if( WorldModule.Instance().currentHUDManager.CheckIsShowingPopup() )
			return;
		StreetScreenMgr.Instance.TryToGoToShop(myShop);
	}
}
