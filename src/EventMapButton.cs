/*
 * Sets up a map button for an event task. It picks bubble sprites by event type, and for alarm or
 * timed events it shows a countdown that refreshes every 0.4 seconds until expiry, then shows the
 * time-up popup one second later. When the tutorial state is positive, the icon fades in and a
 * tutorial highlight with glare plays. Pressing the button forwards the task to the map screen
 * only while the task is accepted or active.
 */
using UnityEngine;
using System.Collections;
using System;

public class EventMapButton : MonoBehaviour {
	
	public tk2dSprite iconSprite;
	public tk2dTextMesh timeLabel;
	public GameObject timeIconObject;
	public TutorialHighlight tutorialHighlight;
	public tk2dUIItemSound uiItemSound;
	public tk2dSprite mapEventButtonUpSprite;
	public tk2dSprite mapEventButtonDownSprite;
	
	private EventTask myEventTask;
	private int myTutorialState;
	
	// Use this for initialization
	void Start () {
	}
	
	private void UpdateAlarmEventTimer() {
		// Uses chained Invoke instead of a repeating one, so each call schedules the next only
		// while time remains.
		TimeSpan timeToExpire = myEventTask.CheckExpireAlarm();
		if(timeToExpire.TotalSeconds > 0) {
			// Times over an hour use a unit string; shorter times use a colon-style clock.
			if(timeToExpire.TotalHours > 1) {
				timeLabel.text = UtilityFunctions.GetTimeAndUnitStringFromTimeSpan(timeToExpire, true);
			} else {
				timeLabel.text = UtilityFunctions.GetTimeColonStringFromTimeSpan(timeToExpire, false);
			}
			timeLabel.Commit();
			Invoke("UpdateAlarmEventTimer", 0.4f);
		} else {
			timeLabel.text = string.Empty;
			timeLabel.Commit();
			// Cancels any pending refresh before handing off to ShowTimeUp, so the popup is
			// scheduled once.
			CancelInvoke("UpdateAlarmEventTimer");
			Invoke("ShowTimeUp", 1.0f);
		}
	}
	
	private void ShowTimeUp() {
		WorldModule.Instance().currentHUDManager.ShowTimeUpPopupForEventTask(myEventTask);
	}
	
	public void SetupForEventTask(EventTask eventTask, int tutorialState) {
		myEventTask = eventTask;
		myTutorialState = tutorialState;

		if(eventTask.eventType == EventTask.EventTaskType.Timed) {
			mapEventButtonUpSprite.SetSprite("special_map_icon");
			mapEventButtonDownSprite.SetSprite("special_map_icon");
		} else {
			mapEventButtonUpSprite.SetSprite("map_bubble_short");
			mapEventButtonDownSprite.SetSprite("map_bubble_short");
		}
		
		if(eventTask.eventType == EventTask.EventTaskType.Alarm || eventTask.eventType == EventTask.EventTaskType.Timed) {
			timeIconObject.SetActive(true);
			timeLabel.gameObject.SetActive(true);
			uiItemSound.buttonClickedFileName = "Alarm event click";
			UpdateAlarmEventTimer();
		} else {
			timeIconObject.SetActive(false);
			timeLabel.gameObject.SetActive(false);
			uiItemSound.buttonClickedFileName = "Event click";
		}
		// Any positive tutorial state fades the icon in; state 2 also primes the glare in
		// FadeInComplete.
		if(tutorialState > 0) {
			FadeInIcon();
		}
		tutorialHighlight.gameObject.SetActive(false);
	}
	
	private void FadeInIcon() {
		
		// Starts fully transparent; iTween then calls UpdateValue with alpha rising from 0 to 1
		// over one second, and calls FadeInComplete at the end.
		iconSprite.color = new Color(1, 1, 1, 0);
		Hashtable param = new Hashtable();
		param.Add("from", 0f);
		param.Add("to", 1.0f);
		param.Add("time", 1.0f);
		param.Add("easeType", "linear");
		param.Add("onupdatetarget", gameObject);
		param.Add("onupdate", "UpdateValue");
		param.Add("oncompletetarget", gameObject);
		param.Add("oncomplete", "FadeInComplete");
		
		iTween.ValueTo(gameObject, param);
	}

	private void UpdateValue(float value) {
		iconSprite.color = new Color(1, 1, 1, value);

	}
	
	private void FadeInComplete() {
		// The highlight circle is centred on this button with radius 70.
		tutorialHighlight.StartWithCircleRadius(70, transform);
		if(myTutorialState == 2) {
			tutorialHighlight.JustBeReadyForGlare();
		}
		AudioController.Play("Reveal sound");
		StartCoroutine(tutorialHighlight.ScaleGlareEffect(100, 3, 0));
		StartCoroutine(tutorialHighlight.ScaleGlareEffect(0, 3, 6));
	}
	
	private void Event_Btn() {
		tutorialHighlight.gameObject.SetActive(false);
		// Presses on tasks in any other state only hide the highlight.
		if(myEventTask.state == EventTask.EventTaskState.Accepted || myEventTask.state == EventTask.EventTaskState.Active) {
			MapScreenMgr.Instance.EventButtonPressed(myEventTask);
		}
	}
}
