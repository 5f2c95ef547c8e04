using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// All player state stored here (globally available)
/// </summary>
public class PlayerModule
{
	
	/// <summary>
	/// Created on first use by Instance(); every caller then shares this one object and its lists.
	/// </summary>
	static PlayerModule _instance;
	
	//Core player data
	public string playerName{get;private set;}
	/// <summary>
	/// Profile slot; set by CreatePlayer, LoadPreSelected and LoadPlayer.
	/// </summary>
	public int profileIndex{get;private set;}
	/// <summary>
	/// After a create or load, coins change only through AddCoins, which also saves and updates the
	/// HUD.
	/// </summary>
	public int coins{get; private set;}
	/// <summary>
	/// Changed after load only through AddDiamonds. Items priced in diamonds carry a negative
	/// buyCost.
	/// </summary>
	public int diamonds{get; private set;}
	public int miniGameHighScore{get;private set;}
	/// <summary>
	/// Persisted all-time count; CheatPowerups and the playedMiniGame100Times balancing flag set it
	/// straight to 100.
	/// </summary>
	public int miniGamePlayedCount{get;private set;}
	/// <summary>
	/// Not saved: CreatePlayer and LoadPlayer reset it to 0, so it counts games since the profile
	/// was opened.
	/// </summary>
	public int miniGamePlayedSessionCount{get;private set;}
	/// <summary>
	/// Zero means the intro tutorial is unfinished. UserFinishedTutorial and CheatSkipIntroTutorial
	/// set 1 and test players get 100; ContinueGameForProfileIndex only checks for zero.
	/// </summary>
	public int completedTutorials{get;private set;}
	/// <summary>
	/// Number of events added by the last CheckForDailyTopUps, worked out as the total after top-up
	/// minus the total before.
	/// </summary>
	public int toppedUpEvents{get;private set;}
	
	/// <summary>
	/// Cleared when CheckForDailyTopUps sees a new day; set when a timed event is completed.
	/// </summary>
	public bool completedTimedEventToday{get; private set;}
	/// <summary>
	/// Cleared on a new day; set by UserCompletedEventTask, which reads it first to decide whether
	/// to reschedule notifications.
	/// </summary>
	public bool completedEventToday{get; private set;}
		
	// Number of play sessions, e.g. if day 3 then near end of biject
	public int playDay{get;private set;}
	
	/// <summary>
	/// Added to the real date by GetTodayDaysSinceEpoch and GetTodayDateTime, so raising it makes
	/// later day checks see a later date.
	/// </summary>
	public int cheatAddDays{get;private set;}
	
	//States
	public bool hidingEventTabs;
	/// <summary>
	/// Wardrobe categories stored on the player; nothing in this class assigns it.
	/// </summary>
	public Cupboard.CupboardCategory[] lastWardrobeCategory{get;private set;}
	public float lastWardrobePos{get;private set;}
	public bool justMadePhoto{get;private set;}
	/// <summary>
	/// One slot per day of the month, index Day - 1, so 31 slots cover every month length.
	/// </summary>
	public bool[] dailyRewardsReceivedArray{get;private set;}
	/// <summary>
	/// Month number stored next to the reward array so a change of month can clear it.
	/// </summary>
	public int monthOfLastPlay{get;private set;}

	/// <summary>
	/// Purchase count per coin-store package index. It is loaded once in the constructor and not
	/// reloaded when the profile changes.
	/// </summary>
	public int[] iapsBoughtCounts{get;private set;}
	
	/// <summary>
	/// Loaded once in the constructor, like the IAP counts.
	/// </summary>
	public int coinsStoreEnteredCount{get;private set;}
	
	//Current global objects
	private GamePackage currentGamePackage;
	private Shop currentShop;
	
	
	//Collections
	private ArrayList ownedItems;
	/// <summary>
	/// Scraps on the album pages. ResetArrays clears this list and ownedItems in place, so any
	/// outside reference to them sees the clear too.
	/// </summary>
	public ArrayList albumScraps; //public for overview		
	
	//Should show daily reward?
	private bool shouldShowDailyReward;

	/// <summary>
	/// Reset to 0 on load; nothing else in this class changes it.
	/// </summary>
	public int ticksSinceShowedTutorialTabSwipe;

	/// <summary>
	/// Holds the playDay on which the all-events-done popup was last shown; 0 means it has not been
	/// shown.
	/// </summary>
	public int shownAllEventsPopup {get; private set;}
	/// <summary>
	/// Both CreatePlayer and LoadPlayer reset it to 19.
	/// </summary>
	public float positionOnStreet;
	/// <summary>
	/// When true, CheckShowAllEventsDone shows the popup without the day-spacing test; LoadPlayer
	/// clears it.
	/// </summary>
	public bool forceShowAllEventsDonePopup;
	/// <summary>
	/// Set when the last event is completed and saved, so the quit prompt survives a reload.
	/// </summary>
	public bool quitAfterEventsComplete {get; private set;}
	public int boughtItemsNeededForEventsTutorial { get; private set; }
	/// <summary>
	/// Runs once, from Instance(). It reads the profile-independent counters and creates both lists
	/// empty so later Clear and Add calls have a target.
	/// </summary>
	public PlayerModule ()
	{

		//Defaults
		iapsBoughtCounts = SaveModule.LoadHasMadeIAP();
		coinsStoreEnteredCount = SaveModule.LoadCoinsStoreEnteredCount();
		for (int i=0;i<iapsBoughtCounts.Length;i++) {
		}
		
		
		ownedItems = new ArrayList();
		albumScraps = new ArrayList();
		
		// The test player uses profile 10 with real = false, so CreatePlayer applies the cheat
		// overrides and saves nothing.
		if (GameBalancing.Instance().createTestPlayer)
		{
			CreatePlayer (10, "temp_player", false);
		}
	}
	
	
	/// <summary>
	/// Lazy singleton: the first call constructs the object, which can also build a test player,
	/// and later calls return the same one.
	/// </summary>
	public static PlayerModule Instance()
	{
		if (_instance == null)
		{
			_instance = new PlayerModule();
		}
		
		return _instance;
	}
	
	
	/// <summary>
	/// Empties both collections without replacing them. Create and load call it first so the lists
	/// never mix entries from two profiles.
	/// </summary>
	public void ResetArrays()
	{
		ownedItems.RemoveRange(0, ownedItems.Count);
		albumScraps.RemoveRange(0, albumScraps.Count);
	}
	
	/// <summary>
	/// Loads the profile, resumes tutorial state, then chooses the first scene. A finished tutorial
	/// leads to the map; otherwise the scene comes from the saved tutorial stage.
	/// </summary>
	public void ContinueGameForProfileIndex(int profileIndex)
	{
		// Runs first so that completedTutorials and the world that the tutorial calls below look
		// up belong to this profile.
		LoadPlayer(profileIndex);
		
		//Load (and resume) tutorial-progress immediately (show tutorial first thing)
		TutorialModule.Instance().LoadTutorial();
		TutorialModule.Instance().PushOnResume();
		TutorialModule.Instance().CheckNeedRegressTutorial();
		// The tutorial item is looked up by the ID that LoadTutorial has just restored.
		TutorialModule.Instance().SetTutorialItem(WorldModule.Instance().GetItemWithID(TutorialModule.Instance().tutorialItemID));
		
		//Go to first scene
		if (completedTutorials == 0)
		{
			// Balancing shortcut: grants the tutorial coins, marks the tutorial done and goes
			// straight to the map.
			if (GameBalancing.Instance().skipOpeningTutorial)
			{
				Instance().CheatSkipIntroTutorial();
				NavModule.Instance().GoToScene(NavModule.SceneType.Map);
			}
			else
			{
				// Compares enum values as integers, so this depends on the declaration order of
				// TutorialStage. Stages before the map highlight restart in the salon.
				if ((int)TutorialModule.Instance().currentTutorialStage < (int)TutorialModule.TutorialStage.Starting_Map_HomeHighlight)
				{
					TutorialModule.Instance().ResumeTutorial(TutorialModule.TutorialStage.Starting_Salon_Popup);
					// Shop 12 of package 0 is also where CheckNeedDefaultItems takes the starting
					// skin and eyes from.
					UserVisitedShop(WorldModule.Instance().gamePackages[0].shops[12]);
					NavModule.Instance().GoToScene(NavModule.SceneType.Store);
				}
				else
				{
					NavModule.Instance().GoToScene(TutorialModule.Instance().GetResumeSceneForCurrentStage());
				}
			}
		}
		else
		{
			// The tutorial is already done, so its state is reset before the map opens.
			TutorialModule.Instance().ResetTutorial();
			NavModule.Instance().GoToScene(NavModule.SceneType.Map);
		}
	}
	
	
	/// <summary>
	/// Starts a fresh profile. The lists, world and navigation are reset, then defaults come from
	/// GameBalancing. A real player also gets starter items and is saved; a test player (real
	/// false) gets the cheat overrides and is not saved.
	/// </summary>
	public void CreatePlayer(int profile, string name, bool real)
	{
		Debug.Log("Creating player " + name + ". ProfileIndex: " + profile);
		ResetArrays();
		
		WorldModule.Instance().ResetWorld();
		NavModule.Instance().Reset();
		
		//Core player data
		profileIndex = profile;
		playerName = name;
		// Priority: startRich gives 100000, else startPoor gives 10, else startCoins. A test
		// player is later overwritten to 1000 whatever this chose.
		coins = GameBalancing.Instance().startRich ? 100000 : (GameBalancing.Instance().startPoor ? 10 : GameBalancing.Instance().startCoins);
		diamonds =  GameBalancing.Instance().startRich ? 1000 : GameBalancing.Instance().startDiamonds;
		miniGamePlayedCount = GameBalancing.Instance().playedMiniGame100Times ? 100 : 0;
		miniGameHighScore = 0;
		miniGamePlayedSessionCount = 0;
		positionOnStreet = 19f;
		
		currentGamePackage = null;
		currentShop = null;
		playDay = 0;
		cheatAddDays = 0;
		completedTimedEventToday = false;
		completedEventToday = false;
		completedTutorials = 0;
		shownAllEventsPopup = 0;
		
		//Check cheat states to override actual state
		if (!real)
		{
			// Test players skip the tutorial and get a fixed balance before the optional cheat
			// wardrobes are applied.
			completedTutorials = 100;
			coins = 1000;
			if (GameBalancing.Instance().ownAllClothes)
			{
				CheatOwnAllClothes();
			}
			if (GameBalancing.Instance().everythingInLaundry)
			{
				CheatAllClothesInLaundry();
			}

			playDay = 1;
			// Each non-default package tops up events for day 1 starting from a total of 0.
			// toppedUpEvents is overwritten on each pass and ends up holding the last package's
			// result.
			foreach (GamePackage g in WorldModule.Instance().gamePackages)
			{
				if (g.isDefault)
				{
					continue;
				}
				toppedUpEvents = g.TopupDaysEvents(playDay, 0, real);
			}
		}
		
		if (real)
		{
			// Starter items are given before SaveModule.SaveNewPlayer so they are part of the
			// first save.
			CheckNeedDefaultItems();
			SaveModule.SaveNewPlayer ();
		}
	}
	
	/// <summary>
	/// Load and show existing user info before they confirm loading
	/// </summary>
	/// <param name="profile">
	/// A <see cref="System.Int32"/>
	/// </param>
	public void LoadPreSelected(int profile)
	{
		// Reads only what the profile picker shows before loading is confirmed. Setting
		// cheatAddDays here matters because LoadPlayer does not read it, so the later day checks
		// use this value.
		profileIndex = profile;
		cheatAddDays = SaveModule.LoadCheatDaysForIndex(profileIndex);
		playDay = SaveModule.LoadNumPlayDays();
	}

	
	/// <summary>
	/// Rebuilds the whole profile from saved data. It resets, then loads scalars, items, album
	/// gear, scraps, shop states and per-package events, reschedules notifications, and ends with
	/// the daily top-up check.
	/// </summary>
	public void LoadPlayer(int profile)
	{
		Debug.Log("Loading player " + profile);
		
		// Clearing first keeps the saved items below from being added on top of another profile's
		// entries.
		ResetArrays();

		WorldModule.Instance().ResetWorld();
		// Recorded before any data is read, so this profile is marked last played even if
		// something later in the load fails.
		SaveModule.SaveLastPlayedProfileID(profile);
		NavModule.Instance().Reset();

		profileIndex = profile;
		playerName = SaveModule.LoadNameForIndex(profileIndex);
		coins = SaveModule.LoadCoins ();
		diamonds = SaveModule.LoadDiamonds ();
		
		miniGameHighScore = SaveModule.LoadMiniGameHighScore();
		miniGamePlayedCount = SaveModule.LoadMiniGamePlayedCount();
		miniGamePlayedSessionCount = 0;
		justMadePhoto = false;
		
		completedTimedEventToday = SaveModule.LoadCompletedTimedEventToday();
		completedEventToday = SaveModule.LoadCompletedEventToday();
		playDay = SaveModule.LoadNumPlayDays();
		completedTutorials = SaveModule.LoadCompletedTutorials();
		ticksSinceShowedTutorialTabSwipe = 0;
		
		shownAllEventsPopup = SaveModule.LoadShownAllEventsPopup();
		quitAfterEventsComplete = SaveModule.LoadQuitAfterAllEvents();
		forceShowAllEventsDonePopup = false;
		
		positionOnStreet = 19f;
		shouldShowDailyReward = false;

		//Saved items etc
		ArrayList items = SaveModule.LoadOwnedItems();
		// Each entry is cast to Item by the foreach, so a non-Item entry would throw
		// InvalidCastException.
		foreach (Item i in items)
		{
			ownedItems.Add (i);
		}
		
		SaveModule.LoadOwnedAlbumGear();
		
		ArrayList scraps = SaveModule.LoadScraps();
		foreach (AlbumScrap s in scraps)
		{
			albumScraps.Add(s);
		}
		
		// Shop states and package events load after the owned items and scraps are in place.
		SaveModule.LoadShopStates();
		
		foreach (GamePackage g in WorldModule.Instance().gamePackages)
		{
			if (g.isDefault)
			{
				continue;
			}
			g.LoadEvents();
		}
		
		SetUpNotifications();
		
		// Runs last so it works from the playDay and completion flags loaded above.
		CheckForDailyTopUps();
	}	
	

	/// <summary>
	/// Decides whether a new calendar day has started. If so, it increments playDay, clears the
	/// daily flags, queues the daily reward and tops up events in every non-default package;
	/// toppedUpEvents records how many were added.
	/// </summary>
	public void CheckForDailyTopUps()
	{
		int lastPlayDay = SaveModule.LoadLastPlayDay();
		int today = GetTodayDaysSinceEpoch();
	
		//Save for future
		SaveModule.SaveLastPlayDay(today);
	
		bool isNewDay = CheckIsNewDay(today, lastPlayDay);
	
		Debug.Log("NEW DAY?:" + isNewDay);
	
		// Balancing override: queues the reward even when it is not a new day.
		if (GameBalancing.Instance().alwaysShowDailyReward)
		{
			shouldShowDailyReward = true;
		}
		
		if (!isNewDay)
		{
		 	return;
		}
		
	
		
		//Show daily reward?
		if (playDay > 0)
		{
			// A brand-new profile has playDay 0, so its first new day bumps playDay to 1 without a
			// reward; from then on each new day queues one.
			shouldShowDailyReward = true;
		}
		
		// Each change is saved right away, so an interrupted session does not repeat the new-day
		// work.
		playDay++;
		SaveModule.SaveNumPlayDays();
		
		completedTimedEventToday = false;
		SaveModule.SaveCompletedTimedEventToday();
		
		completedEventToday = false;
		SaveModule.SaveCompletedEventToday();
		
		Debug.Log ("Is NewDay. PlayDay: " + playDay +" cheatAddDays: " + cheatAddDays+ " cet:"+completedEventToday+" ctet:"+completedTimedEventToday+" DailyReward:"+shouldShowDailyReward);

		// The running total is passed through each package in turn, which adds to it. For example,
		// 4 events before and 6 after give toppedUpEvents = 2.
		int totalUsedEvents = WorldModule.Instance().GetTotalUsedEvents();
		int totalRegardlessOfDone = totalUsedEvents;
		foreach (GamePackage g in WorldModule.Instance().gamePackages)
		{
			if (g.isDefault)
			{
				continue;
			}
			
			//Check existing timed events (regardless of app open bool - first so don't regress back to old timed event)
			g.ApplyTimedEventBalancingOverride();
			totalRegardlessOfDone = g.CheckForLiveTimedEvents(playDay, totalRegardlessOfDone, true);
			
			//Check need create by days
			if (isNewDay)
			{
				totalRegardlessOfDone = g.TopupDaysEvents(playDay, totalRegardlessOfDone, true);
			}
		}
		
		//Calc difference for popup
		toppedUpEvents = totalRegardlessOfDone - totalUsedEvents;
		
		Debug.Log ("totalUsedEvents before: " + totalUsedEvents +" after: " +totalRegardlessOfDone+" toppedup: " + toppedUpEvents);
	}
	
	/// <summary>
	/// Does the same timed-event pass as CheckForDailyTopUps without the new-day work. It starts
	/// each package from 0 and discards the returned totals.
	/// </summary>
	public void CheckStartTimedEvents()
	{
		foreach (GamePackage g in WorldModule.Instance().gamePackages)
		{
			if (g.isDefault)
			{
				continue;
			}
			//Check existing timed events (regardless of app open bool)
			g.ApplyTimedEventBalancingOverride();
			g.CheckForLiveTimedEvents(playDay, 0, true);
		}
	}
	
	/// <summary>
	/// Gives a new profile its starting look. It does nothing if anything is already worn;
	/// otherwise it buys, unpacks, wears and saves a fixed set of items chosen by package, shop and
	/// item index.
	/// </summary>
	public void CheckNeedDefaultItems()
	{
		ArrayList wornItems = GetWornItems();
		
		Debug.Log ("CheckNeedDefaultItems for profile: " + profileIndex + ", there are "+ wornItems.Count +" worn items");
		
		if (wornItems.Count > 0)
		{
			return;
		}
		
		// All skin and eyes items in package 0, shop 12, are bought, added to ownedItems and
		// saved.
		foreach (Item i in WorldModule.Instance().gamePackages[0].shops[12].items)
		{
			if (i.itemType == Item.ItemType.Eyes || i.itemType == Item.ItemType.Skin)
			{
				i.Buy();
				ownedItems.Add (i);
				SaveModule.SaveOwnedItem(i);
				SaveModule.SaveItemState(i);
			}
		}
		
		//Wear kids
		Item t1 = WorldModule.Instance().gamePackages[0].shops[12].items[11];
		t1.Wear();
		SaveModule.SaveItemState(t1);
		
		Item hair = WorldModule.Instance().gamePackages[0].shops[12].items[1];
		hair.Wear();	
		SaveModule.SaveItemState(hair);
		
		Item tw1 = WorldModule.Instance().gamePackages[0].shops[12].items[4];
		tw1.Buy ();
		ownedItems.Add(tw1);
		tw1.Wear();	
		SaveModule.SaveOwnedItem(tw1);
		SaveModule.SaveItemState(tw1);
		
		// Unpack follows Buy for these items; tw1 is worn without being unpacked.
		Item sw1 = WorldModule.Instance().gamePackages[0].shops[10].items[11];
		sw1.Buy ();
		sw1.Unpack();
		ownedItems.Add(sw1);
		SaveModule.SaveOwnedItem(sw1);
		SaveModule.SaveItemState(sw1);
		
		Item ss1 = WorldModule.Instance().gamePackages[0].shops[2].items[2];
		ss1.Buy ();
		ss1.Unpack();
		ownedItems.Add(ss1);
		SaveModule.SaveOwnedItem(ss1);
		SaveModule.SaveItemState(ss1);
		
		Item kb1 = WorldModule.Instance().gamePackages[0].shops[9].items[6];
		kb1.Buy();
		kb1.Unpack();
		ownedItems.Add(kb1);
		SaveModule.SaveOwnedItem(kb1);
		SaveModule.SaveItemState(kb1);

		Item originals1 = WorldModule.Instance().gamePackages[0].shops[2].items[12];
		originals1.Buy ();
		originals1.Unpack();
		ownedItems.Add(originals1);
		originals1.Wear();
		SaveModule.SaveOwnedItem(originals1);
		SaveModule.SaveItemState(originals1);
		
		Item originals2 = WorldModule.Instance().gamePackages[0].shops[2].items[13];
		originals2.Buy ();
		originals2.Unpack();
		ownedItems.Add(originals2);
		originals2.Wear();
		SaveModule.SaveOwnedItem(originals2);
		SaveModule.SaveItemState(originals2);
		
		// Applied after the starter items, so they take part in the even/odd laundry split.
		if (GameBalancing.Instance().everythingInLaundry)
		{
			CheatAllClothesInLaundry();
		}
	}
	
	/// <summary>
	/// Strictly greater: same-day calls and a clock set backwards both count as not new.
	/// </summary>
	private bool CheckIsNewDay(int today, int lastPlayDay)
	{
		Debug.Log ("Checking is today (" + today + ") greater than last play (" + lastPlayDay + ")");
		if (today > lastPlayDay)
		{
			return true;
		}
		return false;
	}
	
	
	/// <summary>
	/// Example: 19000 real days since the epoch plus cheatAddDays 2 gives 19002, which
	/// CheckForDailyTopUps compares with the saved last play day.
	/// </summary>
	public int GetTodayDaysSinceEpoch()
	{
		int todayNow = UtilityFunctions.GetDaysSinceEpoch();
		return (todayNow + cheatAddDays);
	}
	/// <summary>
	/// Local date and time shifted by cheatAddDays; used for the day-of-month reward slot.
	/// </summary>
	public DateTime GetTodayDateTime()
	{
		DateTime todayNow = DateTime.Now;
		todayNow = todayNow.AddDays(Instance ().cheatAddDays);
		
		return todayNow;
	}
	
	//Only called from StorePackage at end event
	public bool CheckNeedDailyReward()
	{
		// The flag is consumed here, so the reward is offered once per flag, and today's slot is
		// recorded at the same time.
		if (shouldShowDailyReward)
		{
			shouldShowDailyReward = false;
			MarkDailyRewardRecievedToday();
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Marks today's slot in the month reward grid. It loads or creates the array, clears it when
	/// the month has changed, sets today's day and saves the array and the month.
	/// </summary>
	private void MarkDailyRewardRecievedToday()
	{
		if (SaveModule.LoadDailyRewardReceivedArray()==null)
		{
			// No saved array yet, so a new all-false 31-slot array is used.
			dailyRewardsReceivedArray = new bool[31];
			ResetDailyRewardVisitedArray();
		}
		else
		{
			dailyRewardsReceivedArray = SaveModule.LoadDailyRewardReceivedArray();
		}
		
		DateTime todayNow = GetTodayDateTime();
		monthOfLastPlay = SaveModule.LoadMonthOfLastPlay();
		
		// Example: last saved month 3 and today in month 4 clears all slots before today's is set.
		if (todayNow.Month != monthOfLastPlay)
		{
			ResetDailyRewardVisitedArray();
		}
		
		// Day runs from 1 to 31, giving index 0 to 30.
		dailyRewardsReceivedArray[todayNow.Day -1] = true;
		SaveModule.SaveDailyRewardReceivedArray();
		
		monthOfLastPlay = todayNow.Month;
		SaveModule.SaveMonthOfLastPlay();
	}

	/// <summary>
	/// Needs dailyRewardsReceivedArray to be allocated; only the values are cleared and the length
	/// stays the same.
	/// </summary>
	public void ResetDailyRewardVisitedArray()
	{
		for (int i = 0; i < dailyRewardsReceivedArray.Length; i++)
		{
			dailyRewardsReceivedArray[i] = false;
		}
	}
	
	/// <summary>
	/// Same as the two-argument form with showCoinsStream set to true.
	/// </summary>
	private void AddCoins(int newCoins)
	{
		AddCoins(newCoins, true);
	}
	
	/// <summary>
	/// Negative amounts spend coins. The total is saved before the HUD update, and
	/// currentHUDManager must be set when this runs.
	/// </summary>
	private void AddCoins(int newCoins, bool showCoinsStream)
	{
		coins += newCoins;
		SaveModule.SaveCoins();
		
		WorldModule.Instance().currentHUDManager.AddCoins(newCoins, showCoinsStream);
	}
	

	/// <summary>
	/// Negative amounts spend diamonds; saved first, then shown on the HUD.
	/// </summary>
	private void AddDiamonds(int newDiamonds)
	{
		diamonds += newDiamonds;
		SaveModule.SaveDiamonds ();
		WorldModule.Instance().currentHUDManager.AddDiamonds(newDiamonds);
	}
	
	
	public void UserChoseName(string name)
	{
		playerName = name;
		SaveModule.SaveName();
	}
	
	/// <summary>
	/// Adds to the day offset, so calling it with 1 makes the next day check see a new day.
	/// </summary>
	public void UserIncreasedCheatDay(int days)
	{
		cheatAddDays += days;
		SaveModule.SaveNumCheatAddDays();
	}
	
	public void UserVisitedGamePackage(int index)
	{
		UserVisitedGamePackage(WorldModule.Instance().GetGamePackageAtIndex(index));
	}
	
	/// <summary>
	/// Sets the package that UserVisitedShop(int) and the current-package getters use.
	/// </summary>
	public void UserVisitedGamePackage(GamePackage gamePackage)
	{
		currentGamePackage = gamePackage;
	}
	
	/// <summary>
	/// Indexes currentGamePackage directly, so UserVisitedGamePackage must have been called first;
	/// GetCurrentGamePackage's fallback does not apply here.
	/// </summary>
	public void UserVisitedShop(int index)
	{
		Shop shop = currentGamePackage.shops[index];
		
		UserVisitedShop(shop);
	}
	
	/// <summary>
	/// Stores the shop as current, lets it count the visit and saves it before tracking, so
	/// timesEntered includes this visit.
	/// </summary>
	public void UserVisitedShop(Shop shop)
	{
		currentShop = shop;
		
		shop.Visit();

		SaveModule.SaveShopState(shop);
		
		// Tracking is skipped when no FrameworkRunner exists; the purchase or visit still happens.
		if (FrameworkRunner.Instance != null)
		{
			Dictionary<string,string> props = new Dictionary<string, string>();
			props.Add ("timesEntered", ""+shop.timesEntered);
			props.Add ("shopName", ""+shop.shopName);
			FrameworkRunner.Instance.TrackEvent("game.shop.enter", false, props);
		}
	}
	
	/// <summary>
	/// Checks affordability against the item's currency; returns false with nothing changed, or
	/// buys the item and returns true.
	/// </summary>
	public bool UserTryBuyItem(Item item)
	{
		Debug.Log("User tries buy item: " + item.itemName);
		if (!GetUserCanAffordItem(item))
		{
			return false;
		}
		
		UserBoughtItem(item);
		
		return true;
	}
	
	/// <summary>
	/// Records ownership and charges the right currency. Diamond items have negative buyCost, so
	/// the value from Buy is added as is; coin items subtract it.
	/// </summary>
	private void UserBoughtItem(Item item)
	{
		Debug.Log("User buys item: " + item.itemName);
		
		int subtractCoins = item.Buy();
		
		ownedItems.Add(item);
		
		if (item.buyCost < 0)
		{
			AddDiamonds(subtractCoins);
		}
		else
		{
			AddCoins( -subtractCoins);
		}
		SaveModule.SaveOwnedItem(item);
		
		
		//Maybe clumsy but whatever
		if (item.CheckIsAlbumArt())
		{
			// Album-art items have a scrap with the same name, which is marked bought and saved
			// with the purchase.
			AlbumScrap scrap = WorldModule.Instance().GetAlbumScrapWithName(item.itemName);
			scrap.Buy();
			SaveModule.SaveBoughtAlbumGear(scrap);
		}
		
		if (FrameworkRunner.Instance != null)
		{
			Dictionary<string,string> props = new Dictionary<string, string>();
			props.Add ("itemPrice", ""+item.buyCost);
			props.Add ("itemName", ""+item.itemName);
			FrameworkRunner.Instance.TrackEvent("game.item.buy", false, props);
		}
	}
	
	/// <summary>
	/// Credits the value Sell returns: a negative value pays that many diamonds, a positive one
	/// pays coins. The item is then dropped from ownedItems and saved as sold.
	/// </summary>
	public void UserSoldItem(Item item)
	{
		Debug.Log("User sells item: " + item.itemName);

		int creditCoins = item.Sell();
		
		item.Sell ();
		
		if (creditCoins < 0)
		{
			AddDiamonds( -creditCoins);
		}
		else
		{
			AddCoins(creditCoins);
		}
		// ArrayList.Remove drops only the first matching entry and does nothing if the item is
		// absent.
		ownedItems.Remove(item);

		SaveModule.SaveItemInLaundry(item);
		SaveModule.SaveSellItem(item);
	}
	
	/// <summary>
	/// Takes off every worn item that conflicts with the new one, wears it, then takes off
	/// underwear pieces the new outfit covers.
	/// </summary>
	public void UserWearsItem(Item item)
	{
		Debug.Log("User wears item: " + item.itemName + " of type " + item.itemType);
		// The conflict list is built in full before any change, so the unwear calls do not affect
		// which items it holds.
		ArrayList itemsToRemove = Instance().GetItemsToRemoveWhenWearNewItem(item);
		foreach (Item remove in itemsToRemove)
		{
			UserUnwearsItem(remove);
			continue;
		}
		
		item.Wear();
		SaveModule.SaveItemState(item);
		
		// Underwear itself skips this check. Otherwise, for example, putting on a top makes
		// CheckNeedUnderwearTop false, so a worn underwear top is removed. This assumes the
		// profile owns underwear of each subtype.
		if (item.itemType != Item.ItemType.Underwear)
		{
			if (!CheckNeedUnderwearBottom())
			{
 				Item underwearBottom = GetOwnedItemOfType(Item.ItemType.Underwear, Item.ItemSubType.UnderwearBottom);
				Debug.Log ("Don't need underwearbottom. underwear worn? " + underwearBottom.isWorn);
				
				if (underwearBottom.isWorn)
				{
					UserUnwearsItem(underwearBottom);
				}
			}
			
			if (!CheckNeedUnderwearTop())
			{
 				Item underwearTop = GetOwnedItemOfType(Item.ItemType.Underwear, Item.ItemSubType.UnderwearTop);
				Debug.Log ("Don't need underweartop. underwear worn? " + underwearTop.isWorn);
				
				if (underwearTop.isWorn)
				{
					UserUnwearsItem(underwearTop);
				}
			}
		}
		
		
		//Ending stuff and tracking
		if (FrameworkRunner.Instance != null)
		{
			Dictionary<string,string> props = new Dictionary<string, string>();
			props.Add ("timesWorn", ""+item.timesWorn);
			props.Add ("itemName", ""+item.itemName);
			FrameworkRunner.Instance.TrackEvent("game.item.worn", false, props);
		}
	}
	
	/// <summary>
	/// Takes the item off, shifts lower layers of the same type, puts underwear back on if the
	/// outfit now needs it, and saves the item last.
	/// </summary>
	public void UserUnwearsItem(Item item)
	{
		Debug.Log("User unwears item: " + item.itemName);
		item.Unwear();
		
		//Need to update wear layers for all beneath it
		ArrayList wornItems = GetWornItems();
		foreach (Item wornItem in wornItems)
		{
			// Only items of the same type beneath the removed one (lower wornLayerZ) are shifted,
			// and each one's new layer is saved.
			if (wornItem.itemType == item.itemType && wornItem.wornLayerZ < item.wornLayerZ)
			{
				wornItem.AdjustWearLayer();
				SaveModule.SaveItemWearLayer(wornItem);
			}
		}
		
		// The call to UserWearsItem for underwear cannot loop back here, because wearing underwear
		// skips both the conflict removal and this block.
		if (item.itemType != Item.ItemType.Underwear)
		{
			if (CheckNeedUnderwearBottom())
			{
 				Item underwearBottom = GetOwnedItemOfType(Item.ItemType.Underwear, Item.ItemSubType.UnderwearBottom);
				Debug.Log ("Do need underwearbottom. underwear worn? " + underwearBottom.isWorn);
				
				if (!underwearBottom.isWorn)
				{
					UserWearsItem(underwearBottom);
				}
			}
			
			if (CheckNeedUnderwearTop())
			{
 				Item underwearTop = GetOwnedItemOfType(Item.ItemType.Underwear, Item.ItemSubType.UnderwearTop);
				Debug.Log ("Do need underweartop. underwear worn? " + underwearTop.isWorn);
				
				if (!underwearTop.isWorn)
				{
					UserWearsItem(underwearTop);
				}
			}
		}
		
		SaveModule.SaveItemState(item);
	}
	

	public void UserUnpackedItem(Item item)
	{
		item.Unpack();
		
		SaveModule.SaveItemState(item);
	}


	/// <summary>
	/// Returns true only when the item was taken off and put in the laundry. Salon, jewellery,
	/// makeup, hats, shoes, underwear, bags and belts stay untouched and return false.
	/// </summary>
	public bool UserUsedItemAtEvent(Item item)
	{
		if (item.CheckIsSalon() || item.CheckIsJewelery() || item.CheckIsMakeup())
		{
			return false;
		}
		
		//Funky items don't go to laundry
		if (item.itemType == Item.ItemType.Hat ||item.itemType == Item.ItemType.Shoes)
		{
			return false;
		}
		
		if (item.itemType == Item.ItemType.Underwear || item.itemType == Item.ItemType.Bag || item.itemType == Item.ItemType.Belt)
		{
			return false;
		}
		
		// Unwearing first lets the underwear re-dressing run before the item goes to the laundry.
		UserUnwearsItem(item);
		item.PutInLaundry();
		
		SaveModule.SaveItemState(item);
		SaveModule.SaveItemInLaundry(item);
		
		return true;
	}
	
	public void UserSeesPopupForEventTask(EventTask eventTask, int popupNum)
	{
		// The event task records which popup was seen and the task's user data is saved straight
		// away.
		eventTask.ShownPopupNum(popupNum);
		SaveModule.SaveEventUserData(eventTask);
	}
	
	public void UserSeesInviteForEventTask(EventTask eventTask)
	{
		Debug.Log ("User sees invite for eventTask: " + eventTask.eventName);
		eventTask.Seen();
		SaveModule.SaveEventUserData(eventTask);
		
		if (FrameworkRunner.Instance != null)
		{
			Dictionary<string,string> props = new Dictionary<string, string>();
			props.Add ("eventName", ""+eventTask.eventName);
			props.Add ("eventType", ""+eventTask.eventType);
			props.Add ("timesGoneTo", ""+eventTask.timesGoneTo);
			FrameworkRunner.Instance.TrackEvent("game.event.selected", false, props);
		}
	}
	
	public void UserAcceptsEventTask(EventTask eventTask)
	{
		Debug.Log ("User accepts eventTask: " + eventTask.eventName );
		// Accepting changes the event state, which is saved separately from the user data the
		// other event calls write.
		eventTask.Accept();
		SaveModule.SaveEventState(eventTask);
		

		if (eventTask.eventType == EventTask.EventTaskType.Timed)
		{
			if (FrameworkRunner.Instance != null)
			{
				FrameworkRunner.Instance.TrackStartTimedEvent("game.timedevent.start");
			}
		}
		else
		{
			if (FrameworkRunner.Instance != null)
			{
				FrameworkRunner.Instance.TrackStartTimedEvent("game.event.start");
			}
		}
	}
	
	public void UserGoesToEventTask(EventTask eventTask)
	{
		Debug.Log ("User goes to eventTask: " + eventTask.eventName);
		// The scene is stored before the save so NavModule can return there after the event.
		eventTask.Visit();
		
		//Store last scene
		NavModule.Instance().StorePreEventScene();
		
		SaveModule.SaveEventUserData(eventTask);
		
		if (FrameworkRunner.Instance != null)
		{
			Dictionary<string,string> props = new Dictionary<string, string>();
			props.Add ("dateTime", "" + DateTime.Now.ToShortDateString() + " " +DateTime.Now.ToShortTimeString());
			props.Add ("eventName", ""+eventTask.eventName);
			props.Add ("eventType", ""+eventTask.eventType);
			
			if (eventTask.eventType == EventTask.EventTaskType.Timed)
			{
				if (FrameworkRunner.Instance != null)
				{
					FrameworkRunner.Instance.TrackEvent("game.timedevent.start", true, props);
				}
			}
			else
			{
				if (FrameworkRunner.Instance != null)
				{
					FrameworkRunner.Instance.TrackEvent("game.event.start", true, props);
				}
			}
		}
	}
	
	

	
	/// <summary>
	/// Completes the event, saves it, pays its reward in diamonds, sets the daily flags and sets
	/// the quit prompt if every event is now done.
	/// </summary>
	public void UserCompletedEventTask(EventTask eventTask)
	{
		Debug.Log ("User completes eventTask: " + eventTask.eventName);
		eventTask.Complete();

		SaveModule.SaveFinishedLiveEvent(eventTask);

		if (eventTask.eventType == EventTask.EventTaskType.Timed)
		{
			completedTimedEventToday = true;
			SaveModule.SaveCompletedTimedEventToday();
		}
		
		AddDiamonds(eventTask.GetReward());
		
		//Clear any existing notifications (only one event per day!)
		if (!Instance ().completedEventToday)
		{
			// Only the first completion of the day cancels the play-again and laundry
			// notifications and schedules a new laundry reminder; completedEventToday is set after
			// this test.
			int playAgainNotifyID = SaveModule.LoadPlayAgainNotificationID();
			int laundryNotifyID = SaveModule.LoadLaundryNotificationID();
			
			UtilityFunctions.CancelNotificationWithID(playAgainNotifyID);
			UtilityFunctions.CancelNotificationWithID(laundryNotifyID);
			
			// Hours become whole minutes, for example laundryHours 1.5 gives 90 minutes.
			int newLaundryNotifyID = UtilityFunctions.ScheduleNotificationMinutes(Language.Get("LAUNDRY_NOTIFICATION"), string.Empty,
				(int)(GameBalancing.Instance().laundryHours * 60f), UtilityFunctions.GetNewNotificationID());
			SaveModule.SaveLaundryNotificationID(newLaundryNotifyID);
		}
		
		completedEventToday = true;
		SaveModule.SaveCompletedEventToday();
		
		//Flag if this was that last event in the game (will ask to quit after)
		//HudManager checks regardless of this flag in case of re-load
		if (WorldModule.Instance().CheckAllEventsDone())
		{
			// Sets the flag and resets NavModule's scene-change counter; CheckShowAllEventsDone
			// later reads the flag.
			quitAfterEventsComplete = true;
			
			NavModule.Instance().sceneChangesAfterEventsComplete = 0;
			SaveModule.SaveQuitAfterAllEvents();
		}
	}
	
	public void UserFailsEventTask(EventTask eventTask)
	{
		Debug.Log ("User fails eventTask: " + eventTask.eventName);
		// A failed event is saved with the same call as a completed one but gives no reward and
		// changes no daily flags.
		eventTask.Fail();
		
		SaveModule.SaveFinishedLiveEvent(eventTask);
	}
	
	public string UserSavesNewPhoto(Texture2D tex)
	{
		// Writes the texture under a new filename and returns that filename for the caller to pass
		// to UserAddedPhotoStackScrap.
		string path = AlbumScrap.MakePhotoFilename();
		
		Debug.Log ("User saves photo with filename: " + path);
		AlbumScrap.SavePhotoForScrap (path, tex);
		
		return path;
	}
	
	/// <summary>
	/// Adds the scrap in memory and saves it as a new album entry.
	/// </summary>
	public void UserAddedAlbumScrap (AlbumScrap newScrap)
	{
		Debug.Log ("User added new scrap: " + newScrap.scrapId);
		albumScraps.Add (newScrap);
		SaveModule.SaveNewAlbumScrap(newScrap);
	}

	/// <summary>
	/// Optionally deletes the photo file, then removes the saved entry and the in-memory scrap.
	/// </summary>
	public void UserRemovedAlbumScrap (AlbumScrap albumScrap, bool deletePhoto)
	{
		Debug.Log( "User removes album scrap: " + albumScrap.scrapId + ", isPhotoStack: " + albumScrap.isPhotoStack + " deletePhoto:"+deletePhoto);
		if (deletePhoto)
		{
			albumScrap.DeletePhotoForScrap();
		}
		SaveModule.RemoveAlbumScrap(albumScrap);
		albumScraps.Remove (albumScrap);
	}
	
	/// <summary>
	/// Creates a photo-stack scrap with the fixed id, adds and saves it, then removes the oldest
	/// stack scrap once the count is over the balancing limit.
	/// </summary>
	public void UserAddedPhotoStackScrap(string filename, bool newPhoto)
	{
		string id = "photoscrap_stack";
		Debug.Log( "User adds photo stack scrap with filename: " + filename+ ", newPhoto:"+newPhoto);
		AlbumScrap photoStackScrap = (AlbumScrap)ScriptableObject.CreateInstance(typeof(AlbumScrap));
		photoStackScrap.SetupAsPhotoStackScrap(id, filename);
		albumScraps.Add(photoStackScrap);
		
		if (newPhoto)
		{
			justMadePhoto = true;
		}
		SaveModule.SaveNewPhotoStackScrap(photoStackScrap);
		
		//Check total number of photo stacks - remove oldest
		ArrayList photoStacks = GetPhotoStackScraps();
		Debug.Log ("There are " + photoStacks.Count + " of "+ GameBalancing.Instance().allowedNumInPhotoStack+" photostackscraps");
		// Checked after each add, so one removal is enough: with a limit of 5, the sixth stack
		// scrap removes the oldest and 5 remain.
		if (photoStacks.Count > GameBalancing.Instance().allowedNumInPhotoStack)
		{
			AlbumScrap makeRoomScrap = GetOldestPhotoStackScrap();
			if (makeRoomScrap != null)
			{
				UserRemovedAlbumScrap(makeRoomScrap, true);
			}
		}
	}
	
	public void UserSeenNewPhotos()
	{
		justMadePhoto = false;
	}
	
	/// <summary>
	/// Reuses the scrap's sprite name as the photo filename; newPhoto is false, so the new-photo
	/// flag stays unchanged.
	/// </summary>
	public void UserSwitchedAlbumScrapToPhotoStack(AlbumScrap scrap)
	{
		Debug.Log ("User switches album scrap to photo stack: " + scrap.scrapId);
		
		UserAddedPhotoStackScrap(scrap.spriteName, false);

	}
	
	/// <summary>
	/// Subtracts unlockDiamonds without checking the balance first; GetUserCanAffordShop is the
	/// check for that.
	/// </summary>
	public void UserUnlockedShop(Shop shop)
	{
		Debug.Log ("User unlocks shop: " + shop.shopName);
		shop.Unlock();
		AddDiamonds(-shop.unlockDiamonds);
		SaveModule.SaveShopState(shop);
	}
	
	
	
	
	/// <summary>
	/// Sends the start event and starts a timer under "game.minigame.complete", the same name
	/// UserFinishedMiniGame sends when a game ends.
	/// </summary>
	public void UserStartsMiniGame ()
	{
		//Track
		if (FrameworkRunner.Instance != null)
		{
			Dictionary<string,string> props = new Dictionary<string, string>();
			props.Add ("sessionCount", ""+Instance ().miniGamePlayedSessionCount);
			props.Add ("allTimeCount", ""+Instance ().miniGamePlayedCount);
			props.Add ("coins", ""+Instance ().coins);
			if (FrameworkRunner.Instance != null)
			{
				FrameworkRunner.Instance.TrackEvent("game.minigame.start", false, props);
				FrameworkRunner.Instance.TrackStartTimedEvent("game.minigame.complete");
			}
		}


	}
	
	/// <summary>
	/// Counts the game, saves a new high score only when it is strictly higher, and sends the
	/// completion event.
	/// </summary>
	public void UserFinishedMiniGame(int score, int shoeCaughtMissedRatio, int caughtPowerUpCount, int activePowerUp)
	{
		Debug.Log ("User finished minigame with score: " + score + " ratio: " +shoeCaughtMissedRatio+ " powerups" + caughtPowerUpCount + " powerUpType: " + activePowerUp);
		
		miniGamePlayedCount++;
		miniGamePlayedSessionCount++;
		SaveModule.SaveMiniGamePlayedCount();
		
		if (score > miniGameHighScore)
		{
			miniGameHighScore = score;
			SaveModule.SaveMiniGameHighScore();
		}
		


		//Track
		if (FrameworkRunner.Instance != null)
		{
			Dictionary<string,string> props = new Dictionary<string, string>();
			props.Add ("score", ""+score);
			props.Add ("caughtToMissedRatio", ""+shoeCaughtMissedRatio);
			props.Add ("powerupscaught", ""+caughtPowerUpCount);
			props.Add ("poweruptype",  ""+activePowerUp);
			FrameworkRunner.Instance.TrackEvent("game.minigame.complete", true, props);
		}
		
		
	}
	
	public void UserGotMiniGameScore(int score)
	{
		Debug.Log ("User got minigame score: " + score);

		// Coins come from ShoeCatcherManager.CoinsFromScore, not from the raw score.
		AddCoins(ShoeCatcherManager.CoinsFromScore(score));
	}
	
	public void UserGetsTutorialCoins(int coins)
	{
		AddCoins(coins);
	}
	
	/// <summary>
	/// Sets completedTutorials to 1 and saves it before TutorialModule finishes its own state.
	/// </summary>
	public void UserFinishedTutorial()
	{
		Debug.Log ("User finished tutorial, stage: " + TutorialModule.Instance().currentTutorialStage);
		completedTutorials = 1;
		Debug.Log("completed tutorials now: " + completedTutorials);
		SaveModule.SaveCompletedTutorials();
		
		TutorialModule.Instance().FinishTutorial();
	}
	
	/// <summary>
	/// Starts from needed and clears it for any worn top or swimwear, or a worn dress that is not a
	/// transparent dress. Nothing worn returns true.
	/// </summary>
	public bool CheckNeedUnderwearTop()
	{
		bool need = true;
		ArrayList items = GetWornItems();
		
		foreach (Item i in items)
		{
			if (i.itemType == Item.ItemType.Dress )
			{
				if (i.itemSubType != Item.ItemSubType.TransparentDress)
				{
					need = false;
				}
			}
			
			if (i.itemType == Item.ItemType.Top)
			{
				need = false;
			}
			
			if (i.itemType == Item.ItemType.Swimwear)
			{
				need = false;
			}
		}
		
		return need;
	}
	
	/// <summary>
	/// Same pattern for the bottom half: pants, swimwear, and dresses or skirts that are not the
	/// transparent-dress subtype remove the need.
	/// </summary>
	public bool CheckNeedUnderwearBottom()
	{
		bool need = true;
		ArrayList items = GetWornItems();
		
		foreach (Item i in items)
		{
			if (i.itemType == Item.ItemType.Dress )
			{
				if (i.itemSubType != Item.ItemSubType.TransparentDress)
				{
					need = false;
				}
			}
			if (i.itemType == Item.ItemType.Skirt)
			{
				if (i.itemSubType != Item.ItemSubType.TransparentDress)
				{
					need = false;
				}
			}
			
			if (i.itemType == Item.ItemType.Pants)
			{
				need = false;
			}
			if (i.itemType == Item.ItemType.Swimwear)
			{
				need = false;
			}
		}
		
		return need;
	}
	
	/// <summary>
	/// True as soon as any worn shoe has the high-heels subtype.
	/// </summary>
	public bool CheckIsWearingHeels()
	{
		ArrayList shoes = GetWornItemsOfType(Item.ItemType.Shoes);
		
		foreach (Item s in shoes)
		{
			if (s.itemSubType == Item.ItemSubType.HighHeels)
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// If no package was visited, package 0 becomes current and is returned, so the result is never
	/// null while that package exists.
	/// </summary>
	public GamePackage GetCurrentGamePackage()
	{
		if (currentGamePackage == null)
		{
			//No current package = first visit
			//so set it as default (THIS IS OVERRIDDEN DUE TO INCONSISTENCY)
			Debug.LogWarning("Was a null currentGamePackage btw!");
			currentGamePackage = WorldModule.Instance().gamePackages[0];
		}
		return currentGamePackage;
	}
	
	/// <summary>
	/// Falls back to shop 3 of package 0 and stores it as current.
	/// </summary>
	public Shop GetCurrentShop()
	{
		if (currentShop == null)
		{
			Debug.LogWarning ("Was a null currentShop btw!");
			currentShop = WorldModule.Instance().gamePackages[0].shops[3];
		}
		return currentShop;
	}
	
	/// <summary>
	/// A negative cost is a diamond price: cost -5 needs at least 5 diamonds, so 3 diamonds returns
	/// false. A cost equal to the balance is affordable.
	/// </summary>
	public bool GetUserCanAffordItem(Item item)
	{
		int cost = item.buyCost;
		if (cost < 0)
		{
			//Possible to use item before buy
			if (cost*-1 > diamonds)
			{
				return false;
			}
		}
		else
		{
			if (cost > coins)
			{
				return false;
			}
		}
		return true;
	}
	
	/// <summary>
	/// Affordable when unlockDiamonds is at most the current diamonds.
	/// </summary>
	public bool GetUserCanAffordShop(Shop shop)
	{
		if (shop.unlockDiamonds > diamonds)
		{
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Scans once in list order and moves up a page whenever a scrap sits on the current candidate.
	/// Scraps listed on pages 0, 1 give 2; an empty album gives 0.
	/// </summary>
	public int GetFreeAlbumPage()
	{
		int bestFreePage = 0;
		foreach (AlbumScrap scrap in albumScraps)
		{
			if (scrap.pageNumber == bestFreePage)
			{
				bestFreePage++;
			}
		}
		
		return bestFreePage;
	}
	
	/// <summary>
	/// Lower z is nearer the front. The result is one below the lowest z on the page, ignoring
	/// notMe and capped at -10 first: z values -12 and -5 give -13, and a page with none below -10
	/// gives -11.
	/// </summary>
	public float GetFrontScrapZForPage(int page, AlbumScrap notMe)
	{
		float bestFrontZ = -10f; //out of range 
		
		foreach (AlbumScrap scrap in albumScraps)
		{
			if (scrap == notMe)
			{
				continue;
			}
			if (scrap.pageNumber == page)
			{
				if (scrap.pagePos.z < bestFrontZ)
				{
					bestFrontZ = scrap.pagePos.z;
				}
			}
		}
		
		bestFrontZ--;
		
		Debug.Log ("lowest albumscrap z: " + bestFrontZ);
		return bestFrontZ;
	}
	
	public ArrayList GetBoughtItemsInCategory(Cupboard.CupboardCategory category)
	{
		ArrayList matchItems = new ArrayList();
		foreach (Item item in ownedItems)
		{
			if (item.cupboardCategory == category)
			{
				matchItems.Add(item);
			}
		}
		return matchItems;
	}
	
	public int CountOwnedItems()
	{
		return ownedItems.Count;
	}
	
	/// <summary>
	/// Returns a new list each call, so callers can change ownership or worn state while they loop
	/// over it.
	/// </summary>
	public ArrayList GetWornItemsOfType(Item.ItemType type)
	{
		ArrayList returnItems = new ArrayList();
		foreach (Item item in ownedItems)
		{
			if (item.isWorn && item.itemType == type)
			{
				returnItems.Add (item);
			}
		}
		return returnItems;
	}
	
	public ArrayList GetWornItems()
	{
		ArrayList returnItems = new ArrayList();
		foreach (Item item in ownedItems)
		{
			if (item.isWorn)
			{
				returnItems.Add (item);
			}
		}
		return returnItems;
	}
	
	/// <summary>
	/// Looks for an unworn owned item of the type, skipping salon and album-art items. If there is
	/// none, it takes off and returns the first eligible owned item of any type.
	/// </summary>
	public Item GetStartTutorialItemOfType(Item.ItemType itemType)
	{
		foreach (Item item in ownedItems)
		{
			//Check if a bit dodgy
			if (item.CheckIsSalon())
			{
				continue;
			}
			if (item.CheckIsAlbumArt())
			{
				continue;
			}
			
			if (!item.isWorn && item.itemType == itemType)
			{
				return item;
			}
		}
		
		Debug.LogWarning("No unworn item suitable!, owned count:" + ownedItems.Count);

		//Return a worn item rather than returning nothing
		foreach (Item item in ownedItems)
		{
			//Check if a bit dodgy
			if (item.CheckIsSalon())
			{
				continue;
			}
			if (item.CheckIsAlbumArt())
			{
				continue;
			}
			// The fallback ignores itemType and unwears the item before returning it.
			UserUnwearsItem(item);
			return item;
		}		
		
		Debug.LogWarning("No worn item suitable!, owned count:" + ownedItems.Count);
		return null;
	}
	
	/// <summary>
	/// Counts worn items of the given type; subType does not affect the count.
	/// </summary>
	public int CountWornItemsOfType(Item.ItemType type, Item.ItemSubType subType)
	{
		int count = 0;
		foreach (Item item in ownedItems)
		{
			if (item.isWorn && item.itemType == type)
			{
				count++;
			}
		}
		
		return count;
	}
	
	/// <summary>
	/// Same question as CheckWearingItemsOfTag, answered by reading itemTags directly.
	/// </summary>
	public bool IsWearingTag(Item.ItemTag tag)
	{
		foreach (Item item in ownedItems)
		{
			if (item.isWorn)
			{
				foreach (Item.ItemTag testTag in item.itemTags)
				{
					if (testTag == tag)
					{
						return true;
					}
				}
			}
		}
		
		return false;
	}	
	
	/// <summary>
	/// Album-art items in any state other than Unowned, both packed and unpacked.
	/// </summary>
	public ArrayList GetOwnedGearItems()
	{
		ArrayList gearItems = new ArrayList();
		foreach (Item item in ownedItems)
		{
			if (item.boughtState != Item.BoughtState.Unowned)
			{
				if (item.CheckIsAlbumArt())
				{
					//Return both bought (packed and unpacked) so they can
					//show as unpacked in gear cupboard/let player unpack
					gearItems.Add(item);
				}
			}
		}
		
		return gearItems;
	}
	
	/// <summary>
	/// A worn dress or swimwear is enough on its own. Otherwise it needs a jacket or top together
	/// with pants or a skirt.
	/// </summary>
	public bool CheckWearingEnough()
	{
		bool hasTop = false;
		bool hasBottom = false;
		
		foreach (Item item in ownedItems)
		{
			if (item.isWorn)
			{
				//Return true for dress (since otherwise you check for top and bottom)
				if (item.itemType == Item.ItemType.Dress || item.itemType == Item.ItemType.Swimwear)
				{
					return true;
				}
	
				if (item.itemType == Item.ItemType.Jacket || item.itemType == Item.ItemType.Top)
				{
					hasTop = true;
				}
				else if (item.itemType == Item.ItemType.Pants || item.itemType == Item.ItemType.Skirt)
				{
					hasBottom = true;
				}
			}
		}
		
		if (hasTop && hasBottom)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Salon items are left out even when they are in the JustBought state.
	/// </summary>
	public ArrayList GetJustBoughtItems()
	{
		ArrayList boughtItems = new ArrayList();
		foreach (Item item in ownedItems)
		{
			if (item.CheckIsSalon())
			{
				continue;
			}
			if (item.boughtState == Item.BoughtState.JustBought)
			{
				boughtItems.Add(item);
			}
		}
		
		return boughtItems;
	}
	


	/// <summary>
	/// Returns the first owned match in list order, or null if there is none.
	/// </summary>
	public Item GetOwnedItemOfType(Item.ItemType itemType, Item.ItemSubType subType)
	{
		foreach (Item item in ownedItems)
		{
			if (item.itemType == itemType && item.itemSubType == subType)
			{
				return item;
			}
		}
		return null;
	}
	
	public bool CheckWearingItemsOfTag(Item.ItemTag tag)
	{
		foreach (Item item in ownedItems)
		{
			if (item.isWorn && item.CheckHasTag(tag))
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Builds the list of worn items the new item replaces; underwear never replaces anything. Each
	/// rule below is checked on its own, so an item matching several rules appears in the list more
	/// than once.
	/// </summary>
	public ArrayList GetItemsToRemoveWhenWearNewItem(Item newItem)
	{
		ArrayList removeItemList = new ArrayList();
		
		//Underwear doesn't affect anything else
		if (newItem.itemType == Item.ItemType.Underwear)
		{
			return removeItemList;
		}
		
		foreach (Item wornItem in ownedItems)
		{
			//Check for self and skip
			if (newItem == wornItem)
			{
				continue;
			}
			
			//Not worn items
			if (!wornItem.isWorn)
			{
				continue;
			}
			
			// Same type, subtype and shop counts as the same slot, whatever the type.
			if (newItem.itemType == wornItem.itemType && newItem.itemSubType == wornItem.itemSubType && newItem.itemShop == wornItem.itemShop)
			{
				//Check for same subtype (untracked dupe due to shop packaging - which can have separate sub-types)
				removeItemList.Add(wornItem);
				Debug.Log ("Need to remove " + wornItem.itemID + " because: same type and shop (type:"+wornItem.itemType+")");
			}
			
			//Can't wear more than one of any item type:
			if ( newItem.itemType == Item.ItemType.Jacket ||
				newItem.itemType == Item.ItemType.Shoes ||
				newItem.itemType == Item.ItemType.Bag ||
				newItem.itemType == Item.ItemType.Bracelet ||
				newItem.itemType == Item.ItemType.Earring ||
				newItem.itemType == Item.ItemType.Glasses ||
				newItem.itemType == Item.ItemType.Dress ||
				newItem.CheckIsMakeup() ||
				newItem.CheckIsSalon())
			{
				// For these single-slot types, any worn item of the same type is replaced.
				if (wornItem.itemType == newItem.itemType)
				{
					removeItemList.Add(wornItem);
					Debug.Log ("Need to remove " + wornItem.itemID + " because: was a non-duplicate type " + wornItem.itemType + "");
				}
			}
			
			//Can't wear more than one of any item sub type:
			if (newItem.itemSubType == Item.ItemSubType.TankTop ||
				newItem.itemSubType == Item.ItemSubType.LongSleevedShirt ||
				newItem.itemSubType == Item.ItemSubType.Jeans ||
				newItem.itemSubType == Item.ItemSubType.LongDress ||
				newItem.itemSubType == Item.ItemSubType.ShortDress)
			{
				// For these subtypes, any worn item with the same subtype is replaced whatever its
				// type.
				if (wornItem.itemSubType== newItem.itemSubType)
				{
					removeItemList.Add(wornItem);
					Debug.Log ("Need to remove " + wornItem.itemID + " because: was a non-duplicate sub-type " + wornItem.itemSubType + "");
				}
			}
				
				
			
			//Check other items which wouldn't join to the body without modification (e.g. trousers/shorts)
			if (newItem.itemSubType == Item.ItemSubType.Jeans)
			{
				// Rules that come in pairs apply both ways, so for example jeans replace shorts
				// and shorts replace jeans.
				if (wornItem.itemSubType == Item.ItemSubType.Shorts)
				{
					removeItemList.Add(wornItem);
					Debug.Log ("Need to remove " + wornItem.itemID + " because: jeans can't overlay shorts");
				}
			}
			
			if (newItem.itemSubType == Item.ItemSubType.Shorts)
			{
				if (wornItem.itemSubType == Item.ItemSubType.Jeans)
				{
					removeItemList.Add(wornItem);
					Debug.Log ("Need to remove " + wornItem.itemID + " because: shorts can't overlay jeans");
				}
			}
			
			if (newItem.itemSubType == Item.ItemSubType.Jeans)
			{
				if (wornItem.itemSubType == Item.ItemSubType.Leggings)
				{
					removeItemList.Add(wornItem);
					Debug.Log ("Need to remove " + wornItem.itemID + " because: jeans can't overlay leggings");
				}
			}
			
			if (newItem.itemSubType == Item.ItemSubType.Leggings)
			{
				if (wornItem.itemSubType == Item.ItemSubType.Jeans)
				{
					removeItemList.Add(wornItem);
					Debug.Log ("Need to remove " + wornItem.itemID + " because: leggings can't overlay jeans");
				}
			}
			
			if (newItem.itemType == Item.ItemType.Skirt)
			{
				if (wornItem.itemType == Item.ItemType.Dress)
				{
					removeItemList.Add(wornItem);
					Debug.Log ("Need to remove " + wornItem.itemID + " because: skirts can't overlay dresses");
				}
			}
			
			if (newItem.itemType == Item.ItemType.Dress)
			{
				if (wornItem.itemType == Item.ItemType.Skirt)
				{
					removeItemList.Add(wornItem);
					Debug.Log ("Need to remove " + wornItem.itemID + " because: dresses can't overlay skirts");
				}
			}
			
			if (newItem.itemType == Item.ItemType.Skirt)
			{
				if (wornItem.itemSubType == Item.ItemSubType.Shorts)
				{
					removeItemList.Add(wornItem);
					Debug.Log ("Need to remove " + wornItem.itemID + " because: skirts can't overlay shorts");
				}
			}
			
			if (newItem.itemSubType == Item.ItemSubType.Shorts)
			{
				if (wornItem.itemType == Item.ItemType.Skirt)
				{
					removeItemList.Add(wornItem);
					Debug.Log ("Need to remove " + wornItem.itemID + " because: shorts can't overlay skirts");
				}
			}
			
			if (newItem.itemSubType == Item.ItemSubType.LongDress)
			{
				// A long dress replaces every lower-body garment: jeans, shorts and skirts.
				if (wornItem.itemSubType == Item.ItemSubType.Jeans || wornItem.itemSubType == Item.ItemSubType.Shorts ||wornItem.itemType == Item.ItemType.Skirt)
				{
					removeItemList.Add(wornItem);
					Debug.Log ("Need to remove " + wornItem.itemID + " because: long dresses can't overlay jeans, shorts or skirts");
				}
			}
			
			if (newItem.itemSubType == Item.ItemSubType.Jeans ||
				newItem.itemSubType == Item.ItemSubType.Shorts ||
				newItem.itemType == Item.ItemType.Skirt)
			{
				if (wornItem.itemSubType == Item.ItemSubType.LongDress)
				{
					removeItemList.Add(wornItem);
					Debug.Log ("Need to remove " + wornItem.itemID + " because: jeans, shorts or skirts can't overlay long dresses");
				}
			}
			
			if (newItem.itemSubType == Item.ItemSubType.ShortDress)
			{
				if (wornItem.itemSubType == Item.ItemSubType.Shorts || wornItem.itemType == Item.ItemType.Skirt)
				{
					removeItemList.Add(wornItem);
					Debug.Log ("Need to remove " + wornItem.itemID + " because: short dresses can't overlay shorts or skirts");
				}
			}
			
			if (newItem.itemSubType == Item.ItemSubType.Shorts ||
				newItem.itemType == Item.ItemType.Skirt)
			{
				if (wornItem.itemSubType == Item.ItemSubType.ShortDress)
				{
					removeItemList.Add(wornItem);
					Debug.Log ("Need to remove " + wornItem.itemID + " because: shorts or skirts can't overlay short dresses");
				}
			}
			
			// Fat dresses and tank tops or long-sleeved shirts replace each other.
			if (newItem.CheckIsFatDress())
			{
				if (wornItem.itemSubType == Item.ItemSubType.TankTop || wornItem.itemSubType == Item.ItemSubType.LongSleevedShirt)
				{
					removeItemList.Add(wornItem);
					Debug.Log ("Need to remove " + wornItem.itemID + " because: fat dresses can't overlay tank-tops or long-sleeved shirts");
				}
			}
			
			if (newItem.itemSubType == Item.ItemSubType.TankTop ||
				newItem.itemSubType == Item.ItemSubType.LongSleevedShirt)
			{
				if (wornItem.CheckIsFatDress())
				{
					removeItemList.Add(wornItem);
					Debug.Log ("Need to remove " + wornItem.itemID + " because: tank-tops or long-sleeved shirts can't overlay fat dresses");
				}
			}
		}
		return removeItemList;
	}
	
	public ArrayList GetAlbumScrapsForPage(int page)
	{
		ArrayList pageScraps = new ArrayList();
		foreach (AlbumScrap scrap in albumScraps)
		{
			if (scrap.pageNumber == page)
			{
				pageScraps.Add(scrap);
			}
		}
		
		return pageScraps;
	}
	
	/// <summary>
	/// Returns 0 both for an empty album and for one whose scraps are all on page 0.
	/// </summary>
	public int GetHighestAlbumScrapPage()
	{
		int highestPageNum = 0;
		
		foreach (AlbumScrap scrap in albumScraps)
		{
			if (scrap.pageNumber > highestPageNum)
			{
				highestPageNum = scrap.pageNumber;
			}
		}
		
		return highestPageNum;
	}

	/// <summary>
	/// Scans photo-stack scraps for the smallest createdTimeStamp; an earliestTimestamp of 0
	/// doubles as nothing found yet. Returns null when there are no stack scraps.
	/// </summary>
	public AlbumScrap GetOldestPhotoStackScrap()
	{
		Debug.Log ("Checking " + albumScraps.Count + " scraps for oldest");
		long earliestTimestamp = 0;
		AlbumScrap earliestScrap = null;
		foreach (AlbumScrap scrap in albumScraps)
		{
			if (!scrap.isPhotoStack)
			{
				continue;
			}
			Debug.Log("Found photostack scrap with time " + scrap.createdTimeStamp);
			if (earliestTimestamp == 0 || scrap.createdTimeStamp < earliestTimestamp)
			{
				earliestTimestamp = scrap.createdTimeStamp;
				earliestScrap = scrap;
			}
		}
		
		if (earliestScrap != null)
		{
			Debug.Log ("Oldest scrap is " + earliestScrap.scrapId);
		}
		else
		{
			Debug.Log ("Oldeset scrap is NULL");
		}
		return earliestScrap;
	}
	
	/// <summary>
	/// Unlike GetCurrentGamePackage, this returns null instead of falling back to package 0.
	/// </summary>
	public EventTask GetNextLiveTimedEventInCurrentGamePackage()
	{
		if (currentGamePackage == null)
		{
			Debug.LogWarning ("Null current game package");
			return null;
		}
		return WorldModule.Instance().GetNextLiveTimedEvent(currentGamePackage, null);
	}
	
	public ArrayList GetPhotoStackScraps()
	{
		ArrayList matchScraps = new ArrayList();
		foreach (AlbumScrap scrap in albumScraps)
		{
			if (scrap.isPhotoStack)
			{
				matchScraps.Add (scrap);
			}
		}
		return matchScraps;
	}
	
	/// <summary>
	/// Shows the all-events-done popup when every event is done and either it is forced, or the
	/// quit flag is set and three play days have passed since it was last shown.
	/// </summary>
	public void CheckShowAllEventsDone()
	{
		Debug.Log ("CheckShowAllEventsDone (forceon?" + forceShowAllEventsDonePopup + ", shownAllEventsPopup " + shownAllEventsPopup +", playDay:" + playDay +", quitAfterEventsComplete: " + quitAfterEventsComplete+")");
		
		if (!WorldModule.Instance().CheckAllEventsDone())
		{
			Debug.Log ("Haven't done all events");
			return;
		}
		
		if (forceShowAllEventsDonePopup)
		{
			WorldModule.Instance().currentHUDManager.ShowAllEventsDonePopup();
			return;
		}


		// Example: shown on play day 5, so on day 7 the gap is 2 and the popup is skipped; on day
		// 8 it is shown again.
		if (shownAllEventsPopup > 0 && (playDay - shownAllEventsPopup) < 3)
		{
			Debug.Log ("already shown");
			return;
		}
		

		
		//Still in batch, play loop was complete but user didn't quit app/return to folder
		//(or it's day-merged game pack and now it's their next day)
		if (quitAfterEventsComplete)
		{
			forceShowAllEventsDonePopup = false;
			
			// The current day is stored so the three-day spacing counts from this showing.
			shownAllEventsPopup = playDay;
			SaveModule.SaveShownAllEventsPopup();
			WorldModule.Instance().currentHUDManager.ShowAllEventsDonePopup();
			return;
		}
	}

	/// <summary>
	/// Clears and saves the quit flag, which blocks the popup until another last event is
	/// completed.
	/// </summary>
	public void RegisterDidntQuitAfterEventsComplete()
	{
		quitAfterEventsComplete = false;
		SaveModule.SaveQuitAfterAllEvents();
	}
	
	
	public void CheatCoins()
	{
		Debug.LogWarning("CHEAT coins");
		AddCoins(100, false);
	}
	
	public void CheatDiamonds()
	{
		Debug.LogWarning("CHEAT diamonds");
		AddDiamonds(20);
	}
	
	/// <summary>
	/// Takes owned items out of the laundry without saving their state.
	/// </summary>
	public void CheatLaundry()
	{
		Debug.LogWarning("CHEAT laundry");
		foreach (Item item in ownedItems)
		{
			if (item.isInLaundry)
			{
				item.TakeOutLaundry();
			}
		}
	}
	
	public void CheatPowerups()
	{
		miniGamePlayedCount = 100;
	}
	
	/// <summary>
	/// Uses the same rich/poor priority as CreatePlayer, but with the tutorial coin award as the
	/// normal amount.
	/// </summary>
	public void CheatSkipIntroTutorial()
	{
		Debug.LogWarning("Skipping intro tutorial!");
		
		//Skip the first tutorial
		int awardedCoins = GameBalancing.Instance().startRich ? 100000 : (GameBalancing.Instance().startPoor ? 10 : GameBalancing.Instance().tutorialCoinsAwarded);
		AddCoins(awardedCoins, false);
		completedTutorials = 1;
		SaveModule.SaveCompletedTutorials();
	}
	
	/// <summary>
	/// Buys and unpacks every unowned item in every shop except skin, eyes and underwear, and adds
	/// each to ownedItems.
	/// </summary>
	private void CheatOwnAllClothes()
	{
		foreach (GamePackage package in WorldModule.Instance().gamePackages)
		{
			foreach (Shop shop in package.shops)
			{
				foreach (Item item in shop.items)
				{
					if (item.itemType == Item.ItemType.Skin || item.itemType == Item.ItemType.Eyes
						|| item.itemType == Item.ItemType.Underwear)
					{
						continue;
					}
					if (item.boughtState != Item.BoughtState.Unowned)
					{
						continue;
					}
					
					item.Buy();
					ownedItems.Add(item);
					//Directly unpack, in case they go to cheat album art pack
					item.Unpack();
				}
			}
		}
	}
	
	/// <summary>
	/// Uses position in ownedItems, so items 0, 2, 4 and so on go to the laundry.
	/// </summary>
	private void CheatAllClothesInLaundry()
	{
		//Evens in laundry, odds worn / unpacked
		int i = 0;
		foreach (Item item in ownedItems)
		{
			if (i%2==0)
			{
				item.PutInLaundry();
			}
			i++;
		}
	}

	/// <summary>
	/// Example: cost 300 and 120 coins adds 180. Diamond-priced items have a negative cost, so
	/// nothing is added.
	/// </summary>
	public void CheatTopUpToBuyItem(Item item)
	{
		int coinDifference = item.buyCost - coins;
		if (coinDifference > 0)
		{
			AddCoins(coinDifference);
		}
	}
	
	public void UserVisistedCoinStore()
	{
		Debug.Log ("User visited coin store: " + coinsStoreEnteredCount);
		coinsStoreEnteredCount++;
		SaveModule.SaveCoinsStoreEnteredCount();
	}
	
	//Coin-store iap
	public void UserPurchasedCoins(int index)
	{
		Debug.Log ("User purchases coins index:" + index);
		
		//Special case:
		if (index == 3)
		{
			AddCoins(coins);
		}
		else
		{
			AddCoins(GameBalancing.Instance().iapCoinAmounts[index]);
		}

		// The index also selects the purchase counter, so it must be within iapsBoughtCounts.
		iapsBoughtCounts[index] = iapsBoughtCounts[index] + 1;
		SaveModule.SaveHasMadeIAP();
		
		if (FrameworkRunner.Instance != null)
		{
			Dictionary<string,string> props = new Dictionary<string, string>();
			props.Add ("packageIndex", ""+index);
			props.Add ("timesBought", ""+iapsBoughtCounts[index]);
			FrameworkRunner.Instance.TrackEvent("business.coinstore.package", false, props);
		}
	}
	
	/// <summary>
	/// Sums every package's count; HasMadeIAP is true once this is above zero.
	/// </summary>
	public int TotalIAPPurchasesMade()
	{
		int total = 0;
		for (int i=0;i<iapsBoughtCounts.Length;i++)
		{
			total+=iapsBoughtCounts[i];
		}
		
		return total;
	}

	public bool HasMadeIAP()
	{
		if (TotalIAPPurchasesMade()>0)
		{
			return true;
		}
		return false;
	}
	
	public void GiveDailyRewardCoins(int coinAmount)
	{
		AddCoins(coinAmount);
	}
	
	/// <summary>
	/// Cancels all notifications, then each saved ID one by one, then schedules a new play-again
	/// reminder and saves its ID.
	/// </summary>
	public void SetUpNotifications()
	{
		//Clear pending notifications
		UtilityFunctions.CancelAllNotifications();
		
		//Default play again
		int playAgainNotifyID = SaveModule.LoadPlayAgainNotificationID();
		UtilityFunctions.CancelNotificationWithID(playAgainNotifyID);
		
		int laundryNotifyID = SaveModule.LoadLaundryNotificationID();
		UtilityFunctions.CancelNotificationWithID(laundryNotifyID);
		
		//Cancel individual timed event notifications if exist
		int timedEventStoreNotifyID = SaveModule.LoadEventStoreOpenNotificationID();
		UtilityFunctions.CancelNotificationWithID(timedEventStoreNotifyID);
		
		int timedEventNotifyID = SaveModule.LoadEventOpenNotificationID();
		UtilityFunctions.CancelNotificationWithID(timedEventNotifyID);
		
		int timedEventKnownNotifyID = SaveModule.LoadEventKnownNotificationID();
		UtilityFunctions.CancelNotificationWithID(timedEventKnownNotifyID);
		
		
		//Start setting again
		int newPlayAgainNotifyID = UtilityFunctions.ScheduleNotificationMinutes(Language.Get("PLAY_AGAIN_NOTIFICATION"), string.Empty,
			GameBalancing.Instance().hoursTillPlayAgainNotification * 60, UtilityFunctions.GetNewNotificationID());
		
		SaveModule.SavePlayAgainNotificationID(newPlayAgainNotifyID);
		
		SetTimedEventNotifications();
	}
	
	private void SetTimedEventNotifications()
	{
	}
}
