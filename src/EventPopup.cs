/*
 * Fills and drives the invitation popup for one event task. SetupForEvent localises texts and
 * picks the background by event type. It rebuilds dress-code icons from the task's item tags, lays
 * out the alarm countdown or hides it, and picks the buttons by whether the task is already
 * accepted. Button handlers send HideEventPopup up to a parent, then accept the task, open the
 * not-wearing-enough popup, or send the player to the event scene. canGo, set during setup, gates
 * the submit button.
 */
using UnityEngine;

public class EventPopup : MonoBehaviour {

    public tk2dTextMesh eventTitle;
    public tk2dTextMesh eventDescription;
    public tk2dTextMesh timeLabel;
    public Transform dressCodeIconHolder;
    public Transform dressCodeHolder;
    public GameObject timerHolder;

    public tk2dSprite dresscodeAreaSprite;

    public GameObject dressCodeIconPrefab;

    public GameObject playLaterButton;
    public GameObject acceptButton;
    public GameObject backButton;
    public GameObject submitButton;

    public TutorialHighlight tutorialHighlight;

    public tk2dSprite invitationPopupSprite;

    public tk2dSprite goButtonSprite;
    public tk2dSprite goButtonDownSprite;

    private EventTask myEventTask;

    private bool canGo;

    private bool tutorialMode;

    void Update() {
    }

    void UpdateAlarmEventTimer() {
        System.TimeSpan timeRemaining = myEventTask.GetExpireAlarmTimeRemaining(); // hours out is 23:59:59 for last hour 

        // While time remains, the label updates and the method reschedules itself every 0.4 s. At
        // zero the label is cleared and the chain stops.
        if (timeRemaining.TotalSeconds > 0) {

            // Times over one hour use the unit format; an hour or less uses the colon format.
            if (timeRemaining.TotalHours > 1)
                timeLabel.text = UtilityFunctions.GetTimeAndUnitStringFromTimeSpan(timeRemaining, true);
            else
                timeLabel.text = UtilityFunctions.GetTimeColonStringFromTimeSpan(timeRemaining, false);

            timeLabel.Commit();
            Invoke("UpdateAlarmEventTimer", 0.4f);
        } else {
            timeLabel.text = string.Empty;
            timeLabel.Commit();
            CancelInvoke("UpdateAlarmEventTimer");
        }
    }

    //
    // START THIS POPUP
    //
    public void SetupForEvent(EventTask eventTask) {

        Localiser.DoTextLocalisations(gameObject);

        // Stored for the button handlers and the alarm countdown.
        myEventTask = eventTask;


        tutorialMode = false;
        // Tutorial mode applies only at the accept-highlight stage; it later triggers the
        // highlight and the tutorial step on accept.
        if (TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Events_Map_AcceptHighlight) {
            tutorialMode = true;
        }

        // Timed events get the special invitation background, and every other type gets the
        // scroll.
        if (myEventTask.eventType == EventTask.EventTaskType.Timed)
            invitationPopupSprite.SetSprite("special_invitation_popup");
        else
            invitationPopupSprite.SetSprite("scroll_popup");

        //---
        // TEXTS
        //---
        eventTitle.text = eventTask.GetInviteTitle();
        eventTitle.Commit();
        eventDescription.text = eventTask.GetInviteDescription();
        eventDescription.Commit();

        // Go is only possible for an accepted task whose tags all report complete.
        canGo = false;
        if (eventTask.state == EventTask.EventTaskState.Accepted)
            canGo = eventTask.CheckAllTagsComplete();

        //---
        // DRESSCODE
        //---

        // - clear off any old icons

        for (int i = dressCodeIconHolder.childCount; i > 0; i--) {
            // Walks children from last to first, destroying each at once, so the next index is
            // always still valid.
            GameObject child = dressCodeIconHolder.GetChild(i - 1).gameObject;
            DestroyImmediate(child);
        }

        int icons = 0;

        foreach (Item.ItemTag tag in eventTask.itemTags) {

            GameObject newIconObject = Instantiate(dressCodeIconPrefab) as GameObject;
            newIconObject.transform.parent = dressCodeIconHolder;

            // The x offset comes from the utility, using this icon's index and the total tag
            // count.
            float x = UtilityFunctions.GetSpreadXPositionFromCentre(160, icons, eventTask.itemTags.Length, 0);
            newIconObject.transform.localPosition = new Vector3(x, 0, 0);
            newIconObject.transform.localScale = new Vector3(0.9f, 0.9f, 1);
            DressCodeIcon dressCodeIcon = newIconObject.GetComponent<DressCodeIcon>();

            // start showing it
            dressCodeIcon.SetupForItemTag(tag, true, new Color((float)50/(float)255, (float)50/(float)255, (float)160/(float)255, 1)); 

            // Marked completed whenever the player wears an item with this tag, whether or not the
            // task is accepted.
            if (PlayerModule.Instance().CheckWearingItemsOfTag(tag))
                dressCodeIcon.ShowCompleted(true);

            icons++;
        }

        // More than two icons switch to the larger dress-code area sprite.
        if (icons > 2)
            dresscodeAreaSprite.SetSprite("scroll_popup_dc_area_large"); // larger area
        else
            dresscodeAreaSprite.SetSprite("scroll_popup_dc_area");

        //---
        // ALARM TIMER
        //---
        if (eventTask.eventType == EventTask.EventTaskType.Alarm) {

            AudioController.Play("Alarm popup music_sound");

            timerHolder.SetActive(true);

            // Alarm layout raises the description to y 200 and drops the dress-code block to -135;
            // other types use 130 and -110.
            Vector3 descriptionPosition = eventDescription.transform.localPosition;
            descriptionPosition.y = 200;
            dressCodeHolder.localPosition = new Vector3(0, -135, -1);
            eventDescription.transform.localPosition = descriptionPosition;

            Debug.Log("Starting timer for event " + eventTask.eventName);

            // Starts the self-rescheduling countdown.
            UpdateAlarmEventTimer();
        } else {

            Vector3 descriptionPosition = eventDescription.transform.localPosition;
            descriptionPosition.y = 130;
            dressCodeHolder.localPosition = new Vector3(0, -110, -1);
            eventDescription.transform.localPosition = descriptionPosition;

            timerHolder.SetActive(false);
        }

        //---
        // BUTTONS
        //---
        if (eventTask.state == EventTask.EventTaskState.Accepted) {
            // already accepted, show go!
            playLaterButton.SetActive(false);
            // Accepted tasks show back and submit. Submit stays active even when go is blocked,
            // but shows disabled sprites and its handler returns early.
            acceptButton.SetActive(false);
            backButton.SetActive(true);
            submitButton.SetActive(true);

            if (!canGo) {
                goButtonSprite.SetSprite("bordered_button_disabled");
                goButtonDownSprite.SetSprite("bordered_button_disabled");
            } else {
                goButtonSprite.SetSprite("bordered_green_button");
                goButtonDownSprite.SetSprite("bordered_green_button_down");
            }
        } else {
            // not accepted yet, show accept/play later buttons
            playLaterButton.SetActive(true);
            acceptButton.SetActive(true);
            backButton.SetActive(false);
            submitButton.SetActive(false);
        }

        //---
        // TUTORIAL
        //---
        if (tutorialMode) {
            // Circles the accept button with radius 40 for the tutorial.
            tutorialHighlight.StartWithCircleRadius(40, acceptButton.transform);
        } else {
            tutorialHighlight.gameObject.SetActive(false);
        }
    }

    //
    // INPUT
    //
    void EventLater_Btn() {

        // Asks a parent to run HideEventPopup; the task stays unaccepted.
        SendMessageUpwards("HideEventPopup");
    }

    void EventAccept_Btn() {

        //---
        // ACCEPT THE EVENT TASK 
        //---
        PlayerModule.Instance().UserAcceptsEventTask(myEventTask);

        // hide popup
        SendMessageUpwards("HideEventPopup");

        // cut away to map
        if (NavModule.Instance().currentScene == NavModule.SceneType.Map) {
            // On the map, the view flies to the accepted event and the side bar opens to show its
            // new tab.
            MapScreenMgr.Instance.FlyEvent(myEventTask);
            WorldModule.Instance().currentHUDManager.OpenEventSideBar();
        }

        if (tutorialMode) {
            // Moves the tutorial on only when the popup was opened at the accept-highlight stage.
            TutorialModule.Instance().TutorialActionCompleted();
        }
    }

    void EventBack_Btn() {

        // hide popup
        SendMessageUpwards("HideEventPopup");
    }

    void EventSubmit_Btn() {

        // Blocks submit unless the task was accepted with all tags complete when the popup was set
        // up.
        if (!canGo)
            return;

        // A separate wearing-enough check runs even after every tag is done; failing it swaps this
        // popup for the not-wearing-enough popup.
        bool wearingEnough = PlayerModule.Instance().CheckWearingEnough();

        //---
        // GO!
        //---
        if (!wearingEnough) {

            // hide popup
            SendMessageUpwards("HideEventPopup");

            // show not wearing enough popup
            WorldModule.Instance().currentHUDManager.ShowEventNotWearingEnoughPopup();

            return;
        } else {

            // hide popup
            SendMessageUpwards("HideEventPopup");

            // UserGoesToEventTask(Event theEvent) sets world events state to intransit
            PlayerModule.Instance().UserGoesToEventTask(myEventTask);

            // load the EventShow scene
            NavModule.Instance().GoToScene(NavModule.SceneType.EventShow);
        }
    }

    /// <summary>
    /// Closing does the same as going back.
    /// </summary>
    void EventClose_Btn() {

        // hide popup
        SendMessageUpwards("HideEventPopup");
    }
}
