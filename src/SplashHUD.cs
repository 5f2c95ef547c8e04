/*
 * Drives the splash screen. On start it lays out the buttons, shows continue and change-profile
 * when a last-played profile exists or new game when none does, and holds a loading view with the
 * HUD popup flag set while the framework fetches settings. FinishedSettingsLoad clears that state
 * once, and for players who have made no purchase it requests an interstitial a second later.
 * Every button except the parents-popup close does nothing while the HUD flag is set, which also
 * blocks input during loading.
 */
using UnityEngine;

public class SplashHUD : MonoBehaviour 
{
	public GameObject continueButton;
	public GameObject changeProfileButton;
	public GameObject newGameButton;
	

	public tk2dTextMesh currentProfileTextMesh;
	public tk2dTextMesh currentProfileShadowTextMesh;
	
	public ParentsPopup parentsInfoPopup;
	
	public Transform logosTrans;
	
	public Transform facebookButton;
	public Transform parentsButton;
	public Transform moreGamesButton;
	public Transform settingsButton;


	/// <summary>
	/// Set in Awake, so it refers to the splash HUD that woke most recently.
	/// </summary>
	public static SplashHUD Instance {get; private set;}

	// private
	private int lastProfileID;
	private bool settingsLoadFinished;
	
	void Awake()
	{
		Instance = this;
		PositionForScreen();
		ScaleForDevice();
		
		// Marks the splash scene as current in Awake, before any Start runs.
		NavModule.Instance().currentScene = NavModule.SceneType.Splash;
	}

	void Start()
	{
		Localiser.DoTextLocalisations(gameObject);
		
		Setup();
	
		// show a loading screen, which will be hidden in FinishedSettingsLoad when settings are all loaded
		WorldModule.Instance().currentHUDManager.SetIsShowingPopup(true);
		
		UtilityFunctions.ShowActivityView();

		bool initialized = false;

		if (FrameworkRunner.Instance != null){
			Debug.Log("SplashStart about to initialise framework");
			initialized = FrameworkRunner.Instance.InitializeFramework();
		}
			
		// A false result, as on a repeat initialisation when this scene is shown again or with no
		// SDK instance, clears the loading view at once instead of waiting for the fallback.
		if (!initialized){
			FinishedSettingsLoad();
		}
		else{
		    // if SPIL doesn't return in a while, hide the loading screen anyway
			Invoke("FinishedSettingsLoad", 10.0f); 
		}
			
	}
	
	void Update()
	{
		// Layout and scale are redone every frame, so they follow changes in resolution or
		// orientation.
		PositionForScreen();
		ScaleForDevice();
	}

	#region Screen Position
	private void PositionForScreen()
	{
		// Screen points become world positions through the main camera; only x and y are used and
		// each object keeps its own z. The top row sits at 19/20 of the height, with x at 1/8,
		// 3/8, 5/8 and 7/8 of the width, the centres of four equal columns: 80, 240, 400 and 560
		// pixels on a 640-wide screen.
		Vector2 worldPos;
		
		// facebook button
		worldPos = Camera.main.ScreenToWorldPoint(new Vector3((1.0f/8.0f)*Screen.width, (19.0f/20.0f)*Screen.height));
		facebookButton.position = new Vector3(worldPos.x, worldPos.y, facebookButton.position.z);
		
		// more games
		worldPos = Camera.main.ScreenToWorldPoint(new Vector3((3.0f/8.0f)*Screen.width, (19.0f/20.0f)*Screen.height));
		moreGamesButton.position = new Vector3(worldPos.x, worldPos.y, moreGamesButton.position.z);
		
		// parents button
		worldPos = Camera.main.ScreenToWorldPoint(new Vector3((5.0f/8.0f)*Screen.width, (19.0f/20.0f)*Screen.height));
		parentsButton.position = new Vector3(worldPos.x, worldPos.y, parentsButton.position.z);
	
		// settings
		worldPos = Camera.main.ScreenToWorldPoint(new Vector3((7.0f/8.0f)*Screen.width, (19.0f/20.0f)*Screen.height));
		settingsButton.position = new Vector3(worldPos.x, worldPos.y, settingsButton.position.z);
		
		// continue button - same x y as new game button
		worldPos = Camera.main.ScreenToWorldPoint(new Vector3((1.0f/2.0f)*Screen.width, 0.43f*Screen.height));
		// Continue and new game share one spot; Setup shows exactly one of them.
		continueButton.transform.position = new Vector3(worldPos.x, worldPos.y, continueButton.transform.position.z);
		
		// new game button
		worldPos = Camera.main.ScreenToWorldPoint(new Vector3((1.0f/2.0f)*Screen.width, 0.43f*Screen.height));
		newGameButton.transform.position = new Vector3(worldPos.x, worldPos.y, newGameButton.transform.position.z);

		// current profile textmesh
		worldPos = Camera.main.ScreenToWorldPoint(new Vector3((1.0f/2.0f)*Screen.width, 0.24f*Screen.height));
		currentProfileTextMesh.transform.position = new Vector3(worldPos.x, worldPos.y, currentProfileTextMesh.transform.position.z);
		
		// change profile - below the current profile textmesh
		worldPos = Camera.main.ScreenToWorldPoint(new Vector3((1.0f/2.0f)*Screen.width, 0.14f*Screen.height));
		changeProfileButton.transform.position = new Vector3(worldPos.x, worldPos.y, changeProfileButton.transform.position.z);
	}

	private void ScaleForDevice()
	{
		float scaler = ResolutionHelper.ScaleUpWide(1.130f);
		logosTrans.localScale = new Vector3( scaler, scaler, 1);
	}

	public void Relocalise()
	{
		// update all text after language change
		Localiser.DoTextLocalisations(parentsInfoPopup.gameObject);
		Localiser.DoTextLocalisations(moreGamesButton.gameObject);
		Localiser.DoTextLocalisations(parentsButton.gameObject);
		Localiser.DoTextLocalisations(changeProfileButton.gameObject);
	}
	#endregion
	
	private void Setup()
	{
		// start with parents popup off and profile etc. buttons
		parentsInfoPopup.gameObject.SetActive(false);
		
		// get the last profile played, if there is one
		lastProfileID = SaveModule.LoadLastPlayedProfileID();
		// A negative id from SaveModule means no profile has been played; zero or more is a
		// profile index.
		if (lastProfileID >= 0)
		{
			// there is a profile
			UpdateCurrentProfileTextMesh(lastProfileID);
			
			// show profile buttons
			continueButton.SetActive(true);
			changeProfileButton.SetActive(true);
			currentProfileTextMesh.gameObject.SetActive(true);
			
			// hide new game button
			newGameButton.SetActive(false);
		}
		else
		{
			// no profile
			// hide profile buttons
			continueButton.SetActive(false);
			changeProfileButton.SetActive(false);
			currentProfileTextMesh.gameObject.SetActive(false);
			
			// show new game button
			newGameButton.SetActive(true);
		}
	}

	public void FinishedSettingsLoad()
	{
		// hide the loading screen
		Debug.Log ("Splash screen FinishedSettingsLoad");
		// The settings callback and the 10-second fallback both end here; only the first one acts.
		if (settingsLoadFinished) { return; }
		settingsLoadFinished = true;
		UtilityFunctions.HideActivityView();
		WorldModule.Instance().currentHUDManager.SetIsShowingPopup(false);
	    
		// Players who have made an in-app purchase get no splash ad; for the others the
		// interstitial is requested one second after the loading view hides.
		if (!PlayerModule.Instance().HasMadeIAP())
		{
			Invoke ("ShowSplashAd", 1.0f);
		}
	}

	void ShowSplashAd(){
		if (FrameworkRunner.Instance != null){
			FrameworkRunner.Instance.RequestInterstitalAd();
		}
	}
	
	private void UpdateCurrentProfileTextMesh(int profileID)
	{
		string profileName = SaveModule.LoadNameForIndex(profileID);
		currentProfileTextMesh.text = profileName;
		currentProfileTextMesh.Commit();
		
		currentProfileShadowTextMesh.text = profileName;
		currentProfileShadowTextMesh.Commit();
	}
	
	
	private void ContinueGame()
	{
		// Uses the id read in Setup, so it continues the profile whose name is on screen.
		PlayerModule.Instance().ContinueGameForProfileIndex(lastProfileID);
	}
	
	private void NewGame()
	{
		string newPlayerName = Language.Get("NEW_PLAYER_NAME");
		// The new player is created in slot 0 with the localised default name and then continued,
		// so a new game always uses profile 0.
		PlayerModule.Instance().CreatePlayer(0, newPlayerName, true);
	    PlayerModule.Instance().ContinueGameForProfileIndex(0);
	}

	private void ShowParentsPopup()
	{
		// Setting the HUD popup flag blocks the other splash buttons while the popup is open.
		WorldModule.Instance().currentHUDManager.SetIsShowingPopup(true, parentsInfoPopup.gameObject );
		parentsInfoPopup.gameObject.SetActive(true);
		// Reset runs after activation, so the scroll position, limits and underline are set again
		// each time the popup opens.
		parentsInfoPopup.Reset();
	}

	public void HideParentsPopup()
	{
		WorldModule.Instance().currentHUDManager.SetIsShowingPopup(false);
		parentsInfoPopup.gameObject.SetActive(false);
	}
	

 	#region button actions
	 
	 private void Change_Profiles_Btn () 
	 {
		if (WorldModule.Instance().currentHUDManager.CheckIsShowingPopup()) { return; }
		
		NavModule.Instance().GoToScene(NavModule.SceneType.Profile);
	 }
	
	 private void Settings_Btn () 
	 {
		if (WorldModule.Instance().currentHUDManager.CheckIsShowingPopup()) { return; }

	 	WorldModule.Instance().currentHUDManager.ShowPauseSettingsScreen(false);
	 } 
	
	 private void ContinueGame_Btn () 
	 {
		 if (WorldModule.Instance().currentHUDManager.CheckIsShowingPopup()) { return; }

		 WorldModule.Instance().currentHUDManager.ShowLoading();
		 // The game continues 0.1 s after the loading view is requested; Invoke finds ContinueGame
		 // by name, so renaming it breaks the call without a compile error.
		 Invoke("ContinueGame", 0.1f);
	 } 

	private void NewGame_Btn () 
	{
		if (WorldModule.Instance().currentHUDManager.CheckIsShowingPopup()) { return; }

		WorldModule.Instance().currentHUDManager.ShowLoading();
		Invoke("NewGame", 0.1f);
	} 

	 private void Parents_Btn () 
	 {
		if (WorldModule.Instance().currentHUDManager.CheckIsShowingPopup()) { return; }

		ShowParentsPopup();
	} 
	 
	 private void ParentsClose_Btn () 
	 {
		// There is no popup check here: the flag is set while this popup shows, so a check would
		// keep the popup from ever closing.
		HideParentsPopup();
	} 

	 private void MoreGames_Btn () 
	 {
		if (WorldModule.Instance().currentHUDManager.CheckIsShowingPopup()) { return; }

		if (FrameworkRunner.Instance != null){
			FrameworkRunner.Instance.ShowMoreGames();
		}
	} 

	 private void Facebook_Btn () 
	 {
		if (WorldModule.Instance().currentHUDManager.CheckIsShowingPopup()) { return; }

		Application.OpenURL("https://www.facebook.com/ShopaholicWorld");
	} 
	#endregion
	
}
