/*
 * Reads balancing values from a LitJson object into the shared GameBalancing instance and answers
 * lookups for event rules. ParseDaltavikData overwrites only the keys it finds and builds
 * cumulative frequency ranges. It then builds the normal, alarm and timed EventBalancing lists,
 * passing each normal or alarm entry to ParseEventBalancingFromJSon. The lookup methods pick a
 * rule by event index or by timed event name, falling back to the first normal rule. If parsing
 * runs while the splash scene is current, it then tells the splash HUD that settings have loaded.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// Holds balancing values with built-in defaults that ParseDaltavikData overwrites key by key. There
/// is one shared instance, created on the first Instance() call.
/// </summary>
public class GameBalancing {

	// Instance
	private static GameBalancing _instance;
	
	// balancing scripts
	
	// LEVELS //
	// per level balancing for each event type
	public RangeAttribute[] frequencyRanges;
	/// <summary>
	/// This holds at least one entry from construction on, because ParseDaltavikData replaces it
	/// only with a non-empty list. Both fallbacks in FindEventBalancingForEventIndex read its index
	/// 0.
	/// </summary>
	public EventBalancing[] normalEventBalancings;
	/// <summary>
	/// These stay null until parsed, and the lookups treat null or empty as having no rules.
	/// </summary>
	public EventBalancing[] alarmEventBalancings;
	public EventBalancing[] timedEventBalancings;
	
	// GLOBAL //
	// dev settings
	public bool daltavikDevSettings = false;
	public bool createTestPlayer = false;
	public bool settingsCheatButtonsOn = false;
	public bool profileCheatButtonsOn = false;
	public bool skipOpeningTutorial = false;
	public bool ownAllClothes = false;
	public bool everythingInLaundry = false;
	public bool quickLaundry = false;
	public bool playedMiniGame100Times = false;
	public bool quickMiniGame = false;
	public bool allShopsUnlocked = false;
	public bool startRich = false;
	public bool startPoor = false;
	public bool alarmEventsImmediately = false;
	public bool alarmEventsExpireQuick = false;
	public bool alwaysShowTimedEventPopup = false;
	public bool alwaysShowDailyReward = false;
	public bool quickCompleteEvents = false;
	
	// general game balancing
	public int startCoins = 50;
	public int startDiamonds = 16;
	public int tutorialCoinsAwarded = 1150;
	public int ticksBeforeTutorialSwipe = 30; //tink-tick
	public int hoursTillPlayAgainNotification = 72;
	public int allowedAlbumGearPerPage = 10;
	public int allowedNumInPhotoStack = 20;
	public int pagesInAlbum = 10;
	public int simpleEventReward = 4;
	public int alarmEventReward = 6;
	public int dailyRewardCoins = 800;
	public int eventsTopUpLimit = 4;
	public int miniGameDuration = 40;
	/// <summary>
	/// A JSON list replaces these whole default arrays, so their lengths follow the data.
	/// </summary>
	public int[] miniGameCatchShoeScores = new int[] { 3,1,2,3,4,5,8,10,12 };
	public int miniGameShoeMissedScore = -3;
	public float[] miniGameShoeMasses = new float[]{ 0.1f, 0.16f, 0.24f, 0.32f };
	public float miniGameWideBoxFactor = 2.0f;
	public int miniGameBounceMultiplier = 2;
	public int miniGameExtraTimePowerup = 5;
	public int[] iapCoinAmounts = new int[]{ 1000, 8000, 25000 };
	public float laundryHours = 0.25f;
	
	// Google play
	public bool isGooglePlay = true;
	
	// Constructor
	public GameBalancing(){
		// Starts with one Simple rule built from EventBalancing defaults, so lookups have a
		// fallback before any data is parsed.
		normalEventBalancings = new EventBalancing[1];
		normalEventBalancings[0] = new EventBalancing(EventTask.EventTaskType.Simple);
	}
	
	// Instance
    public static GameBalancing Instance(){   	
	    // The instance is created on the first call, and every caller then shares that one object.
	    if(_instance == null){
	    	_instance = new GameBalancing();
	    }
	    return _instance;
	}
	
	public void ParseDaltavikData(JsonData data){
		
		// Reading the object through IDictionary makes a missing key come back as null instead of
		// throwing. Each absent setting therefore keeps its current value.
		System.Collections.IDictionary dict = data;
		
		// General
		if(dict["SimpleEventReward"] != null)
			simpleEventReward = (int)data["SimpleEventReward"];
			
		if(dict["AlarmEventReward"] != null)
			alarmEventReward = (int)data["AlarmEventReward"];	
			
		if(dict["DailyRewardCoins"] != null)
			dailyRewardCoins = (int)data["DailyRewardCoins"];
			
		if(dict["EventsTopUpLimit"] != null)
			eventsTopUpLimit = (int)data["EventsTopUpLimit"];
			
		// Going through the value's text lets both a JSON whole number such as 1 and a fraction
		// such as 0.25 become a float.
		if(dict["LaundryHoursFloat"] != null)
			laundryHours = (float)System.Convert.ToDecimal(data["LaundryHoursFloat"].ToString());
			
		if(dict["IAPCoinAmounts"] != null)
		{
			JsonData amountsData = data["IAPCoinAmounts"];
			iapCoinAmounts = new int[amountsData.Count];
			for (int i=0; i<amountsData.Count; i++)
			{
				iapCoinAmounts[i] = (int)amountsData[i];
			}
		}
		
		// MiniGame
		if(dict["MiniGameDurationSecs"] != null)
			miniGameDuration = (int)data["MiniGameDurationSecs"];
			
		if(dict["MiniGameMissedShoePenalty"] != null)
			miniGameShoeMissedScore = (int)data["MiniGameMissedShoePenalty"];
			
		if(dict["MiniGameWideBoxFactor"] != null)
			miniGameWideBoxFactor = (float)System.Convert.ToDecimal(data["MiniGameWideBoxFactor"].ToString());
			
		if(dict["MiniGameBounceMultiplier"] != null)
			miniGameBounceMultiplier = (int)data["MiniGameBounceMultiplier"];
			
		if(dict["MiniGameExtraTimePowerUp"] != null)
			miniGameExtraTimePowerup = (int)data["MiniGameExtraTimePowerUp"];
			
		if(dict["MiniGameCatchShoeScores"] != null)
		{
			JsonData miniGameScoresData = data["MiniGameCatchShoeScores"];
			miniGameCatchShoeScores = new int[miniGameScoresData.Count];
			for(int i=0; i<miniGameScoresData.Count; i++)
			{
				miniGameCatchShoeScores[i] = (int)miniGameScoresData[i];
			}
		}
		
		if(dict["MiniGameShoeMasses"] != null)
		{
			JsonData massesData = data["MiniGameShoeMasses"];
			miniGameShoeMasses = new float[massesData.Count];
			for(int i=0; i<massesData.Count; i++)
			{
				miniGameShoeMasses[i] = (float)System.Convert.ToDecimal(massesData[i].ToString());
			}
		}

		// Each limit is the upper end of one range, and the limit before it is the lower end,
		// starting at 0. Limits [10, 40, 100] give 0-10, 10-40 and 40-100. These ranges must exist
		// before the event lists below are parsed, because their Frequency values index this
		// array.
		if(dict["FrequencyLimits"] != null)
		{
			Debug.Log("#FREQLIMIT: limts are not null");
			JsonData frequenciesData = data["FrequencyLimits"];
			frequencyRanges = new RangeAttribute[frequenciesData.Count];
			Debug.Log("#FREQLIMIT: frequenciesData.Count:"+frequenciesData.Count);
			for(int i=0; i<frequenciesData.Count; i++)
			{
				int min = (i==0)?0:(int)frequenciesData[i-1];
				int max = (int)frequenciesData[i];
				frequencyRanges[i] = new RangeAttribute(min,max);
				Debug.Log("#FREQLIMIT: "+i+" min "+min+", max:"+max);
			}
		}
		else
		{
			Debug.Log("#FREQLIMIT: limts are null");
		}
		
		// An empty list keeps the default entry, which the lookups fall back to.
		if(dict["NormalEventBalancing"] != null && data["NormalEventBalancing"].Count > 0)
		{
			JsonData balancingData = data["NormalEventBalancing"];
			normalEventBalancings = new EventBalancing[balancingData.Count];
			for(int i=0; i<balancingData.Count; i++)
			{
				normalEventBalancings[i] = ParseEventBalancingFromJSon(balancingData[i],EventTask.EventTaskType.Simple);
			}
		}
		
		// Unlike the normal list, an empty array here does replace the alarm rules. The lookup
		// then treats them as absent and falls back to the first normal rule.
		if(dict["AlarmEventBalancing"] != null)
		{
			JsonData balancingData = data["AlarmEventBalancing"];
			alarmEventBalancings = new EventBalancing[balancingData.Count];
			for(int i=0; i<balancingData.Count; i++)
			{
				alarmEventBalancings[i] = ParseEventBalancingFromJSon(balancingData[i],EventTask.EventTaskType.Alarm);
			}
		}
		
		if(dict["TimedEventBalancing"] != null)
		{
			JsonData balancingData = data["TimedEventBalancing"];
			timedEventBalancings = new EventBalancing[balancingData.Count];
			for(int i=0; i<balancingData.Count; i++)
			{
				// Timed rules are read here instead of in ParseEventBalancingFromJSon. EventName
				// is read without a check, so every entry needs it, while the date and hour fields
				// stay 0 when absent.
				EventBalancing newTimedEventBalancing = new EventBalancing(EventTask.EventTaskType.Timed);
				JsonData currentEventBalancing = balancingData[i];
				System.Collections.IDictionary currentDict = currentEventBalancing;
				
				newTimedEventBalancing.eventName = currentEventBalancing["EventName"].ToString();
				
				if(currentDict["DateYear"] != null)
					newTimedEventBalancing.dateYear = (int)currentEventBalancing["DateYear"];
					
				if(currentDict["DateMonth"] != null)
					newTimedEventBalancing.dateMonth = (int)currentEventBalancing["DateMonth"];
					
				if(currentDict["DateDay"] != null)
					newTimedEventBalancing.dateDay = (int)currentEventBalancing["DateDay"];
					
				if(currentDict["EventOpenHours"] != null)
					newTimedEventBalancing.eventOpenHours = (int)currentEventBalancing["EventOpenHours"];
					
				if(currentDict["StoreOpenHours"] != null)
					newTimedEventBalancing.storeOpenHours = (int)currentEventBalancing["StoreOpenHours"];
				
				timedEventBalancings[i] = newTimedEventBalancing;
			}
		}
	
		// The splash HUD is signalled only when the parse finishes during the splash scene.
		if(NavModule.Instance().currentScene == NavModule.SceneType.Splash)
		{
			SplashHUD.Instance.FinishedSettingsLoad();	
		}
	}
	

	
	/// <summary>
	/// Starts from EventBalancing defaults and overwrites each field whose key is present. From and
	/// To apply only together; a lone one leaves the 1 to 1000 default. The alarm keys are read for
	/// any event type.
	/// </summary>
	public EventBalancing ParseEventBalancingFromJSon(JsonData eventBalancingData, EventTask.EventTaskType eventType){
		
		
		EventBalancing newEventBalancing = new EventBalancing(eventType);
		System.Collections.IDictionary eventBalancingDict = eventBalancingData;
		
		if(eventBalancingDict["From"] != null && eventBalancingDict["To"] != null){
			int eventFrom = (int) eventBalancingData["From"];
			int eventTo = (int) eventBalancingData["To"];
			newEventBalancing.daysPlayedRange = new RangeAttribute(eventFrom,eventTo);
		}
		
		if(eventBalancingDict["DressCodeAmount"] != null){
			newEventBalancing.dressCodeAmount = (int) eventBalancingData["DressCodeAmount"];
		}
		
		if(eventBalancingDict["Frequency"] != null){
			int freqIndex = (int) eventBalancingData["Frequency"];
			// Frequency is an index into frequencyRanges, so FrequencyLimits must already be
			// parsed and the index must be below its length. The range object is shared with the
			// array, not copied.
			newEventBalancing.frequencyRange = frequencyRanges[freqIndex];
		}
		
		if(eventBalancingDict["Laundry"] != null){
			newEventBalancing.useLaundry = (bool) eventBalancingData["Laundry"];
		}
		
		if(eventBalancingDict["OnlyUse"] != null){
			// OnlyUse
			JsonData onlyUseData = eventBalancingData["OnlyUse"];
			newEventBalancing.onlyUseTags = new Item.ItemTag[onlyUseData.Count];
			for(int i=0; i<onlyUseData.Count; i++){
				// Tags arrive as integers and are cast to the enum, so 2 becomes the ItemTag whose
				// numeric value is 2.
				int tagIndex = (int) onlyUseData[i];
				newEventBalancing.onlyUseTags[i] = (Item.ItemTag)tagIndex;
			}
		}
		
		
		if(eventBalancingDict["ActivateMinsMin"] != null && eventBalancingDict["ActivateMinsMax"] != null){
			int min = (int) eventBalancingData["ActivateMinsMin"];
			int max = (int) eventBalancingData["ActivateMinsMax"];
			newEventBalancing.activateMinsRange = new RangeAttribute(min,max);
		}
		
		if(eventBalancingDict["ExpireMins"] != null){
			newEventBalancing.expireMins = (int) eventBalancingData["ExpireMins"];
		}
		
		return newEventBalancing;
	}
	
	
	/// <summary>
	/// Logs every current value, for checking what the parsed data produced.
	/// </summary>
	public void PrintOut(){
		Debug.Log("SimpleEventReward:"+simpleEventReward);
		Debug.Log("AlarmEventReward:"+alarmEventReward);
		Debug.Log("DailyRewardCoins:"+dailyRewardCoins);
		Debug.Log("EventsTopUpLimit:"+eventsTopUpLimit);
		Debug.Log("LaundryHoursFloat:"+laundryHours);
		
		for(int i=0; i<iapCoinAmounts.Length; i++)
		{
			Debug.Log("IAPCoinAmount "+i+":"+iapCoinAmounts[i]);
		}
		
		Debug.Log("MiniGameDurationSecs:"+miniGameDuration);
		Debug.Log("miniGameShoeMissedScore:"+miniGameShoeMissedScore);
		Debug.Log("miniGameWideBoxFactor:"+miniGameWideBoxFactor);
		Debug.Log("miniGameBounceMultiplier:"+miniGameBounceMultiplier);
		Debug.Log("miniGameExtraTimePowerup:"+miniGameExtraTimePowerup);
		
		for(int i=0; i<miniGameCatchShoeScores.Length; i++)
		{
			Debug.Log("MiniGameShoeScore "+i+":"+miniGameCatchShoeScores[i]);
		}
		
		for(int i=0; i<miniGameShoeMasses.Length; i++)
		{
			Debug.Log("MiniGameShoeMass "+i+":"+miniGameShoeMasses[i]);
		}
				
		if(frequencyRanges != null)
		{
			for(int i=0; i<frequencyRanges.Length; i++)
			{
				Debug.Log("frequencyRange "+i+":"+frequencyRanges[i].min+" -> "+frequencyRanges[i].max);
			}	
		}
		else
		{
			Debug.Log("No frequencies found");
		}
		
		if(normalEventBalancings != null)
		{
			Debug.Log("There are "+normalEventBalancings.Length+" normalEventBalancings");
			foreach(EventBalancing eb in normalEventBalancings){
				eb.PrintOut();
			}
		}
		
		if(alarmEventBalancings != null)
		{
			Debug.Log("There are "+alarmEventBalancings.Length+" alarmEventBalancings");
			foreach(EventBalancing eb in alarmEventBalancings){
				eb.PrintOut();
			}
		}
		
		if(timedEventBalancings != null)
		{
			Debug.Log("There are "+timedEventBalancings.Length+" timedEventBalancings");
			foreach(EventBalancing eb in timedEventBalancings){
				eb.PrintOut();
			}
		}
	}
	
	/// <summary>
	/// Alarm requests search the alarm rules, and every other type, Timed included, searches the
	/// normal rules. The first rule whose range contains eventIndex wins, so overlapping ranges are
	/// settled by list order. With no match, or with a null or empty list, the miss is logged and
	/// the first normal rule is returned.
	/// </summary>
	public EventBalancing FindEventBalancingForEventIndex(int eventIndex, EventTask.EventTaskType eventType){
		
		EventBalancing[] eventBalancings = normalEventBalancings;
		
		if(eventType == EventTask.EventTaskType.Alarm){
			eventBalancings = alarmEventBalancings;
		}
		
		if(eventBalancings != null && eventBalancings.Length > 0){
			int ebIndex = 0;
			foreach(EventBalancing eb in eventBalancings)
			{
				if(eb.IsBalancingForEventIndex(eventIndex)){
					return eb;
				}
				ebIndex++;
			}	
								
			UtilityFunctions.LogError("GameBalancing", "Couldn't find event balancing for eventIndex: "+eventIndex+" and type: "+eventType);
			return normalEventBalancings[0];
		}
		else
		{
			if(eventType == EventTask.EventTaskType.Simple)
				UtilityFunctions.LogError("GameBalancing", "NormalEventBalancing array was null or zero");
			else
				Debug.LogWarning("AlarmEventBalancing array was null or zero");
				
			return normalEventBalancings[0];	
		}
	}
	
	/// <summary>
	/// Returns the first timed rule whose name matches exactly. It returns null when none matches
	/// or no timed rules were parsed, so callers must handle null.
	/// </summary>
	public EventBalancing FindTimedEventBalancingForName(string name){
		
		if(timedEventBalancings != null && timedEventBalancings.Length > 0){
			foreach(EventBalancing eb in timedEventBalancings)
			{
				if(eb.eventName == name)
				{
					return eb;	
				}
			}	
								
			UtilityFunctions.LogError("GameBalancing", "Couldn't find TimedEventBalancing for event "+name);
			return null;
		}
		else
		{
			Debug.LogWarning("TimedEventBalancings was null or zero");
			return null;
		}
	}
}
