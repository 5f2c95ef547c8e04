/*
 * Wraps the ad, tracking and remote-settings SDK in one object that lives across scenes and is
 * reached through the static Instance. InitializeFramework configures and starts the SDK once and
 * registers this object for app-settings and ad callbacks. Every ad and tracking entry point
 * returns without doing anything until that has succeeded. Loaded app settings are handed to
 * GameBalancing, while most other callbacks only log what they receive.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Spil;
using LitJson;

public class FrameworkRunner : MonoBehaviour, SpilAppSettingsListener, SpilAdsListener,SpilInGameAdsListener, SpilABTestListener, SpilTrackingExtendedListener 
{
	private SpilUnity spilUnityInstance;
	private bool isInitialised;
	/// <summary>
	/// Set in Awake and cleared on quit, so Instance is null before this object wakes and after the
	/// application quits; callers such as SplashHUD check for that.
	/// </summary>
	private static FrameworkRunner instance;

	public static FrameworkRunner Instance {
		get { return instance; }
	}

	public void Awake() {
		instance = this;
		// Keeps the runner and its isInitialised flag alive across scene loads.
		GameObject.DontDestroyOnLoad(gameObject);
	}

	public void OnApplicationQuit() {
		instance = null;
	}

	/// <summary>
	/// Returns true only on the call that actually starts the SDK; a repeat call or a missing
	/// SpilUnity instance returns false, which SplashHUD takes as the signal to hide its loading
	/// view at once.
	/// </summary>
	public bool InitializeFramework()
	{
	    Debug.Log("FWR: starting initialization");
		if (isInitialised){
			Debug.Log("FWR: already initialised!");
			return false;
		}
        
        spilUnityInstance = SpilUnity.Instance;

		#region settings
		SpilSettings settings = new SpilSettings();

		// Environment key Can be PRODUCTION, TEST or DEVELOPMENT. This can also be changed with SpilUnity.SetEnvironment.
		settings.SG_ENVIRONMENT_KEY = Enviroment.TEST;

		// Poll time, Affects the poll time which is a client device request for information of the life centers. 
		// You can also manually call the API with SpilApi.ReloadLifeCenter and with a custom interval time. 
		settings.SG_APP_SETTINGS_POLL_TIME_KEY = 100;
        
		// Custom Settings for app store or demo environment.
		settings.SG_ENVIRONMENT_SETTINGS_URL_GET = "http://192.168.98.170/demo.php?token=tok&app=id";
        
		// You can tag the user with your own value. If you don't have a value simply leave it as a default value. Input tracking id format UserId|GoogleTrackingId|GuId
		settings.SG_TRACKING_ID_KEY = "YOUR_USER_ID|YOUR_GOOGLE_TRACKING_ID|-";

        // The ID of the store.
		if (GameBalancing.Instance().isGooglePlay)
		{
			// Google Play builds report the Google store; every other build reports the Apple
			// store.
			settings.SG_STORE_ID = Store.GOOGLE;
		}
		else{
			settings.SG_STORE_ID = Store.APPLE;
		}
		#endregion
		
		if (spilUnityInstance != null){
			spilUnityInstance.Initialize("YOUR_PRODUCT_ID", "YOUR_APP_KEY", settings);
		}
		else{
			Debug.Log("SpilUnity Instance is null");
			return false; 
		}

		// The flag is set only after Initialize, so the null-instance return above leaves the
		// runner uninitialised and a later call can try again.
		isInitialised = true;
		Debug.Log("FWR: initialized!");

		// Only the app-settings and ad listeners are registered here; the in-game ad listener is
		// supplied with each request in RequestInGameAd.
		spilUnityInstance.SetAppSettingsListener(this);
		spilUnityInstance.SetAdsListener(this);

		return true;
		
	}

	#region AdPlatform integration
	public void ShowMoreGames(){
		Debug.Log ("FWR: ShowMoreGames (" + isInitialised + ")"); 
		if(!isInitialised){return;}

		if (spilUnityInstance == null) { Debug.Log ("spilUnityInstance is NULL"); return; }
		
		spilUnityInstance.AdsShowMoreGames();
	}

	/// <summary>
	/// The caller's listener is passed to SetInGameAdListener right before a portrait in-game asset
	/// is requested, so the load or failure for that request goes to that caller.
	/// </summary>
	public void RequestInGameAd(SpilInGameAdsListener listener)
	{
	    Debug.Log("FWR: RequestInGameAd (" + isInitialised + ")");
		if (!isInitialised){ return; }

	    if (spilUnityInstance == null) { Debug.Log("spilUnityInstance is NULL"); return; }

	    spilUnityInstance.SetInGameAdListener(listener);

		spilUnityInstance.AdsRequestIngameAsset(Orientation.PORTRAIT);
	}
  
    public void RequestInterstitalAd()
	{
		Debug.Log ("FWR: RequestInterstitalAd (" + isInitialised + ")");
		if (!isInitialised){ return; }

		if (spilUnityInstance == null) { Debug.Log("spilUnityInstance is NULL"); return; }
		
		spilUnityInstance.AdsNextInterstitial();
	}
	
	#endregion
	
	

	#region tracking integration
	 public void TrackEvent(string name){
		TrackEvent(name, false, null);
	}
	public void TrackEvent(string name, bool timed){
		TrackEvent(name, timed, null);
	}
	/// <summary>
	/// Without parameters the event goes to the plain tracking calls, otherwise to the
	/// WithParameters variants. A true timed flag ends a timed event rather than starting one, so
	/// it pairs with an earlier TrackStartTimedEvent of the same name.
	/// </summary>
	public void TrackEvent(string name, bool timed, Dictionary<string,string> paramsDict){

		Debug.Log("FWR: TrackEvent (initialised:" + isInitialised + "), name:" + name + ", timed:" + timed);
		
		if (!isInitialised){ return; }

		if (spilUnityInstance == null) { Debug.Log("spilUnityInstance is NULL"); return; }
        
		if (paramsDict == null){
			if (timed){
				spilUnityInstance.TrackEndTimedEvent(name);
			}
			else{
				spilUnityInstance.TrackEvent(name);
			}
		}
		else{

			foreach(KeyValuePair<String,String> ele in paramsDict){
			}

			if (timed){
				spilUnityInstance.TrackEndTimedEventWithParameters(name, paramsDict);
			}
			else{
				spilUnityInstance.TrackEventWithParameters(name, paramsDict);
			}
		}
	}

	public void TrackStartTimedEvent(string name)
	{
        Debug.Log ("FWR: TrackStartTimedEvent (initialised:" + isInitialised + "), name:" + name);

		if (!isInitialised){ return; }
		
		if (spilUnityInstance == null) { Debug.Log("spilUnityInstance is NULL"); return; }

		spilUnityInstance.TrackTimedEvent (name);
	}

	public void TrackError(string eventStr, string errorStr)
	{
		if (!isInitialised){ return; }

		if (spilUnityInstance == null) { Debug.Log("spilUnityInstance is NULL"); return; }

		// The error text is also wrapped in a new Exception for the SDK call's third argument; the
		// exception is created here and never thrown.
		Exception ex = new Exception(errorStr);
		spilUnityInstance.TrackError(eventStr, errorStr, ex);
	}
	#endregion
	
	

	#region AppSettingsListener interface
    /// <summary>
    /// The whole settings payload goes to GameBalancing.ParseDaltavikData; the logged Count is its
    /// number of top-level entries.
    /// </summary>
    public void AppSettingsDidLoad(JsonData data)
	{
	    Debug.Log("FWR: AppSettingsDidLoad " + data.Count + " settings");
		GameBalancing.Instance().ParseDaltavikData(data);
	}
	
	public void AppSettingsDidFailWithError(String error)
	{
		UtilityFunctions.LogError("FWR", "AppSettingsDidFailWithError: '" + error + "'");
	}

	public void AppSettingsDidStartDownload()
	{
		Debug.Log("FWR: AppSettingsDidStartDownload");
	}
	#endregion
	

	#region AdListener interface
	public void AdDidStart()
	{
		Debug.Log("FWR: AdDidStart");
	}
	
	public void AdDidFailToStart(String error)
	{
		UtilityFunctions.LogError("FWR", "AdDidFailToStart: '" + error + "'");
	}
	
	public void AdWillAppear()
	{
		Debug.Log("FWR: AdDidStart");
	}
	
	public void AdDidAppear()
	{
		Debug.Log("FWR: AdDidStart");
	}
	
    public void AdDidFailToAppear(String error)
	{
		UtilityFunctions.LogError("FWR", "AdDidFailToStart: '" + error + "'"); 
	} 
	
	public void AdPopupDidDismiss()
	{
		Debug.Log("FWR: AdDidStart");
	} 
    #endregion

	#region InGameAdListener Interface
	public void AdDidLoadIngameAsset(GameObject billboard)
	{
		Debug.Log("FWR: AdDidLoadIngameAsset: '" + billboard.name + "'");
		
	}

	public void AdDidFailIngameAsset(String error)
	{
		UtilityFunctions.LogError("FWR", "FWR: AdDidFailIngameAsset: '" + error + "'");

	}
	#endregion

	#region More games screen callbacks
	public void AdMoreGamesWillAppear()
	{
		Debug.Log("FWR: AdMoreGamesWillAppear");
	}
	
	public void AdMoreGamesDidAppear()
	{
		Debug.Log("FWR: AdMoreGamesDidAppear");
	}
	
	public void AdMoreGamesDidFailToAppear(String error)
	{
		UtilityFunctions.LogError("FWR", "AdMoreGamesDidFailToAppear: '" + error + "'");
	}
	
	public void AdMoreGamesDidDismiss()
	{
        Debug.Log("FWR: AdMoreGamesDidDismiss");
	}
	#endregion
	
    // AB testing interface
    public void ABTestSessionDidStart() {
		// When a test session starts, the diffs for the experiment id below are requested; they
		// arrive later in ABTestSessionDiffReceived.
		Debug.Log("FWR: ABTestSessionDidStart");
      
	   	/*
         Write the experiments that you wish to participate in 
         below - these experiments ids will be expected in 
         the ABTestSessionDiffReceived callback.
		*/
        spilUnityInstance.ABTestGetTestDiffForUser("B065BD21CC401");
    }
 
    public void ABTestSessionDidEnd() {
		Debug.Log("FWR: ABTestSessionDidEnd"); 
    }
 
	/// <summary>
	/// Expects an array of entries, each with a string uid and a diff object whose keys map to
	/// objects holding string new and old values. Every pair is only logged and nothing is applied;
	/// an empty array returns at once.
	/// </summary>
	public void ABTestSessionDiffReceived(JsonData diffs){
		Debug.Log("FWR: ABTestSessionDiffReceived: " + diffs.Count + " diffs"); 

		if (diffs.Count == 0) {
			return;
		}

		for (int i=0, il=diffs.Count; i<il; i++) {
			JsonData ele = diffs[i];
			// The LitJson string casts throw when a value is not a JSON string, so one malformed
			// entry ends the whole loop.
			string uid = (string)ele["uid"]; 

			IDictionary diffDict = ele["diff"];
			foreach(string key in diffDict.Keys){
				string newVal = (string)ele["diff"][key]["new"]; 
				string oldVal = (string)ele["diff"][key]["old"]; 
				Debug.Log(uid + " " +  newVal + " vs " + oldVal); 
			}
		}
    }


	// Spil Tracking Extended

	public void TrackExtendedDidStart(){
		Debug.Log("FWR: TrackExtendedDidStart");

		// Gesture tracking for the main screen starts as soon as extended tracking reports that it
		// has started.
		spilUnityInstance.TrackStartGestureScreen("main");  // Can track toyshop here. 
	}
	
	public void TrackExtendedDidStop(){
		Debug.Log("FWR: TrackExtendedDidStop");
	}
}
