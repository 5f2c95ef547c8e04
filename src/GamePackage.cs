/*
 * Loads one content package's shops, event tasks and album scraps from Unity Resources, using
 * paths built from the package name and an index. It then answers two kinds of question from that
 * content. Tag queries rebuild per-tag frequency statistics from the unlocked shops and then
 * filter candidate tags through a chain of rules. Event scheduling picks which event tasks to make
 * live for a play day, working from the state held in allEventTasks. Album gear is built after the
 * shops, because one package derives its album scraps from a shop's items.
 */
using System.Collections;
using UnityEngine;

public class GamePackage
{
	public string packageName { get; private set; }
	public bool startsLocked { get; private set; }
	public bool locked { get; private set; }
	public bool isDefault { get; private set; }
	/// <summary>
	/// Slot n holds the asset loaded from "ShopAssets/&lt;packageName&gt;/Shop&lt;n&gt;"; the slot
	/// stays null when that asset is absent.
	/// </summary>
	public Shop[] shops;
	public AlbumScrap[] albumGear;
	public EventTask[] allEventTasks;
	
	/// <summary>
	/// Holds one entry per ItemTag value, with entry n built for tag (Item.ItemTag)n. It is null
	/// until MakeTagData runs, and each tag query rebuilds it.
	/// </summary>
	private ItemTagData[] alltagsData;

	/// <summary>
	/// Shops are made before album gear because the "FreePackage" branch of MakeAlbumGear reads
	/// shops[11].
	/// </summary>
	public GamePackage(string name, bool def, bool initiallyLocked, int numEvents, int numAlbumScraps, int numShops )
	{
		Debug.Log("Making game package "+name+", numEvents:"+numEvents+", numAlbumScraps:"+numAlbumScraps+", numShops:"+numShops);
		packageName = name;
		startsLocked = initiallyLocked;
		locked = initiallyLocked;
		isDefault = def;
		MakeShops(numShops);
		MakeEvents(numEvents);
		MakeAlbumGear(numAlbumScraps);
	}
	
	public void ResetGamePackage()
	{
		foreach(EventTask eventTask in allEventTasks)
		{
			eventTask.Reset();
		}
		
		foreach(Shop shop in shops)
		{
			shop.ResetShop();
		}
		
		foreach(AlbumScrap albumScrap in albumGear)
		{
			albumScrap.ResetAlbumScrap();
		}
	}

	/// <summary>
	/// Replaces the whole shops array, sized to numShops. Each asset found is set up with
	/// SetupFromAsset as it is stored.
	/// </summary>
	public void MakeShops( int numShops)
	{
		shops = new Shop[numShops];

		for( int n = 0; n < numShops; n++)
		{
			Object res = Resources.Load("ShopAssets/"+packageName+"/Shop"+n);
			Shop shop = res as Shop;
			if(shop != null)
			{
				shops[n] = shop;
				shop.SetupFromAsset();
			}
		}
	}
	
	/// <summary>
	/// Fills allEventTasks the same way MakeShops fills shops, from
	/// "EventTaskAssets/&lt;packageName&gt;/EventTask&lt;n&gt;". The scheduling methods below all
	/// scan this array.
	/// </summary>
	public void MakeEvents(int numEvents)
	{
		allEventTasks = new EventTask[numEvents];
		
		for( int n = 0; n < numEvents; n++)
		{
			Object res = Resources.Load("EventTaskAssets/"+packageName+"/EventTask"+n);
			EventTask eventTask = res as EventTask;
			if(eventTask != null )
			{
				allEventTasks[n] = eventTask;
				eventTask.SetupFromAsset();
			}
		}
	}
	
	/// <summary>
	/// For "FreePackage", numAlbumScraps is ignored. Each item in the shop at index 11 gets a new
	/// AlbumScrap instance, so the array length equals that shop's item count. Other packages load
	/// scrap assets and call Buy on each one.
	/// </summary>
	public void MakeAlbumGear( int numAlbumScraps)
	{
		if( packageName == "FreePackage")
		{
			Shop shop = shops[11];
			albumGear = new AlbumScrap[shop.items.Length];
			int n = 0;
			foreach( Item item in shop.items)
			{
				AlbumScrap albumScrap = ScriptableObject.CreateInstance(typeof(AlbumScrap)) as AlbumScrap;
				albumScrap.SetupFromAsset();
				albumScrap.SetupFromGearItem(item);
				albumGear[n] = albumScrap;
				n++;
			}
		}
		else
		{
			albumGear = new AlbumScrap[numAlbumScraps];

			for( int n = 0; n < numAlbumScraps; n++)
			{
				Object res = Resources.Load("AlbumScrapAssets/"+packageName+"/AlbumScrap"+n);
				AlbumScrap albumScrap = res as AlbumScrap;
				if( albumScrap != null)
				{
					albumScrap.SetupFromAsset();
					albumScrap.Buy();
					albumGear[n] = albumScrap;
				}
			}
		}
	}


	/// <summary>
	/// Builds the tag statistics in two passes over unlocked, non-exclusive shops. The first pass
	/// marks every tag that appears in such a shop, laundry items included. The second pass counts
	/// items and, per tag, the item count and summed buyCost. When allowLaundry is false, the
	/// second pass skips laundry items. The counted total then feeds each tag's percentage.
	/// </summary>
	public void MakeTagData(bool allowLaundry)
	{
		int numTags = (int)Item.ItemTag.NumTags;
		alltagsData = new ItemTagData[numTags];
		
		for (int n = 0; n < alltagsData.Length; n++)
		{
			alltagsData[n] = new ItemTagData((Item.ItemTag)n);
		}
		
		foreach(Shop shop in shops)
		{
			if( shop.locked == true)
			{
				continue;
			}

			if( shop.CheckIfExclusive())
			{
				continue;
			}
			
			foreach(Item item in shop.items)
			{
				foreach(Item.ItemTag tag in item.itemTags)
				{
					ItemTagData tagData = FindTagDataForTag(tag);
					tagData.MarkInUnlockedShop();
				}
			}
		}		
		
		int totalNumItems = 0;
		
		foreach(Shop shop in shops)
		{
			if( shop.locked == true)
			{
				continue;
			}
			
			if( shop.CheckIfExclusive())
			{
				continue;
			}
			
			foreach(Item item in shop.items)
			{
				// Both operands are bool, so the non-short-circuit & gives the same result as &&.
				if( item.isInLaundry == true & allowLaundry == false)
				{
					continue;
				}
					
				totalNumItems ++;
				foreach(Item.ItemTag tag in item.itemTags)
				{
					ItemTagData tagData = FindTagDataForTag(tag);
					tagData.totalItemsWithThisTag ++;
					tagData.priceTotal += item.buyCost;
				}
			}
		}
		
		for (int n = 0; n < alltagsData.Length; n++)
		{
			alltagsData[n].MakePercentagesWithTotal(totalNumItems);
		}
	}

	
	
	/// <summary>
	/// Bounds are inclusive at both ends. The method reads alltagsData, so MakeTagData must have
	/// run first.
	/// </summary>
	public ArrayList FindPossibleTagsInFrequencyRange( RangeAttribute frequencyRange)
	{
		ArrayList possibleTags = new ArrayList ();

		foreach(ItemTagData tagData in alltagsData)
		{
			if( tagData.IsAllowedTag() == false)
			{
				continue;
			}
			
			if( tagData.frequencyPercentage >= frequencyRange.min && tagData.frequencyPercentage <= frequencyRange.max)
			{
				possibleTags.Add(tagData.tag);
			}
		}
		
		return possibleTags;
	}
	
	/// <summary>
	/// Linear search over alltagsData. Because entry n was built for tag n, any tag below NumTags
	/// is found. Otherwise it logs an error and returns null.
	/// </summary>
	public ItemTagData FindTagDataForTag(Item.ItemTag tag)
	{
		for (int n = 0; n < alltagsData.Length; n++)
		{
			if( alltagsData[n].tag == tag)
			{
				return alltagsData[n];
			}
		}
		
		UtilityFunctions.LogError("GamePackage",packageName+"Could not find tag data for tag "+tag);
		return null;
	}
	
	/// <summary>
	/// Statistics are rebuilt on every call so that lock and laundry state are current.
	/// Frequency-range candidates are then rejected in this order: Exclusive, already in
	/// existingTags, a Dress/Skirt pairing, a third clothing-group tag, not in a non-empty
	/// onlyTheseTags, and in bannedTags. One survivor is picked at random.
	/// </summary>
	public Item.ItemTag FindTagWithinRanges( RangeAttribute frequencyRange, Item.ItemTag[] existingTags,  Item.ItemTag[] bannedTags,  Item.ItemTag[] onlyTheseTags,  bool allowLaundry)
	{
		FindTagLog("Looking for tag with frequency: ("+frequencyRange.min+"->"+frequencyRange.max+"), and in onlytags: "+onlyTheseTags.Length+", and not in "+existingTags.Length+" existing tags, or "+bannedTags.Length+" banned tags");
		MakeTagData (allowLaundry);
		
		ArrayList possibleTags = FindPossibleTagsInFrequencyRange(frequencyRange);
		FindTagLog ("There are "+possibleTags.Count+" possibleTags");
		
		ArrayList acceptableTags = new ArrayList ();
		
		foreach(Item.ItemTag possibleTag in possibleTags)
		{
			FindTagLog("Trying "+possibleTag);
			
			//special case that I missed earlier when planning
			if(possibleTag == Item.ItemTag.Exclusive)
			{
				FindTagLog("That tag is exclusive! "+possibleTag);
				continue;
			}
			
			bool isExisting = false;
			bool isDressSkirtCombo = false;
			int impossibleGroupCount = 0;
			
			// The loop stops at the first duplicate or Dress/Skirt match. Either way the candidate
			// is rejected, so an incomplete impossibleGroupCount is never used.
			foreach(Item.ItemTag existingTag in existingTags)
			{
				if( existingTag == possibleTag)
				{
					isExisting = true;
					break;
				}
				
				if( existingTag == Item.ItemTag.Dress && possibleTag == Item.ItemTag.Skirt)
				{
					isDressSkirtCombo = true;
					break;
				}	
				if( existingTag == Item.ItemTag.Skirt && possibleTag == Item.ItemTag.Dress)
				{
					isDressSkirtCombo = true;
					break;
				}	
				
				if( IsTagInImpossibleGroup(existingTag))
				{
					impossibleGroupCount ++;
				}
			}
			
			FindTagLog("isExisting:"+isExisting+" isDressSkirtCombo:"+isDressSkirtCombo+" impossibleGroupCount:"+impossibleGroupCount);
			
			if( isExisting)
			{
				FindTagLog("That tag already used! "+possibleTag);
				continue;
			}
			
			if(isDressSkirtCombo)
			{
				FindTagLog("That tag creates a dress/skirt combo! "+possibleTag);
				foreach(Item.ItemTag existingTag in existingTags)
				{
					FindTagLog("Existing tag was: "+existingTag);
				}
				continue;
			}
			
			// Example: with existingTags {Top, Pants} the count is 2, so Jacket is rejected. With
			// existingTags {Top} alone, Jacket passes this check.
			if( ( IsTagInImpossibleGroup(possibleTag) && impossibleGroupCount >= 2))
			{
				FindTagLog("There are already "+impossibleGroupCount+" impossibleGroup tags!");
				foreach(Item.ItemTag existingTag in existingTags)
				{
					FindTagLog("Existing tag was: "+existingTag);
				}
				continue;
			}
			
			// A null or empty onlyTheseTags places no restriction on the candidate.
			if( onlyTheseTags != null && onlyTheseTags.Length > 0)
			{
				bool trouble = true;
				foreach( Item.ItemTag safetyTag in onlyTheseTags)
				{
					if( possibleTag == safetyTag)
					{
						trouble = false;
						break;
					}
				}
				
				if( trouble == true)
				{
					FindTagLog("Not one of the onlyTags! "+possibleTag);
					continue;
				}
			}
			
			if( bannedTags != null && bannedTags.Length > 0)
			{
				bool goodBye = false;
				foreach( Item.ItemTag bannedTag in bannedTags)
				{
					if( possibleTag == bannedTag)
					{
						FindTagLog("That tag is banned!"+possibleTag);
						goodBye = true;
						break;
					}
				}
				
				if( goodBye == true)
				{
					continue;
				}
			}
			
			FindTagLog("Found acceptable tag: "+possibleTag);
			acceptableTags.Add(possibleTag);
		}
		
		
		if( acceptableTags.Count == 0)
		{
			UnityEngine.Debug.LogWarning("Could not find any acceptable tags to match frequency "+frequencyRange.min+" - "+frequencyRange.max+", and not in "+existingTags.Length+" existing tags, and not in "+bannedTags.Length+" banned tags, and in "+onlyTheseTags.Length+" onlyTags");
			// The retry passes an empty banned list, so the recursion goes at most one level deep
			// before falling back to Red.
			if( bannedTags != null && bannedTags.Length > 0)
			{
				UnityEngine.Debug.LogWarning("Having second go without banned tags");
				return FindTagWithinRanges(frequencyRange, existingTags, new Item.ItemTag[0], onlyTheseTags, allowLaundry);
			}
			UnityEngine.Debug.LogWarning("Giving up! returning red");
			return Item.ItemTag.Red;

		}
		
		// The int overload of Random.Range excludes its maximum, giving an index from 0 to
		// Count-1.
		int tagIndex = Random.Range(0, acceptableTags.Count);
		Debug.Log("There were "+acceptableTags.Count+" acceptable tags, random chosen index: "+tagIndex+" ("+acceptableTags[tagIndex]+")");
		return (Item.ItemTag)acceptableTags[tagIndex];
	}
	
	public void FindTagLog( string text)
	{
		Debug.Log(text);
	}
	
	/// <summary>
	/// Top, Jacket, Pants, Skirt, Dress and Swimwear form the clothing group that
	/// FindTagWithinRanges limits to two existing tags.
	/// </summary>
	public bool IsTagInImpossibleGroup( Item.ItemTag tag)
	{
		if( tag == Item.ItemTag.Top || tag == Item.ItemTag.Jacket 
			|| tag == Item.ItemTag.Pants || tag == Item.ItemTag.Skirt 
			|| tag == Item.ItemTag.Dress || tag == Item.ItemTag.Swimwear)
		{
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Returns the first tag found on an unowned item in an unlocked, non-exclusive shop that is
	/// allowed, not worn by the player, inside onlyTheseTags (if given), not banned, and inside the
	/// frequency range. That item is registered as the tutorial item. The search order follows the
	/// shops array, then each shop's items, then each item's tags.
	/// </summary>
	public Item.ItemTag FindTagForTutorial( RangeAttribute frequencyRange, Item.ItemTag existingTag, Item.ItemTag[] bannedTags,  Item.ItemTag[] onlyTheseTags, bool allowLaundry)
	{
		Debug.Log("Looking for TUTORIAL tag with frequency: ("+frequencyRange.min+"->"+frequencyRange.max+"), and in onlytags: "+onlyTheseTags.Length+", or "+bannedTags.Length+" banned tags");
		MakeTagData(allowLaundry);
		foreach(Shop shop in shops)
		{
			if( shop.locked == true)
			{
				continue;
			}
			if( shop.CheckIfExclusive())
			{
				continue;
			}
			foreach(Item item in shop.items)
			{
				if( item.boughtState != Item.BoughtState.Unowned)
				{
					continue;
				}
				foreach(Item.ItemTag possibleTag in item.itemTags)
				{
					Debug.Log("Trying "+possibleTag);
					ItemTagData tagData = FindTagDataForTag(possibleTag);
					if( tagData.IsAllowedTag() ==false)
					{
						continue;
					}
					if( PlayerModule.Instance().IsWearingTag(possibleTag))
					{
						Debug.Log("Player is already wearing "+possibleTag+" on "+item.itemID);
						
					}
					else
					{
						if( onlyTheseTags != null &&  onlyTheseTags.Length > 0)
						{
							
							bool bad = true;
							foreach( Item.ItemTag safetyTag in onlyTheseTags)
							{
								if( possibleTag == safetyTag)
								{
									bad = false;
									break;
								}
							}
							
							if( bad == true)
							{
								Debug.Log("Not one of the onlyTags! "+possibleTag);
								continue;
							}
						}
						if( bannedTags != null &&  bannedTags.Length > 0)
						{
							bool banned = false;
							foreach( Item.ItemTag bannedTag in bannedTags)
							{
								if( possibleTag == bannedTag)
								{
									Debug.Log("That tag is banned!"+possibleTag);
									banned = true;
									break;
								}
							}
							
							if( banned == true)
							{
								continue;
							}
						}
						if( tagData.frequencyPercentage < frequencyRange.min || tagData.frequencyPercentage > frequencyRange.max)
						{
							Debug.Log("That tag outside frequency range! "+possibleTag);
						}
						else
						{
							Debug.Log("Tutorial tag is "+possibleTag+" on "+item.itemID);
							TutorialModule.Instance().SetTutorialItem(item);
							return possibleTag;
						}	
					}			
				}
			}
		}
		
		// The retry drops the banned tags and widens the range to 0–100. It keeps onlyTheseTags,
		// and its recursion never reaches this branch again.
		if( bannedTags != null && bannedTags.Length > 0)
		{
			Debug.Log("Trying again ignoring banned tags");
			return FindTagForTutorial( new RangeAttribute(0,100), existingTag, new Item.ItemTag[0], onlyTheseTags, allowLaundry);
		}
		
		// The last fallback ignores every tag rule and takes the first tag of the first unowned
		// item.
		Debug.Log("Trying again just looking for any unowned tag");
		foreach(Shop shop in shops)
		{
			if( shop.locked == true)
			{
				continue;
			}
			if( shop.CheckIfExclusive())
			{
				continue;
			}
			
			foreach(Item item in shop.items)
			{
				if( item.boughtState != Item.BoughtState.Unowned)
				{
					continue;
				}
				
				UtilityFunctions.LogError("GamePackage","FORCED Tutorial tag is "+item.itemTags[0]+" on "+item.itemID);
				TutorialModule.Instance().SetTutorialItem(item);
				return item.itemTags[0];
			}
		}

		// When no unowned item exists, the tutorial is finished and Top is returned.
		UtilityFunctions.LogError("GamePackage","Couldn't find tutorial tag");
		TutorialModule.Instance().FinishTutorial();
		return Item.ItemTag.Top;
	}
	
	
	/// <summary>
	/// Debug dump of each event's name, type, use count and state.
	/// </summary>
	private void PrintEventStates()
	{
		foreach(EventTask eventTask in allEventTasks)
		{
			Debug.Log(packageName+" allevent "+eventTask.eventName+" isType "+eventTask.eventType+", has usedAmount: "+eventTask.usedAmount+", state: "+eventTask.state);
		}
	}
	
	public void LoadEvents()
	{
		SaveModule.LoadEvents();
	}
	
	/// <summary>
	/// Only Timed events receive the balancing override.
	/// </summary>
	public void ApplyTimedEventBalancingOverride()
	{
		foreach(EventTask eventTask in allEventTasks)
		{
			if( eventTask.eventType == EventTask.EventTaskType.Timed )
			{
				eventTask.OverrideFromBalancing();
			}
		}
	}

	/// <summary>
	/// Keeps at most one timed event on at a time. An on timed event that is no longer live is
	/// failed for the player, and then a currently live one is looked for. A live event with
	/// usedAmount above zero is not added again. The return value is totalUsedEvents, plus one when
	/// an event was added.
	/// </summary>
	public int CheckForLiveTimedEvents( int playDay, int totalUsedEvents, bool real)
	{
		Debug.Log("Checking for live timed events. PlayDay: "+playDay+" totalUsedEvents: "+totalUsedEvents);
		
		EventTask currentlyOnEvent = FindOnEventOfType(EventTask.EventTaskType.Timed);
		if( currentlyOnEvent != null)
		{
			Debug.Log("On timed event is "+currentlyOnEvent.eventName);
			
			if( currentlyOnEvent.IsTimedEventLiveNow() == false)
			{
				Debug.Log("Removing old timed event "+currentlyOnEvent.eventName);
				PlayerModule.Instance().UserFailsEventTask(currentlyOnEvent);
			}
			else
			{
				Debug.Log("Already have valid on timed event");
				return totalUsedEvents;
			}
		}
		else
		{
			Debug.Log("No currently on timed event");
		}
		
		EventTask eventToAdd = FindTimedEventLiveNow();
		
		if( eventToAdd != null)
		{
			Debug.Log("Found live timed event "+eventToAdd.eventName+" usedAmount:"+eventToAdd.usedAmount);
			
			if( eventToAdd.usedAmount >0)
			{
				Debug.Log("This timed event has already been used");
			}
			else
			{
				AddLiveEvent(eventToAdd, playDay, totalUsedEvents, real);
				totalUsedEvents++;
			}
		}
		else
		{
			Debug.Log("No timed event is live today");
		}
		
		return totalUsedEvents;
	}
	
	private EventTask FindTimedEventLiveNow()
	{
		foreach(EventTask eventTask in allEventTasks)
		{
			if(eventTask.eventType == EventTask.EventTaskType.Timed && eventTask.IsTimedEventLiveNow())
			{
				return eventTask;
			}
		}
		return null;
	}

	
	/// <summary>
	/// Fills the day's non-timed live events up to eventsTopUpLimit. Events whose first appearance
	/// is today are added first. Next, on alarm days, an alarm event is added, followed by recycled
	/// simple events. Example: a limit of 5 with 2 live gives 3 to add. Two first-day events then
	/// leave 1, and on day 3 (an alarm day) with no alarm live, an alarm event uses it up.
	/// </summary>
	public int TopupDaysEvents( int playDay, int totalUsedEvents, bool real)
	{
		Debug.Log(packageName+" topping up events. Playday: "+playDay+" totalUsedEvents: "+totalUsedEvents);
		int numLiveEvents = CountNumLiveEvents(false);
		int requiredRecycledLiveEvents = GameBalancing.Instance().eventsTopUpLimit-numLiveEvents;
		Debug.Log("requiredRecycledLiveEvents: "+requiredRecycledLiveEvents+" (there are "+numLiveEvents+" already, max is "+GameBalancing.Instance().eventsTopUpLimit+")");
		if( requiredRecycledLiveEvents == 0)
		{
			return totalUsedEvents;
		}
		
		ArrayList eventTasks = FindAllEventsOfFirstAppearanceDay(playDay);
		Debug.Log("There are "+eventTasks.Count+" first appearance tasks for play day "+playDay);
		
		foreach(EventTask newLiveEvent in eventTasks)
		{
			if(requiredRecycledLiveEvents==0)
			{
				break;
			}
			
			requiredRecycledLiveEvents --;
			AddLiveEvent( newLiveEvent, playDay, totalUsedEvents, real);
			totalUsedEvents ++;
		}
		
		if( requiredRecycledLiveEvents == 0)
		{
			return totalUsedEvents;
		}
		
		
		// (playDay-1)%2 is 0 on odd days, so days 1, 3 and 5 are alarm days.
		bool isAlarmDay = ((playDay-1)%2)==0?true:false;
		bool isAlarmEventActive = IsLiveEventOfType( EventTask.EventTaskType.Alarm);
		
		Debug.Log("IsAlarmDay: "+isAlarmDay +" isAlarmEventActive: "+isAlarmEventActive);
		
		if( isAlarmDay && !isAlarmEventActive)
		{
			EventTask alarmEvent = FindRecycledEvent(EventTask.EventTaskType.Alarm, playDay);
			if( alarmEvent != null)
			{	
				AddLiveEvent( alarmEvent, playDay, totalUsedEvents, real);
				totalUsedEvents ++;
			}
			// The slot counts as used even when no alarm event was found.
			requiredRecycledLiveEvents--;			
		}
		

		// Each iteration uses one slot, even if FindRecycledEvent returns null.
		for( int n = 0; n < requiredRecycledLiveEvents; n++)
		{
			EventTask eventTask = FindRecycledEvent(EventTask.EventTaskType.Simple, playDay);
			if( eventTask != null)
			{	
				AddLiveEvent( eventTask, playDay, totalUsedEvents, real);
				totalUsedEvents ++;
			}
		}
		
		return totalUsedEvents;
	}
		
	/// <summary>
	/// The task receives totalUsedEvents+1 together with this package. It is saved only when real
	/// is true, so a call with real false changes state in memory only.
	/// </summary>
	private void AddLiveEvent( EventTask eventTask, int playDay, int totalUsedEvents, bool real)
	{
		eventTask.SetAsNewLiveTask(playDay, totalUsedEvents+1, this);
		
		if( real == true)
		{
			SaveModule.SaveNewLiveEvent(eventTask);
		}
	}
	
	/// <summary>
	/// Picks the cool rating to favour by walking down from 3 to 0 and stopping at the first rating
	/// still short of its required count. Example: if rating 3 needs 1 and has 1 live, it moves on.
	/// If rating 2 needs 2 and has 1 live, it stops at 2. Without a shortfall it ends at 0.
	/// </summary>
	private EventTask FindRecycledEvent( EventTask.EventTaskType requiredType, int playDay)
	{
		int coolRating = 4; //start at highest
		int numRequired = 0;
		while( coolRating > 0 && numRequired <= 0)
		{
			coolRating--;
			numRequired = EventTask.NumRequiredEventsOfCoolRatingForDay( coolRating, playDay);
			int numCurrently = CountNumLiveEventsOfCoolRating( coolRating);
			numRequired -= numCurrently;
		}
		
		
		ArrayList selectableEventTasks = new ArrayList();
		
		
		foreach(EventTask eventTask in allEventTasks)
		{
			if( eventTask.eventType != requiredType)
			{
				continue;
			}
			if( IsLiveEventOfName(eventTask.eventName) == true)
			{
				continue;
			}
			
			
			// Score: +100000 for a matching cool rating (alarm events never get this), -10 per
			// past use, and -1 per live event at the same location. Example: a matching event used
			// twice, with one live at its location, scores 99979.
			eventTask.recycleSelectionScore = 0;
			
			if( eventTask.eventType != EventTask.EventTaskType.Alarm)
			{
				if( eventTask.coolRating == coolRating)
				{
					eventTask.recycleSelectionScore += 100000; 
				}
			}
				
			eventTask.recycleSelectionScore -= eventTask.usedAmount*10;
			
			int numLiveEvents = CountNumLiveEventsOfLocation(eventTask.location);
			// A location with exactly three live events is excluded.
			if( numLiveEvents == 3)
			{
				continue;
			}
			
			eventTask.recycleSelectionScore -= numLiveEvents;
			
			selectableEventTasks.Add(eventTask);
		}
		
		if( selectableEventTasks.Count ==0)
		{
			return null;
		}
		
		EventTask chosenEventTask = null;
		int chosenEventTaskRating = -1000000;
		
		// The comparison is strict, so on a tied score the earliest task in allEventTasks wins.
		foreach(EventTask eventTask in selectableEventTasks)
		{
			if( eventTask.recycleSelectionScore > chosenEventTaskRating)
			{
				chosenEventTaskRating = eventTask.recycleSelectionScore;
				chosenEventTask = eventTask;			
			}
		}
		return chosenEventTask;
	}
	
	/// <summary>
	/// Here and in the helpers below, an event counts as live or on whenever its state is anything
	/// other than Off.
	/// </summary>
	private EventTask FindOnEventOfType( EventTask.EventTaskType eventType)
	{
		foreach(EventTask eventTask in allEventTasks)
		{
			if( eventTask.state!= EventTask.EventTaskState.Off && eventTask.eventType == eventType)
			{
				return eventTask;
			}
		}
		return null;
	}
	
	private bool IsLiveEventOfType( EventTask.EventTaskType eventType)
	{
		foreach(EventTask eventTask in allEventTasks)
		{
			if( eventTask.state!= EventTask.EventTaskState.Off && eventTask.eventType == eventType)
			{
				return true;
			}
		}
		return false;
	}
	
	private bool IsLiveEventOfName( string name)
	{
		foreach(EventTask eventTask in allEventTasks)
		{
			if( eventTask.state!= EventTask.EventTaskState.Off && eventTask.eventName == name)
			{
				return true;
			}
		}
		return false;
	}
	
	private int CountNumLiveEventsOfCoolRating( int rating)
	{
		int num = 0;
		foreach(EventTask eventTask in allEventTasks)
		{
			if( eventTask.state != EventTask.EventTaskState.Off && eventTask.coolRating == rating)
			{
				num++;
			}
		}
		return num;
	}
	
	private int CountNumLiveEventsOfLocation( EventTask.EventTaskLocation location)
	{
		int num = 0;
		foreach(EventTask eventTask in allEventTasks)
		{
			if( eventTask.state != EventTask.EventTaskState.Off && eventTask.location == location)
			{
				num++;
			}
		}
		return num;
	}
	
	/// <summary>
	/// With includedTimed false, Timed events are left out of the count. TopupDaysEvents uses this
	/// so that its limit applies to non-timed events only.
	/// </summary>
	private int CountNumLiveEvents(bool includedTimed)
	{
		int num = 0;
		foreach(EventTask eventTask in allEventTasks)
		{
			if( includedTimed == false && eventTask.eventType == EventTask.EventTaskType.Timed)
			{
				continue;
			}
			
			if( eventTask.state != EventTask.EventTaskState.Off)
			{
				num++;
			}
		}
		return num;
	}
	
	/// <summary>
	/// Returns non-timed events whose first appearance is the given day, whatever their current
	/// state.
	/// </summary>
	private ArrayList FindAllEventsOfFirstAppearanceDay( int day)
	{
		ArrayList list = new ArrayList();
		foreach(EventTask eventTask in allEventTasks)
		{
			if( eventTask.eventType == EventTask.EventTaskType.Timed)
			{
				continue;
			}
			
			if( eventTask.firstAppearanceDay == day)
			{
				list.Add(eventTask);
			}
		}
		return list;
	}
}
