/*
 * Persists game state through ES2, mapping each value to a path of the form file?tag=name. Values
 * shared by all profiles live in GeneralData.txt. Each profile slot N keeps its scalars in
 * N/player.txt, plus one file per owned item, album scrap, bought album gear, shop and event in
 * subfolders of N/. Most Save methods read the live value from a singleton such as PlayerModule,
 * and most Load methods return a fixed default when the tag is absent. The collection loaders list
 * a folder's files, match each file name or stored ID to an object from WorldModule, push the
 * stored values into it and skip entries that match nothing. Paths for the current profile follow
 * PlayerModule.Instance().profileIndex, so that index must be set before those calls.
 */
using UnityEngine;
using System.Collections;

public class SaveModule {
	
	/// <summary>
	/// Tags stored in the shared GeneralData.txt, read the same way whichever profile is active.
	/// </summary>
	static string lastPlayedProfileTag 				= "lastPlayedProfile";
	static string iapBoughtCountsTag 				= "iapBoughtCounts";
	static string coinsStoreEnteredTag 				= "coinsStoreEntered";
	static string playAgainNotificationTag			= "playAgainNotification";
	static string laundryNotificationTag 			= "laundryNotification";
	static string eventOpenNotificationTag			= "eventOpenNotification";
	static string eventStoreOpenNotificationTag 	= "eventStoreOpenNotification";
	static string eventKnownNotificationTag			= "eventKnownNotification";
	
	//the below run per player
	static string nameTag = "name";
	static string coinsTag = "coins";
	static string diamondsTag = "diamonds";
	static string mgHighScoreTag = "mgHighScore";
	static string mgPlayedCountTag = "mgPlayedCount";
	static string lastPlayDayTag = "lastPlayDay";
	static string numPlayDaysTag = "numPlayDays";
	static string numCheatAddDaysTag = "numCheatAddDays";
	static string completedTimedEventTodayTag = "completedTimedEventToday";
	static string completedEventTodayTag = "completedEventToday";
	static string quitAfterAllEventsTag = "quitAfterAllEvents";
	static string dailyRewardReceivedArrayTag = "dailyRewardReceivedArray";
	static string monthOfLastPlayTag = "monthOfLastPlay";
	static string shownAllEventsDonePopupTag = "shownAllEventsDonePopup";
	static string completedTutorialsTag = "completedTutorials";
	static string currentTutorialTag = "currentTutorial";
	static string preBranchTutorialTag = "preBranchTutorial";
	static string tutorialItemIDTag = "tutorialItemID";
	
	/// <summary>
	/// Tags inside each owned-item file. The string values are the keys already on disk, so
	/// changing one, such as timesWornTag's value "timesWornTag", makes earlier saves fall back to
	/// the Load defaults.
	/// </summary>
	static string wornTag = "worn";
	static string laundryStartTag = "laundryStart";
	static string boughtStateTag = "boughtState";
	static string boughtIndexTag = "boughtIndex";
	static string wornLayerZTag = "wornLayerZ";
	static string IDTag = "IDString";
	static string timesWornTag = "timesWornTag";
	
	/// <summary>
	/// Tags inside each album scrap file. Page, scale, position and rotation are written only by
	/// SaveNewAlbumScrap and the transformation savers, never by SaveNewPhotoStackScrap.
	/// </summary>
	static string pageTag = "page";
	static string scaleTag = "scale";
	static string positionTag = "position";
	static string rotationTag = "rotation";
	static string typeTag = "type";
	static string spriteNameTag = "spriteName";
	static string photoStackTag = "photoStack";
	static string createTimeStampTag = "createTimeStamp";
	
	/// <summary>
	/// Written once per bought gear file; LoadOwnedAlbumGear treats the file's presence as
	/// ownership and does not read this tag back.
	/// </summary>
	static string gearBoughtTag = "isBought";
	
	/// <summary>
	/// Tags in each shop file. nameTag is reused in player, item, scrap and shop files without
	/// clashing because each record has its own file.
	/// </summary>
	static string lockedTag = "locked";
	static string visitedTag = "visited";
	static string timesEnteredTag = "timesEntered";
	
	/// <summary>
	/// numTags holds how many item tags an event has; each tag is stored under eventItemTag plus
	/// "_" and its index, e.g. eventItemTag_0, eventItemTag_1.
	/// </summary>
	static string numTagsTag = "numTags";
	static string eventItemTagTag = "eventItemTag";
	
	/// <summary>
	/// Per-event counters and state, read back by LoadEvents with 0 or Off when missing.
	/// </summary>
	static string usedAmountTag = "usedAmount";
	static string stateTag = "state";
	static string popupsShownTag = "popupsShown";
	static string timesSelectedTag = "timesSelected";
	static string timesGoTag = "timesGo";
	
	/// <summary>
	/// Audio toggles are kept in GeneralData.txt, so they apply to every profile.
	/// </summary>
	static string sfxOn = "sfxOn";
	static string musicOn = "musicOn";
	
	/// <summary>
	/// Empty prefix, so the general data path is the bare file name GeneralData.txt.
	/// </summary>
	static string GetGeneralDataFolder()
	{
		return "";
	}
	
	static string GetGeneralDataFile()
	{
		return GetGeneralDataFolder()+"GeneralData.txt";
	}
	
	/// <summary>
	/// Appending ?tag= addresses one named value inside the file, e.g.
	/// GetGeneralDataTagPath("musicOn") gives "GeneralData.txt?tag=musicOn".
	/// </summary>
	static string GetGeneralDataTagPath(string tag)
	{
		return GetGeneralDataFile()+"?tag="+tag;
	}
	
	/// <summary>
	/// Each profile slot owns a folder named by its index, e.g. index 2 gives "2/".
	/// DeletePlayerAtIndex renames these folders to close gaps, so a profile's folder can change
	/// number.
	/// </summary>
	static string GetIndexPlayerFolder(int index)
	{
		return ""+index+"/";
	}
	
	static string GetIndexPlayerFile(int index)
	{
		return GetIndexPlayerFolder(index)+"player.txt";
	}
	
	/// <summary>
	/// Example: index 2 and coinsTag give "2/player.txt?tag=coins".
	/// </summary>
	static string GetIndexPlayerTagPath(int index, string tag)
	{
		return GetIndexPlayerFile(index)+"?tag="+tag;
	}
	
	/// <summary>
	/// The Current* helpers read profileIndex from PlayerModule on every call, so changing
	/// profileIndex redirects every later save and load.
	/// </summary>
	static string GetCurrentPlayerFolder()
	{
		return GetIndexPlayerFolder(PlayerModule.Instance().profileIndex);
	}
	
	static string GetCurrentPlayerFile()
	{
		return GetIndexPlayerFile(PlayerModule.Instance().profileIndex);
	}
	
	static string GetCurrentPlayerTagPath(string tag)
	{
		return GetIndexPlayerTagPath(PlayerModule.Instance().profileIndex, tag);
	}	
	
	/// <summary>
	/// Item files are named by itemID; the index lets album code read any profile, not just the
	/// active one.
	/// </summary>
	static string GetItemsFolderForIndex(int index)
	{
		return ""+index+"/ownedItems/";
	}
	
	/// <summary>
	/// The empty string pieces add nothing; the file name is the item name as given.
	/// </summary>
	static string GetItemFileForIndex(int index, string itemName)
	{
		return GetItemsFolderForIndex(index)+""+itemName+"";
	}
	
	static string GetItemTagPathForIndex(int index, string itemName, string tag)
	{
		return GetItemFileForIndex(index, itemName)+"?tag="+tag;
	}
	
	/// <summary>
	/// Produces the same path as GetItemsFolderForIndex for the active profile's index.
	/// </summary>
	static string GetCurrentPlayerItemsFolder()
	{
		return ""+PlayerModule.Instance().profileIndex+"/ownedItems/";
	}
	
	static string GetCurrentPlayerItemFile(string itemName)
	{
		return GetCurrentPlayerItemsFolder()+""+itemName+"";
	}
	
	static string GetCurrentPlayerItemTagPath(string itemName, string tag)
	{
		return GetCurrentPlayerItemFile(itemName)+"?tag="+tag;
	}
	
	/// <summary>
	/// Scrap files are named by scrapId in every saver below.
	/// </summary>
	static string GetScrapsFolder()
	{
		return ""+PlayerModule.Instance().profileIndex+"/albumScraps/";
	}
	
	static string GetScrapFile(string scrapName)
	{
		return GetScrapsFolder()+""+scrapName+"";
	}
	
	static string GetScrapTagPath(string scrapName, string tag)
	{
		return GetScrapFile(scrapName)+"?tag="+tag;
	}
	
	/// <summary>
	/// Gear files are named by scrapName, not scrapId.
	/// </summary>
	static string GetAlbumGearFolder()
	{
		return ""+PlayerModule.Instance().profileIndex+"/albumGear/";
	}
	
	static string GetAlbumGearFile(string gearName)
	{
		return GetAlbumGearFolder()+""+gearName+"";
	}
	
	static string GetAlbumGearTagPath(string gearName, string tag)
	{
		return GetAlbumGearFile(gearName)+"?tag="+tag;
	}
	
	/// <summary>
	/// Shop files are named by shopName, which LoadShopStates looks up again by file name.
	/// </summary>
	static string GetShopsFolder()
	{
		return ""+PlayerModule.Instance().profileIndex+"/unlockedShops/";
	}
	
	static string GetShopFile(string shopName)
	{
		return GetShopsFolder()+""+shopName+"";
	}
	
	static string GetShopTagPath(string shopName, string tag)
	{
		return GetShopFile(shopName)+"?tag="+tag;
	}
	
	static string GetPackagesFolder()
	{
		return ""+PlayerModule.Instance().profileIndex+"/unlockedPackages/";
	}
	
	static string GetPackagesFile(string packageName)
	{
		return GetPackagesFolder()+""+packageName+"";
	}
	
	static string GetPackagesTagPath(string packageName, string tag)
	{
		return GetPackagesFile(packageName)+"?tag="+tag;
	}
	
	/// <summary>
	/// Event files are named by eventName, which LoadEvents looks up again by file name.
	/// </summary>
	static string GetEventsFolder()
	{
		return ""+PlayerModule.Instance().profileIndex+"/daysEvents/";
	}
	
	static string GetEventsFile(string eventName)
	{
		return GetEventsFolder()+""+eventName+"";
	}
	
	static string GetEventsTagPath(string eventName, string tag)
	{
		return GetEventsFile(eventName)+"?tag="+tag;
	}
	
	public static void SaveLastPlayedProfileID(int profile)
	{
		ES2.Save(profile, GetGeneralDataTagPath(lastPlayedProfileTag));
	}
	
	/// <summary>
	/// Returns -1 when no profile has been recorded yet.
	/// </summary>
	public static int LoadLastPlayedProfileID()
	{
		if(!ES2.Exists(GetGeneralDataTagPath(lastPlayedProfileTag)))
		{
			return -1;
		}
		
		return ES2.Load<int>(GetGeneralDataTagPath(lastPlayedProfileTag));
	}
	
	public static void SaveHasMadeIAP()
	{
		ES2.Save(PlayerModule.Instance().iapsBoughtCounts, GetGeneralDataTagPath(iapBoughtCountsTag));
	}
	
	/// <summary>
	/// Without saved counts, returns four zero counts; otherwise returns the stored array at
	/// whatever length was saved.
	/// </summary>
	public static int[] LoadHasMadeIAP()
	{
		if(!ES2.Exists(GetGeneralDataTagPath(iapBoughtCountsTag)))
		{
			int[] boughtCounts = new int[4];
			
			for(int i=0; i <boughtCounts.Length; i++)
			{
				boughtCounts[i] = 0;
			}
			
			return boughtCounts;
		}
		
		return ES2.LoadArray<int>(GetGeneralDataTagPath(iapBoughtCountsTag));
	}
	
	public static void SaveCoinsStoreEnteredCount()
	{
		ES2.Save(PlayerModule.Instance().coinsStoreEnteredCount, GetGeneralDataTagPath(coinsStoreEnteredTag));
	}
	
	public static int LoadCoinsStoreEnteredCount()
	{
		if(!ES2.Exists(GetGeneralDataTagPath(coinsStoreEnteredTag)))
		{
			return 0;
		}
		
		return ES2.Load<int>(GetGeneralDataTagPath(coinsStoreEnteredTag));
	}
	
	public static void SavePlayAgainNotificationID(int notificationId)
	{
		ES2.Save(notificationId, GetGeneralDataTagPath(playAgainNotificationTag));
	}
	
	/// <summary>
	/// -1 stands for no stored notification ID; the other notification loaders below use the same
	/// default.
	/// </summary>
	public static int LoadPlayAgainNotificationID()
	{
		if(!ES2.Exists(GetGeneralDataTagPath(playAgainNotificationTag)))
		{
			return -1;
		}
		
		return ES2.Load<int>(GetGeneralDataTagPath(playAgainNotificationTag));
	}
	
	public static void SaveLaundryNotificationID(int notificationId)
	{
		ES2.Save(notificationId, GetGeneralDataTagPath(laundryNotificationTag));
	}
	
	public static int LoadLaundryNotificationID()
	{
		if(!ES2.Exists(GetGeneralDataTagPath(laundryNotificationTag)))
		{
			return -1;
		}
		
		return ES2.Load<int>(GetGeneralDataTagPath(laundryNotificationTag));
	}
	
	public static void SaveEventOpenNotificationID(int notificationId)
	{
		ES2.Save(notificationId, GetGeneralDataTagPath(eventOpenNotificationTag));
	}
	
	public static int LoadEventOpenNotificationID()
	{
		if(!ES2.Exists(GetGeneralDataTagPath(eventOpenNotificationTag)))
		{
			return -1;
		}
		
		return ES2.Load<int>(GetGeneralDataTagPath(eventOpenNotificationTag));
	}
	
	public static void SaveEventStoreOpenNotificationID(int notificationId)
	{
		ES2.Save(notificationId, GetGeneralDataTagPath(eventStoreOpenNotificationTag));
	}
	
	public static int LoadEventStoreOpenNotificationID()
	{
		if(!ES2.Exists(GetGeneralDataTagPath(eventStoreOpenNotificationTag)))
		{
			return -1;
		}
		
		return ES2.Load<int>(GetGeneralDataTagPath(eventStoreOpenNotificationTag));
	}
	
	public static void SaveEventKnownNotificationID(int notificationId)
	{
		ES2.Save(notificationId, GetGeneralDataTagPath(eventKnownNotificationTag));
	}
	
	public static int LoadEventKnownNotificationID()
	{
		if(!ES2.Exists(GetGeneralDataTagPath(eventKnownNotificationTag)))
		{
			return -1;
		}
		
		return ES2.Load<int>(GetGeneralDataTagPath(eventKnownNotificationTag));
	}
	
	
	/// Players
	
	//check player index available
	public static bool CheckPlayerExistAtIndex(int index)
	{
		// A slot counts as occupied once its player.txt exists, which SaveName creates as part of
		// SaveNewPlayer.
		if(ES2.Exists(GetIndexPlayerFile(index)))
		{
			return true;
		}
		
		return false;
	}
	
	
	/// <summary>
	/// Writes into the active profile's player.txt, creating the file on first use.
	/// </summary>
	public static void SaveName()
	{
		ES2.Save(PlayerModule.Instance().playerName, GetCurrentPlayerTagPath(nameTag));
	}
	
	/// <summary>
	/// Reads by explicit index rather than the active profile, so every slot can be listed; a slot
	/// without a name logs a warning and yields an empty string.
	/// </summary>
	public static string LoadNameForIndex(int index)
	{
		if(!ES2.Exists(GetIndexPlayerTagPath(index, nameTag)))
		{
			Debug.LogWarning("No saved name exists for profile "+index);
			return string.Empty;
		}
		
		string name = ES2.Load<string>(GetIndexPlayerTagPath(index, nameTag));
		
		return name;
	}
	
	public static void SaveNumCheatAddDays()
	{
		ES2.Save(PlayerModule.Instance().cheatAddDays, GetCurrentPlayerTagPath(numCheatAddDaysTag));
	}
	
	/// <summary>
	/// By explicit index; 0 when never saved.
	/// </summary>
	public static int LoadCheatDaysForIndex(int index)
	{
		if(!ES2.Exists(GetIndexPlayerTagPath(index, numCheatAddDaysTag)))
		{
			return 0;
		}
		
		int days = ES2.Load<int>(GetIndexPlayerTagPath(index, numCheatAddDaysTag));
		
		return days;
	}
	
	//when creating character for album
	public static ArrayList LoadWornItemsForIndex(int index)
	{
		// Builds the worn outfit of any profile by index: item files without a true worn tag are
		// skipped, the rest are matched to catalog items by stored ID and given their saved layer
		// depth.
		Debug.Log("SaveModule: Load worn items for index "+index);
		ArrayList loadedItems = new ArrayList();
		
		// No items folder means the profile owns nothing, so an empty list comes back.
		if(!ES2.Exists(GetItemsFolderForIndex(index)))
		{
			return loadedItems;
		}
		
		// The returned names double as the item file names passed back into the tag path helpers.
		string[] loadedFiles = ES2.GetFiles(GetItemsFolderForIndex(index));
		
		Debug.Log("SaveModule: there are "+loadedFiles.Length+" loaded owned item filenames for index "+index);
		
		for(int i=0; i<loadedFiles.Length; i++)
		{
			string filename = loadedFiles[i];
			
			bool isWorn = false;
			if(ES2.Exists(GetItemTagPathForIndex(index, filename, wornTag)))
			{
				isWorn = ES2.Load<bool>(GetItemTagPathForIndex(index, filename,  wornTag));
			}
			
			if(!isWorn)
				continue;
			
			string itemID = string.Empty;
			if(ES2.Exists(GetItemTagPathForIndex(index, filename, IDTag)))
			{
				itemID = ES2.Load<string>(GetItemTagPathForIndex(index, filename, IDTag));
			}
			
			// The object comes from WorldModule and is changed in place by LoadWornItem; an
			// unmatched ID is logged and its file is left on disk.
			Item item = WorldModule.Instance().GetItemWithID(itemID);
			
			if(item==null)
			{
				UtilityFunctions.LogError("SaveModule", "LoadWornItemsForIndex couldn't match:"+itemID);
				continue;
			}
			
			float wornLayerZ = 0f;
			if(ES2.Exists(GetItemTagPathForIndex(index, filename, wornLayerZTag)))
			{
				wornLayerZ = ES2.Load<float>(GetItemTagPathForIndex(index, filename, wornLayerZTag));
			}
			
			// A missing layer tag loads as depth 0.
			item.LoadWornItem(wornLayerZ);
			
			loadedItems.Add(item);
		}

		return loadedItems;
	}
	
	
	/// <summary>
	/// Writes the starting record for the active profile from current PlayerModule values, so
	/// profileIndex and those fields must be set first. After SaveName, CheckPlayerExistAtIndex
	/// reports this slot as taken.
	/// </summary>
	public static void SaveNewPlayer()
	{
		// Writing this small file places a file inside the album photos folder before the player's
		// values are saved.
		ES2.Save("makefolder", AlbumScrap.GetAlbumPhotosFolder()+"/makefolder.txt");
		
		SaveName();
		SaveCoins();
		SaveDiamonds();
		SaveMiniGameHighScore();
		SaveMiniGamePlayedCount();
		
		SaveNumPlayDays();
		
		SaveCompletedTutorials();
	}
	
	/// <summary>
	/// Removes a profile's folder and shifts every later occupied slot down by one. With numSlots 4
	/// and slots 0 to 3 occupied, deleting 1 removes "1/", then renames "2/" to "1/" and "3/" to
	/// "2/". The ascending loop matters: each rename targets the folder that was just vacated.
	/// </summary>
	public static void DeletePlayerAtIndex(int index)
	{
		ES2.Delete(index+"/");

		//update later indices
		for(int i=index+1; i<ProfileScreenMgr.numSlots; i++)
		{
			// Only slots with a player.txt are moved, and the check runs on the old index before
			// its rename.
			if(CheckPlayerExistAtIndex(i))
			{
				string oldName = i+"/";
				string newName = (i-1)+"/";
				
				ES2.Rename(oldName, newName);
			} 
		}
	}
	
	
	public static void SaveCoins()
	{
		ES2.Save(PlayerModule.Instance().coins, GetCurrentPlayerTagPath(coinsTag));
	}
	
	/// <summary>
	/// A profile with no saved coins starts at 999; LoadDiamonds likewise falls back to 9.
	/// </summary>
	public static int LoadCoins()
	{
		if(!ES2.Exists(GetCurrentPlayerTagPath(coinsTag)))
		{
			return 999;
		}
		
		return ES2.Load<int>(GetCurrentPlayerTagPath(coinsTag));
	}
	
	public static void SaveDiamonds()
	{
		ES2.Save(PlayerModule.Instance().diamonds, GetCurrentPlayerTagPath(diamondsTag));
	}
	
	public static int LoadDiamonds()
	{
		if(!ES2.Exists(GetCurrentPlayerTagPath(diamondsTag)))
		{
			return 9;
		}

		return ES2.Load<int>(GetCurrentPlayerTagPath(diamondsTag));
	}
	
	public static void SaveMiniGameHighScore()
	{
		ES2.Save(PlayerModule.Instance().miniGameHighScore, GetCurrentPlayerTagPath(mgHighScoreTag));
	}
	
	public static int LoadMiniGameHighScore()
	{
		if(!ES2.Exists(GetCurrentPlayerTagPath(mgHighScoreTag)))
		{
			return 0;
		}
		
		return ES2.Load<int>(GetCurrentPlayerTagPath(mgHighScoreTag));
	}
	
	public static void SaveMiniGamePlayedCount()
	{
		ES2.Save(PlayerModule.Instance().miniGamePlayedCount, GetCurrentPlayerTagPath(mgPlayedCountTag));
	}
	
	public static int LoadMiniGamePlayedCount()
	{
		if(!ES2.Exists(GetCurrentPlayerTagPath(mgPlayedCountTag)))
		{
			return 0;
		}
		
		return ES2.Load<int>(GetCurrentPlayerTagPath(mgPlayedCountTag));
	}
	
	/// <summary>
	/// The completed-today flags and the quit flag below load as false when absent.
	/// </summary>
	public static void SaveCompletedTimedEventToday()
	{
		ES2.Save(PlayerModule.Instance().completedTimedEventToday, GetCurrentPlayerTagPath(completedTimedEventTodayTag));
	}
	
	public static bool LoadCompletedTimedEventToday()
	{
		if(!ES2.Exists(GetCurrentPlayerTagPath(completedTimedEventTodayTag)))
		{
			return false;
		}
		
		return ES2.Load<bool>(GetCurrentPlayerTagPath(completedTimedEventTodayTag));
	}
	
	public static void SaveCompletedEventToday()
	{
		ES2.Save(PlayerModule.Instance().completedEventToday, GetCurrentPlayerTagPath(completedEventTodayTag));
	}
	
	public static bool LoadCompletedEventToday()
	{
		if(!ES2.Exists(GetCurrentPlayerTagPath(completedEventTodayTag)))
		{
			return false;
		}
		
		return ES2.Load<bool>(GetCurrentPlayerTagPath(completedEventTodayTag));
	}
	
	public static void SaveQuitAfterAllEvents()
	{
		ES2.Save(PlayerModule.Instance().quitAfterEventsComplete, GetCurrentPlayerTagPath(quitAfterAllEventsTag));
	}
	
	public static bool LoadQuitAfterAllEvents()
	{
		if(!ES2.Exists(GetCurrentPlayerTagPath(quitAfterAllEventsTag)))
		{
			return false;
		}
		
		return ES2.Load<bool>(GetCurrentPlayerTagPath(quitAfterAllEventsTag));
	}
	
	/// <summary>
	/// Takes the day from the caller rather than from PlayerModule, unlike most savers here.
	/// </summary>
	public static void SaveLastPlayDay(int day)
	{
		ES2.Save(day, GetCurrentPlayerTagPath(lastPlayDayTag));
	}
	
	public static int LoadLastPlayDay()
	{
		if(!ES2.Exists(GetCurrentPlayerTagPath(lastPlayDayTag)))
		{
			return 0;
		}
		
		return ES2.Load<int>(GetCurrentPlayerTagPath(lastPlayDayTag));
	}
	
	/// <summary>
	/// Stores PlayerModule.playDay under numPlayDays; LoadNumPlayDays returns 0 when absent.
	/// </summary>
	public static void SaveNumPlayDays()
	{
		ES2.Save(PlayerModule.Instance().playDay, GetCurrentPlayerTagPath(numPlayDaysTag));
	}
	
	public static int LoadNumPlayDays()
	{
		if(!ES2.Exists(GetCurrentPlayerTagPath(numPlayDaysTag)))
		{
			return 0;
		}
		
		return ES2.Load<int>(GetCurrentPlayerTagPath(numPlayDaysTag));
	}
	
	public static void SaveDailyRewardReceivedArray()
	{
		ES2.Save(PlayerModule.Instance().dailyRewardsReceivedArray, GetCurrentPlayerTagPath(dailyRewardReceivedArrayTag));
	}
	
	/// <summary>
	/// Returns null, not an empty array, when nothing is saved, so callers must handle null.
	/// </summary>
	public static bool[] LoadDailyRewardReceivedArray()
	{
		if(!ES2.Exists(GetCurrentPlayerTagPath(dailyRewardReceivedArrayTag)))
		{
			return null;
		}
		
		return ES2.LoadArray<bool>(GetCurrentPlayerTagPath(dailyRewardReceivedArrayTag));
	}
	
	public static void SaveMonthOfLastPlay()
	{
		ES2.Save(PlayerModule.Instance().monthOfLastPlay, GetCurrentPlayerTagPath(monthOfLastPlayTag));
	}
	
	public static int LoadMonthOfLastPlay()
	{
		if(!ES2.Exists(GetCurrentPlayerTagPath(monthOfLastPlayTag)))
		{
			return 0;
		}
		
		return ES2.Load<int>(GetCurrentPlayerTagPath(monthOfLastPlayTag));
	}
	
	public static void SaveShownAllEventsPopup()
	{
		ES2.Save(PlayerModule.Instance().shownAllEventsPopup, GetCurrentPlayerTagPath(shownAllEventsDonePopupTag));
	}
	
	/// <summary>
	/// Stored and read as an int, with 0 when absent.
	/// </summary>
	public static int LoadShownAllEventsPopup()
	{
		if(!ES2.Exists(GetCurrentPlayerTagPath(shownAllEventsDonePopupTag)))
		{
			return 0;
		}
		
		return ES2.Load<int>(GetCurrentPlayerTagPath(shownAllEventsDonePopupTag));
	}
	
	/// <summary>
	/// Stages are stored as their integer values, so reordering or renumbering TutorialStage
	/// changes what saved numbers load as; absent stages load as None.
	/// </summary>
	public static void SavePreBranchTutorialStage(TutorialModule.TutorialStage stage)
	{
		ES2.Save((int)stage, GetCurrentPlayerTagPath(preBranchTutorialTag));
	}
	
	public static TutorialModule.TutorialStage LoadPreBranchTutorialStage()
	{
		if(!ES2.Exists(GetCurrentPlayerTagPath(preBranchTutorialTag)))
		{
			return TutorialModule.TutorialStage.None;
		}
		return (TutorialModule.TutorialStage)ES2.Load<int>(GetCurrentPlayerTagPath(preBranchTutorialTag));
	}
	
	public static void SaveCurrentTutorialStage(TutorialModule.TutorialStage stage)
	{
		ES2.Save((int)stage, GetCurrentPlayerTagPath(currentTutorialTag));
	}
	
	public static TutorialModule.TutorialStage LoadCurrentTutorialStage()
	{
		if(!ES2.Exists(GetCurrentPlayerTagPath(currentTutorialTag)))
		{
			return TutorialModule.TutorialStage.None;
		}
		return (TutorialModule.TutorialStage)ES2.Load<int>(GetCurrentPlayerTagPath(currentTutorialTag));
	}
	
	public static void SaveCompletedTutorials()
	{
		ES2.Save(PlayerModule.Instance().completedTutorials, GetCurrentPlayerTagPath(completedTutorialsTag));
	}
	
	/// <summary>
	/// Completed tutorials are kept as a single int, 0 when never saved.
	/// </summary>
	public static int LoadCompletedTutorials()
	{
		if(!ES2.Exists(GetCurrentPlayerTagPath(completedTutorialsTag)))
		{
			return 0;
		}
		
		return ES2.Load<int>(GetCurrentPlayerTagPath(completedTutorialsTag));
	}
	
	public static void SaveTutorialItemID(string itemID)
	{
		ES2.Save(itemID, GetCurrentPlayerTagPath(tutorialItemIDTag));
	}
	
	/// <summary>
	/// An empty string means no tutorial item has been recorded.
	/// </summary>
	public static string LoadTutorialItemID()
	{
		if(!ES2.Exists(GetCurrentPlayerTagPath(tutorialItemIDTag)))
		{
			return string.Empty;
		}
		
		return ES2.Load<string>(GetCurrentPlayerTagPath(tutorialItemIDTag));
	}
	
	/// <summary>
	/// Creates the item file for the active profile, keyed by itemID, marked not worn and not in
	/// the laundry, with the item's bought state, bought index and layer depth. An existing file is
	/// left untouched and a warning logged, so saving the same ID twice keeps the first record.
	/// </summary>
	public static void SaveOwnedItem(Item item)
	{
		string itemName = item.itemID;
		
		if(ES2.Exists(GetCurrentPlayerItemFile(itemName)))
		{
			Debug.LogWarning("SaveOwnedItem already exists: "+itemName);
			return;
		}
		
		ES2.Save(item.itemID, GetCurrentPlayerItemTagPath(itemName, IDTag));
		ES2.Save(item.itemName, GetCurrentPlayerItemTagPath(itemName, nameTag));
		ES2.Save(false, GetCurrentPlayerItemTagPath(itemName, wornTag));
		// 0 marks not in the laundry, the same value SaveItemInLaundry writes when the item leaves
		// it.
		ES2.Save((long)0, GetCurrentPlayerItemTagPath(itemName, laundryStartTag));
		ES2.Save(0f, GetCurrentPlayerItemTagPath(itemName, wornLayerZTag));
		
		ES2.Save((int)item.boughtState, GetCurrentPlayerItemTagPath(itemName, boughtStateTag));
		
		ES2.Save(item.boughtIndex, GetCurrentPlayerItemTagPath(itemName, boughtIndexTag));
		ES2.Save(item.wornLayerZ, GetCurrentPlayerItemTagPath(itemName, wornLayerZTag));
	}
	
	/// <summary>
	/// Selling deletes the whole item file, so LoadOwnedItems no longer lists it; a missing file
	/// only logs a warning.
	/// </summary>
	public static void SaveSellItem(Item item)
	{
		string itemName = item.itemID;
		
		if(!ES2.Exists(GetCurrentPlayerItemFile(itemName)))
		{
			Debug.LogWarning("SaveSellItem can't find item file for "+itemName);
			return;
		}
		
		ES2.Delete(GetCurrentPlayerItemFile(itemName));
	}
	
	/// <summary>
	/// Updates the changeable fields of an owned item but never creates its file, so SaveOwnedItem
	/// must have run first. timesWorn is written only here.
	/// </summary>
	public static void SaveItemState(Item item)
	{
		string itemName = item.itemID;
		
		if(!ES2.Exists(GetCurrentPlayerItemFile(itemName)))
		{
			Debug.LogWarning("SaveItemState can't find item file for "+itemName);
			return;
		}
		
		ES2.Save((int)item.boughtState, GetCurrentPlayerItemTagPath(itemName, boughtStateTag));
		ES2.Save(item.isWorn, GetCurrentPlayerItemTagPath(itemName, wornTag));
		ES2.Save(item.wornLayerZ, GetCurrentPlayerItemTagPath(itemName, wornLayerZTag));
		ES2.Save(item.timesWorn, GetCurrentPlayerItemTagPath(itemName, timesWornTag));
	}
	
	/// <summary>
	/// Layer-only update, also limited to items whose file exists.
	/// </summary>
	public static void SaveItemWearLayer(Item item)
	{
		string itemName = item.itemID;
		
		if(!ES2.Exists(GetCurrentPlayerItemFile(itemName)))
		{
			Debug.LogWarning("SaveItemWearLayer can't find item file for "+itemName);
			return;
		}
		
		ES2.Save(item.wornLayerZ, GetCurrentPlayerItemTagPath(itemName, wornLayerZTag));
	}
	
	/// <summary>
	/// Stores laundryStartTime while the item is in the laundry, else 0; LoadOwnedItems passes this
	/// long straight to Item.LoadOwnedItem.
	/// </summary>
	public static void SaveItemInLaundry(Item item)
	{
		string itemName = item.itemID;
		
		if(!ES2.Exists(GetCurrentPlayerItemFile(itemName)))
		{
			Debug.LogWarning("SaveItemInLaundry can't find item file for "+itemName);
			return;
		}
		
		if(item.isInLaundry)
		{
			ES2.Save(item.laundryStartTime, GetCurrentPlayerItemTagPath(itemName, laundryStartTag));
		}
		else
		{
			ES2.Save((long)0, GetCurrentPlayerItemTagPath(itemName, laundryStartTag));
		}
	}
	
	/// <summary>
	/// Rebuilds the active profile's inventory: one entry per item file whose stored ID matches a
	/// WorldModule item, each filled through LoadOwnedItem. Missing tags fall back to defaults, so
	/// a file from SaveOwnedItem that never went through SaveItemState loads with timesWorn 0.
	/// </summary>
	public static ArrayList LoadOwnedItems()
	{
		Debug.Log("SaveModule: Loading owned items");
		ArrayList loadedItems = new ArrayList();
		
		if(!ES2.Exists(GetCurrentPlayerItemsFolder()))
		{
			return loadedItems;
		}
		
		string[] loadedFiles = ES2.GetFiles(GetCurrentPlayerItemsFolder());
		
		Debug.Log("SaveModule: There are "+loadedFiles.Length+" loaded owned item filenames");
		
		for(int i=0; i<loadedFiles.Length; i++)
		{
			string filename = loadedFiles[i];
			
			string itemID = string.Empty;
			if(ES2.Exists(GetCurrentPlayerItemTagPath(filename, IDTag)))
			{
				itemID = ES2.Load<string>(GetCurrentPlayerItemTagPath(filename, IDTag));
			}
			
			Item item = WorldModule.Instance().GetItemWithID(itemID);
			
			if(item==null)
			{
				UtilityFunctions.LogError("SaveModule", "LoadOwnedItems couldn't match:"+itemID);
				continue;
			}
			
			bool wornBool = false;
			if(ES2.Exists(GetCurrentPlayerItemTagPath(filename, wornTag)))
			{
				wornBool = ES2.Load<bool>(GetCurrentPlayerItemTagPath(filename, wornTag));
			}
			
			long laundryStart = 0;
			if(ES2.Exists(GetCurrentPlayerItemTagPath(filename, laundryStartTag)))
			{
				laundryStart = ES2.Load<long>(GetCurrentPlayerItemTagPath(filename, laundryStartTag));
			}
			
			// A file without a boughtState tag loads as BeenWorn.
			Item.BoughtState boughtState = Item.BoughtState.BeenWorn;
			if(ES2.Exists(GetCurrentPlayerItemTagPath(filename, boughtStateTag)))
			{
				boughtState = (Item.BoughtState)ES2.Load<int>(GetCurrentPlayerItemTagPath(filename, boughtStateTag));
			}
			
			int boughtIndex = 0;
			if(ES2.Exists(GetCurrentPlayerItemTagPath(filename, boughtIndexTag)))
			{
				boughtIndex = ES2.Load<int>(GetCurrentPlayerItemTagPath(filename, boughtIndexTag));
			}
			
			float wornLayerZ = 0f;
			if(ES2.Exists(GetCurrentPlayerItemTagPath(filename, wornLayerZTag)))
			{
				wornLayerZ = ES2.Load<float>(GetCurrentPlayerItemTagPath(filename, wornLayerZTag));
			}
			
			int timesWorn = 0;
			if(ES2.Exists(GetCurrentPlayerItemTagPath(filename, timesWornTag)))
			{
				timesWorn = ES2.Load<int>(GetCurrentPlayerItemTagPath(filename, timesWornTag));
			}
			
			item.LoadOwnedItem(boughtState, boughtIndex, wornBool, wornLayerZ, laundryStart, timesWorn);
			
			loadedItems.Add(item);
		}

		return loadedItems;
	}
	
	/// <summary>
	/// Marks gear bought by creating its file under scrapName; once the file exists the call does
	/// nothing.
	/// </summary>
	public static void SaveBoughtAlbumGear(AlbumScrap gearScrap)
	{
		if(ES2.Exists(GetAlbumGearFile(gearScrap.scrapName)))
		{
			return;
		}
		
		ES2.Save(true, GetAlbumGearTagPath(gearScrap.scrapName, gearBoughtTag));
	}
	
	/// <summary>
	/// Ownership comes from file presence alone: each file name is looked up as a scrap name and
	/// LoadBought is called on the match. Unmatched names are logged and skipped.
	/// </summary>
	public static void LoadOwnedAlbumGear()
	{
		Debug.Log("SaveModule: Loading owned album gear");
		
		if(!ES2.Exists(GetAlbumGearFolder()))
		{
			return;
		}
		
		string[] loadedFiles = ES2.GetFiles(GetAlbumGearFolder());
		
		Debug.Log("SaveModule: there are "+loadedFiles.Length+" loaded owned gear filenames");
		
		for(int i=0; i<loadedFiles.Length; i++)
		{
			string filename = loadedFiles[i];
			
			AlbumScrap gear = WorldModule.Instance().GetAlbumScrapWithName(filename);
			if(gear == null)
			{
				UtilityFunctions.LogError("SaveModule", "LoadOwnedAlbumGear couldn't match:"+filename);
				continue;
			}
			
			gear.LoadBought();
		}
	}
	
	/// <summary>
	/// Records a photo-stack scrap by scrapId without page layout; an existing file is kept as it
	/// is, unlike in SaveNewAlbumScrap.
	/// </summary>
	public static void SaveNewPhotoStackScrap(AlbumScrap scrap)
	{
		string scrapName = scrap.scrapId;
		
		if(ES2.Exists(GetScrapFile(scrapName)))
		{
			return;
		}
		
		ES2.Save(scrap.scrapName, GetScrapTagPath(scrapName, nameTag));
		ES2.Save(scrap.spriteName, GetScrapTagPath(scrapName, spriteNameTag));
		ES2.Save((int)scrap.scrapType, GetScrapTagPath(scrapName, typeTag));
		ES2.Save(scrap.isPhotoStack, GetScrapTagPath(scrapName, photoStackTag));
		ES2.Save(scrap.createdTimeStamp, GetScrapTagPath(scrapName, createTimeStampTag));
	}
	
	/// <summary>
	/// Writes a full record including page, position, scale and rotation. Any existing file is
	/// deleted first so tags from an earlier record under the same scrapId don't survive.
	/// </summary>
	public static void SaveNewAlbumScrap(AlbumScrap scrap)
	{
		string scrapName = scrap.scrapId;
		
		if(ES2.Exists(GetScrapFile(scrapName)))
		{
			ES2.Delete(GetScrapFile(scrapName));
		}
		
		ES2.Save(scrap.scrapName, GetScrapTagPath(scrapName, nameTag));
		ES2.Save(scrap.spriteName, GetScrapTagPath(scrapName, spriteNameTag));
		ES2.Save((int)scrap.scrapType, GetScrapTagPath(scrapName, typeTag));
		ES2.Save(scrap.isPhotoStack, GetScrapTagPath(scrapName, photoStackTag));
		ES2.Save(scrap.createdTimeStamp, GetScrapTagPath(scrapName, createTimeStampTag));
		ES2.Save(scrap.pageNumber, GetScrapTagPath(scrapName, pageTag));
		ES2.Save(scrap.pagePos, GetScrapTagPath(scrapName, positionTag));
		ES2.Save(scrap.pageScale, GetScrapTagPath(scrapName, scaleTag));
		ES2.Save(scrap.pageAngle, GetScrapTagPath(scrapName, rotationTag));
	}
	
	/// <summary>
	/// Only updates a scrap that already has a file. It also rewrites the photo-stack flag and
	/// timestamp, so moving a scrap between the stack and a page is persisted here.
	/// </summary>
	public static void SaveScrapTransformation(AlbumScrap scrap)
	{
		string scrapName = scrap.scrapId;
		
		if(!ES2.Exists(GetScrapFile(scrapName)))
		{
			return;
		}
		
		ES2.Save(scrap.pagePos, GetScrapTagPath(scrapName, positionTag));
		ES2.Save(scrap.pageScale, GetScrapTagPath(scrapName, scaleTag));
		ES2.Save(scrap.pageAngle, GetScrapTagPath(scrapName, rotationTag));
		ES2.Save(scrap.isPhotoStack, GetScrapTagPath(scrapName, photoStackTag));
		ES2.Save(scrap.createdTimeStamp, GetScrapTagPath(scrapName, createTimeStampTag));
	}

	/// <summary>
	/// Position-only update, skipped when the scrap has no file.
	/// </summary>
	public static void SaveScrapPosition(AlbumScrap scrap)
	{
		string scrapName = scrap.scrapId;

		if(!ES2.Exists(GetScrapFile(scrapName)))
		{
			return;
		}
		ES2.Save(scrap.pagePos, GetScrapTagPath(scrapName, positionTag));
	}

	/// <summary>
	/// Deleting the file removes the scrap from the next LoadScraps.
	/// </summary>
	public static void RemoveAlbumScrap(AlbumScrap scrap)
	{
		string scrapName = scrap.scrapId;
		
		if(ES2.Exists(GetScrapFile(scrapName)))
		{
			ES2.Delete(GetScrapFile(scrapName));
		}
	}
	
	/// <summary>
	/// Restores every scrap file of the active profile. Photo scraps get a fresh AlbumScrap
	/// instance; other types are created from WorldModule by stored name and skipped if unmatched.
	/// Layout tags are read only for scraps not in the photo stack, so stacked ones load with page
	/// 0, zero position and scale, and rotation 0.
	/// </summary>
	public static ArrayList LoadScraps()
	{
		Debug.Log("SaveModule: Loading scraps");
		ArrayList loadedScraps = new ArrayList();
		
		if(!ES2.Exists(GetScrapsFolder()))
		{
			return loadedScraps;
		}
		
		string[] loadedFiles = ES2.GetFiles(GetScrapsFolder());
		
		Debug.Log("SaveModule: There are "+loadedFiles.Length+" scraps to load");
		
		for(int i=0; i<loadedFiles.Length; i++)
		{
			string filename = loadedFiles[i];
			string scrapName = string.Empty;
			
			if(ES2.Exists(GetScrapTagPath(loadedFiles[i], nameTag)))
			{
				scrapName = ES2.Load<string>(GetScrapTagPath(loadedFiles[i], nameTag));
			}
			
			string spriteName = string.Empty;
			if(ES2.Exists(GetScrapTagPath(loadedFiles[i], spriteNameTag)))
			{
				spriteName = ES2.Load<string>(GetScrapTagPath(loadedFiles[i], spriteNameTag));
			}
			
			int type = 0;
			if(ES2.Exists(GetScrapTagPath(loadedFiles[i], typeTag)))
			{
				type = ES2.Load<int>(GetScrapTagPath(loadedFiles[i], typeTag));
			}
			
			bool isPhotoStack = false;
			if(ES2.Exists(GetScrapTagPath(loadedFiles[i], photoStackTag)))
			{
				isPhotoStack = ES2.Load<bool>(GetScrapTagPath(loadedFiles[i], photoStackTag));
			}

			long createTime = 0;
			if(ES2.Exists(GetScrapTagPath(loadedFiles[i], createTimeStampTag)))
			{
				createTime = ES2.Load<long>(GetScrapTagPath(loadedFiles[i], createTimeStampTag));
			}

			int page = 0;
			Vector3 pagePos = Vector3.zero;
			Vector2 scale = Vector2.zero;
			float rotation = 0f;
			
			AlbumScrap scrap = null;
			
			if(type == (int)AlbumScrap.ScrapType.Photo)
			{
				// Photo scraps are built directly instead of being looked up by name.
				scrap = ScriptableObject.CreateInstance(typeof(AlbumScrap)) as AlbumScrap;
			}
			else
			{
				scrap = WorldModule.Instance().CreateAlbumScrapWithName(scrapName);
				
				if(scrap == null)
				{
					UtilityFunctions.LogError("SaveModule", "LoadScraps couldn't match:"+scrapName);
					continue;
				}
			}
			
			if(!isPhotoStack)
			{
				if(ES2.Exists(GetScrapTagPath(loadedFiles[i], pageTag)))
				{
					page = ES2.Load<int>(GetScrapTagPath(loadedFiles[i], pageTag));
				}
				
				if(ES2.Exists(GetScrapTagPath(loadedFiles[i], positionTag)))
				{
					pagePos = ES2.Load<Vector3>(GetScrapTagPath(loadedFiles[i], positionTag));
				}
				
				if(ES2.Exists(GetScrapTagPath(loadedFiles[i], scaleTag)))
				{
					scale = ES2.Load<Vector2>(GetScrapTagPath(loadedFiles[i], scaleTag));
				}
				
				if(ES2.Exists(GetScrapTagPath(loadedFiles[i], rotationTag)))
				{
					rotation = ES2.Load<float>(GetScrapTagPath(loadedFiles[i], rotationTag));
				}
			}

			// The file name, which the savers take from scrapId, is passed along with the stored
			// fields.
			scrap.LoadInAlbum((AlbumScrap.ScrapType)type, scrapName, spriteName, isPhotoStack, page, pagePos, scale, rotation, createTime, filename);
			
			loadedScraps.Add(scrap);
		}
		
		return loadedScraps;
	}
	
	/// <summary>
	/// Writes unconditionally, creating the shop file under shopName on the first save;
	/// LoadShopStates iterates over these files.
	/// </summary>
	public static void SaveShopState(Shop shop)
	{
		string shopName = shop.shopName;
		
		ES2.Save(shopName, GetShopTagPath(shopName, nameTag));
		ES2.Save(shop.timesEntered, GetShopTagPath(shopName, timesEnteredTag));
		ES2.Save(shop.visited, GetShopTagPath(shopName, visitedTag));
		ES2.Save(shop.locked, GetShopTagPath(shopName, lockedTag));
	}
	
	/// <summary>
	/// Each shop file is matched by name in WorldModule; missing locked and visited tags default to
	/// true and timesEntered to 0 before LoadUnlockedShop.
	/// </summary>
	public static void LoadShopStates()
	{
		Debug.Log("SaveModule: Loading shop states");
		
		if(!ES2.Exists(GetShopsFolder()))
		{
			return;
		}
		
		string[] loadedFiles = ES2.GetFiles(GetShopsFolder());
		
		Debug.Log("SaveModule: There are "+loadedFiles.Length+" shop states to load");
		
		for(int i=0; i<loadedFiles.Length; i++)
		{
			string filename = loadedFiles[i];
			
			Shop shop = WorldModule.Instance().GetShopWithName(filename);
			if(shop==null)
			{
				UtilityFunctions.LogError("SaveModule", "LoadShopStates couldn't match:"+filename);
				continue;
			}
			
			bool locked = true;
			if(ES2.Exists(GetShopTagPath(filename,  lockedTag)))
			{
				locked = ES2.Load<bool>(GetShopTagPath(filename, lockedTag));
			}
			
			bool visited = true;
			if(ES2.Exists(GetShopTagPath(filename, visitedTag)))
			{
				visited = ES2.Load<bool>(GetShopTagPath(filename, visitedTag));
			}
			
			int timesEntered = 0;
			if(ES2.Exists(GetShopTagPath(filename, timesEnteredTag)))
			{
				timesEntered = ES2.Load<int>(GetShopTagPath(filename,  timesEnteredTag));
			}
			
			shop.LoadUnlockedShop(locked, visited, timesEntered);
		}
	}
	
	/// <summary>
	/// Alarm events store only usedAmount and a state of 0. Other types also store state, the tag
	/// count and each tag as eventItemTag_i. For profile 3, event X's third tag goes to
	/// "3/daysEvents/X?tag=eventItemTag_2", the same key LoadEvents builds.
	/// </summary>
	public static void SaveNewLiveEvent(EventTask eventTask)
	{
		ES2.Save(eventTask.usedAmount, GetEventsTagPath(eventTask.eventName, usedAmountTag));
		
		if(eventTask.eventType != EventTask.EventTaskType.Alarm)
		{
			ES2.Save((int)eventTask.state, GetEventsTagPath(eventTask.eventName, stateTag));
			
			ES2.Save(eventTask.itemTags.Length, GetEventsTagPath(eventTask.eventName, numTagsTag));
			
			for(int i=0; i<eventTask.itemTags.Length; i++)
			{
				ES2.Save((int)eventTask.itemTags[i], GetEventsTagPath(eventTask.eventName, eventItemTagTag)+"_"+i);
			}
		}
		else
		{
			ES2.Save(0, GetEventsTagPath(eventTask.eventName, stateTag));
		}
	}
	
	/// <summary>
	/// Zeroing numTags means a later LoadEvents builds an empty tag array for the finished event;
	/// Alarm events are not touched.
	/// </summary>
	public static void SaveFinishedLiveEvent(EventTask eventTask)
	{
		if(eventTask.eventType == EventTask.EventTaskType.Alarm)
		{
			return;
		}
		
		ES2.Save(0, GetEventsTagPath(eventTask.eventName, numTagsTag));
		
		ES2.Save((int)eventTask.state, GetEventsTagPath(eventTask.eventName, stateTag));
	}
	
	/// <summary>
	/// Requires an existing event file, which SaveNewLiveEvent or SaveEventUserData creates.
	/// </summary>
	public static void SaveEventState(EventTask eventTask)
	{
		if(eventTask.eventType == EventTask.EventTaskType.Alarm)
		{
			return;
		}
		
		if(!ES2.Exists(GetEventsFile(eventTask.eventName)))
		{
			Debug.LogWarning("Can't find event file for "+eventTask.eventName);
			return;
		}
		
		ES2.Save((int)eventTask.state, GetEventsTagPath(eventTask.eventName, stateTag));
	}
	
	/// <summary>
	/// Writes unconditionally, so it can create the event file; popupsShown is also written alone
	/// by SaveEventShownPopups.
	/// </summary>
	public static void SaveEventUserData(EventTask eventTask)
	{
		ES2.Save(eventTask.timesGoneTo, GetEventsTagPath(eventTask.eventName, timesGoTag));
		ES2.Save(eventTask.timesSelected, GetEventsTagPath(eventTask.eventName, timesSelectedTag));
		ES2.Save(eventTask.exclusivePopupsShown, GetEventsTagPath(eventTask.eventName, popupsShownTag));
	}
	
	public static void SaveEventShownPopups(EventTask eventTask)
	{
		ES2.Save(eventTask.exclusivePopupsShown, GetEventsTagPath(eventTask.eventName, popupsShownTag));
	}
	
	/// <summary>
	/// Rewrites each tag in place without touching numTags, so LoadEvents still reads as many tags
	/// as the count saved earlier.
	/// </summary>
	public static void SaveTutorialChangeToEventTags(EventTask eventTask)
	{
		for(int i=0; i<eventTask.itemTags.Length; i++)
		{
			ES2.Save((int)eventTask.itemTags[i], GetEventsTagPath(eventTask.eventName, eventItemTagTag)+"_"+i);
		}
	}
	
	/// <summary>
	/// Every event file matched by name gets its counters through LoadAllTask, but only tasks whose
	/// stored state is not Off also go through LoadLiveTask and are returned.
	/// </summary>
	public static ArrayList LoadEvents()
	{
		Debug.Log("SaveModule: Loading events");
		ArrayList loadedEvents = new ArrayList();
		
		if(!ES2.Exists(GetEventsFolder()))
		{
			return loadedEvents;
		}
		
		string[] loadedFiles = ES2.GetFiles(GetEventsFolder());
		
		Debug.Log("SaveModule: There are "+loadedFiles.Length+" events to load");
		
		for(int i=0; i<loadedFiles.Length; i++)
		{
			string filename = loadedFiles[i];
			
			#region usedAmountTag
			int usedAmount = 0;
			if(ES2.Exists(GetEventsTagPath(filename, usedAmountTag)))
			{
				usedAmount = ES2.Load<int>(GetEventsTagPath(filename, usedAmountTag));
			}
			#endregion
			#region popupsShown
			int popupsShown = 0;
			if(ES2.Exists(GetEventsTagPath(filename, popupsShownTag)))
			{
				popupsShown = ES2.Load<int>(GetEventsTagPath(filename, popupsShownTag));
			}
			#endregion
			#region timesSelected
			int timesSelected = 0;
			if(ES2.Exists(GetEventsTagPath(filename, timesSelectedTag)))
			{
				timesSelected = ES2.Load<int>(GetEventsTagPath(filename, timesSelectedTag));
			}
			#endregion
			#region timesGo
			int timesGo = 0;
			if(ES2.Exists(GetEventsTagPath(filename, timesGoTag)))
			{
				timesGo = ES2.Load<int>(GetEventsTagPath(filename, timesGoTag));
			}
			#endregion
			
			// The counters are read before this lookup, so an unmatched name is logged and the
			// values are discarded.
			EventTask task = WorldModule.Instance().GetEventTaskWithName(filename);
			if(task == null)
			{
				UtilityFunctions.LogError("SaveModule", "LoadEvents couldn't match:"+filename);
				continue;
			}
			
			task.LoadAllTask(usedAmount, popupsShown, timesSelected, timesGo);
			
			// A missing state tag counts as Off, which keeps the task out of the returned list.
			EventTask.EventTaskState taskState = EventTask.EventTaskState.Off;
			if(ES2.Exists(GetEventsTagPath(filename, stateTag)))
			{
				taskState = (EventTask.EventTaskState)ES2.Load<int>(GetEventsTagPath(filename, stateTag));
			}

			if(taskState != EventTask.EventTaskState.Off)
			{
				int numTags = 0;
				if(ES2.Exists(GetEventsTagPath(filename, numTagsTag)))
				{
					numTags = ES2.Load<int>(GetEventsTagPath(filename, numTagsTag));
				}
				
				// A numTags of 0 gives an empty array; each slot defaults to Red if its own tag is
				// absent.
				Item.ItemTag[] itemTags = new Item.ItemTag[numTags];
				
				for(int j=0; j<numTags; j++)
				{
					itemTags[j] = Item.ItemTag.Red;
					
					// Builds the same eventItemTag_j key that the savers form by appending "_" and
					// the index to the tag path.
					if(ES2.Exists(GetEventsTagPath(filename, eventItemTagTag+"_"+j)))
					{
						itemTags[j] = (Item.ItemTag)ES2.Load<int>(GetEventsTagPath(filename, eventItemTagTag+"_"+j));
					}
				}

				task.LoadLiveTask(taskState, itemTags);

				loadedEvents.Add(task);
			}
		}
		
		return loadedEvents;
	}
	
	public static void SaveSFX()
	{
		ES2.Save(AudioModule.Instance().sfxOn, GetGeneralDataTagPath(sfxOn));
	}
	
	/// <summary>
	/// Sound effects and music load as on when never saved.
	/// </summary>
	public static bool LoadSFX()
	{
		if(!ES2.Exists(GetGeneralDataTagPath(sfxOn)))
		{
			return true;
		}
		
		return ES2.Load<bool>(GetGeneralDataTagPath(sfxOn));
	}
	
	public static void SaveMusic()
	{
		ES2.Save(AudioModule.Instance().musicOn, GetGeneralDataTagPath(musicOn));
	}
	
	public static bool LoadMusic()
	{
		if(!ES2.Exists(GetGeneralDataTagPath(musicOn)))
		{
			return true;
		}
		
		return ES2.Load<bool>(GetGeneralDataTagPath(musicOn));
	}
}
