/*
 * Drives the shared heads-up display. On Awake it registers itself as WorldModule's current HUD
 * manager and hides the popup backdrop. On Start it scales the top bars, places them at fixed
 * screen fractions, and shows or hides bars, side bar and buttons for NavModule's current and last
 * scene. The showingPopup flag, set through SetIsShowingPopup, makes the button handlers ignore
 * taps while a popup is open; each popup is placed at z 100, in front of a backdrop tile at z 200.
 * Opening the coin store, settings, language or credits screens sets Time.timeScale to 0 and
 * closing them sets it back to 1, while coin and diamond gains refresh the money bar and may fly
 * four short-lived sprites into it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Start and ConfigureForScene use the bars, screens and managers below without null checks, so an
/// unassigned reference throws there; for positioning, only hudViewCamera falls back to something
/// else (Camera.main).
/// </summary>
public class SharedHUDManager : MonoBehaviour
{
	/// <summary>
	/// Converts between screen and world positions for layout and money animations; when null,
	/// Camera.main is used instead.
	/// </summary>
	public Camera hudViewCamera;
	public EventOverlayMgr eventOverlayMgr;
	public MoneyBarMgr moneyBarMgr;
	public PauseSettingsScreen pauseSettingsScreen;
	public LanguageScreen languageScreen;
	public CreditsScreen creditsScreen;
	public CoinStoreManager coinStoreManager;
	
	/// <summary>
	/// Full-screen backdrop that is active only while showingPopup is true, kept at z 200 so a
	/// popup at z 100 draws in front of it.
	/// </summary>
	public GameObject popupBkrdTile;
	public GameObject eventOverlay;
	public GameObject eventsSideBar;
	public GameObject moneyBar;
	public GameObject backButtonBar;
	public GameObject topLeftButtonsBar;
	public GameObject topRightButtonsBar;
	public GameObject pausedScreenHolder;
	public tk2dUIUpDownButton pauseButton;
	public tk2dUIUpDownButton backButton;
	public tk2dUIUpDownButton mapButton;
	public tk2dUIUpDownButton wardrobeButton;
	public tk2dUIUpDownButton addCoinsButton;
	public tk2dUIUpDownButton addDiamondsButton;
	public tk2dSprite wardrobeShoppingIcon;
	public LoadingPopup loadingPopup;
	public TutorialHighlight tutorialHighlight;
	
	/// <summary>
	/// While true, every *_Btn handler returns without acting. SetIsShowingPopup writes it and
	/// keeps the backdrop in step with it.
	/// </summary>
	public bool showingPopup = false;
	/// <summary>
	/// Records which pause-family screen is in front, so BackFromPauseScreen can call the matching
	/// hide method.
	/// </summary>
	public PauseScreen_Type pauseSettingsScreenType;
	public enum PauseScreen_Type
	{
		Settings,
		Language,
		Credits,
	}
	
	//diamond and coin animation
	public GameObject animatedCoinPrefab;
	public GameObject animatedDiamondPrefab;
	/// <summary>
	/// Screen-space spawn point for the flying coins and diamonds, set by PositionForScreen to 10%
	/// of screen height below the money bar.
	/// </summary>
	public Vector3 animatedMoneyStartScreenPos;
	/// <summary>
	/// Time over which the four sprites are spawned. With the default 1, one sprite is spawned
	/// every 0.25 s.
	/// </summary>
	public float diamondCoinAnimationTime = 1f;
	
	private void Awake()
	{
		// Registering in Awake lets code that runs after this object's Awake reach the HUD through
		// WorldModule; SetIsShowingPopup(false) clears the flag and hides the backdrop.
		WorldModule.Instance().currentHUDManager = this;
		SetIsShowingPopup(false);
	}
	
	private void Start()
	{	
		// ConfigureForScene may deactivate bars, but they are already scaled and placed first, so
		// they appear laid out when a later call such as ShowHUDAfterPhoto reactivates them.
		ScaleForDevice();
		PositionForScreen();
		ConfigureForScene();
	}
	
	private void Update()
	{
	}
	
	private void ShowTutorial()
	{
		Debug.Log("Tutorial: "+TutorialModule.Instance().currentTutorialStage+" pre:"+TutorialModule.Instance().preBranchTutorialStage);
	}
	
	private void ShowWeirdItems()
	{
		WorldModule.Instance().CheckWeirdItems();
	}
	
	//======================================================================================
    //setup
	//======================================================================================
	private void ScaleForDevice()
	{
		// One uniform factor is applied to x and y of each top bar, and z stays 1, so the bars
		// scale without distortion.
		float scale = ResolutionHelper.ScaleTopHUD();
		
		backButtonBar.transform.localScale = new Vector3(scale, scale, 1);
		topLeftButtonsBar.transform.localScale = new Vector3(scale, scale, 1);
		topRightButtonsBar.transform.localScale = new Vector3(scale, scale, 1);
		moneyBar.transform.localScale = new Vector3(scale, scale, 1);
	}

	private void PositionForScreen()
	{
		Camera positionCamera;
		if(hudViewCamera != null)
		{
			positionCamera = hudViewCamera;
		}
		else
		{
			positionCamera = Camera.main;
		}
		
		// The point is a fraction of the screen measured from the bottom-left: on a 1024x768
		// screen, 6% and 95% gives pixel (61.44, 729.6). Only x and y are kept through the
		// Vector2, and each bar keeps its own z so its draw order does not change.
		Vector2 screenPos = positionCamera.ScreenToWorldPoint(new Vector3(Screen.width * 0.06f, Screen.height * 0.95f));
		backButtonBar.transform.position = new Vector3(screenPos.x, screenPos.y, backButtonBar.transform.position.z);
	
		// Top-left buttons go at 10% across, top-right buttons at 87%, and the money bar centred
		// at 50%, all at 95% of the height.
		screenPos = positionCamera.ScreenToWorldPoint(new Vector3(Screen.width * 0.10f, Screen.height * 0.95f));
		topLeftButtonsBar.transform.position = new Vector3(screenPos.x, screenPos.y, topLeftButtonsBar.transform.position.z);

		screenPos = positionCamera.ScreenToWorldPoint(new Vector3(Screen.width * 0.87f, Screen.height * 0.95f));
		topRightButtonsBar.transform.position = new Vector3(screenPos.x, screenPos.y, topRightButtonsBar.transform.position.z);
		
		screenPos = positionCamera.ScreenToWorldPoint(new Vector3(Screen.width * 0.50f, Screen.height * 0.95f));
		moneyBar.transform.position = new Vector3(screenPos.x, screenPos.y, moneyBar.transform.position.z);
		
		// set the money starting point to accounmt diamonds
		animatedMoneyStartScreenPos = positionCamera.WorldToScreenPoint(moneyBar.transform.position);
		animatedMoneyStartScreenPos.y -= Screen.height*0.1f;
	}
	
	//======================================================================================
    //POPUP!!!!!!!
	//======================================================================================
	public void SetIsShowingPopup(bool showing)
	{
		// Passing null means no popup is moved; only the flag and the backdrop change.
		SetIsShowingPopup(showing, null);
	}
	
	public void SetIsShowingPopup(bool showing, GameObject popup)
	{
		// Closing does not move any popup back. It only clears the flag and deactivates the
		// backdrop.
		showingPopup = showing;
		
		// set the popup to be infront of the backgournd (200)
		if(popup != null)
		{
			Vector3 popupPos = popup.transform.position;
			popupPos.z = 100;
			popup.transform.position = popupPos;
		}
		
		if(showingPopup == true)
		{
			// Only the backdrop's z changes, so its x and y come from the scene setup.
			Vector3 popupBkrdTilePos = popupBkrdTile.transform.position;
			popupBkrdTilePos.z = 200;
			popupBkrdTile.transform.position = popupBkrdTilePos;
			popupBkrdTile.SetActive(true);
		}
		else
		{
			popupBkrdTile.SetActive(false);
		}
	}
	
	public bool CheckIsShowingPopup()
	{
		return showingPopup;
	}
	
	
	//======================================================================================
    //setup for new scene
	//======================================================================================
	private void ConfigureForScene()
	{
		// make sure the paused screen holder is active before we start
		pausedScreenHolder.SetActive(true);
		// Every popup screen starts inactive, so a new scene opens with none showing; Awake has
		// already cleared showingPopup.
		eventOverlayMgr.gameObject.SetActive(true);
		pauseSettingsScreen.gameObject.SetActive(false);
		languageScreen.gameObject.SetActive(false);
		creditsScreen.gameObject.SetActive(false);
		loadingPopup.gameObject.SetActive(false);
		tutorialHighlight.gameObject.SetActive(false);
		coinStoreManager.gameObject.SetActive(false);
		
		moneyBarMgr.UpdateAmounts();
		
		// backbutton
		if(NavModule.Instance().currentScene == NavModule.SceneType.Splash)
		{
			// Splash is the only scene with no back button at this step.
			backButtonBar.SetActive(false);	
		}
		else
		{
			backButtonBar.SetActive(true);	
		}
		
		// hide money bar and events on profile and splash
		if(NavModule.Instance().currentScene == NavModule.SceneType.Profile || NavModule.Instance().currentScene == NavModule.SceneType.Splash)
		{
			moneyBar.SetActive(false);
			eventOverlay.SetActive(false);
			topLeftButtonsBar.SetActive(false);
			topRightButtonsBar.SetActive(false);
		}
		else
		{
			moneyBar.SetActive(true);
			eventOverlay.SetActive(true);
			topLeftButtonsBar.SetActive(true);
			topRightButtonsBar.SetActive(true);
		}
		
		// check events
		if(NavModule.Instance().currentScene == NavModule.SceneType.ShoeCatcher||
			NavModule.Instance().currentScene == NavModule.SceneType.Profile ||
			NavModule.Instance().currentScene == NavModule.SceneType.EventShow ||
			NavModule.Instance().currentScene == NavModule.SceneType.Splash)
		{
			// The events side bar is hidden in ShoeCatcher, Profile, EventShow and Splash, and
			// shown in every other scene.
			eventsSideBar.SetActive(false);
		}
		else
		{
			eventsSideBar.SetActive(true);
		}
		
		// Runs after the visibility choices above and only enables or disables buttons; it does
		// not change which bars are active.
		ShowButtonsForScene();
		
		if(NavModule.Instance().currentScene == NavModule.SceneType.EventShow)
		{
			// These assignments come after the general rules above, so in EventShow the top bars
			// and back bar end up inactive and the money bar manager is also deactivated.
			topLeftButtonsBar.gameObject.SetActive(false);
			backButtonBar.gameObject.SetActive(false);	// back button is shown a few seconds into the model shot
			moneyBarMgr.gameObject.SetActive(false);
			topRightButtonsBar.gameObject.SetActive(false);
		}
		
		// hide back button if just coming from event show for the album
		if(NavModule.Instance().currentScene == NavModule.SceneType.Album && 
			NavModule.Instance().lastScene == NavModule.SceneType.EventShow)
		{
			// Album reached straight from EventShow starts without a back button.
			backButtonBar.gameObject.SetActive(false);
		}
		
		// shoe shopping icon
		ArrayList itemsPlayerHasNotWornYet = PlayerModule.Instance().GetJustBoughtItems();
		// The bag icon shows when at least one bought item has not been worn yet; an empty list
		// hides it.
		if(itemsPlayerHasNotWornYet.Count > 0)
		{
			wardrobeShoppingIcon.gameObject.SetActive(true);
		}
		else
		{
			wardrobeShoppingIcon.gameObject.SetActive(false);
		}
		
	}
	
	//======================================================================================
    //LOADING
	//======================================================================================
	public void ShowLoading()
	{
		// Returns early if the popup is already active, so Setup is not run twice. It does not
		// check showingPopup, so loading can open over another popup.
		if( loadingPopup == null)
			return;
		
		if(loadingPopup.gameObject.activeInHierarchy == true)
			return;
		
		// The popup is moved to z 100 before it is activated and set up.
		SetIsShowingPopup(true, loadingPopup.gameObject);
		loadingPopup.gameObject.SetActive(true);
		loadingPopup.Setup();
	}
	
	public void HideLoading()
	{
		if( loadingPopup == null)
			return;

		// Clears showingPopup and hides the backdrop whatever else is open.
		SetIsShowingPopup(false);
		loadingPopup.gameObject.SetActive(false);
	}
	
	//======================================================================================
    //MONEY BAR
	//======================================================================================
	public void UpdateMoneyBar()
	{
		moneyBarMgr.UpdateAmounts();
	}
	
    // called from other classes to add coins
	public void AddCoins(int newCoins, bool showCoinsStream)
	{
		// The bar always refreshes. The animation runs only when asked for and when the gain is
		// positive, and it is always four coins whatever the amount.
		UpdateMoneyBar();
		if(showCoinsStream == true && newCoins > 0)
		{
			StartCoroutine(AnimateCoinsToCoinBar());
		}
	}
	/// <summary>
	/// Runs from the component's context menu in the Unity editor to preview the coin stream
	/// without changing any balance.
	/// </summary>
	[ContextMenu("DummyAddCoins")]
	public void DummyAddCoins()
	{
		StartCoroutine(AnimateCoinsToCoinBar());
	}
	
    // called from other classes to add diamonds
	public void AddDiamonds(int newDiamonds)
	{
		// Unlike AddCoins, there is no opt-out: any positive gain plays the diamond stream.
		UpdateMoneyBar();
		if(newDiamonds > 0)
		{
			StartCoroutine(AnimateDiamondsToDiamondBar());
		}
	}
	
	[ContextMenu("DummyAddDiamonds")]
	public void DummyAddDiamonds()
	{
		StartCoroutine(AnimateDiamondsToDiamondBar());
	}
	
	
	//======================================================================================
	// shoe shopping bag icon
	//======================================================================================
	public void ShowWardrobeShoppingIcon(bool show)
	{
		if(show)
		{
			wardrobeShoppingIcon.gameObject.SetActive(true);
		}
		else
		{
			wardrobeShoppingIcon.gameObject.SetActive(false);
		}
	}
	
	//======================================================================================
    //COINS SCREEN / DIAGMONDS SCREEN
	//======================================================================================
	// type: 0 = coins, 1 = diamonds
	private void ShowCoinsStorePopup(int type)
	{
		// Time.timeScale is set to 0 before the store opens. HideCoinsStorePopup restores it.
		GamePaused(true);
		
		SetIsShowingPopup(true, coinStoreManager.gameObject);
		coinStoreManager.gameObject.SetActive(true);
		coinStoreManager.StartConnect();
		PlayerModule.Instance().UserVisistedCoinStore();
		
		// The analytics event is sent only when a FrameworkRunner instance exists; each value
		// becomes a string by concatenation with "".
		if(FrameworkRunner.Instance != null)
		{
			Dictionary<string, string> eventData = new Dictionary<string, string>();
			// The current scene is the screen the store was opened from.
			eventData.Add("locationScreen", ""+NavModule.Instance().currentScene);
			eventData.Add("timesEntered", ""+PlayerModule.Instance().coinsStoreEnteredCount);
			eventData.Add("totalPurchases", ""+PlayerModule.Instance().TotalIAPPurchasesMade());
			
			FrameworkRunner.Instance.TrackEvent("business.coinstore.entered", false, eventData);
		}
	}
	
	/// <summary>
	/// Undoes ShowCoinsStorePopup: clears the popup flag, hides the store and sets Time.timeScale
	/// back to 1.
	/// </summary>
	public void HideCoinsStorePopup()
	{
		SetIsShowingPopup(false);
		coinStoreManager.gameObject.SetActive(false);
		GamePaused(false);	
	}
	
	// ANIMATION
	IEnumerator AnimateCoinsToCoinBar()
	{
		// With the default time of 1, coins spawn at 0, 0.25, 0.5 and 0.75 s, and each flies for
		// 0.25 s, so the last one arrives at about 1 s. WaitForSeconds uses scaled time, so while
		// timeScale is 0 the remaining coins wait.
		float totalTimeToTake = diamondCoinAnimationTime;
		int coinsAmountToAnimate = 4;
		float timeBetweenCoins = totalTimeToTake/coinsAmountToAnimate;
		float coinAnimationTime = 0.25f;
		
		// get start and end
		Camera positionCamera;
		if(hudViewCamera != null)
		{
			positionCamera = hudViewCamera;
		}
		else
		{
			positionCamera = Camera.main;
		}
		
		// The spawn point uses positionCamera, but its depth is always taken from Camera.main's z
		// plus 30.
		Vector3 startPos = positionCamera.ScreenToWorldPoint(animatedMoneyStartScreenPos);
		startPos.z = Camera.main.transform.position.z+30;	// bring it forward for the lastcoin that reacehs here
		
		// The target is the coin sprite's position when the coroutine starts; the target z is
		// copied from the start so coins move in a single plane.
		Vector3 targetPos = moneyBarMgr.coinsSprite.transform.position;
		targetPos.z = startPos.z;
		
		for(int coinCount = 0; coinCount < coinsAmountToAnimate; ++coinCount)
		{
			// spawn a coin and animate
			GameObject coin = (GameObject)Instantiate(animatedCoinPrefab, startPos, Quaternion.identity);
			StartCoroutine(Easing.MoveObject(coin.transform, targetPos, coinAnimationTime, EasingForm.In, EasingType.Sine));
			// The lifetime equals the flight time, so each coin is removed about when it reaches
			// the bar.
			Destroy(coin, coinAnimationTime);
			
			yield return new WaitForSeconds(timeBetweenCoins);
		}
	}
	
	/// <summary>
	/// Same timing as the coin stream, but it spawns diamonds at Camera.main's z plus 50 and flies
	/// them to the diamonds sprite.
	/// </summary>
	IEnumerator AnimateDiamondsToDiamondBar()
	{
		float totalTimeToTake = diamondCoinAnimationTime;
		int diamondAmount = 4;
		float timeBetweenDiamonds = totalTimeToTake/diamondAmount;
		float diamondAnimationTime = 0.25f;
		
		// start
		Camera positionCamera;
		if(hudViewCamera != null)
		{
			positionCamera = hudViewCamera;
		}
		else
		{
			positionCamera = Camera.main;
		}
		
		Vector3 startPos = positionCamera.ScreenToWorldPoint(animatedMoneyStartScreenPos);
		startPos.z = Camera.main.transform.position.z+50;	// bring it forward for the lastdiamond that reacehs here
		
		Vector3 targetPos = moneyBarMgr.diamondsSprite.transform.position;
		targetPos.z = startPos.z;
		
		for(int diamondCount = 0; diamondCount < diamondAmount; ++diamondCount)
		{
			// spawn a coin and animate
			GameObject diamond = (GameObject)Instantiate(animatedDiamondPrefab, startPos, Quaternion.identity);
			StartCoroutine(Easing.MoveObject(diamond.transform, targetPos, diamondAnimationTime, EasingForm.In, EasingType.Sine));
			Destroy(diamond, diamondAnimationTime);
			
			yield return new WaitForSeconds(timeBetweenDiamonds);
		}
	}
	
	//======================================================================================
    //SCREEN CHANGE
	//======================================================================================
	public void ShowButtonsForScene()
	{
		// Enables every button first, then disables by scene. The tutorial check is last, so at
		// Starting_Salon_Popup only the map and pause buttons stay enabled, whatever the scene.
		ActiveAllButtons();
		
		// currently on the map screen
		if(NavModule.Instance().currentScene == NavModule.SceneType.Map)
		{
			mapButton.ShowEnabled(false);
		}
		
		if(NavModule.Instance().currentScene == NavModule.SceneType.Wardrobe)
		{
			wardrobeButton.ShowEnabled(false);
		}
		
		if(NavModule.Instance().currentScene == NavModule.SceneType.ShoeCatcher)
		{
			addCoinsButton.ShowEnabled(false);
		}
			
		if(TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Starting_Salon_Popup)
		{
			OnlyAllowMapButton();
		}
		
	}
	
	/// <summary>
	/// Passing false leaves the pause button as it was, so pausing can stay available while the
	/// navigation buttons are disabled.
	/// </summary>
	public void InActiveAllButtons(bool includingPause)
	{
		mapButton.ShowEnabled(false);
		wardrobeButton.ShowEnabled(false);
		backButton.ShowEnabled(false);
		addCoinsButton.ShowEnabled(false);
		addDiamondsButton.ShowEnabled(false);
		if(includingPause)
		{
			pauseButton.ShowEnabled(false);
		}
	}
	
	public void ActiveAllButtons()
	{
		mapButton.ShowEnabled(true);
		wardrobeButton.ShowEnabled(true);
		backButton.ShowEnabled(true);
		addCoinsButton.ShowEnabled(true);
		addDiamondsButton.ShowEnabled(true);
		pauseButton.ShowEnabled(true);
	}
	
	public void OnlyAllowMapButton()
	{
		InActiveAllButtons(false);
		mapButton.ShowEnabled(true);
	}
	
	//======================================================================================
    // OPEN ALBUM
	//======================================================================================
	public Vector3 GetWardrobeButtonPos()
	{
		// Returns a world position, not a screen position.
		return wardrobeButton.transform.position;	
	}
	
	//======================================================================================
    // Wardrobe Photo Mode
	//======================================================================================
	public void HideHUDForFramingPhoto()
	{
		// The back button bar is hidden only in EventShow. In other scenes it stays, so Back_Btn
		// can still leave Wardrobe photo mode.
		topLeftButtonsBar.gameObject.SetActive(false);
		moneyBarMgr.gameObject.SetActive(false);
		topRightButtonsBar.gameObject.SetActive(false);
		
		if(NavModule.Instance().currentScene == NavModule.SceneType.EventShow)
		{
			backButtonBar.gameObject.SetActive(false);
		}
		eventOverlay.gameObject.SetActive(false);
	}
		
	// take photo
	public void HideForTakingPhoto()
	{
		// Hides only the back button object, not its bar; ShowForTakingPhoto brings it back only
		// in the Wardrobe scene.
		backButton.gameObject.SetActive(false);
	}
	
	public void ShowForTakingPhoto()
	{
		if(NavModule.Instance().currentScene == NavModule.SceneType.Wardrobe)
		{
			backButton.gameObject.SetActive(true);
		}
	}
	
	// HUD
	public void ShowHUDAfterPhoto()
	{
		// Reactivates every bar unconditionally, including the back button bar in scenes where
		// ConfigureForScene hid it.
		topLeftButtonsBar.gameObject.SetActive(true);
		backButtonBar.gameObject.SetActive(true);
		moneyBarMgr.gameObject.SetActive(true);
		topRightButtonsBar.gameObject.SetActive(true);
		eventOverlay.gameObject.SetActive(true);
	}
	
	//======================================================================================
    // Album Edit
	//======================================================================================
	public void ToggleBackButtonInAlbumEdit(bool show)
	{
		if(show)
		{
			backButtonBar.gameObject.SetActive(true);
		}
		else
		{
			backButtonBar.gameObject.SetActive(false);	
		}
	}
	
	//======================================================================================
    // EVENT POPUP
	//======================================================================================
	//ev2 add new tab and tell it to update
	public void UpdateEventTabs()
	{
		eventOverlayMgr.UpdateEventTabs();
	}
	
    // popup a "new event" popup box
	public void ShowPopupForEventTask(EventTask eventTask)
	{
		// The invite is recorded as seen with PlayerModule before the popup is shown.
		PlayerModule.Instance().UserSeesInviteForEventTask(eventTask);
		eventOverlayMgr.ShowInvitePopupForEventTask(eventTask);
	}
	
	// popup a timeup popup for current event
	public void ShowTimeUpPopupForEventTask(EventTask eventTask)
	{
		// only show if the event overlays are visible (if the user reloads this class may not be ready yet)
		if(eventOverlayMgr.gameObject.activeInHierarchy)
		{
			eventOverlayMgr.ShowTimeUpPopupForEventTask(eventTask);
		}
		else
		{
			// When no time-up popup can be shown, the tabs are still refreshed.
			Debug.Log("Not showing time up, event overlay is not active");
			eventOverlayMgr.UpdateEventTabs();
		}
	}
	
	// add an event therefore a new event tab is created
    public void AddTabForEvent(EventTask eventTask)
    {
		eventOverlayMgr.AddEventTab(eventTask);
    }
	
    // return the position of tabs so new tabs can add if needed/wanted
	public Vector2 GetTabHolderPos()
	{
		// in this instance it's returning the tab rather than the holder, we want to create them INSIDE
		// the holder so the organisation is recognisable. An inconsistancy, but intentionally good at the moment.
		Vector2 tabHolderPos = eventOverlayMgr.tabsOnScreenPos;
		// Moves the reported point 96 units right of tabsOnScreenPos, so (10, 50) becomes (106,
		// 50).
		tabHolderPos = new Vector2(tabHolderPos.x + 96, tabHolderPos.y);
		return tabHolderPos;
	}
	
    // Open Button Pressed
	public void OpenEventSideBar()
	{
		eventOverlayMgr.ShowTabs();	
	}
	
    // if too many stars
	public void ShowEventNotWearingEnoughPopup()
	{
		eventOverlayMgr.ShowEventNotWearingEnoughPopup();
	}
	
	public void ShowAllEventsDonePopup()
	{
		eventOverlayMgr.ShowAllEventsDonePopup();		
	}
	
	//======================================================================================
    // PAUSE / SETTINGS / LANGUAGE
	//======================================================================================
	public void ShowPauseSettingsScreen(bool fromGame)
	{
		// fromGame is passed to the screen's SetupScreen.
		SetIsShowingPopup(true, pauseSettingsScreen.gameObject);
		GamePaused(true);
		
		pauseSettingsScreenType = PauseScreen_Type.Settings;
		pauseSettingsScreen.gameObject.SetActive(true);
		pauseSettingsScreen.SetupScreen(fromGame);
	}
	
	public void HidePauseSettingsScreen()
	{
		SetIsShowingPopup(false);
		GamePaused(false);
		pauseSettingsScreen.gameObject.SetActive(false);
	}
	
	// LANGUAGE SCREEN
	public void ShowLanguageScreen()
	{
		// Hiding settings unpauses and clears the flag, so the next two calls pause again and
		// raise the flag with the language screen as the popup.
		HidePauseSettingsScreen();
		GamePaused(true);
		SetIsShowingPopup(true, languageScreen.gameObject);
		
		pauseSettingsScreenType = PauseScreen_Type.Language;
		pauseSettingsScreen.gameObject.SetActive(false);
		languageScreen.gameObject.SetActive(true);
		languageScreen.Setup();
	}
	
	public void HideLanguageScreen()
	{
		// Returns to the settings screen without changing the flag or timeScale, so the game stays
		// paused behind it.
		pauseSettingsScreenType = PauseScreen_Type.Settings;
		pauseSettingsScreen.gameObject.SetActive(true);
		languageScreen.gameObject.SetActive(false);
	}
	
	// CREDITS
	public void ShowCreditsScreen()
	{
		// Same sequence as ShowLanguageScreen: settings are closed, then the pause and popup flag
		// are set again for the credits screen.
		HidePauseSettingsScreen();
		GamePaused(true);
		SetIsShowingPopup(true, creditsScreen.gameObject);
		
		pauseSettingsScreenType = PauseScreen_Type.Credits;
		pauseSettingsScreen.gameObject.SetActive(false);
		creditsScreen.gameObject.SetActive(true);
		creditsScreen.Setup();
	}
	
	public void HideCreditsScreen()
	{
		pauseSettingsScreenType = PauseScreen_Type.Settings;
		pauseSettingsScreen.gameObject.SetActive(true);
		creditsScreen.gameObject.SetActive(false);
	}
	
	private void BackFromPauseScreen()
	{
		// From Settings this closes the whole pause flow. From Language or Credits it returns to
		// Settings.
		switch(pauseSettingsScreenType)
		{
			case PauseScreen_Type.Settings:
				HidePauseSettingsScreen();
				break;
				
			case PauseScreen_Type.Language:
				HideLanguageScreen();
				break;
				
			case PauseScreen_Type.Credits:
				HideCreditsScreen();
				break;
		}
	}
	
	//======================================================================================
    // TUTORIAL
	//======================================================================================
	public void TutorialHighlightMap()
	{
		// make sure the button is showing
		mapButton.ShowEnabled(true);
		
		// highlight the correct button
		tutorialHighlight.StartWithCircleRadius(35, mapButton.transform);
		// The highlight circles the map button with radius 35.
		tutorialHighlight.gameObject.SetActive(true);
	}
	
	public void TutorialHighlightWardrobe()
	{
		// make sure the button is showing
		wardrobeButton.ShowEnabled(true);
		
		// highlight the correct button
		tutorialHighlight.StartWithCircleRadius(35, wardrobeButton.transform);
	}
	
	//======================================================================================
    // TOUCHES
	//======================================================================================
	private void CoinsPlus_Btn()
	{
		// Each tap handler returns early while a popup is showing, so a second popup cannot open
		// over the first.
		if(CheckIsShowingPopup() == true)
			return;
		
		ShowCoinsStorePopup(0);
	}
	
	private void DiamondsPlus_Btn()
	{
		if(CheckIsShowingPopup() == true)
			return;
		
		ShowCoinsStorePopup(1);
	}
	
	private void Settings_Btn()
	{
		if(CheckIsShowingPopup() == true)
			return;
			
		// An interstitial ad is requested only for players with no in-app purchase, and only when
		// a FrameworkRunner instance exists.
		ShowPauseSettingsScreen(true);
		
		// show interstitial ad if not subscribed
		if(PlayerModule.Instance().HasMadeIAP() == false)
		{
			if(FrameworkRunner.Instance != null)
			{
				FrameworkRunner.Instance.RequestInterstitalAd();
			}
		}
	}
	private void Map_Btn()
	{
		// Each stage check below reads the stage again after the previous one may have advanced
		// it, so a single tap can complete more than one stage if they follow each other.
		if(CheckIsShowingPopup() == true)
			return;
		
		// highlight map, tap on shoe
		if(TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Starting_Salon_MapHighlight)
		{
			TutorialModule.Instance().TutorialActionCompleted();
			// At this stage the tap completes the step and shows the name popup without going to
			// the map.
			ShopManager.Instance.ShowTutorialNamePopup();
			return;
		}
		
		// highlight map, next highlight home
		if(TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Starting_Wardrobe_MapHighlight)
		{
			TutorialModule.Instance().TutorialActionCompleted();
		}
		
		// highlight map, next highlight home
		if(TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Starting_Wardrobe_MapHighlightNew)
		{
			TutorialModule.Instance().TutorialActionCompleted();
		}
		
		if(TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.MiniGame_Store_MapHighlight)
		{
			// close branch
			TutorialModule.Instance().TutorialActionCompleted();
		}
		
		NavModule.Instance().GoToScene(NavModule.SceneType.Map);
	}
	private void Wardrobe_Btn()
	{
		if(CheckIsShowingPopup() == true)
			return;
		
		// The scene change is requested before the tutorial checks, and each check reads the stage
		// after the previous one may have advanced it.
		NavModule.Instance().GoToScene(NavModule.SceneType.Wardrobe);
		
		// highlight map
		if(TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Starting_Map_HomeHighlight)
		{
			TutorialModule.Instance().TutorialActionCompleted();
		}
		
		if(TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Starting_Boho_WardrobeHighlight)
		{
			TutorialModule.Instance().TutorialActionCompleted();
		}
		
		if(TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Events_Store_WardrobeHighlight)
		{
			TutorialModule.Instance().TutorialActionCompleted();
		}
	}
	
	private void Back_Btn()
	{
		Debug.Log("SharedHUD Back_Btn pauseScreenType:"+pauseSettingsScreenType+" showingpopup:"+CheckIsShowingPopup());
		
		// In Wardrobe photo mode, Back restores the HUD and leaves photo mode instead of going to
		// the last scene.
		if(NavModule.Instance().currentScene == NavModule.SceneType.Wardrobe && WardrobeRoom.Instance.inPhotoMode)
		{
			ShowHUDAfterPhoto();
			WardrobeRoom.Instance.ExitPhotoMode();
			
		}
		else
		{
			NavModule.Instance().GoToLastScene();
		}
	
	}
	
	
	//======================================================================================
    // LOCALISATION
	//======================================================================================
	public void Relocalise()
	{
		// Only the pause settings screen and the event overlay are relocalised here.
		pauseSettingsScreen.Relocalise();
		eventOverlayMgr.Relocalise();
	}
	
	//======================================================================================
    // PAUSE / UNPAUSE
	//======================================================================================
	public void Pause()
	{
		GamePaused(true);
	}
	
	public void Unpause()
	{
		GamePaused(false);
	}
	
	/// <summary>
	/// Pauses do not nest: any single unpause sets timeScale to 1, however many pauses came before.
	/// </summary>
	private void GamePaused(bool isPaused)
	{
		if(isPaused == true)		
		{
			Time.timeScale = 0;
		}
		else
		{
			Time.timeScale = 1;
		}
	}
}
