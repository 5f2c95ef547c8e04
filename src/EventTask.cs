/*
 * Holds one dress-up event: its designer-set fields live on a ScriptableObject, and its runtime
 * progress and counters sit beside them. SetupFromAsset sets default timings and resets.
 * SetAsNewLiveTask then counts a use, loads balancing for a wrapped event index, picks the
 * dress-code tags and calls TurnOn; later calls move the state through Activate, Accept and Visit
 * until Complete or Fail returns it to Off. Alarm events count in epoch seconds: activation
 * follows a random delay from creation, and expiry is measured from activation. Timed events get
 * their live, store-open and close windows from a calendar date plus hour offsets.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]
public class EventTask : ScriptableObject 
{
    /// <summary>
    /// TurnOn sets Idle for Alarm events and Active otherwise; Activate moves Idle to Active, and
    /// Complete and Fail both return to Off.
    /// </summary>
    public enum EventTaskState
    {
        Off,
        Idle,
        Active,
        Accepted,
        Visiting
    }
    [SerializeField]
    public string eventName;
    [SerializeField]
    public EventTaskType eventType;
    [SerializeField]
    public EventTaskLocation location;
    [SerializeField]
    public string backdropTexName;
    [SerializeField]
    public GameObject backdropFXPrefab;
    [SerializeField]
    public Vector2 avatarPosition;
    [SerializeField]
    public float avatarScale;
    [SerializeField]
    public int coolRating;
    /// <summary>
    /// Handed to each tag search so it can weigh candidate tags against them.
    /// </summary>
    [SerializeField]
    public Item.ItemTag[] bannedItemTags;
    /// <summary>
    /// Year, month and day build a DateTime, so an invalid combination throws
    /// ArgumentOutOfRangeException in the date methods below; OverrideFromBalancing can replace all
    /// three.
    /// </summary>
    [SerializeField]
    public int timedEventYear;
    [SerializeField]
    public int timedEventMonth;
    [SerializeField]
    public int timedEventDay;
    [SerializeField]
    public int firstAppearanceDay;

    /// <summary>
    /// The dress code; Reset leaves it empty and SetAsNewLiveTask sizes it to the balancing's tag
    /// count.
    /// </summary>
    public Item.ItemTag[] itemTags
    {
        get;
        private set;
    }
    public EventTaskState state
    {
        get;
        private set;
    }
    public bool seenInvitation
    {
        get;
        private set;
    }
    public int usedAmount
    {
        get;
        private set;
    }
    public int exclusivePopupsShown
    {
        get;
        private set;
    }
    public int timesSelected
    {
        get;
        private set;
    }
    public int timesGoneTo
    {
        get;
        private set;
    }
    public bool canUseLaundryItems
    {
        get;
        private set;
    }
    /// <summary>
    /// Both are whole hours measured from the timed event's date: closing is that many hours after
    /// it, store opening that many hours before.
    /// </summary>
    public int eventClosesAfterLiveHours
    {
        get;
        private set;
    }
    public int storeOpenBeforeLiveHours
    {
        get;
        private set;
    }

    /// <summary>
    /// Creation and activation times in epoch seconds; the two limits below are also seconds.
    /// </summary>
    long alarmTimeCreated;
    long alarmTimeActivated;
    /// <summary>
    /// Used only as a min/max pair of seconds for the random activation delay.
    /// </summary>
    RangeAttribute alarmActivateRange;
    int alarmActivateLimit;
    int alarmExpireLimit;
    public int recycleSelectionScore;

    /// <summary>
    /// The constructor only zeroes progress; timing defaults come from SetupFromAsset.
    /// </summary>
    public EventTask()
	{
		Reset();
	}

    /// <summary>
    /// Defaults are a 120 s expiry, a 300 to 360 s activation delay, closing 24 h after live and
    /// the store opening 72 h before; SetAsNewLiveTask later replaces the alarm values with
    /// balancing ones.
    /// </summary>
    public void SetupFromAsset()
    {
        alarmExpireLimit = 120;
        alarmActivateRange = new RangeAttribute(300, 360);
        eventClosesAfterLiveHours = 24;
        storeOpenBeforeLiveHours = 72;        
        Reset();
    }

    /// <summary>
    /// Leaves timings, alarm timestamps and canUseLaundryItems untouched; only the state, the
    /// counters and the dress code are cleared.
    /// </summary>
    public void Reset()
    {
        state = EventTaskState.Off;
        usedAmount = 0;
        exclusivePopupsShown = 0;
        seenInvitation = false;
        timesSelected = 0;
        timesGoneTo = 0;
        itemTags = new Item.ItemTag[0];
    }

    /// <summary>
    /// Restores the counters without changing state, so LoadLiveTask is needed to restore state and
    /// tags.
    /// </summary>
    public void LoadAllTask(int amount, int popupsShown, int timesS, int timesG)
    {
        usedAmount = amount;
        exclusivePopupsShown = popupsShown;
        timesSelected = timesS;
        timesGoneTo = timesG;
    }

    public void LoadLiveTask(EventTaskState aState, Item.ItemTag[] tags)
    {
        state = aState;
        // Stores the caller's array reference itself.
        itemTags = tags;
    }

    /// <summary>
    /// Does nothing when balancing has no timed entry for eventName, keeping the asset's own date
    /// and hours.
    /// </summary>
    public void OverrideFromBalancing()
    {
        EventBalancing eB = GameBalancing.Instance().FindTimedEventBalancingForName(eventName);
        if (eB == null)
        {
            return;
        }
        timedEventYear = eB.dateYear;
        timedEventMonth = eB.dateMonth;
        timedEventDay = eB.dateDay;
        eventClosesAfterLiveHours = eB.eventOpenHours;
        storeOpenBeforeLiveHours = eB.storeOpenHours;
        Debug.Log("Timed event: "+eventName+ " overridden from balancing. Y:"+timedEventYear+ " M:"+timedEventMonth+ " D:"+timedEventDay+ " eventOpenHours:"+eventClosesAfterLiveHours+ " storeOpenHours:"+storeOpenBeforeLiveHours);
    }

    /// <summary>
    /// Writes itemTags[0], so itemTags must already hold at least one tag, as after
    /// SetAsNewLiveTask or LoadLiveTask; after Reset it is empty and the index throws.
    /// </summary>
    public void SetAsTutorialTask()
    {
        if (state == EventTaskState.Accepted)
        {
            Debug.Log("EventTask " + eventName + " already accepted, not setting up as tutorial");
            return;
        }

        Debug.Log("EventTask " + eventName + " setting up as tutorial");

        // Always uses the balancing for event index 1, whatever the play day.
        EventBalancing eB = GameBalancing.Instance().FindEventBalancingForEventIndex(1, eventType);

        itemTags[0] = WorldModule.Instance().gamePackages[0].FindTagForTutorial(eB.frequencyRange,
                                                                                itemTags[0],
                                                                                bannedItemTags,
                                                                                eB.onlyUseTags,
                                                                                eB.useLaundry);
        // Success is judged by TutorialModule, not by checking the returned tag.
        if (!TutorialModule.Instance().IsTutorialItem())
        {
            UtilityFunctions.LogError("EventTask", "Tutorial event setup could not find tag to use");
        }
        else
        {
            Debug.Log("Tutorial event setup is tag:" + itemTags[0]);
        }
    }

	public void SetAsNewLiveTask(int playDay, int eventIndex, GamePackage gamePackage)
	{
        Debug.Log("Setting up live eventTask "+eventName+" from playDay: "+playDay+ " eventIndex:"+eventIndex);
        usedAmount++;
        int balancingEventIndex = eventIndex;
        // wrap around the eternalIndex
        const int firstEternalIndex = 97;
        const int maxIndex = 113;
        int range = maxIndex - firstEternalIndex;
        if (balancingEventIndex >= maxIndex)
        {
            int newBalancingEventIndex = firstEternalIndex + ((balancingEventIndex - maxIndex) % range);
            Debug.Log("Eternal index! Gone from " + balancingEventIndex + " to " + newBalancingEventIndex);
            balancingEventIndex = newBalancingEventIndex;
        }

        Debug.Log("balancingEventIndex:" + balancingEventIndex);

        EventBalancing eB = GameBalancing.Instance().FindEventBalancingForEventIndex(balancingEventIndex, eventType);
        canUseLaundryItems = eB.useLaundry;

		// Balancing gives minutes, so a range of 5 to 6 becomes 300 to 360 seconds here.
		alarmActivateRange = new RangeAttribute(eB.activateMinsRange.min*60, eB.activateMinsRange.max*60);
		alarmExpireLimit = eB.expireMins*60;

        int numTags = eB.dressCodeAmount; 
        if (eventType == EventTaskType.Timed) // timed events always have just the one
        {
            numTags = 1;
        }

        Debug.Log("Num dress code tags required is " + numTags);

        Debug.Log("Frequency range required is (" + eB.frequencyRange.min + "->" + eB.frequencyRange.max + ")");
        Debug.Log("Num onlyTheseTags:" + eB.onlyUseTags.Length);
        Debug.Log("Can use laundry: " + canUseLaundryItems);

        // Every slot starts as Unknown, so each search gets the tags picked in earlier slots and
        // Unknown in the rest.
        itemTags = new Item.ItemTag[numTags];

        for (int i = 0; i < numTags; i++)
        {
            itemTags[i] = Item.ItemTag.Unknown;
        }
        for (int i = 0; i < numTags; i++)
        {
            Item.ItemTag t;
            // A Timed event gets one slot, set to Exclusive, without any search.
            if (eventType == EventTaskType.Timed)
            {
                t = Item.ItemTag.Exclusive;
            }
            else
            {
                t = gamePackage.FindTagWithinRanges(eB.frequencyRange,
                                                                        itemTags,
                                                                        bannedItemTags,
                                                                        eB.onlyUseTags,
                                                                        eB.useLaundry);
            }
            itemTags[i] = t;
        }
        TurnOn();
    }

    /// <summary>
    /// Stops at the first tag the player is not wearing; an empty dress code counts as complete.
    /// </summary>
    public bool CheckAllTagsComplete()
    {

        foreach(Item.ItemTag t in itemTags)
        {
            if (!PlayerModule.Instance().CheckWearingItemsOfTag(t))
            {
                return false;
            }
        }
		return true;
    }

    public void TurnOn()
    {
        if (eventType == EventTaskType.Alarm)
        {
            state = EventTaskState.Idle;
            seenInvitation = false;
			// The float overload of Random.Range can return either bound, and the cast drops the
			// fraction, so 300 to 360 gives 300 through 360 seconds.
			alarmActivateLimit = (int)UnityEngine.Random.Range(alarmActivateRange.min, alarmActivateRange.max);

            // The balancing debug flags override the random delay and the expiry limit.
            if (GameBalancing.Instance().alarmEventsImmediately)
            {
                alarmActivateLimit = 1; // instantly active
            }
            if (GameBalancing.Instance().alarmEventsExpireQuick)
            {
                alarmExpireLimit = 15; // only live for 15 seconds
            }
            // Activation time is counted from this stamp. Non-alarm events skip the wait and
            // become Active at once.
            alarmTimeCreated = UtilityFunctions.GetSecondsSinceEpoch();            
        }
        else
        {
            state = EventTaskState.Active;
        }
    }
    public void Activate()
    {
        state = EventTaskState.Active;
        if (eventType == EventTaskType.Alarm)
        {
            // Expiry is counted from this stamp, not from creation.
            alarmTimeActivated = UtilityFunctions.GetSecondsSinceEpoch();
        }
    }

    public void Accept()
    {
        state = EventTaskState.Accepted;
    }
    public void Visit()
    {
        state = EventTaskState.Visiting;
        timesGoneTo++;
    }
    public void Complete()
    {
        state = EventTaskState.Off;
    }
    public void Fail()
    {
        state = EventTaskState.Off;
    }
    public void Seen()
    {
        // Counts every call, even when the invitation was already seen.
        seenInvitation = true;
        timesSelected++;
    }
    public void ShownPopupNum(int popupNum)
    {
        // Stores a count, not an index, e.g. popup 0 gives 1.
        exclusivePopupsShown = popupNum + 1;
    }

    /// <summary>
    /// Non-alarm events get a fixed one second back with no effect. Alarm events are activated once
    /// their remaining time is zero or less.
    /// </summary>
    public TimeSpan CheckActivateAlarm()
    {
        TimeSpan tS = new TimeSpan(0, 0, 1);
		if (eventType == EventTaskType.Alarm)
        {
            tS = GetActivateAlarmTimeRemaining();
            if (tS.TotalSeconds <= 0)
            {
                Activate();
            }
            Debug.Log("AlarmEvent "+eventName+ " activates in " + tS.Hours + ":" + tS.Minutes+ ":" + tS.Seconds);
        }

		return tS;
    }

    public TimeSpan GetActivateAlarmTimeRemaining()
    {
        // Remaining seconds come from UtilityFunctions for the creation stamp and the activation
        // limit.
        int seconds = UtilityFunctions.GetSecondsRemainingFrom(alarmTimeCreated, alarmActivateLimit);

        return new TimeSpan(0, 0, seconds);
    }


    /// <summary>
    /// Alarm events count down from activation and Timed events from their close time. Simple
    /// events keep the one-second default, so this never fails them.
    /// </summary>
    public TimeSpan CheckExpireAlarm()
    {
        TimeSpan tS = new TimeSpan(0, 0, 1);
        if (eventType == EventTaskType.Alarm)
        {
            tS = GetExpireAlarmTimeRemaining();
        }
        else if (eventType == EventTaskType.Timed)
        {
            tS = TimeSpanTillTimedEventCloses();
        }
        
        // Reports a failure to PlayerModule on each call while the remaining time is zero or less.
        if (tS.TotalSeconds <= 0d)
        {
            PlayerModule.Instance().UserFailsEventTask(this);
        }

        return tS;
    }

    public TimeSpan GetExpireAlarmTimeRemaining()
    {
        int seconds = UtilityFunctions.GetSecondsRemainingFrom(alarmTimeActivated, alarmExpireLimit);

        return new TimeSpan(0, 0, seconds);
    }

    public string GetEventLiveDateString()
    {
        DateTime tE = new DateTime(timedEventYear, timedEventMonth, timedEventDay);
        // ToShortDateString uses the current culture's date format.
        return tE.ToShortDateString();
    }

    public TimeSpan TimeSpanTillTimedEventLive()
    {
        // Only logs the error; the time is still worked out from whatever date fields are set.
        if (eventType != EventTaskType.Timed)
        {
            UtilityFunctions.LogError("EventTask", "Trying to get time till event live of non-timed event " + eventName);
        }
        DateTime eventTime = new DateTime(timedEventYear, timedEventMonth, timedEventDay);
        // The result is positive before the live date and negative after it.
        DateTime today = PlayerModule.Instance().GetTodayDateTime();
        TimeSpan timeUntilLive = eventTime.Subtract(today);
        return timeUntilLive;
    }

    public TimeSpan TimeSpanTillTimedEventStoreOpen()
    {
        TimeSpan timeUntilLive = TimeSpanTillTimedEventLive();
        TimeSpan offset = new TimeSpan(storeOpenBeforeLiveHours, 0, 0);
        // With the event 100 h away and a 72 h store lead, this gives 28 h.
        TimeSpan timeUntilStoreOpen = timeUntilLive.Subtract(offset);
        return timeUntilStoreOpen;
    }

    public TimeSpan TimeSpanTillTimedEventCloses()
    {
        TimeSpan timeUntilLive = TimeSpanTillTimedEventLive();
        TimeSpan offset = new TimeSpan(eventClosesAfterLiveHours, 0, 0);
        // With the event 10 h past and 24 h open, this gives 14 h until close.
        TimeSpan timeUntilClose = timeUntilLive.Add(offset);
        return timeUntilClose;
    }

    /// <summary>
    /// True only between the live date (exclusive) and the close time (also exclusive).
    /// </summary>
    public bool IsTimedEventLiveNow()
    {
        if (eventType != EventTaskType.Timed)
        {
            return false;
        }

        TimeSpan live = TimeSpanTillTimedEventLive();
        if (live.TotalSeconds < 0)
        {
            TimeSpan close = TimeSpanTillTimedEventCloses();
            if (close.TotalSeconds > 0) // it has started and not finished
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The store window runs from the live date minus storeOpenBeforeLiveHours until the event
    /// closes, so it covers the whole live window.
    /// </summary>
    public bool IsTimedEventStoreOpenNow()
    {
        if (eventType != EventTaskType.Timed)
        {
            return false;
        }
        TimeSpan open = TimeSpanTillTimedEventStoreOpen();
        if (open.TotalSeconds < 0)
        {
            TimeSpan close = TimeSpanTillTimedEventCloses();
            if (close.TotalSeconds > 0) // it has started and not finished
            {
                return true;
            }
        }
        return false;
    }

    public enum EventTaskType
    {
		Simple,
        Timed,
        Alarm
    }
    public enum EventTaskLocation
    {
        Park,
		Home,
        Beach,
        Hall
    }
    /// <summary>
    /// Text keys are eventName followed by a fixed suffix, e.g. _INVITE_TITLE here.
    /// </summary>
    public string GetInviteTitle()
    {
        return Language.Get(eventName + "_INVITE_TITLE");
    }
    public string GetInviteDescription()
    {
        return Language.Get(eventName + "_INVITE_TEXT");
    }

    public string GetResultText()
    {
        string resultId = eventName + "_RESULT_TEXT";
        return Language.Get(resultId);
    }

    public string GetStickerText()
    {
        return Language.Get(eventName + "_STICKER_TEXT");
    }

    /// <summary>
    /// Simple and Alarm events share the balancing reward; Timed events fall through to 12.
    /// </summary>
    public int GetReward()
    {
        if (eventType == EventTaskType.Simple)
        {
			return GameBalancing.Instance().simpleEventReward;
        }
        if (eventType == EventTaskType.Alarm)
        {
            return GameBalancing.Instance().simpleEventReward;
        }
        return 12;
    }

    public static Vector2 GetMapPosForEventLocation(EventTaskLocation location)
    {
        if (location == EventTaskLocation.Beach)
        {
            return new Vector2(386, -159);
        }
        if (location == EventTaskLocation.Hall)
        {
            return new Vector2(-392, 196);
        }
        if (location == EventTaskLocation.Home)
        {
            return new Vector2(85, 46);
        }
        if (location == EventTaskLocation.Park)
        {
            return new Vector2(267, 204);
        }
        // An unhandled location logs an error and gets the origin.
        UtilityFunctions.LogError("EventTask","Event location could not find map position: "+location);

        return new Vector2(0, 0);
    }

    public static string GetBackdropSpriteForEventLocation(EventTaskLocation location)
    {
        if (location == EventTaskLocation.Beach)
        {
            return "EventBeach";
        }
        if (location == EventTaskLocation.Hall)
        {
            return "EventProm";
        }
        if (location == EventTaskLocation.Home)
        {
            return "EventBrunch";
        }
        if (location == EventTaskLocation.Park)
        {
            return "EventPicnic";
        }
        UtilityFunctions.LogError("EventTask", "Event location could not find backdrop sprite: " + location);
        // An unhandled location logs an error and gets an empty string.
        return string.Empty;
    }

    /// <summary>
    /// Rating 3 always needs 1. Rating 2 needs 1 on odd days and 2 on even days, and any other
    /// rating is the reverse, e.g. rating 1 needs 2 on day 1 and 1 on day 2. Negative days follow
    /// the same parity.
    /// </summary>
    public static int NumRequiredEventsOfCoolRatingForDay(int rating, int playDay)
    {
        if (rating == 3)
        {
            return 1;
        }
        if (rating == 2)
        {
            if ((playDay-1)%2==0)
            {
                return 1;
            }
            return 2;
        }
        if ((playDay-1)%2==0)
        {
            return 2;
        }
        return 1;
    }

    /// <summary>
    /// Returns the matching events, including the caller's own event if it is in the list. Every
    /// element must be an EventTask, or the foreach cast throws.
    /// </summary>
    public static ArrayList GetEventsInLocation(EventTaskLocation location, ArrayList activeEvents)
    {
        // A new list in activeEvents order; the input list is left as it was.
        ArrayList returnEvents = new ArrayList();
        foreach (EventTask e in activeEvents)
        {
            if(e.location == location)
            {
                returnEvents.Add(e);
            }
        }
        return returnEvents;
    }
}
