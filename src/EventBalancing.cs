/*
 * Holds the tuning for one event rule: the range of event indices it covers, dress code amount,
 * frequency range, laundry use, tag limits, alarm timing and timed event dates. The constructor
 * fills in defaults, which GameBalancing's parsers then overwrite from JSON.
 */
using UnityEngine;

public class EventBalancing
{
	public EventBalancing(EventTask.EventTaskType aType){
		
		eventType = aType;
		// By default the rule covers event indices 1 to 1000 inclusive, so index 0 never matches.
		daysPlayedRange = new RangeAttribute(1,1000);
		dressCodeAmount = 1;
		frequencyRange = new RangeAttribute(0,100);
		useLaundry = true;
		onlyUseTags = new Item.ItemTag[0];
		
		// Alarm events
		activateMinsRange = new RangeAttribute(5,10);
		expireMins = 2;	
	}

	/// <summary>
	/// Alarm rules print both the simple block and the alarm block.
	/// </summary>
	public void PrintOut(){
		// Simple & alarm event
		if(eventType == EventTask.EventTaskType.Simple || eventType == EventTask.EventTaskType.Alarm){
			Debug.Log("SimpleAlarmEventBalancing: daysPlayedRange ("+daysPlayedRange.min+"->"+daysPlayedRange.max+") dressCodeAmount:"+dressCodeAmount+" frequencyRange: ("+frequencyRange.min+"->"+frequencyRange.max+") useLaundry:"+useLaundry);
			foreach(Item.ItemTag tag in onlyUseTags){
				Debug.Log("OnlyuseType: "+tag);
			}	
		}
		
		// Alarm event
		if(eventType == EventTask.EventTaskType.Alarm){
			Debug.Log("AlarmEventBalancing: activateMinsRange ("+activateMinsRange.min+"-> "+activateMinsRange.max+") expireMins:"+expireMins);
		}
		
		// Timed event
		if(eventType == EventTask.EventTaskType.Timed){
			Debug.Log("TimeEventBalancing: "+eventName+" Y:"+dateYear+" M:"+dateMonth+" D:"+dateDay+" eventOpenHours:"+eventOpenHours+" storeOpenHours:"+storeOpenHours);
		}
	}
		
	/// <summary>
	/// The check is inclusive at both ends, so From 3 and To 7 match indices 3, 4, 5, 6 and 7.
	/// </summary>
	public bool IsBalancingForEventIndex(int eventIndex){
		if(eventIndex >= daysPlayedRange.min && eventIndex <= daysPlayedRange.max){
			return true;	
		}
		
		return false;
	}
	
	
	private EventTask.EventTaskType eventType;
	
	// Simple, alarm
	public RangeAttribute daysPlayedRange;
	public int dressCodeAmount;
	public RangeAttribute frequencyRange;
	public bool useLaundry;
	public Item.ItemTag[] onlyUseTags;
	
	// Alarm
	public RangeAttribute activateMinsRange;
	public int expireMins;
	
	// Timed
	public string eventName;
	public System.DateTime liveDate;
	public int dateYear;
	public int dateMonth;
	public int dateDay;
	public int eventOpenHours;
	public int storeOpenHours;
}
