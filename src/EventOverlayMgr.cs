/*
 * Runs the left-edge side bar of event tabs, one tab per accepted event task, along with the four
 * event popups shown over the HUD. Start hides the popups, places the bar from the camera, builds
 * the tabs and restores the hidden or shown state kept in PlayerModule. Tabs stack down inside
 * tabsHolder and scroll by drag, clamped between the bar's starting y and a limit that grows with
 * the tab count. Hiding and showing slide the bar with iTween, then the completion callbacks flip
 * the arrow, recheck the red flasher and start or stop a repeating tutorial-swipe check. Each
 * popup method switches GameObjects and tells the HUD manager whether a popup is up.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EventOverlayMgr : MonoBehaviour {

    //
    // THE SIDE BARS WIDTH
    //
    public const float tabX = 96;

    /// <summary>
    /// Local y of the first tab; each later tab sits tabYOffset lower, so the third tab (count 2)
    /// lands at 197 - 570 = -373.
    /// </summary>
    private const float tabFirstY = 197;

    /// <summary>
    /// Also scales the scroll limit in ChangeDragLimit, so it sets both the layout and how far the
    /// list can be dragged.
    /// </summary>
    private const float tabYOffset = 285;
    /// <summary>
    /// Seconds the iTween slide takes in HideTabs and ShowTabs.
    /// </summary>
    private const float tabMoveTime = 0.5f;

    //
    // EDITOR FIELDS
    //
    public Camera viewCamera;
    public GameObject eventTabPrefab;
    public EventPopup myEventPopup;
    public EventTimeUp myTimeUpPopup;
    public EventNotWearingEnoughPopup myNotWearingEnoughPopup;
    public AllEventsDonePopup allEventsDonePopup;
    public Collider dragSideBarCollider;
    public Transform eventSideBar;
    public Transform tabsHolder;

    public tk2dSprite sideBarSprite;
    public tk2dSprite sideBarArrowSprite;
    public tk2dSprite sideBarRedFlasherSprite;

    public TutorialSwipe tutorialSwipe;

    //
    // INTERNAL FIELDS
    //
    public Vector2 tabsOnScreenPos { get; private set; }

    /// <summary>
    /// EventTab components in the order they were added; this order decides each tab's slot in
    /// RepositionTabs.
    /// </summary>
    private ArrayList eventTabs;
    /// <summary>
    /// Upper clamp for tabsHolder's local y in MoveTabs; stays 0 until the stacked tabs are taller
    /// than 760.
    /// </summary>
    private float tabDragPosLimit;
    /// <summary>
    /// Lower clamp for the scroll, taken in Awake before Start moves the bar.
    /// </summary>
    private float tabDragStartPos;
    /// <summary>
    /// Gates HideTabs and ShowTabs against running twice, blocks dragging, and decides whether the
    /// bar's own red flasher may run.
    /// </summary>
    private bool tabsHidden;
    /// <summary>
    /// World position the bar slides to when hidden, worked out in PositionUI.
    /// </summary>
    private Vector2 tabsOffScreenPos;

    //
    // START
    //
    void Awake() {
        // Awake runs before Start, so this reads the bar's y before PositionUI sets its world
        // position.
        tabDragStartPos = eventSideBar.localPosition.y;
    }

    // Use this for initialization
    void Start () {
        // Must exist before Setup, because AddEventTab appends to it.
        eventTabs = new ArrayList();

        myEventPopup.gameObject.SetActive(false);
        myTimeUpPopup.gameObject.SetActive(false);
        myNotWearingEnoughPopup.gameObject.SetActive(false);
        allEventsDonePopup.gameObject.SetActive(false);

        // PositionUI must run before Setup and HideTabsQuick, since hiding reads tabsOffScreenPos.
        PositionUI();
        Setup();

        // Setup may already have hidden the bar when there were no accepted tasks. That also set
        // the player flag, so clearing the field here lets the branch below hide it again.
        tabsHidden = false;

        // Restores the hidden or shown state kept in PlayerModule.
        if (PlayerModule.Instance().hidingEventTabs)
            HideTabsQuick();
        else
            ShowTabsComplete();

        // Run once the final hidden state is known, because the flasher only runs while the bar is
        // hidden.
        TestRedFlasher();
    }

    private void PositionUI() 
    {
        Camera cam;

        // get main camera if not assigned in inspector
        if (viewCamera != null)
            cam = viewCamera;
        else
            cam = Camera.main;

        // World point at the left screen edge and vertical middle; Screen.width * 0 is x = 0.
        tabsOnScreenPos = cam.ScreenToWorldPoint(new Vector2(Screen.width * 0, Screen.height * 0.5f));

        // extents.x * 2 is the sprite's full width, scaled by the bar and cut to 85%; for example
        // extents 100 at scale 1 gives an offset of 170.
        float sideBarPullOutOffset = sideBarSprite.GetBounds().extents.x * 2 * eventSideBar.localScale.x * 0.85f;

        tabsOffScreenPos = new Vector2(tabsOnScreenPos.x - sideBarPullOutOffset, tabsOnScreenPos.y);

        // update local tab side bar container
        eventSideBar.position = new Vector3(tabsOnScreenPos.x, tabsOnScreenPos.y, eventSideBar.position.z);

        // update drag colliders to match and to allow taps n swipes on any edge of screen in padded zone
        float width = dragSideBarCollider.bounds.size.x;
        // Puts the collider's centre half its width right of the left edge, so its left side lines
        // up with the screen edge.
        dragSideBarCollider.transform.position = new Vector3(tabsOnScreenPos.x + width / 2, 
                                                             dragSideBarCollider.transform.position.y, 
                                                             dragSideBarCollider.transform.position.z);

    }

    //
    // SETUP
    //
    public void Setup() {

        // Rebuilds the tabs from the world's accepted tasks.
        ArrayList tasksAccepted = WorldModule.Instance().GetEventTasksOfState(EventTask.EventTaskState.Accepted);

        foreach (EventTask task in tasksAccepted) {
            AddEventTab(task);
        }

        // hide tabs of not tasks to avoid an animation once side bar unlocks
        if (tasksAccepted.Count == 0)
            HideTabsQuick();
    }

    //
    // SWITCHING LANG
    //
    public void Relocalise() {
        // Each tab re-runs its own localisation and layout.
        foreach (EventTab eventTab in eventTabs) {
            eventTab.Relocalise();
        }
    }

    //
    // POPUP STUFF
    //
    public void ShowInvitePopupForEventTask(EventTask eventTask) {

        // Registers the popup with the HUD before showing it, so the swipe and drag handlers
        // ignore input while it is open.
        WorldModule.Instance().currentHUDManager.SetIsShowingPopup(true, myEventPopup.gameObject);

        // Turns the other three popups off, so only the invite popup is visible.
        myEventPopup.gameObject.SetActive(true);
        myTimeUpPopup.gameObject.SetActive(false);
        myNotWearingEnoughPopup.gameObject.SetActive(false);
        allEventsDonePopup.gameObject.SetActive(false);

        myEventPopup.SetupForEvent(eventTask);
    }

    public void HideEventPopup() {

        WorldModule.Instance().currentHUDManager.SetIsShowingPopup(false);

        myEventPopup.gameObject.SetActive(false);
    }

    public void ShowTimeUpPopupForEventTask(EventTask eventTask) {

        if (myTimeUpPopup.gameObject.activeSelf)
            return; // dont show again if already open

        // fix to stop multiple invite and time up popups for the same event
        UpdateEventTabs();

        // If one of this manager's own popups is open, it is closed and the time-up popup takes
        // its place. The popup is skipped only when none of them is open and the HUD still reports
        // some other popup.
        if (myEventPopup.gameObject.activeSelf)
            myEventPopup.gameObject.SetActive(false);
        else if (myNotWearingEnoughPopup.gameObject.activeSelf)
            myNotWearingEnoughPopup.gameObject.SetActive(false);
        else if (allEventsDonePopup.gameObject.activeSelf)
            allEventsDonePopup.gameObject.SetActive(false);
        else if (WorldModule.Instance().currentHUDManager.CheckIsShowingPopup())
            return;

        // Marks the HUD as showing a popup with the time-up popup as the shown object, even when
        // another popup was just closed above without clearing the flag.
        WorldModule.Instance().currentHUDManager.SetIsShowingPopup(true, myTimeUpPopup.gameObject);

        myTimeUpPopup.gameObject.SetActive(true);

        myTimeUpPopup.SetupForEvent(eventTask);
    }

    public void HideEventTimeUpPopup() {
        // Clears the HUD popup flag before hiding the popup.
        WorldModule.Instance().currentHUDManager.SetIsShowingPopup(false);

        myTimeUpPopup.gameObject.SetActive(false);

        // in case alarm event disappears off map
        if (NavModule.Instance().currentScene == NavModule.SceneType.Map) {
            // Rebuilds the map's event buttons so an expired alarm event stops appearing there.
            MapScreenMgr.Instance.MakeEventButtons();
        }
    }

    public void ShowEventNotWearingEnoughPopup() {

        // Unlike the invite popup, this leaves the other popups' active state as it is.
        WorldModule.Instance().currentHUDManager.SetIsShowingPopup(true, myNotWearingEnoughPopup.gameObject);

        myNotWearingEnoughPopup.gameObject.SetActive(true);

        myNotWearingEnoughPopup.Setup();
    }

    public void HideEventNotWearingEnoughPopup() {

        WorldModule.Instance().currentHUDManager.SetIsShowingPopup(false);

        myNotWearingEnoughPopup.gameObject.SetActive(false);
    }

    public void ShowAllEventsDonePopup() {

        // Registers the popup with the HUD, shows it, then fills it.
        WorldModule.Instance().currentHUDManager.SetIsShowingPopup(true, allEventsDonePopup.gameObject);

        allEventsDonePopup.gameObject.SetActive(true);

        allEventsDonePopup.Setup();
    }

    public void HideAllEventsDonePopup() {

        WorldModule.Instance().currentHUDManager.SetIsShowingPopup(false);

        allEventsDonePopup.gameObject.SetActive(false);
    }

    //
    // ADDING/REMOVING/UPDATING TABS
    //
    public void AddEventTab(EventTask newEventTask) {

        // Creates the tab from the prefab, parents it to the scrolling holder and fills it from
        // the task.
        GameObject newTabObject = Instantiate(eventTabPrefab) as GameObject;
        newTabObject.name = "EventTab_" + newEventTask.eventName;
        newTabObject.transform.parent = tabsHolder;
        // Resets the scale after parenting, since setting transform.parent keeps the world
        // transform and could leave a changed local scale.
        newTabObject.transform.localScale = new Vector3(1, 1, 1);
        EventTab eventTab = newTabObject.GetComponent<EventTab>();
        eventTab.SetupForEventTask(newEventTask);
        // Appending puts the new tab at the bottom slot.
        eventTabs.Add(eventTab);
    
        RepositionTabs();

        // A new alarm tab may need the bar's flasher started while the bar is hidden.
        TestRedFlasher();
    }

    public void RemoveEventTab(GameObject eventTabObject) {
        // Destroys the object at once. UpdateEventTabs removes the tab from eventTabs first, so
        // the list never holds a destroyed tab.
        DestroyImmediate(eventTabObject);
    }

    /// <summary>
    /// Walks the list backwards so that removing the current entry doesn't shift the ones still to
    /// visit. With Count 3 it reads indices 2, 1, then 0.
    /// </summary>
    public void UpdateEventTabs() {

        // loops thry list in reverse for removal purposes


        for (int i = eventTabs.Count; i > 0; i--) {

            EventTab eventTab = (EventTab) eventTabs[i-1];
            if (eventTab.MyEventState() == EventTask.EventTaskState.Off) {
                // Tabs whose task has turned Off are dropped. Repositioning after each removal
                // closes the gap and lowers the scroll limit.
                eventTabs.Remove(eventTab);
                RemoveEventTab(eventTab.gameObject);
                RepositionTabs();
                ChangeDragLimit();
            } else {
                // Remaining tabs rebuild their labels, icons and timers from the task's current
                // state.
                eventTab.Refresh();
            }
        }

        TestRedFlasher();
    }

    private void RepositionTabs() {

        int count = 0;
        foreach (EventTab eventTab in eventTabs) {
            // Slot y = 197 - 285 * index, with z = -1.
            eventTab.gameObject.transform.localPosition = new Vector3(tabX, tabFirstY + (tabYOffset * -count), -1);
            count++;
        }

        ChangeDragLimit();
    }

    private void ChangeDragLimit() {
        // Scroll range is the stack height minus 760, floored at 0. For example, 2 tabs give -190,
        // which becomes 0; 3 tabs give 95; 4 give 380.
        tabDragPosLimit = tabYOffset * eventTabs.Count - 760f;

        if (tabDragPosLimit < 0)
            tabDragPosLimit = 0;
    }

    private void TestRedFlasher() {
        // While the bar is visible its flasher is stopped and hidden, and each alarm tab runs its
        // own flasher instead.
        if (!tabsHidden) {
            CancelInvoke("RedFlash");
            sideBarRedFlasherSprite.gameObject.SetActive(false);
            return;
        }

        // otherwise test all tasks for alarms and flash the sprite is an alarm is present
        bool flashIt = false;
        // Flash when any tab belongs to an alarm event.
        foreach (EventTab eventTab in eventTabs) {
            if (eventTab.MyEventType() == EventTask.EventTaskType.Alarm)
                flashIt = true;
        }

        if (flashIt) {
            // The IsInvoking check stops repeated calls from starting parallel blink chains.
            if (!IsInvoking("RedFlash"))
                Invoke("RedFlash", 0.5f);
        } else {
            CancelInvoke("RedFlash");
            sideBarRedFlasherSprite.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Toggles the sprite and reschedules itself, blinking every 0.5 s until TestRedFlasher cancels
    /// it.
    /// </summary>
    private void RedFlash() {
        if (sideBarRedFlasherSprite.gameObject.activeSelf)
            sideBarRedFlasherSprite.gameObject.SetActive(false);
        else
            sideBarRedFlasherSprite.gameObject.SetActive(true);

        Invoke("RedFlash", 0.5f);
    }

    //
    // HIDING/SHOWING TABS
    //
    void HideTabsQuick() {

        // Returns early if already hidden, so the player flag and completion steps run once per
        // hide.
        if (tabsHidden)
            return;

        tabsHidden = true;

        PlayerModule.Instance().hidingEventTabs = true;

        // Moves only x, straight to the off-screen spot with no tween, then runs the completion
        // steps at once.
        Vector3 newSideBarPosition = eventSideBar.position;
        newSideBarPosition.x = tabsOffScreenPos.x;
        eventSideBar.position = newSideBarPosition;

        HideTabsComplete();
    }

    void HideTabs() {

        if (tabsHidden)
            return;

        tabsHidden = true;

        PlayerModule.Instance().hidingEventTabs = true;

        // iTween moves the bar in world x over tabMoveTime, then calls HideTabsComplete on this
        // GameObject.
        Hashtable args = new Hashtable();
        args.Add("x", tabsOffScreenPos.x);
        args.Add("time", tabMoveTime);
        args.Add("easeType", "easeInOutSine");
        args.Add("isLocal", false);
        args.Add("onComplete", "HideTabsComplete");
        args.Add("onCompleteTarget", gameObject);
        iTween.MoveTo(eventSideBar.gameObject, args);

        AudioController.Play("Tab click");
    }

    /// <summary>
    /// Runs at the end of both hide paths.
    /// </summary>
    void HideTabsComplete() {

        TestRedFlasher();

        // Mirrors the arrow in x and moves it to 200, so it faces the other way while the bar is
        // hidden.
        Vector3 s = sideBarArrowSprite.transform.localScale;
        s.x = -1;
        sideBarArrowSprite.transform.localScale = s;

        Vector3 p = sideBarArrowSprite.transform.localPosition;
        p.x = 200;
        sideBarArrowSprite.transform.localPosition = p;

        // While hidden, the counter for the swipe hint starts ticking.
        StartCheckNeedTutorialSwipe(); // start testing for tutorial swipe
    }

    public void ShowTabs() {

        if (!tabsHidden)
            return;

        // Showing the bar stops the hint checks and resets their counter.
        CancelTutorialSwipe();

        tabsHidden = false;

        PlayerModule.Instance().hidingEventTabs = false;

        Hashtable args = new Hashtable();
        // Same tween as HideTabs but back to the on-screen x, finishing in ShowTabsComplete.
        args.Add("x", tabsOnScreenPos.x);
        args.Add("time", tabMoveTime);
        args.Add("easeType", "easeInOutSine");
        args.Add("isLocal", false);
        args.Add("onComplete", "ShowTabsComplete");
        args.Add("onCompleteTarget", gameObject);
        iTween.MoveTo(eventSideBar.gameObject, args);

        AudioController.Play("Tab click");
    }

    void ShowTabsComplete() {

        if (NavModule.Instance().currentScene == NavModule.SceneType.Street) {
            // up since change buildings trigger on clicking HUD buttons
            StreetBuilder.Instance.ChangeButtonLimitForStores(0.2f);
        }

        TestRedFlasher();

        // Restores the arrow's normal facing and its x of 197.
        Vector3 s = sideBarArrowSprite.transform.localScale;
        s.x = 1;
        sideBarArrowSprite.transform.localScale = s;

        Vector3 p = sideBarArrowSprite.transform.localPosition;
        p.x = 197;
        sideBarArrowSprite.transform.localPosition = p;
    }

    //
    // CHECKING AND SHOWING TUTORIAL SWIPE
    //
    private void StartCheckNeedTutorialSwipe() {
        // Cancelling first means repeated hides keep only one repeating check.
        CancelInvoke("CheckNeedTutorialSwipe"); // cancel incase already open
        // First check after 1 s, then once a second.
        InvokeRepeating("CheckNeedTutorialSwipe", 1, 1);
    }

    private void CheckNeedTutorialSwipe() {
        // Counts seconds hidden in PlayerModule. With a threshold of 30, the count reaches 31 and
        // the hint plays; ShowTutorialSwipe then resets the count, so the hint repeats.
        PlayerModule.Instance().ticksSinceShowedTutorialTabSwipe++;

        if (PlayerModule.Instance().ticksSinceShowedTutorialTabSwipe > GameBalancing.Instance().ticksBeforeTutorialSwipe) {
            ShowTutorialSwipe();
        }
    }

    private void ShowTutorialSwipe() {

        PlayerModule.Instance().ticksSinceShowedTutorialTabSwipe = 0;

        tutorialSwipe.StartSwiping(1, 3);
    }

    private void CancelTutorialSwipe() {

        PlayerModule.Instance().ticksSinceShowedTutorialTabSwipe = 0;

        CancelInvoke("CheckNeedTutorialSwipe");
    }

    //
    // DRAG (scroll up and down) n SWIPE (screen edge)
    //
    void OnSwipe(SwipeGesture gesture) {

        // cancel if popups showing
        if (WorldModule.Instance().currentHUDManager.CheckIsShowingPopup())
            return;

        // cant use these gestures in this state
        if (!eventSideBar.gameObject.activeInHierarchy)
            return;

        // A left swipe that starts in the left 35% of the screen hides the bar. Only a right swipe
        // that starts in the left 10% shows it again; on a 1000 px screen those are x < 350 and x
        // < 100. Each branch needs a different direction, so one swipe can't trigger both.
        if (gesture.StartPosition.x < Screen.width * 0.35f && !tabsHidden) {
            if (gesture.Direction == FingerGestures.SwipeDirection.Left)
                HideTabs();
        }

        if (gesture.StartPosition.x < Screen.width * 0.10f && tabsHidden) {
            if (gesture.Direction == FingerGestures.SwipeDirection.Right)
                ShowTabs();
            }
    }

    void OnDrag(DragGesture gesture) {

        // cancel if popups showing
        if (WorldModule.Instance().currentHUDManager.CheckIsShowingPopup())
            return;

        // cancel if popups showing
        if (WorldModule.Instance().currentHUDManager.CheckIsShowingPopup())
            return;

        // cant drag if tabs are hidden
        if (tabsHidden)
            return;

        // get main camera if not assigned in inspector
        Camera cam;
        // Same camera choice as PositionUI, so the hit test matches where the collider was placed.
        if (viewCamera != null)
            cam = viewCamera;
        else
            cam = Camera.main;

        // check if drag was within the draggable area
        if (!UtilityFunctions.IsScreenPointWithinCollider(gesture.StartPosition, dragSideBarCollider, cam)) {
            // Ignores drags that didn't start over the bar's collider.
            return;
        }

        // Scrolls by the gesture's vertical movement.
        MoveTabs(gesture.DeltaMove.y);
    }

    void MoveTabs(float deltaY) {

        Vector3 p = tabsHolder.localPosition;
        p.y += deltaY;
        // Keeps the holder between the y captured in Awake and the limit from ChangeDragLimit.
        p.y = Mathf.Clamp(p.y, tabDragStartPos, tabDragPosLimit);
        tabsHolder.localPosition = p;
    }

    //
    // SIDEBAR BUTTON CLICK
    //
    void SideBarArrow_Btn() {

        // The arrow button toggles the bar using the same animated paths as swiping.
        if (!tabsHidden) {
            HideTabs();
        } else {
            ShowTabs();
        }
    }
}
