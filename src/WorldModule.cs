/*
 * Holds the game's static content: two game packages of shops, items, event tasks and album gear,
 * plus a static array of six cupboards. One shared instance is created on first call to
 * Instance(), and its constructor builds the cupboards and then the packages. Most lookups scan
 * the packages in array order and return the first match, logging and returning null or a fixed
 * fallback on a miss. Cupboards can be reached statically through GetCupboard, which builds them
 * if needed, or through instance methods that assume the constructor already built them.
 */
using UnityEngine;
using System.Collections;
using System;

public class WorldModule
{
		private static WorldModule _instance;
		public GamePackage[] gamePackages;
		/// <summary>
		/// Static so GetCupboard works without an instance; its positions are also addressed by the
		/// integer value of a CupboardType.
		/// </summary>
		private static Cupboard[] _cupboards;

		public SharedHUDManager currentHUDManager;

	
		/// <summary>
		/// Every construction rebuilds the static cupboard array, so any cupboard state set earlier
		/// is replaced.
		/// </summary>
		public WorldModule()
		{
				CreateCupboards();
				MakePackages();
		}
		
		public static WorldModule Instance()
		{
				if (_instance == null) {
						_instance = new WorldModule();
				}
				return _instance;
		}

		/// <summary>
		/// Scans only shop 12 of the first package, which needs that package to have at least 13
		/// shops (it is built with 17).
		/// </summary>
		public void CheckWeirdItems()
		{
				foreach (Item item in gamePackages[0].shops[12].items) {
						if (item.isWorn && item.boughtState == Item.BoughtState.Unowned) {
								Debug.LogWarning("Unowned but WORN item " + item.itemID);
						}
				}
		}

		/// <summary>
		/// Each package resets its own contents; the cupboards are not touched here.
		/// </summary>
		public void ResetWorld()
		{
				foreach (GamePackage package in gamePackages) {
						package.ResetGamePackage();
				}
		}

		/// <summary>
		/// Array order matters: code below reaches into gamePackages[0] by fixed shop, item and
		/// event positions, so index 0 must remain the free package.
		/// </summary>
		private void MakePackages()
		{
				gamePackages = new GamePackage[2];

				gamePackages[0] = new GamePackage("FreePackage",      // packageName
				                                  false,                        // startsUnlocked
				                                  false,                        // ASNewer
				                                  17,            // shopCount
				                                  0,          // eventTaskCount
				                                  13);          //scrap count

				gamePackages[1] = new GamePackage("DefaultPackage",  // packageName
				                                  true,                     // startsUnlocked
				                                  false,                     // ASNewer
				                                  0,                        // shopCount
				                                  16,             // eventTaskCount
				                                  0);   // scrap count

		}

		/// <summary>
		/// Debug dump of every package's shops and items to the Unity console.
		/// </summary>
		public void PrintStores()
		{
				foreach (GamePackage package in gamePackages) {
						Debug.Log ("Game Package: '" + package.packageName + "' has " + package.shops.Length + " shops.");
						foreach (Shop shop in package.shops) {
								Debug.Log ("\tShop: '" + shop.shopName + "' has " + shop.items.Length + " items.");
								foreach (Item item in shop.items) {
										Debug.Log ("\t\tItem: '" + item.itemName + "' is a " + item.itemType + " in cupboardcat " + item.cupboardCategory + " and costs " + item.buyCost);
								}
						}
				}
		}

		/// <summary>
		/// Debug dump of each package's event tasks with their type and banned-tag count.
		/// </summary>
		public void PrintEvents()
		{
				foreach (GamePackage package in gamePackages) {
						Debug.Log ("Game Package: '" + package.packageName + "' has " + package.allEventTasks.Length + " events.");
						foreach (EventTask eventTask in package.allEventTasks) {
								Debug.Log ("\tEvent: '" + eventTask.eventName + "' is Type " + eventTask.eventType + ", " + eventTask.bannedItemTags.Length +" bannedItemTags");
						}
				}
		}

		/// <summary>
		/// Debug dump of each package's album gear and whether it is bought.
		/// </summary>
		public void PrintAlbumGear()
		{
				foreach (GamePackage package in gamePackages) {
						Debug.Log ("Game Package: '" + package.packageName + "' has " + package.albumGear.Length + " album gear.");
						foreach (AlbumScrap gear in package.albumGear) {
								Debug.Log ("\tGear: '" + gear.scrapName + "' is Type " + gear.scrapType + ", bought: '" + gear.isBought);
						}
				}
		}

		/// <summary>
		/// Plain array access, so an index outside 0..1 throws IndexOutOfRangeException.
		/// </summary>
		public GamePackage GetGamePackageAtIndex (int index)
		{
				return gamePackages [index];
		}

		/// <summary>
		/// No bounds check: an index outside the package's shops throws IndexOutOfRangeException.
		/// </summary>
		public Shop GetShopInGamePackageAtIndex (GamePackage gamePackage, int index)
		{
				return gamePackage.shops [index];
		}
	
		/// <summary>
		/// Exact string comparison; on duplicate names the first package in array order wins.
		/// </summary>
		public Shop GetShopWithName (string name)
		{
				foreach (GamePackage package in gamePackages) {
						foreach (Shop shop in package.shops) {
								if (shop.shopName == name) {
										return shop;
								}
						}
				}
				UtilityFunctions.LogError ("WorldModule", "Nothing found searching for shop name: " + name);
				return null;
		}

		/// <summary>
		/// Same first-match scan as GetShopWithName, but a miss logs a warning rather than an
		/// error.
		/// </summary>
		public Item GetItemWithID (string itemID)
		{
				foreach (GamePackage package in gamePackages) {
						foreach (Shop shop in package.shops) {
								foreach (Item item in shop.items) {
										if (item.itemID == itemID) {
												return item;
										}
								}
						}
				}
				Debug.LogWarning ("Nothing found searching for itemID: " + itemID);
				return null;
		}

		/// <summary>
		/// Returns a new list holding the items of the first shop in the first package.
		/// </summary>
		public ArrayList GetSomeTestItems ()
		{
				ArrayList items = new ArrayList ();
				foreach (Item item in gamePackages[0].shops[0].items) {
						items.Add (item);
				}
				return items;
		}

		/// <summary>
		/// Fixed position: item 11 of shop 1 in the first package.
		/// </summary>
		public Item GetBohoVestTutorialItem ()
		{
				return gamePackages [0].shops [1].items [11];
		}

		/// <summary>
		/// First event task whose name matches exactly, searched package by package.
		/// </summary>
		public EventTask GetEventTaskWithName (string name)
		{
				foreach (GamePackage package in gamePackages) {
						foreach (EventTask eventTask in package.allEventTasks) {
								if (eventTask.eventName == name) {
										return eventTask;
								}
						}
				}
				UtilityFunctions.LogError ("WorldModule", "Nothing found searching for eventTask name: " + name);
				return null;
		}

		public EventTask GetVisitingEventTask()
		{
				foreach (GamePackage package in gamePackages) {
						foreach (EventTask eventTask in package.allEventTasks) {
								if (eventTask.state == EventTask.EventTaskState.Visiting) {
										return eventTask;
								}
						}
				}
				// With no task in the Visiting state it logs a warning and returns the task at
				// index 16 of the first package instead of null.
				Debug.LogWarning("Was a null visiting event task btw!");
				return gamePackages[0].allEventTasks[16];
		}

		/// <summary>
		/// Collects every matching task across all packages; returns an empty list when none match.
		/// </summary>
		public ArrayList GetEventTasksOfState (EventTask.EventTaskState state)
		{
				ArrayList stateTasks = new ArrayList ();
				foreach (GamePackage package in gamePackages) {
						foreach (EventTask eventTask in package.allEventTasks) {
								if (eventTask.state == state) {
										stateTasks.Add (eventTask);
								}
						}
				}
				return stateTasks;
		}

		/// <summary>
		/// A scrap is kept only when it is both bought and of the requested type.
		/// </summary>
		public ArrayList GetBoughtAlbumGearScrapsOfType (AlbumScrap.ScrapType scrapType)
		{
				ArrayList boughtScraps = new ArrayList ();
				foreach (GamePackage package in gamePackages) {
						foreach (AlbumScrap gear in package.albumGear) {
								if (gear.isBought && gear.scrapType == scrapType) {
										boughtScraps.Add (gear);
								}
						}
				}
				return boughtScraps;
		}

		public AlbumScrap GetAlbumScrapWithName (string scrapName)
		{
				foreach (GamePackage package in gamePackages) {
						foreach (AlbumScrap gear in package.albumGear) {
								if (gear.scrapName == scrapName) {
										return gear;
								}
						}
				}
				Debug.LogWarning ("Couldn't find album scrap with scrapname: " + scrapName);
				return null;
		}

		/// <summary>
		/// Each call makes a fresh AlbumScrap set up from the matching gear entry; the gear entry
		/// itself is not returned.
		/// </summary>
		public AlbumScrap CreateAlbumScrapWithName ( string scrapName)
		{
				foreach (GamePackage package in gamePackages) {
						foreach (AlbumScrap gear in package.albumGear) {
								if (gear.scrapName == scrapName) {
										AlbumScrap newScrap = (AlbumScrap)ScriptableObject.CreateInstance (typeof(AlbumScrap));
										newScrap.SetupAsBookScrapToBeLoadedFromAlbumGearScrap (gear);

										return newScrap;
								}
						}
				}
				Debug.LogWarning("Couldn't find album scrap with scrapname: " + scrapName);
				return null;
		}

		/// <summary>
		/// Sums usedAmount over all event tasks in every package.
		/// </summary>
		public int GetTotalUsedEvents ()
		{
				int usedEvents = 0;
				foreach (GamePackage package in gamePackages) {
						foreach (EventTask eventTask in package.allEventTasks) {
								usedEvents += eventTask.usedAmount;
						}
				}
				return usedEvents;
		}

		/// <summary>
		/// True only when every event is Off. It is also true when there are no events.
		/// </summary>
		public bool CheckAllEventsDone ()
		{
				foreach (GamePackage package in gamePackages) {
						foreach (EventTask eventTask in package.allEventTasks) {
								if (eventTask.state != EventTask.EventTaskState.Off) {
										return false;
								}
						}
				}
				return true;
		}

		/// <summary>
		/// Searches every package with no event to skip.
		/// </summary>
		public EventTask GetNextLiveTimedEvent ()
		{
				return GetNextLiveTimedEvent (null, null);
		}

		/// <summary>
		/// Picks the timed event that closes soonest among those still open, optionally limited to
		/// one package and skipping one event. The first open candidate is always taken, and later
		/// ones replace it only if they close sooner; e.g. spans of 300 s, 120 s and −5 s give 300,
		/// then 120, and −5 is skipped, so the result is the 120 s event.
		/// </summary>
		public EventTask GetNextLiveTimedEvent (GamePackage checkThisPackageOnly, EventTask afterThisEvent)
		{
				EventTask nextLive = null;
				double nextSpan = 0;

				if (afterThisEvent != null) {
						nextSpan = afterThisEvent.TimeSpanTillTimedEventCloses().TotalSeconds + 10;
				}

				int index = 0;
				foreach (GamePackage package in gamePackages) {

						// Packages are compared by reference, so only the exact instance passed in
						// is searched.
						if (checkThisPackageOnly != null ) {
								if (checkThisPackageOnly != package) {
									continue;
								}
						}

						foreach (EventTask eventTask in package.allEventTasks) {
								if (eventTask.eventType != EventTask.EventTaskType.Timed) {
										continue;
								}

								if (eventTask == afterThisEvent) {
										continue;
								}

								TimeSpan timeLeft = eventTask.TimeSpanTillTimedEventCloses ();
								
								if (PlayerModule.Instance().completedTimedEventToday && timeLeft.TotalDays == 0) {
										continue;
								}

								// A negative span means the event has already closed, so it is not
								// counted as a candidate.
								if (timeLeft.TotalSeconds >= 0) {
										if (index == 0 || timeLeft.TotalSeconds < nextSpan) {
												nextSpan = timeLeft.TotalSeconds; 
												nextLive = eventTask;
										}
										index++;
								}
						}
				}
				return nextLive;
		}

		/// <summary>
		/// Indexes by the enum's integer value, so CreateCupboards must store each type at that
		/// position.
		/// </summary>
		public static Cupboard GetCupboard (Cupboard.CupboardType cupboardType)
		{
				if (_cupboards == null) {
						CreateCupboards ();
				}
				return _cupboards [(int)cupboardType];
		}

		/// <summary>
		/// The order here must follow the CupboardType numeric values, because GetCupboard and
		/// UserVisitedCupboardCategory use them as array indexes.
		/// </summary>
		private static void CreateCupboards ()
		{
				_cupboards = new Cupboard[6];
				_cupboards[0] = new Cupboard (Cupboard.CupboardType.Clothes);
				_cupboards[1] = new Cupboard (Cupboard.CupboardType.Hats);
				_cupboards[2] = new Cupboard (Cupboard.CupboardType.BagsBelts);
				_cupboards[3] = new Cupboard (Cupboard.CupboardType.Shoes);
				_cupboards[4] = new Cupboard (Cupboard.CupboardType.Makeup);
				_cupboards[5] = new Cupboard (Cupboard.CupboardType.Jewellery);
		}


		/// <summary>
		/// Matches on each cupboard's own type field rather than by index; a miss warns and falls
		/// back to the Clothes cupboard.
		/// </summary>
		public Cupboard GetCupboardForType ( Cupboard.CupboardType cupboardType)
		{
				foreach (Cupboard cupboard in _cupboards) {
						if (cupboard.cupboardType == cupboardType) {
								return cupboard;
						}
				}
				Debug.LogWarning ("Could not find cupboard for type:" + cupboardType);
				return _cupboards[0];
		}

		/// <summary>
		/// Returns the first cupboard whose categories include the given one; a miss warns and
		/// falls back to the Clothes cupboard.
		/// </summary>
		public Cupboard GetCupboardForCategory ( Cupboard.CupboardCategory category)
		{
				foreach (Cupboard cupboard in _cupboards) {

						for ( int i = 0; i < cupboard.categories.Length; i++) {
								if (cupboard.categories[i] == category) {
										return cupboard;
								}
						}
				}
				Debug.LogWarning ("Could not find cupboard for " + category);
				return _cupboards[0];
		}

		/// <summary>
		/// Returns the category's position inside its own cupboard's list, not a global index; a
		/// miss also returns 0, which cannot be told apart from a real first entry.
		/// </summary>
		public int GetCategoryIndexForCategory (Cupboard.CupboardCategory category)
		{
				foreach (Cupboard cupboard in _cupboards) {
						for ( int i = 0; i < cupboard.categories.Length; i++) {
								if (cupboard.categories[i] == category) {
										return i;
								}
						}
				}
				Debug.LogWarning ("Could not find category index for " + category);
				return 0;
		}

		/// <summary>
		/// Saves where the user was in a cupboard, looked up by enum value; categoryIndex is stored
		/// without a range check.
		/// </summary>
		public void UserVisitedCupboardCategory (Cupboard.CupboardType cupboardType, int categoryIndex, float pos)
		{
				_cupboards[(int)cupboardType].lastCupboardCategoryIndex = categoryIndex;
				_cupboards[(int)cupboardType].lastScrollPos = pos;
		}
		/// <summary>
		/// Clears the new-item effect flag on all six cupboards.
		/// </summary>
		public void ResetCupboardFXFlags ()
		{
				foreach (Cupboard cb in _cupboards) {
						cb.hasNewItemFX = false;
				}
		}



}
