/*
 * One side-bar tab for an accepted event task. SetupForEventTask, which Refresh and Relocalise
 * also call, sets the background, go button and title layout, rebuilds dress-code icons, and for
 * alarm events starts a countdown and a red flasher that reschedule themselves. When the countdown
 * reaches zero, the tab asks the HUD manager one second later to show the time-up popup. The
 * side-bar manager reads MyEventState and MyEventType to drop Off tabs and decide its own flasher.
 */
using UnityEngine;

public class EventTab : MonoBehaviour {
    public tk2dTextMesh titleLabel;
    public tk2dTextMesh wearThisLabel;
    public tk2dSprite goButtonSprite;
    public tk2dSprite goButtonDownSprite;
    public tk2dTextMesh timeLabel;
    public GameObject dressCodeIconPrefab;
    public Transform dressCodeIconHolder;
    public GameObject timerHolder;
    public tk2dSprite redFlasherSprite;
    public TutorialHighlight tutorialHighlight;

    public tk2dSprite backgroundSprite;

    private bool canGo;
    private EventTask myEventTask;

    void Start() {
        Localiser.DoTextLocalisations(gameObject);
    }

    /// <summary>
    /// Same display rules as the popup's timer: unit format above one hour, colon format at or
    /// below it, redrawn every 0.4 s.
    /// </summary>
    void UpdateAlarmEventTimer() {
        System.TimeSpan timeRemaining = myEventTask.CheckExpireAlarm();

        if (timeRemaining.TotalSeconds > 0) {

            if (timeRemaining.TotalHours > 1)
                timeLabel.text = UtilityFunctions.GetTimeAndUnitStringFromTimeSpan(timeRemaining, true);
            else
                timeLabel.text = UtilityFunctions.GetTimeColonStringFromTimeSpan(timeRemaining, false);

            timeLabel.Commit();
            // Cancelling before rescheduling keeps one chain, even though Refresh calls this again
            // on every tab update.
            CancelInvoke("UpdateAlarmEventTimer");
            Invoke("UpdateAlarmEventTimer", 0.4f);
        } else {
            timeLabel.text = string.Empty;
            timeLabel.Commit();
            CancelInvoke("UpdateAlarmEventTimer");

            // At zero, the time-up popup is requested after 1 s.
            Invoke("ShowTimeUp", 1);
        }
    }

    public void Relocalise() {

        Localiser.DoTextLocalisations(gameObject);

        // Rebuilds the whole tab so text from the task is redrawn in the new language.
        SetupForEventTask(myEventTask);
    }

    void ShowTimeUp() {

        Debug.Log("EventTab triggering alarm event time up");
        WorldModule.Instance().currentHUDManager.ShowTimeUpPopupForEventTask(myEventTask);

    }

    public void SetupForEventTask(EventTask eventTask) {

        myEventTask = eventTask;
        titleLabel.text = eventTask.GetInviteTitle();
        titleLabel.Commit();

        // Timed events use the special tab art and move the title, the wear label and the icons to
        // fit it.
        if (myEventTask.eventType == EventTask.EventTaskType.Timed) {
            backgroundSprite.SetSprite("special_event_tab");

            Vector3 titleLocation = titleLabel.transform.localPosition;
            titleLocation.y = 70;
            titleLabel.transform.localPosition = titleLocation;

            Vector3 wearLabelLocation = wearThisLabel.transform.localPosition;
            wearLabelLocation.y = 15;
            wearThisLabel.transform.localPosition = wearLabelLocation;

            Vector3 iconHolderLocation = dressCodeIconHolder.transform.localPosition;
            iconHolderLocation.y = -30;
            dressCodeIconHolder.transform.localPosition = iconHolderLocation;

        } else {
            backgroundSprite.SetSprite("event_tab");
        }

        // test can go
        if (eventTask.state == EventTask.EventTaskState.Accepted && eventTask.CheckAllTagsComplete()) {
            canGo = true;
            goButtonSprite.SetSprite("plain_green_button");
            goButtonDownSprite.SetSprite("plain_green_button_pressed");
        } else {
            canGo = false;
            goButtonSprite.SetSprite("plain_button_disabled");
            goButtonDownSprite.SetSprite("plain_button_disabled");
        }

        //---
        // TUTORIAL
        //---
        if (canGo && TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Events_Wardrobe_WaitingForDresscode) {
            // At the wardrobe tutorial stage with go possible, the go button is circled and the
            // side bar is opened so the highlight can be seen.
            tutorialHighlight.StartWithCircleRadius(30, goButtonSprite.transform);
            WorldModule.Instance().currentHUDManager.OpenEventSideBar();
        } else {
            tutorialHighlight.gameObject.SetActive(false);
        }

        //---
        // TAGS
        //---

        // - clear off any old icons
        for (int i = dressCodeIconHolder.childCount; i > 0; i--) {
            // Children are taken from the end, so each index stays valid while the count drops.
            GameObject child = dressCodeIconHolder.GetChild(i - 1).gameObject;
            DestroyImmediate(child); // destroy NOW, you can destroy a parent
        }

        int icons = 0;
        int totaltags = eventTask.itemTags.Length;
        foreach (Item.ItemTag tag in eventTask.itemTags) {
            GameObject newIconObject = Instantiate(dressCodeIconPrefab) as GameObject;
            newIconObject.name = "Icon_" + tag;
            newIconObject.transform.parent = dressCodeIconHolder;

            newIconObject.transform.localScale = new Vector3(0.8f, 0.8f, 1);

            // The position comes from the utility using the index and the tag count; with two or
            // fewer tags y is forced to 0.
            Vector2 pos = UtilityFunctions.GetSpreadXYPositionFromCentre(icons, totaltags, 0, 30, 28, -56);
            if (totaltags <= 2)
                pos.y = 0;
            
            newIconObject.transform.localPosition = new Vector3(pos.x, pos.y, 0);
            DressCodeIcon dressCodeIcon = newIconObject.GetComponent<DressCodeIcon>();
            dressCodeIcon.SetupForItemTag(tag, false);

            // Icons show completed only for accepted tasks.
            if (eventTask.state == EventTask.EventTaskState.Accepted && PlayerModule.Instance().CheckWearingItemsOfTag(tag))
                dressCodeIcon.ShowCompleted(true);

            icons++;
        }

        //---
        // TIME
        // - if timed event, add timer to it!
        //---
        if (eventTask.eventType == EventTask.EventTaskType.Alarm) {

            // Alarm tabs show the timer and start their own blink chain.
            timerHolder.SetActive(true);
            UpdateAlarmEventTimer();

            // flasher
            if (!IsInvoking("RedFlash"))
                Invoke("RedFlash", 0.5f);
        } else if (eventTask.eventType == EventTask.EventTaskType.Timed) {

            // Timed events still run the countdown, so time-up can still fire, but the timer and
            // flasher stay hidden.
            UpdateAlarmEventTimer();
            timerHolder.SetActive(false);
            redFlasherSprite.gameObject.SetActive(false);
        } else if (eventTask.eventType == EventTask.EventTaskType.Simple) {

            timerHolder.SetActive(false);
            redFlasherSprite.gameObject.SetActive(false);
        }

    }

    public void Refresh() {
        SetupForEventTask(myEventTask);
    }

    public EventTask.EventTaskState MyEventState() {
        return myEventTask.state;
    }

    public EventTask.EventTaskType MyEventType() {
        return myEventTask.eventType;
    }

    private void RedFlash() {
        if (redFlasherSprite.gameObject.activeSelf)
            redFlasherSprite.gameObject.SetActive(false);
        else
            redFlasherSprite.gameObject.SetActive(true);

        // Cancel then Invoke keeps one blink chain running, every 0.5 s.
        CancelInvoke("RedFlash");
        Invoke("RedFlash", 0.5f);
    }

    //
    // BUTTONS
    //
    void View_Btn() {

        // Sends the task up the parent chain as ShowPopupForEventTask.
        SendMessageUpwards("ShowPopupForEventTask", myEventTask);
    }

    void Go_Btn() {

        if (!canGo)
            return;

        AudioController.Play("Go button sound");
        
        // Even with all tags complete, the player must pass the wearing-enough check or gets that
        // popup instead.
        bool wearingEnough = PlayerModule.Instance().CheckWearingEnough();

        if (!wearingEnough) {

            // pop up not wearing enough popup!
            WorldModule.Instance().currentHUDManager.ShowEventNotWearingEnoughPopup();

            return;

        } else {

            //---
            // TUTORIAL
            //---
            if (TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Events_Wardrobe_WaitingForDresscode) {
                TutorialModule.Instance().TutorialActionCompleted();
            }

            // Any event tutorial jumps to the worn-dresscode stage before the scene change.
            if (TutorialModule.Instance().IsEventTutorial()) {
                TutorialModule.Instance().SkipToStage(TutorialModule.TutorialStage.Events_WornDresscode);
            }

            // UserGoesToEventTask(Event theEvent) sets world events state to intransit
            PlayerModule.Instance().UserGoesToEventTask(myEventTask);

            // load the EventShow scene
            NavModule.Instance().GoToScene(NavModule.SceneType.EventShow);
        }
    }
}
