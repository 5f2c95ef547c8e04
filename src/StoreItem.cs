/*
 * Drives one shop entry. SetupForItem fills its sprites, price, dress-code icons and buy state
 * from an Item, and can be rerun to reuse the entry for another item. The first tap selects the
 * entry and reports it to ShopManager, bringing its GUI forward and revealing the buy button. A
 * second tap, or the buy button, calls BuyTry, which asks ShopManager to buy and then shows the
 * owned state with particles and a copy of the item flying to the wardrobe button. Exclusive items
 * get a clock and cannot be bought while their timed event store is closed, and tutorial stages
 * add a highlight and an arrow.
 */
using UnityEngine;
using System.Collections;

public class StoreItem : MonoBehaviour {
	
	public tk2dSprite itemSprite;
	public tk2dSprite itemSpriteBack;
	public GameObject itemGUIHolder;
	public tk2dTextMesh costLabel;
	public GameObject selectedIcon;
	public tk2dSprite buyButtonSprite;
	public StrictButton buyStrictButton;
	public tk2dSprite clockSprite;
	public tk2dSprite coinSprite;
	public tk2dSprite salonOwnedSprite;
	public tk2dTextMesh buyText;
	public GameObject dressCodeIconPrefab;
	public tk2dSprite dressCodeIconHolderSprite;
	public Transform costDisplayHolder;
	public Transform ownedDisplayHolder;
	
	public Transform dressCodeIconHolder;
	public Transform buyButtonHolder;
	public TutorialHighlight tutorialHighlight;
	public ParticleSystem burstParticleSystemPrefab;
	public ParticleSystem trailParticleSystemPrefab;
	
	
	/// <summary>
	/// These are the local z values of the GUI holder when unselected and selected; Unselect and
	/// Select switch between them.
	/// </summary>
	private const int defaultGUIPosZ = 0;
	private const int selectedGUIPosZ = -50;
	
	private bool selected = false;
	/// <summary>
	/// SetupForItem sets this false for a closed exclusive item. Select_Btn and Buy_Btn call BuyTry
	/// only while it is true.
	/// </summary>
	private bool canBuy = false;
	/// <summary>
	/// Records whether the cost display is currently 55 units down, so ShowAsUnselected only undoes
	/// a move that really happened.
	/// </summary>
	private bool costMovedDown = false;
	
	[HideInInspector]
	public Item myItem;
	
	public void Relocalise()
	{
		// Commit pushes the new text into the tk2d mesh; without it the label keeps showing the
		// old string.
		buyText.text = Language.Get("BUY_BTN");
		buyText.Commit();
	}
	
	public void SetupForItem(Item item)
	{
		myItem = item;
		
		// Clears the selection, the cost offset and the GUI depth left by whatever item this entry
		// showed before.
		Unselect();
		
		// set pos and scale


		Vector2 itemOffset =  item.GetShopScaledOffset();
		float scale = item.GetShopDisplayScale();
		
		itemSprite.SetSprite(item.itemShop.itemsSpriteCollectionData,item.fileName);		
		// This is the unscaled height, taken from the front sprite. A taller back sprite raises it
		// below, and the result places the GUI.
		float spriteHeight = itemSprite.GetBounds().size.y;

		itemSprite.transform.localPosition = new Vector3(itemOffset.x, itemOffset.y,itemSprite.transform.localPosition.z);
		itemSprite.transform.localScale = new Vector3 (scale, scale, 1f);

		// A sprite name containing _front gets the matching _back sprite, with the same position
		// and scale but 20 units further back in z. Other items hide the back sprite.
		if(item.fileName.Contains("_front"))
		{
			string backSpriteName = item.fileName.Replace("_front","_back");
			itemSpriteBack.SetSprite(item.itemShop.itemsSpriteCollectionData,backSpriteName);
			spriteHeight = Mathf.Max (spriteHeight, itemSpriteBack.GetBounds().size.y);
			Vector3 itemSpritePos = itemSprite.transform.localPosition;
			itemSpritePos.z += 20f;
			itemSpriteBack.transform.localPosition = itemSpritePos;
			itemSpriteBack.transform.localScale = itemSprite.transform.localScale; // this needs to match the front for shopping !!!
			itemSpriteBack.gameObject.SetActive(true);
		}
		else{
			itemSpriteBack.gameObject.SetActive(false);
		}
		
		//set cost
		int cost = item.buyCost;
		// A negative buyCost marks a diamond price, so -50 shows the diamond icon and the label
		// 50.
		if(cost < 0)
		{
			coinSprite.SetSprite("diamond_icon");
			cost *= -1;
		}
		else
		{
			coinSprite.SetSprite("coin_icon");
		}
		costLabel.text = string.Empty + cost;
		costLabel.Commit();
		
		// Runs after the back sprite check, so the taller of the two sprites sets the GUI height.
		SetupItemGUIPosY(spriteHeight);
		
		Vector2 dressCodeOffset =  myItem.GetDresscodeStoreOffset();
		// The dress-code holder sits 27 units below the buy button at z -5, shifted sideways by
		// the item's store offset.
		Vector3 dressCodeIconHolderPos = buyButtonHolder.localPosition;
		dressCodeIconHolderPos.x += dressCodeOffset.x;
		dressCodeIconHolderPos.y -= 27f;
		dressCodeIconHolderPos.z = -5f;
		dressCodeIconHolder.localPosition = dressCodeIconHolderPos;
		
		ownedDisplayHolder.transform.localPosition = buyButtonHolder.transform.localPosition;
		
		ShowOwnedState ();
		ShowWornState ();
		
		// setup icons !!!
		
		if( TutorialModule.Instance().IsStartTutorial() == false)
		{		
			// Icons are built only outside the start tutorial, where the holder background is
			// hidden instead.
			int curIndex = 0;
			bool resposInverse = false;
			// Icons of an item set up earlier on this entry are removed first.
			foreach(DressCodeIcon oldIcon in dressCodeIconHolder.GetComponentsInChildren<DressCodeIcon>(true))
			{
				DestroyImmediate(oldIcon.gameObject);
			}
			foreach(Item.ItemTag iTag in item.itemTags)
			{
				if(iTag != Item.ItemTag.Unknown)
				{
					GameObject dresscode = Instantiate(dressCodeIconPrefab) as GameObject;
					dresscode.name = "Icon_" + iTag;
					dresscode.transform.parent =  dressCodeIconHolder;
					
					// curIndex counts only placed icons, but the spread uses the full tag count,
					// so Unknown tags still take up spread slots.
					Vector2 spreadPos = UtilityFunctions.GetSpreadXYPositionFromCentre (curIndex,item.itemTags.Length,0,30,0,60);
					
					if(myItem.dresscodeStoreLoc == Item.DresscodeStoreLoc.ToLeft)
					{
						spreadPos.y *= -1f;
						resposInverse = true;
					}
					
					// The spread components are swapped, so its x becomes vertical and its y
					// horizontal. ToLeft negates the horizontal part to mirror the icons.
					dresscode.transform.localPosition = new Vector3(spreadPos.y,spreadPos.x,0f);
					dresscode.transform.localScale = new Vector3(0.9f,0.9f,1f);
					
					DressCodeIcon dressCodeIcon = dresscode.GetComponent<DressCodeIcon>();
					dressCodeIcon.SetupForItemTag(iTag,false);
					curIndex++;
				}
			}
			
			// The background size follows the icon count. No icons hides it; 1 or 2 use the small
			// background at x -70, 3 or 4 the medium one at -35, and 5 or more the large one at
			// -5. ToLeft layouts use the positive x.
			dressCodeIconHolderSprite.gameObject.SetActive(true);
			if(curIndex == 0)
				dressCodeIconHolderSprite.gameObject.SetActive(false);		
			else if(curIndex <= 2)
			{
				dressCodeIconHolderSprite.SetSprite("store_dresscode_container_sml");
				if(resposInverse == true)
					dressCodeIconHolderSprite.transform.localPosition = new Vector3(70f,0f,1f); // inverse
				else
					dressCodeIconHolderSprite.transform.localPosition = new Vector3(-70f,0f,1f);
			}
			else if(curIndex <= 4)
			{
				dressCodeIconHolderSprite.SetSprite("store_dresscode_container_med");
				if(resposInverse == true)
					dressCodeIconHolderSprite.transform.localPosition = new Vector3(35f,0f,1f); // inverse
				else
					dressCodeIconHolderSprite.transform.localPosition = new Vector3(-35f,0f,1f);
			}
			else
			{
				dressCodeIconHolderSprite.SetSprite("store_dresscode_container_lrg");
				if(resposInverse == true)
					dressCodeIconHolderSprite.transform.localPosition = new Vector3(5f,0f,1f); // inverse
				else
					dressCodeIconHolderSprite.transform.localPosition = new Vector3(-5f,0f,1f);
			}
		}
		else
			dressCodeIconHolderSprite.gameObject.SetActive(false);
		
		
		// disable extra infos
		buyButtonHolder.gameObject.SetActive(false);
		// These stay hidden until ShowAsSelected, which shows the buy button only for unowned
		// items.
		dressCodeIconHolder.gameObject.SetActive(false);
		clockSprite.gameObject.SetActive(false);
		
		// Buying is re-enabled for each new item and only then turned off for a closed exclusive.
		canBuy = true;
		buyStrictButton.EnableButton();
		
		//check if we have restriction

		if(CheckIsClosedExclusive() == true)
		{
			buyStrictButton.DisableButton();
			canBuy = false;
			
			clockSprite.gameObject.SetActive(true);
			// Runs after the background has been chosen, because the clock is placed from its
			// position and bounds.
			PositionClockSprite();
		}
	  
		tutorialHighlight.gameObject.SetActive(false);
		// In the two store-highlight tutorial stages, only the tutorial's own item gets the circle
		// and arrow.
		if (TutorialModule.Instance ().currentTutorialStage == TutorialModule.TutorialStage.Events_Store_ItemHighlight || TutorialModule.Instance ().currentTutorialStage == TutorialModule.TutorialStage.Starting_Boho_VestHighlight) {
			if (myItem == TutorialModule.Instance ().eventTutorialItem) {
				tutorialHighlight.StartWithCircleRadius (70, transform);
				ShopManager.Instance.StartTutorialArrow(gameObject);
			}
		}
	
		if(item.itemType == Item.ItemType.Eyes)
		{
			itemSprite.gameObject.SetActive(false);
		}
		else
		{
			itemSprite.gameObject.SetActive(true);
		}
		
		// check if free, turn off buy thing
		if(item.buyCost == 0)
			itemGUIHolder.gameObject.SetActive(false);
		else
			itemGUIHolder.gameObject.SetActive(true);
			
	}
	

	
	private void SetupItemGUIPosY(float itemSpriteHeight)
	{
		// Places the GUI below the scaled sprite. Height 200 at scale 0.5 gives 200 × 0.5 × 0.5 +
		// 80 = 130, so y is -130.
		float actualTop = itemSpriteHeight * itemSprite.transform.localScale.y * 0.5f + 80f; // 80 is off the point
		
		Vector3 guiPos = itemGUIHolder.transform.localPosition;
		guiPos.y = -actualTop;


		// Listed item IDs, then item types, replace the computed y with fixed values; IDs are
		// checked first.
		if(myItem.itemID == "VIPStore_vampirecape1")
		{
			guiPos.y = -240;
		}
		else if(myItem.itemID == "VIPStore_skates1")
		{
			guiPos.y = -100;
		}	
		else if(myItem.itemID == "VIPStore_socks1")
		{
			guiPos.y = -140;
		}
		else if(myItem.itemID == "Shimmer_dress4a")
		{
			guiPos.y = -210;
		}
		else if(myItem.itemID == "Shimmer_dress4b")
		{
			guiPos.y = -200;
		}
		else if(myItem.itemID == "SpikesAndStuds_shoes1a" || myItem.itemID ==  "SpikesAndStuds_shoes1b")
		{
			guiPos.y = -75;
		}
		else if(myItem.itemID == "SpikesAndStuds_jacket1a" || myItem.itemID ==  "SpikesAndStuds_jacket1b")
		{
			guiPos.y = -140;
		}
		else if(myItem.itemID == "TheBeachHut_dress1a" || myItem.itemID ==  "TheBeachHut_dress1b")
		{
			guiPos.y = -240;
		}
		else if(myItem.itemID == "TheBeachHut_flipflops1a" || myItem.itemID ==  "TheBeachHut_flipflops1b")
		{
			guiPos.y = -50;
		}		
		else if(myItem.itemID == "Footprints_boots1a" || myItem.itemID ==  "Footprints_boots1b" || myItem.itemID == "Footprints_boots2b" || myItem.itemID ==  "Footprints_boots2c")
		{
			guiPos.y = -110;
		}
		else if(myItem.itemID == "KooKooDresses_dress3b")
		{
			guiPos.y = -220;
		}
		else if(myItem.itemID == "KooKooDresses_dress5a" || myItem.itemID ==  "KooKooDresses_dress5b" || myItem.itemID == "KooKooDresses_dress6a" || myItem.itemID ==  "KooKooDresses_dress6b")
		{
			guiPos.y = -240;
		}
		else if(myItem.itemType == Item.ItemType.Hair || myItem.itemType == Item.ItemType.Skin || myItem.itemType == Item.ItemType.Eyes)
		{
			guiPos.y = 10f;
		}
		else if(myItem.itemType == Item.ItemType.Facepaint)
		{
			guiPos.y = -95f;
		}
		
		itemGUIHolder.transform.localPosition = guiPos;
	}
	
	public bool CheckIsClosedExclusive()
	{
		// Only exclusive items can be closed, and only while a next live timed event exists and
		// reports its store shut. With no such event the item stays buyable.
		if(myItem.CheckIsExclusive() == true)
		{
			EventTask liveEvent = WorldModule.Instance().GetNextLiveTimedEvent();
			
			if(liveEvent != null && liveEvent.IsTimedEventStoreOpenNow() == false)
			{
				return true;
			}
		}
		
		return false;
	}
	
	public void Select()
	{
		selected = true;
		AudioController.Play("Select store item sound");
		ShowAsSelected();
		
		// pos gui
		Vector3 guiPos = itemGUIHolder.transform.localPosition;
		guiPos.z = selectedGUIPosZ;
		
		itemGUIHolder.transform.localPosition = guiPos;
		
	}
	public void Unselect()
	{
		selected = false;
		ShowAsUnselected();
		
		// pos gui
		Vector3 guiPos = itemGUIHolder.transform.localPosition;
		guiPos.z = defaultGUIPosZ;
		
		itemGUIHolder.transform.localPosition = guiPos;
		
	}
	
	/// <summary>
	/// The closed and owned checks run again at the moment of buying, because canBuy was set during
	/// setup.
	/// </summary>
	private void BuyTry()
	{
		// check store is closed
		if(CheckIsClosedExclusive() == true)
		{
			return;
		}
		
		if (myItem.boughtState != Item.BoughtState.Unowned)
			return;
			
		// ShopManager decides whether the purchase goes through. A false result leaves the entry
		// unchanged.
		bool success = ShopManager.Instance.TryBuyItem(myItem);
		
		// if success, update gui
		if(success == true)
		{
			
			AudioController.Play("Cash register sound");
			
			// tutorial
			if (TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Events_Store_ItemHighlight 
				|| TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Starting_Boho_VestHighlight)
			{
				if (myItem == TutorialModule.Instance().eventTutorialItem)
				{
					tutorialHighlight.gameObject.SetActive(false);
					TutorialModule.Instance().TutorialActionCompleted();
					WorldModule.Instance().currentHUDManager.TutorialHighlightWardrobe();
					ShopManager.Instance.StopTutorialArrow();
				}
			}
		
			// ShowOwnedState reads myItem.boughtState, so it switches to the owned display only
			// once that state is no longer Unowned.
			buyButtonHolder.gameObject.SetActive(false);
			ShowOwnedState();
			PlayBurstParticleEffect();
			
			// Salon items skip the flight to the wardrobe.
			if (!myItem.CheckIsSalon()){
				FlyItemToWardrobeIcon();
			}
		}
	}
	
	private void Select_Btn()
	{
		// Taps are ignored while a HUD popup is showing.
		if(WorldModule.Instance().currentHUDManager.CheckIsShowingPopup() == true)
			return;

		// tutorial
		if (TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Events_Store_ItemHighlight 
			|| TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Starting_Boho_VestHighlight)
		{
			if (myItem == TutorialModule.Instance().eventTutorialItem)
			{
				ShopManager.Instance.StopTutorialArrow();
			}
		}

		
		// A tap on an unselected entry selects it and tells ShopManager; a tap on the selected
		// entry tries to buy.
		if(selected == true)
		{	
			if(canBuy == true)
				BuyTry();
		}
		else
		{
			Select ();
			ShopManager.Instance.ItemSelected(this);
		}
		
	}
	
	private void Buy_Btn()
	{
		
		Debug.Log ("buy button");
		if(WorldModule.Instance().currentHUDManager.CheckIsShowingPopup() == true)
			return;
		
		if(canBuy == true)
			BuyTry();
		
		
	}	
	
	public void ShowAsSelected()
	{
		dressCodeIconHolder.gameObject.SetActive(true);
		// For unowned items only, the cost drops 55 units to make room for the buy button.
		// costMovedDown lets ShowAsUnselected undo this exactly once.
		if(myItem.boughtState == Item.BoughtState.Unowned)
		{
			buyButtonHolder.gameObject.SetActive(true);
			Vector3 costPos = costDisplayHolder.localPosition;
			costPos.y -= 55f;
			costDisplayHolder.localPosition = costPos;
			costMovedDown = true;
		}
	}
	public void ShowAsUnselected()
	{
		dressCodeIconHolder.gameObject.SetActive(false);
		buyButtonHolder.gameObject.SetActive(false);
		// Only a cost that ShowAsSelected moved down goes back up.
		Vector3 costPos = costDisplayHolder.localPosition;
		costPos.y += costMovedDown ? 55f : 0f;
		costDisplayHolder.localPosition = costPos;
		costMovedDown = false;
	}
	
	public void ShowWornState()
	{
		// The worn salon marker needs all three conditions: worn, owned and a salon item. Skin
		// items place it at z 4, others at z 9.
		if (myItem.isWorn && myItem.boughtState != Item.BoughtState.Unowned && myItem.CheckIsSalon())
		{
			salonOwnedSprite.gameObject.SetActive(true);
			if (myItem.itemType == Item.ItemType.Skin)
			{
				salonOwnedSprite.transform.localPosition = new Vector3(0f, 135f, 4f);
			}
			else
			{
				salonOwnedSprite.transform.localPosition = new Vector3(0f, 135f, 9f);
			}		
		}
		else{ 
			salonOwnedSprite.gameObject.SetActive(false);
		}
	}
	
	public void ShowOwnedState()
	{
		if(myItem.boughtState == Item.BoughtState.Unowned)
		{
			costDisplayHolder.gameObject.SetActive(true);
			ownedDisplayHolder.gameObject.SetActive(false);
		}
		else
		{
			costDisplayHolder.gameObject.SetActive(false);
			ownedDisplayHolder.gameObject.SetActive(true);
		}
	}
	
	
	public void FlyItemToWardrobeIcon()
	{
		// The flight uses a clone under the same parent, so the shop sprite itself stays in place.
		GameObject flyObject = Instantiate(itemSprite.gameObject) as GameObject;
		flyObject.transform.parent = itemSprite.gameObject.transform.parent;
		flyObject.transform.position = itemSprite.gameObject.transform.position;
		
		PlayTrailParticleEffect(flyObject);

		float endScale = 0.5f;
		float flyTime = 1f;
		
		Hashtable hash = new Hashtable();
		hash.Add("x",ShopManager.Instance.wardrobeButtonPos.x);
		hash.Add("y",ShopManager.Instance.wardrobeButtonPos.y);
		hash.Add("time",flyTime);
		hash.Add("easeType","easeInOutSine");
		hash.Add("isLocal",false);
		hash.Add("onComplete","BoughtTweenComplete");
		// onCompleteTarget makes iTween call BoughtTweenComplete on this entry's object rather
		// than on the clone.
		hash.Add("onCompleteTarget",gameObject);
		
		
		iTween.MoveTo(flyObject, hash);
		
		Hashtable scaleHash = new Hashtable();
		scaleHash.Add("x",endScale);
		scaleHash.Add("y",endScale);
		scaleHash.Add("time",flyTime);
		scaleHash.Add("easeType","easeInOutSine");
		scaleHash.Add("isLocal",true);
		
		// ScaleBy multiplies the current scale, so the clone shrinks to half over the same second
		// as the move.
		iTween.ScaleBy(flyObject, scaleHash);
		
		// The clone is destroyed after flyTime, together with the trail particles parented to it.
		Destroy (flyObject, flyTime);
		
	}
	
	
	/// <summary>
	/// iTween calls this by name when the flight ends.
	/// </summary>
	public void BoughtTweenComplete()
	{	
		
	}
	
	public void StopTutorialHighlight()
	{
		tutorialHighlight.gameObject.SetActive(false);
	}


	private void PositionClockSprite()
	{
		// Puts the clock at a top corner of the dress-code background: the left edge for ToRight,
		// otherwise the right edge. With the holder at x 0 and a 100-wide background at -70,
		// ToRight gives -120.
		Vector3 dressCodeBasePos = dressCodeIconHolder.transform.localPosition;
		Vector3 dressCodeSpritePos = dressCodeIconHolderSprite.transform.localPosition;
		
		float halfWidth = dressCodeIconHolderSprite.GetBounds().size.x * 0.5f;
		float halfHeight = dressCodeIconHolderSprite.GetBounds().size.y * 0.5f;
		
		float posX;
		if(myItem.dresscodeStoreLoc == Item.DresscodeStoreLoc.ToRight)
			posX = dressCodeBasePos.x + dressCodeSpritePos.x - halfWidth;
		else
			posX = dressCodeBasePos.x + (dressCodeSpritePos.x + halfWidth);
		
		
		float posY = dressCodeBasePos.y + dressCodeSpritePos.y + halfHeight;
		
		clockSprite.transform.localPosition = new Vector3(posX,posY,-10f);
		
	}

	
	private void PlayBurstParticleEffect(){
		Vector2 spriteOffset = myItem.GetWardrobeScaledOffset();
		// The burst sits at the sprite's world position minus the wardrobe offset, at world z 50,
		// and is destroyed after 1.5 s.
		Vector3 particleEffectPosition = new Vector3(itemSprite.transform.position.x - spriteOffset.x, itemSprite.transform.position.y - spriteOffset.y, 50f);
		ParticleSystem burstParticles = (ParticleSystem) Instantiate (burstParticleSystemPrefab, particleEffectPosition, Quaternion.identity);
		Destroy (burstParticles.gameObject, 1.5f);
		return;
	}
	private void PlayTrailParticleEffect(GameObject objectToFollow){
		Vector2 spriteOffset = myItem.GetWardrobeScaledOffset();
		Vector3 particleEffectPosition = new Vector3(objectToFollow.transform.position.x - spriteOffset.x, objectToFollow.transform.position.y - spriteOffset.y, 50f);
		ParticleSystem trailParticles = (ParticleSystem) Instantiate (trailParticleSystemPrefab, particleEffectPosition, Quaternion.identity);
		// Parenting the trail to the clone makes it follow the flight.
		trailParticles.transform.parent = objectToFollow.transform;
		return;
	}
	
	
}
