/*
 * Runs the store scene through a static Instance. Start builds the current shop's interior, hides
 * the popups and starts the tutorial checks, and Update keeps the two arrow colliders at the
 * screen edges. Item taps and purchases come in through ItemSelected and TryBuyItem, which can
 * wear salon items on the avatar and open the afford or tutorial popups. Each popup is registered
 * with the HUD manager while open, which is the flag the scrollers check before taking drags.
 * Exclusive shops lock dragging and refresh a countdown sign every 0.8 seconds until the object is
 * disabled.
 */
using UnityEngine;

public class ShopManager : MonoBehaviour {
	
	/// <summary>
	/// Set in Awake so that other components, such as StoreDraggerMenu, can reach it by the time
	/// they start.
	/// </summary>
	public static ShopManager Instance{get;private set;}
	
	//reference objects
	public GameObject activeShopInteriorHolder;
	public StoreDraggerMenu storeDraggerMenu;
	public StoreItem storeItemObjectPrefab;
	
	public Camera hudCamera;
	public Camera gameCamera;
	public AffordPopup affordPopupCoins;
	public AffordPopup affordPopupDiamonds;
	public GameObject exclusivePopup;
	public tk2dTextMesh exclusiveTimeLabel;
	public tk2dTextMesh exclusiveTimeShadowLabel;
	public Vector3 wardrobeButtonPos{get;private set;}
	public TutorialPopup tutorialPopup;
	public TutorialNamePopup tutorialNamePopup;
	
	public GameObject leftArrowCollider;
	public GameObject rightArrowCollider;
	
	public TutorialSwipe leftTutorialSwipe;
	public TutorialSwipe rightTutorialSwipe;
	
	public TutorialArrow tutorialArrow;
	
	private ShopInterior shopInterior;
	private AvatarDresser avatarDresser;
	private StoreItem lookingAtStoreItem;
	
	/// <summary>
	/// Counts the one-second ticks since the swipe hint was last shown or cancelled.
	/// </summary>
	private int ticksSinceShowedTutorialSwipe;
	
	void Awake()
	{
		Instance = this;
		NavModule.Instance().currentScene = NavModule.SceneType.Store;
	}
	
	// Use this for initialization
	void Start () 
	{
		PositionForScreen();
		ScaleForDevice();
		
		lookingAtStoreItem = null;
		
		affordPopupCoins.gameObject.SetActive(false);
		affordPopupDiamonds.gameObject.SetActive(false);
		tutorialPopup.gameObject.SetActive(false);
		tutorialNamePopup.gameObject.SetActive(false);
		tutorialArrow.gameObject.SetActive(false);
		
		// The interior has to exist before the tutorial and swipe checks, since later calls use
		// shopInterior.
		SetupForCurrentShop();
		
		//tutorial related stuff
		if (TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Starting_Salon_Popup)
		{
			ShowTutorialPopup();
		}
		ticksSinceShowedTutorialSwipe = 0;
		StartCheckNeedTutorialSwipe();
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Repeated every frame so the arrow colliders follow any change in screen size.
		PositionForScreen();
		ScaleForDevice();
	}
	
	void OnDisable()
	{
		CancelInvoke("UpdateVIPSign");
	}
	
	public void Relocalise()
	{
		foreach (StoreItem item in shopInterior.storeItems)
		{
			item.Relocalise();
		}
	}
	
	public void PositionForScreen()
	{
		Camera cameraToUse;
		if (hudCamera != null)
		{
			cameraToUse = hudCamera;
		}
		else
		{
			cameraToUse = Camera.main;
		}
		
		cameraToUse = Camera.main;
		
		// The point 3% in from the left at half height; on a 1920-wide screen that is 57.6 pixels.
		// The right collider uses 97%, and both are put at z -300.
		Vector2 leftArrowScreenPos = cameraToUse.ScreenToWorldPoint(new Vector3(Screen.width*0.03f, Screen.height*0.5f));
		leftArrowCollider.transform.position = new Vector3(leftArrowScreenPos.x, leftArrowScreenPos.y, -300);
		
		Vector2 rightArrowScreenPos = cameraToUse.ScreenToWorldPoint(new Vector3(Screen.width*0.97f, Screen.height*0.5f));
		rightArrowCollider.transform.position = new Vector3(rightArrowScreenPos.x, rightArrowScreenPos.y, -300);
	}
	
	void ScaleForDevice()
	{
		
	}
	
	public void SetupForCurrentShop()
	{
		PlayerModule.Instance().CheckNeedDefaultItems();
		
		Shop currentShop = PlayerModule.Instance().GetCurrentShop();
		
		// Loads the interior prefab from Resources by the shop's interiorObjName and puts an
		// instance under activeShopInteriorHolder at local zero.
		GameObject interiorObject = Resources.Load("Prefabs/ShopInteriors/" + currentShop.interiorObjName) as GameObject;
		
		GameObject interiorHolder = (GameObject)Instantiate(interiorObject);
		interiorHolder.transform.parent = activeShopInteriorHolder.transform;
		interiorHolder.transform.localPosition = new Vector3(0, 0, 0);
		
		shopInterior = interiorHolder.GetComponent<ShopInterior>();
		shopInterior.PlaceItemsInPositions(storeItemObjectPrefab, currentShop.items);
		
		float scrollMinX = 640;
		// Uses the right anchor's position from the prefab, before SetAnchorSpritePositions moves
		// it. With the anchor at x 3000 and 200 wide, the dragger may scroll between 640 and 2260.
		float scrollMaxX = shopInterior.rightAnchorSprite.transform.localPosition.x - 640 - Mathf.Abs(shopInterior.rightAnchorSprite.GetBounds().size.x * 0.5f);
		storeDraggerMenu.SetScrollLimits(scrollMinX, scrollMaxX);
		
		shopInterior.SetAnchorSpritePositions(gameCamera);
		shopInterior.SetupTiledWallsFloors();
		
		// Salons hide both arrows and swipe hints, and keep the interior's avatar dresser so worn
		// items can be redrawn.
		if (currentShop.CheckIfSalon())
		{
			avatarDresser = interiorHolder.GetComponentInChildren<AvatarDresser>();
			leftArrowCollider.gameObject.SetActive(false);
			leftTutorialSwipe.gameObject.SetActive(false);
			
			rightArrowCollider.gameObject.SetActive(false);
			rightTutorialSwipe.gameObject.SetActive(false);
		}
		else
		{
			avatarDresser = null;
		}
		
		// Without an exclusive popup, the exclusive-shop setup is skipped altogether.
		if (exclusivePopup == null)
		{
			return;
		}
		if (currentShop.CheckIfExclusive())
		{
			exclusivePopup.SetActive(true);
			storeDraggerMenu.AllowDragging(false);
			leftArrowCollider.gameObject.SetActive(false);
			rightArrowCollider.gameObject.SetActive(false);
			
			Vector3 newCameraPos = gameCamera.transform.position;
			// Exclusive shops fix the game camera at x 840, with dragging and arrows off.
			newCameraPos.x = 640 + 200;
			gameCamera.transform.position = newCameraPos;
			
			// Fills in the sign now, then every 0.8 seconds until OnDisable cancels it.
			InvokeRepeating("UpdateVIPSign", 0, 0.8f);
		}
		else
		{
			exclusivePopup.SetActive(false);
		}
	}
	
	void UpdateVIPSign()
	{
		// Three cases: the store is open, so show time until it closes; the store is not open yet,
		// so show time until it opens; or there is no live event, so show the generic future text.
		// In each case the "[%days]" token is replaced, and the same text goes to both the label
		// and its shadow.
		EventTask nextLiveTimedEvent = WorldModule.Instance().GetNextLiveTimedEvent();
		
		if (nextLiveTimedEvent != null) 
		{
			if (nextLiveTimedEvent.IsTimedEventStoreOpenNow())
			{
				string signText = Language.Get("CLOTHES_FOR_SALE_UNTIL");
				System.TimeSpan timeSpanTillTimedEventCloses = nextLiveTimedEvent.TimeSpanTillTimedEventCloses();
				signText = signText.Replace("[%days]", UtilityFunctions.GetTimeAndUnitStringFromTimeSpan(timeSpanTillTimedEventCloses, false));
				exclusiveTimeLabel.text = signText;
				exclusiveTimeLabel.Commit();
				exclusiveTimeShadowLabel.text = signText;
				exclusiveTimeShadowLabel.Commit();
			}
			else
			{
				string signText = Language.Get("CLOTHES_FOR_SALE_IN");
				System.TimeSpan timeSpanTillTimedEventStoreOpen = nextLiveTimedEvent.TimeSpanTillTimedEventStoreOpen();
				signText = signText.Replace("[%days]", UtilityFunctions.GetTimeAndUnitStringFromTimeSpan(timeSpanTillTimedEventStoreOpen, false));
				exclusiveTimeLabel.text = signText;
				exclusiveTimeLabel.Commit();
				exclusiveTimeShadowLabel.text = signText;
				exclusiveTimeShadowLabel.Commit();
			}
		}
		else
		{
			exclusiveTimeLabel.text = Language.Get("CLOTHES_FOR_SALE_FUTURE");
			exclusiveTimeLabel.Commit();
			exclusiveTimeShadowLabel.text = Language.Get("CLOTHES_FOR_SALE_FUTURE");
			exclusiveTimeShadowLabel.Commit();
		}
	}
	
	public void ItemSelected(StoreItem storeItem)
	{
		Debug.Log("ShopManager itemSelected: " + storeItem.myItem.itemName);
		// Only one item is looked at at a time, so the previous one is unselected first.
		if (lookingAtStoreItem != null)
		{
			lookingAtStoreItem.Unselect();
		}
		lookingAtStoreItem = storeItem;
		
		//wear item if salon (since you can only wear owned items)
		if (storeItem.myItem.CheckIsSalon())
		{
			if (storeItem.myItem.boughtState != Item.BoughtState.Unowned)
			{
				if (!storeItem.myItem.isWorn)
				{
					AutoWearSalonItem(storeItem.myItem);
				}
			}
		}
		
		if (shopInterior == null)
		{
			Debug.Log("Null shopInterior!");
		}
		if (shopInterior.storeItems == null)
		{
			Debug.Log("Null shopInterior.storeItems!");
		}
		// Every item refreshes its worn display, since wearing one item can change what the others
		// show.
		foreach (StoreItem storeItemInList in shopInterior.storeItems)
		{
			storeItemInList.ShowWornState();
		}
	}
	
	public void ItemUnselected()
	{
		lookingAtStoreItem = null;
	}
	
	public bool TryBuyItem(Item item)
	{
		bool boughtItem = PlayerModule.Instance().UserTryBuyItem(item);
		if (boughtItem) 
		{
			Debug.Log("ShopManager bought Item success "+item.itemName);
			if (!item.CheckIsSalon())
			{
				//set point for wardrobe currency spawn
				wardrobeButtonPos = hudCamera.WorldToScreenPoint(WorldModule.Instance().currentHUDManager.GetWardrobeButtonPos());
				wardrobeButtonPos = gameCamera.ScreenToWorldPoint(wardrobeButtonPos);
				
				//show wardrobe icon exclamation mark
				WorldModule.Instance().currentHUDManager.ShowWardrobeShoppingIcon(true);
			}
			
			if (item.CheckIsSalon())
			{
				AutoWearSalonItem(item);
			}
		}
		else
		{
			// A negative buyCost selects the diamonds popup. A coin shortfall opens the mini-game
			// tutorial instead when no mini-game has been played and that tutorial can start, and
			// it also clears the tutorial arrow and item highlights.
			if (item.buyCost < 0)
			{
				ShowAffordPopup(true);
			}
			else 
			{
				if (PlayerModule.Instance().miniGamePlayedCount == 0 && TutorialModule.Instance().CanStartMiniGameTutorial())
				{
					TutorialModule.Instance().StartTutorial(TutorialModule.TutorialStage.MiniGame_Store_Popup);
					ShowTutorialPopup();
					
					StopTutorialArrow();
					shopInterior.StopItemTutorialHighlights();
				}
				else
				{
					ShowAffordPopup(false);
				}
			}
		}
		
		if (shopInterior == null)
		{
			Debug.Log("Null shopInterior!");
		}
		if (shopInterior.storeItems == null)
		{
			Debug.Log("Null shopInterior.storeItems!");
		}
		foreach (StoreItem storeItemInList in shopInterior.storeItems)
		{
			storeItemInList.ShowWornState();
		}
		
		return boughtItem;
	}
	
	void AutoWearSalonItem(Item item)
	{
		PlayerModule.Instance().UserWearsItem(item);
		// The avatar is redrawn only in a salon, where SetupForCurrentShop found a dresser.
		if (avatarDresser != null)
		{
			avatarDresser.ReDressPlayer();
		}
	}
	
	void ShowAffordPopup(bool diamonds)
	{
		if (diamonds)
		{
			// The popup is registered with the HUD manager before it is shown, so drags and other
			// popups see it as open.
			WorldModule.Instance().currentHUDManager.SetIsShowingPopup(true, affordPopupDiamonds.gameObject);
			affordPopupDiamonds.gameObject.SetActive(true);
			affordPopupDiamonds.Setup();
		}
		else
		{
			WorldModule.Instance().currentHUDManager.SetIsShowingPopup(true, affordPopupCoins.gameObject);
			affordPopupCoins.gameObject.SetActive(true);
			affordPopupCoins.Setup();
		}
	}
	
	public void CloseAffordPopup()
	{
		WorldModule.Instance().currentHUDManager.SetIsShowingPopup(false);
		affordPopupCoins.gameObject.SetActive(false);
		affordPopupDiamonds.gameObject.SetActive(false);
	}
	
	void ShowTutorialPopup()
	{
		WorldModule.Instance().currentHUDManager.SetIsShowingPopup(true, tutorialPopup.gameObject);
		tutorialPopup.gameObject.SetActive(true);
		tutorialPopup.SetupForTutorialStage();
	}
	
	public void CloseTutorialPopup()
	{
		WorldModule.Instance().currentHUDManager.SetIsShowingPopup(false);
		tutorialPopup.gameObject.SetActive(false);
		
		// Both map-highlight stages lead the player on to the map once the popup closes.
		if (TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Starting_Salon_MapHighlight)
		{
			WorldModule.Instance().currentHUDManager.TutorialHighlightMap();
		}
		
		if (TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.MiniGame_Store_MapHighlight)
		{
			WorldModule.Instance().currentHUDManager.TutorialHighlightMap();
		}
	}
	
	public void ShowTutorialNamePopup()
	{
		WorldModule.Instance().currentHUDManager.SetIsShowingPopup(true, tutorialNamePopup.gameObject);
		tutorialNamePopup.gameObject.SetActive(true);
		tutorialNamePopup.Setup();
	}
	
	public void CloseTutorialNamePopup()
	{
		WorldModule.Instance().currentHUDManager.SetIsShowingPopup(false);
		tutorialNamePopup.gameObject.SetActive(false);
	}
	
	public void StartCheckNeedTutorialSwipe()
	{
		// Cancelling first keeps repeated calls from stacking. The counter is not reset here;
		// CancelTutorialSwipe does that.
		CancelInvoke("CheckNeedTutorialSwipe");
		InvokeRepeating("CheckNeedTutorialSwipe", 1, 1);
	}
	
	void CheckNeedTutorialSwipe()
	{
		ticksSinceShowedTutorialSwipe++;
		// With a threshold of 5 the hint plays on the sixth tick, about six seconds in, and the
		// counter resets so the hint repeats.
		if (ticksSinceShowedTutorialSwipe > GameBalancing.Instance().ticksBeforeTutorialSwipe)
		{
			ticksSinceShowedTutorialSwipe = 0;
			ShowTutorialSwipe();
		}
	}
	
	void ShowTutorialSwipe()
	{
		leftTutorialSwipe.StartSwiping(0, 3);
		rightTutorialSwipe.StartSwiping(1, 3);
	}
	
	public void CancelTutorialSwipe()
	{
		ticksSinceShowedTutorialSwipe = 0;
		CancelInvoke("CheckNeedTutorialSwipe");
	}
	
	public void StartTutorialArrow(GameObject trackerObject)
	{
		tutorialArrow.gameObject.SetActive(true);
		tutorialArrow.StartTrackingObject(trackerObject);
	}
	
	public void StopTutorialArrow()
	{
		tutorialArrow.StopTracking();
		tutorialArrow.gameObject.SetActive(false);
	}
}
