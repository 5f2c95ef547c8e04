/*
 * Drives the map screen. On start it hides its popups, highlights the map button that the current
 * tutorial stage waits for, and builds the event buttons. Outside tutorials it also runs daily
 * top-ups and timed-event checks, then shows the daily reward calendar or the event popups. The
 * popups form a chain: HideDailyReward calls CheckEventPopups, which shows a timed-event popup if
 * one is due. Otherwise, or once HideTimedEventPopup runs, alarms are checked a second later.
 * Flying an event button to the HUD takes two iTween legs linked by oncomplete callbacks, and the
 * flying task and object are kept in fields between them. Other components reach this manager
 * through the static Instance.
 */
using UnityEngine;
using System.Collections;

public class MapScreenMgr : MonoBehaviour {
    
    /// <summary>
    /// Length of each of the two fly legs, so a full fly takes one second.
    /// </summary>
    private const float eventFlyTime = 0.5f;
    
    /// <summary>
    /// Set in Awake. TimedEventPopup calls back to this manager through it.
    /// </summary>
    public static MapScreenMgr Instance {get; private set;}

    public GameObject eventButtonPrefab;
    public Transform eventButtonHolder;

    public GameObject homeMap;
    public GameObject homeButton;
    public GameObject street1Button;
    public GameObject factoryButton;

    public DailyRewardManager dailyRewardManager;
    public TimedEventPopup timedEventPopup;

    public TutorialHighlight tutorialHiglight;
    public TutorialPopup tutorialPopup;
    public TutorialDresscodePopup tutorialDresscodePopup;
    
    GameObject[] eventButtons;

    /// <summary>
    /// Set by FlyEvent and FlyEventButton and read by the later iTween callbacks. A second fly
    /// started before the first completes replaces them.
    /// </summary>
    EventTask flyingEventTask;
    GameObject flyingEventObject;
    
    // Use this for initialization
    void Start () {
        
        PositionForScreen();
        ScaleForDevice();
        
        // debug always get tut items first
        PlayerModule.Instance().UserVisitedGamePackage(0);       
        
        // Every popup starts hidden and is only activated by its Show or Setup path. The daily
        // reward manager is left active.
        timedEventPopup.gameObject.SetActive(false);
        tutorialHiglight.gameObject.SetActive(false);
        tutorialPopup.gameObject.SetActive(false);
        tutorialDresscodePopup.gameObject.SetActive(false);
        dailyRewardManager.gameObject.SetActive(true);
                    
        Debug.Log("Starting map. TutorialStage:" + TutorialModule.Instance().currentTutorialStage + " completedTutorials:" + PlayerModule.Instance().completedTutorials);
        // Each tutorial stage maps to the map button the player must tap next. Wardrobe-related
        // stages highlight Home, street, boho and store stages highlight the street button, and
        // the mini-game stage highlights the factory.
        if(TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Starting_Map_HomeHighlight ||
           TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Starting_Wardrobe_ClothesCupboardHighlight ||
           TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Starting_Wardrobe_ItemHighlight ||
           TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Starting_Wardrobe_ItemHighlight2 ||
           TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Starting_Wardrobe_ItemHighlight3 ||
           TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Starting_Wardrobe_ItemHighlight4 ||
           TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Starting_Wardrobe_CloseHighlight ||
           TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Starting_Wardrobe_PantsTabHighlight ||
           TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Starting_Wardrobe_ShoesCupboardHighlight)
        {
            TutorialHighlightHome();
        }
        else if(TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Starting_Map_StreetHighlightNew ||
                TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Starting_Street_BohoHighlight ||
                    TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Starting_Boho_VestHighlight)
        {        
            TutorialHighlightStreet();
        }
        else if(TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Starting_Boho_WardrobeHighlight)
        {
            TutorialHighlightHome();
        }
        else if(TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.MiniGame_Map_Factory_Highlight)
        {
            TutorialHighlightFactory();
        }
        else if(TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Events_Map_StreetHighlight ||
                    TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Events_Street_StoreHighlight ||
                    TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Events_Store_ItemHighlight )
        {
            TutorialHighlightStreet();
        }
        else if(TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Events_Store_WardrobeHighlight ||
                    TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Events_Wardrobe_CupboardHighlight ||
                    TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Events_Wardrobe_ItemHighlight ||
                    TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Events_Wardrobe_WaitingForDresscode)
        {
            TutorialHighlightHome();
        }
        else if(TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Events_WornDresscode)
        {
            // At Events_WornDresscode the buttons are built in mode 2 and the tutorial is marked
            // finished. Returning here skips the daily checks below on this visit.
            MakeEventButtons();
            PlayerModule.Instance().UserFinishedTutorial();
            return;
        }
        else if(TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Events_Map_EventHighlight)
        {
            // At Events_Map_EventHighlight only the buttons are built, in mode 1, before the
            // tutorial check below returns.
            MakeEventButtons();
        }
        else if(TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Events_Map_Popup)
        {
            ShowTutorialPopup();
        }
        
        // While a tutorial runs, or before any tutorial is completed, no top-ups, timed events or
        // popups are processed.
        if(TutorialModule.Instance().IsEventTutorial() || TutorialModule.Instance().IsStartTutorial() || PlayerModule.Instance().completedTutorials == 0)
        {
            return;
        }

        // These run before MakeEventButtons, which reads the currently active tasks.
        PlayerModule.Instance().CheckForDailyTopUps();
        PlayerModule.Instance().CheckStartTimedEvents();
        MakeEventButtons();
        
        // The calendar takes precedence. When it shows, the event popups wait until
        // HideDailyReward calls CheckEventPopups.
        if(false == CheckToEnableCalendar())
        {
            CheckEventPopups();
        }
        
        PlayerModule.Instance().CheckShowAllEventsDone();
	}

    void Awake()
    {
        // Awake runs before any Start, so Instance is already set when other components start.
        Instance = this;
        NavModule.Instance().currentScene = NavModule.SceneType.Map;
    }
		
    void Update()
    {
        // Layout is reapplied every frame so that the scale follows resolution changes.
        PositionForScreen();
        ScaleForDevice();
    }

    void ScaleForDevice()
    {
        // Scales x and y by the same factor and leaves z at 1.
        float finalScale = ResolutionHelper.ScaleUpWide();
        transform.localScale = new Vector3(finalScale, finalScale, 1);
    }
    
    void PositionForScreen()
    {

    }

    void CheckEventPopups()
    {
        bool haveSomeTimedEvents = false;
        // A true result means a timed-event popup is now showing. Alarms are then deferred until
        // HideTimedEventPopup schedules them.
        haveSomeTimedEvents = CheckTimedEventPopups();

        if(haveSomeTimedEvents == false)
        {
            // wait a frame before checking alarms otherwise they can sometimes
            // go off just as Ok is pressed above!
            Invoke("CheckAlarmEvents", 1);
        }
    }
    
    /// <summary>
    /// Rebuilds every event button from scratch. extraTutorialTaskType is 0 normally, 1 at
    /// Events_Map_EventHighlight and 2 at Events_WornDresscode. Mode 1 limits the map to a single
    /// tutorial button, and each mode is passed on to every EventMapButton.
    /// </summary>
    public void MakeEventButtons()
    {
        int extraTutorialTaskType = 0;
        
        if(TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Events_Map_EventHighlight)
        {
            extraTutorialTaskType = 1;
        }
        if(TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Events_WornDresscode)
        {
            extraTutorialTaskType = 2;
        }

        // Old buttons are removed back to front with DestroyImmediate, so they are gone before the
        // new ones are parented to the same holder in this frame.
        int oldButtons = eventButtonHolder.childCount;
        for(int i=oldButtons; i>0; i--)
        {
            GameObject childButton = eventButtonHolder.GetChild(i-1).gameObject;
            DestroyImmediate(childButton);
        }
        
        ArrayList eventTasks = WorldModule.Instance().GetEventTasksOfState(EventTask.EventTaskState.Active);

        // In mode 1 only the first active task is kept.
        if(eventTasks.Count > 1 && extraTutorialTaskType == 1)
        {
            // truncate for tutorial at this point
            eventTasks.RemoveRange(1, eventTasks.Count-1);
        }
        
        for(int i=0; i<eventTasks.Count; i++)
        {   
            EventTask eventTask = (EventTask)eventTasks[i];
            if(extraTutorialTaskType == 1)
            {
                // The tutorial flag is saved on the task straight away.
                eventTask.SetAsTutorialTask();
                SaveModule.SaveTutorialChangeToEventTags(eventTask);
            }
            
            // All active tasks at this task's location are drawn together as one cluster. The
            // others in that cluster are removed from eventTasks so that the outer loop does not
            // draw them a second time.
            ArrayList locationEvents = EventTask.GetEventsInLocation(eventTask.location, eventTasks);
                        
            int maxEvents = locationEvents.Count;
            
            if(extraTutorialTaskType == 1)
            {
                // Mode 1 draws just one button even if more tasks share the location.
                maxEvents = 1;
            }
            
            for(int j=0; j<maxEvents; j++)
            {
                EventTask locationEventTask = (EventTask)locationEvents[j];
                
                if(eventTask != locationEventTask)
                {
                    eventTasks.Remove(locationEventTask);
                }

                GameObject eventButtonObject = (GameObject)GameObject.Instantiate(eventButtonPrefab);
                eventButtonObject.name = locationEventTask.eventName + "_Btn";
                eventButtonObject.transform.parent = eventButtonHolder;
                
                Vector2 pos = EventTask.GetMapPosForEventLocation(locationEventTask.location);
                
                // Buttons shrink by 0.1 for each extra event at a location: one event gives 1.0,
                // two give 0.9 and three give 0.8.
                float scale = (1 - ((maxEvents-1) * 0.1f));
                
                // Buttons are spread horizontally about the location's x, using 110 × scale as the
                // spacing width. With three events that width is 88.
                float xPos = UtilityFunctions.GetSpreadXPositionFromCentre(110 * scale, j, maxEvents, pos.x);
                float yPos = 0;
                
                // The second button is lowered by 30 and the third raised by 25. The first button
                // and any beyond the third stay at the location's y, which staggers the cluster so
                // the buttons don't line up.
                if(j == 1)
                {
                    yPos = -30;
                }
                else if(j == 2)
                {
                    yPos = 25;
                }
                float adjustedYPos = pos.y + yPos;
                
                eventButtonObject.transform.localPosition = new Vector3(xPos, adjustedYPos, -1);
                eventButtonObject.transform.localScale = new Vector3(scale, scale, 1);
            
                EventMapButton emb = eventButtonObject.GetComponent<EventMapButton>();
                
                emb.SetupForEventTask(locationEventTask, extraTutorialTaskType);
            }
        }
    }

    /// <summary>
    /// Scans idle alarm tasks whose invitation has not been seen. CheckActivateAlarm returns the
    /// time remaining, and zero or less means the alarm is due, so the buttons are rebuilt and the
    /// task's popup is shown. Each due alarm found in one pass triggers its own rebuild and popup.
    /// </summary>
    public void CheckAlarmEvents()
    {
        Debug.Log("Checking alarm events");
        ArrayList eventTasks = WorldModule.Instance().GetEventTasksOfState(EventTask.EventTaskState.Idle);
        foreach (EventTask eventTask in eventTasks)
        {
            Debug.Log("Idle event " + eventTask.eventName + " been flashed: " + eventTask.seenInvitation);
            if(eventTask.eventType == EventTask.EventTaskType.Alarm && !eventTask.seenInvitation)
            {
                System.TimeSpan ts = eventTask.CheckActivateAlarm();
                if(ts.TotalSeconds <= 0)
                {
                    Debug.Log("FlashingEevent " + eventTask.eventName);
                    MakeEventButtons();
                    WorldModule.Instance().currentHUDManager.ShowPopupForEventTask(eventTask);
                }
            }
        }
    }

    /// <summary>
    /// Returns true only when it has just shown a popup for the next live timed event. Each phase
    /// caps how many popups may already have been shown: live now allows up to 2, store open up to
    /// 1, and coming soon only 0. alwaysShowTimedEventPopup lifts all three caps. For example, a
    /// count of 1 still shows the store-open popup, but a count of 2 waits for the live phase. The
    /// 2, 1 or 0 passed to UserSeesPopupForEventTask matches the phase.
    /// </summary>
    bool CheckTimedEventPopups()
    {
        EventTask eventTask = PlayerModule.Instance().GetNextLiveTimedEventInCurrentGamePackage();

        if(eventTask != null)
        {
            Debug.Log("next timed event " + eventTask.eventName + " popupsShown: " + eventTask.exclusivePopupsShown + " state:"+ eventTask.state);
            if(eventTask.IsTimedEventLiveNow() == true)
            {
                // if it's not been seen, it'll stay live for day, otherwise it's already been done
                if(eventTask.state == EventTask.EventTaskState.Off)
                {
                    Debug.Log("Not showing because it's live now but off (so must be completed/failed already)");
                    // A live event in the Off state shows no popup, and no other phase is tried.
                    return false;
                }

                if(eventTask.exclusivePopupsShown <= 2 || GameBalancing.Instance().alwaysShowTimedEventPopup == true)
                {
                    WorldModule.Instance().currentHUDManager.SetIsShowingPopup(true, timedEventPopup.gameObject);
                    timedEventPopup.gameObject.SetActive(true);
                    timedEventPopup.SetupForLiveToday(eventTask);
                    PlayerModule.Instance().UserSeesPopupForEventTask(eventTask, 2);
                    return true;
                }
            }
            else if(eventTask.IsTimedEventStoreOpenNow() == true)
            {
                if(eventTask.exclusivePopupsShown <= 1 || GameBalancing.Instance().alwaysShowTimedEventPopup == true)
                {
                    WorldModule.Instance().currentHUDManager.SetIsShowingPopup(true, timedEventPopup.gameObject);
                    timedEventPopup.gameObject.SetActive(true);
                    timedEventPopup.SetupForStoreOpen(eventTask);
                    PlayerModule.Instance().UserSeesPopupForEventTask(eventTask, 1);
                    return true;
                }
            }
            else
            {
                if(eventTask.exclusivePopupsShown == 0 || GameBalancing.Instance().alwaysShowTimedEventPopup == true)
                {
                    WorldModule.Instance().currentHUDManager.SetIsShowingPopup(true, timedEventPopup.gameObject);
                    timedEventPopup.gameObject.SetActive(true);
                    timedEventPopup.SetupForComingSoon(eventTask);
                    PlayerModule.Instance().UserSeesPopupForEventTask(eventTask, 0);
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Clears the HUD popup flag and schedules the alarm check one second later, the same as
    /// CheckEventPopups does when no timed popup shows.
    /// </summary>
    public void HideTimedEventPopup()
    {
        WorldModule.Instance().currentHUDManager.SetIsShowingPopup(false);
        timedEventPopup.gameObject.SetActive(false);
        Invoke("CheckAlarmEvents", 1);
    }

    /// <summary>
    /// Buttons are named eventName + "_Btn", so the first child whose name contains the event name
    /// is flown. If none matches, nothing flies, but flyingEventTask is still replaced.
    /// </summary>
    public void FlyEvent(EventTask eventTask)
    {
        flyingEventTask = eventTask;
        for(int i=0; i<eventButtonHolder.childCount; i++)
        {
            GameObject child = eventButtonHolder.GetChild(i).gameObject;
            if(child.name.Contains(eventTask.eventName))
            {
                FlyEventButton(child);
                break;
            }
        }
    }

    void FlyEventButton(GameObject buttonObject)
    {
        flyingEventObject = buttonObject;
        // Child 0 is treated as the background. Over two legs it rises 100 and falls 100, easing
        // out and then in, which makes an arc. Meanwhile the whole button moves linearly in x,
        // first to the midpoint and then to the tab holder's x. For example, a button at x 300
        // with the tab at -200 passes through x 50.
        GameObject bg = flyingEventObject.transform.GetChild(0).gameObject;
        float tx = WorldModule.Instance().currentHUDManager.GetTabHolderPos().x;

        float midx = tx + ((buttonObject.transform.localPosition.x - tx) * 0.5f);
        
        {
            Hashtable args = new Hashtable();
            args.Add("y", bg.transform.localPosition.y + 100);
            args.Add("easetype", "EaseOutSine");
            args.Add("time", eventFlyTime);
            // Only the background tween has a completion callback. Because both tweens in a leg
            // share eventFlyTime, the next leg starts when both have finished.
            args.Add("oncomplete", "FlyEventButton2");
            args.Add("oncompletetarget", this.gameObject);
            args.Add("isLocal", true);
            
            iTween.MoveTo(bg, args);
        }

        {
            Hashtable args = new Hashtable();
            args.Add("x", midx);
            args.Add("easetype", "linear");
            args.Add("time", eventFlyTime);
            args.Add("isLocal", true);
            
            iTween.MoveTo(flyingEventObject, args);
        }
    }

    void FlyEventButton2()
    {
        GameObject bg = flyingEventObject.transform.GetChild(0).gameObject;
        float tx = WorldModule.Instance().currentHUDManager.GetTabHolderPos().x;
        
        {
            Hashtable args = new Hashtable();
            // Named "EventButtonFly", so it can be stopped by name through iTween.
            args.Add("name", "EventButtonFly");
            args.Add("y", bg.transform.localPosition.y - 100);
            args.Add("easetype", "EaseInSine");
            args.Add("time", eventFlyTime);
            args.Add("oncomplete", "EventButtonFlyComplete");
            args.Add("oncompletetarget", this.gameObject);
            args.Add("isLocal", true);
            
            iTween.MoveTo(bg, args);
        }
        
        {
            Hashtable args = new Hashtable();
            args.Add("x", tx);
            args.Add("easetype", "linear");
            args.Add("time", eventFlyTime);
            args.Add("isLocal", true);
            
            iTween.MoveTo(flyingEventObject, args);
        }
    }

    /// <summary>
    /// Removes the flown button and adds the event's tab to the HUD. At Events_Map_Popup2 it also
    /// opens the dresscode tutorial popup for that task.
    /// </summary>
    void EventButtonFlyComplete()
    {
        GameObject.Destroy(flyingEventObject);
        WorldModule.Instance().currentHUDManager.AddTabForEvent(flyingEventTask);
        
        if(TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Events_Map_Popup2)
        {
            ShowTutorialDresscodePopup(flyingEventTask);
        }
    }

    private bool CheckToEnableCalendar()
    {
        // True when the daily reward calendar was opened, which holds back the event popups.
        if (PlayerModule.Instance().CheckNeedDailyReward() == true)
        {
            dailyRewardManager.ShowCalendar();
            return true;
        }

        return false;
    }

    /// <summary>
    /// Called when the daily reward closes, and carries on the startup popup chain.
    /// </summary>
    public void HideDailyReward()
    {
        WorldModule.Instance().currentHUDManager.SetIsShowingPopup(false);
        CheckEventPopups();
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

        // MakeEventButtons runs here only if the stage is Events_Map_EventHighlight when the popup
        // closes, so the single mode-1 tutorial button appears.
        if(TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Events_Map_EventHighlight)
        {
            // a bit hacky this!
            MakeEventButtons();
        }
    }

    void ShowTutorialDresscodePopup(EventTask eventTask)
    {
        WorldModule.Instance().currentHUDManager.SetIsShowingPopup(true, tutorialDresscodePopup.gameObject);
        tutorialDresscodePopup.gameObject.SetActive(true);
        // Uses the task's first item tag, so the task needs at least one.
        tutorialDresscodePopup.SetupWithTag(eventTask.itemTags[0]);
    }

    public void CloseTutorialDresscodePopup()
    {
        WorldModule.Instance().currentHUDManager.SetIsShowingPopup(false);
        tutorialDresscodePopup.gameObject.SetActive(false);
        // After the dresscode popup closes, the player is pointed to the street.
        TutorialHighlightStreet();
    }


    public void TutorialHighlightHome()
    {
        // Draws a highlight circle of radius 100 around the Home button.
        tutorialHiglight.StartWithCircleRadius(100, homeButton.transform);
    }

    public void TutorialHighlightStreet()
    {
        tutorialHiglight.StartWithCircleRadius(100, street1Button.transform);
    }

    public void TutorialHighlightFactory()
    {
        tutorialHiglight.StartWithCircleRadius(100, factoryButton.transform);
    }

    /// <summary>
    /// Taps are ignored while any HUD popup shows, which is the same guard the scene buttons below
    /// use.
    /// </summary>
    public void EventButtonPressed(EventTask eventTask)
    {
        if(WorldModule.Instance().currentHUDManager.CheckIsShowingPopup() == true)
        {
            return;
        }

        if(TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Events_Map_EventHighlight)
        {
            TutorialModule.Instance().TutorialActionCompleted();
        }

        WorldModule.Instance().currentHUDManager.ShowPopupForEventTask(eventTask);
    }

    void Street1_Btn()
    {
        if(WorldModule.Instance().currentHUDManager.CheckIsShowingPopup() == true)
        {
            return;
        }

        // At this stage the tutorial advances and the boho vest becomes the tutorial item before
        // the street scene loads.
        if(TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Starting_Map_StreetHighlightNew)
        {
            TutorialModule.Instance().TutorialActionCompleted(); // go to boho
            TutorialModule.Instance().SetTutorialItem(WorldModule.Instance().GetBohoVestTutorialItem());
        }

        if(TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Events_Map_StreetHighlight)
        {
            TutorialModule.Instance().TutorialActionCompleted();
        }
        
        NavModule.Instance().GoToScene(NavModule.SceneType.Street);
    }

    void Work_Btn()
    {
        if(WorldModule.Instance().currentHUDManager.CheckIsShowingPopup() == true)
        {
            return;
        }

        if(TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.MiniGame_Map_Factory_Highlight)
        {
            // Tapping the factory at its highlight stage finishes the tutorial instead of only
            // advancing it.
            TutorialModule.Instance().FinishTutorial();
        }

        NavModule.Instance().GoToScene(NavModule.SceneType.ShoeCatcher);
    }

    void Home_Btn()
    {
        if(WorldModule.Instance().currentHUDManager.CheckIsShowingPopup() == true)
        {
            return;
        }

        // Three tutorial stages advance when Home is tapped. Every stage then goes to the
        // wardrobe.
        if(TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Starting_Map_HomeHighlight)
        {
            TutorialModule.Instance().TutorialActionCompleted();
        }
        else if(TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Events_Store_WardrobeHighlight)
        {
            TutorialModule.Instance().TutorialActionCompleted();
        }
        else if(TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Starting_Boho_WardrobeHighlight)
        {
            TutorialModule.Instance().TutorialActionCompleted();
        }

        NavModule.Instance().GoToScene(NavModule.SceneType.Wardrobe);
    }
}
