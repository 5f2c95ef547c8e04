/*
 * Keeps this object active only while the next live timed event's name equals timedEventName. The
 * check runs once, at Start.
 */
using UnityEngine;

public class OnlyShowTimedEvent : MonoBehaviour {
	
	public string timedEventName;
	
	// Use this for initialization
	void Start () 
	{
		EventTask nextLiveTimedEvent = WorldModule.Instance().GetNextLiveTimedEvent();
		if (nextLiveTimedEvent != null && nextLiveTimedEvent.eventName == timedEventName)
		{
			gameObject.SetActive(true);
		}
		else
		{
			gameObject.SetActive(false);
		}

	}
}
