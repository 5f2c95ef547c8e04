/*
 * Moves a horizontally looping carousel by velocities sent from a DragObject and snaps it to page
 * positions. DragObject registers itself via SetDragger and then sends MoveObject each frame. Each
 * move recomputes the nearest page target and reports the new x to the delegate object as
 * CarouselMoves. While dragging is allowed, Update wraps child segments from one end to the other
 * once the carousel has travelled most of a segment width, so SetupLoopVariables needs that width.
 * DoSnap tweens to the target and reports CarouselStopsSnap when it is done.
 */
using UnityEngine;
using System.Collections;

public class CarouselDragMenu : MonoBehaviour 
{
	public Transform carouselTransform;
	
	private GameObject delegateObject;
	
	private DragObject draggerObject;
	private bool dragAllowed;
	
	private float snapTarget = 0;
	private float distancePerPage;
	
	private float loopSegmentWidth;
	private float loopSwitchAmount;
	
	private float lastSwitchPosX;

	void Awake () 
	{
		AllowWardrobeDragging(false);
	}
	
	void Start()
	{
		// Uses 0.9 of the segment width here; SetupLoopVariables sets 0.8 whenever it runs.
		loopSwitchAmount = loopSegmentWidth*0.9f;
		lastSwitchPosX = GetCurrentPosition();
	}

	void Update()
	{
		if (!dragAllowed) 
		{
			return;
		}
		
		CalculateLoop();
	}
	
	public void SetDelegateObject(GameObject anObject)
	{
		delegateObject = anObject;
	}
	
	void CalculateLoop()
	{
		float currPos = GetCurrentPosition();
		
		float deltaPos = currPos - lastSwitchPosX;
		
		// Moving left past the threshold puts the leftmost segment one width right of the
		// rightmost. lastSwitchPosX snaps to a multiple of the width: with width 500 and x -460 it
		// becomes -500, so the next wrap is measured from there.
		if (deltaPos < -loopSwitchAmount) 
		{
			lastSwitchPosX = Mathf.RoundToInt (currPos / loopSegmentWidth)*loopSegmentWidth;
			Transform leftSegment = GetEdgeSegment(true);
			Vector3 left = leftSegment.localPosition;
			
			Transform rightSegment = GetEdgeSegment(false);
			Vector3 right = rightSegment.localPosition;
			float moveToX = right.x + loopSegmentWidth;
			
			leftSegment.localPosition = new Vector3(moveToX, left.y, left.z);	
		}
		else if (deltaPos > loopSwitchAmount) 
		{
			lastSwitchPosX = Mathf.RoundToInt (currPos / loopSegmentWidth)*loopSegmentWidth;
			Transform rightSegment = GetEdgeSegment(false);
			Vector3 right = rightSegment.localPosition;
			
			Transform leftSegment = GetEdgeSegment(true);
			Vector3 left = leftSegment.localPosition;
			
			float moveToX = left.x - loopSegmentWidth;
			
			rightSegment.localPosition = new Vector3(moveToX, right.y, right.z);
		}
	}
	
	public void SetupLoopVariables(float width)
	{
		loopSegmentWidth = width;
		loopSwitchAmount = loopSegmentWidth*0.8f;
		
		lastSwitchPosX = GetCurrentPosition();
	}
	
	private float GetCurrentPosition()
	{
		return carouselTransform.localPosition.x;
	}

	/// <summary>
	/// Scans all children by local x, starting from child 0, so ties keep the earlier child; it
	/// needs at least one child because GetChild(0) is read first.
	/// </summary>
	private Transform GetEdgeSegment(bool left)
	{
		Transform segmentFound = carouselTransform.GetChild(0);
		float edgePos = segmentFound.localPosition.x;
		
		for (int i = 0; i < carouselTransform.childCount; i++) 
		{
			Transform currChild = carouselTransform.GetChild(i);
			float currPos = currChild.localPosition.x;
			
			if (left && currPos < edgePos) 
			{
				edgePos = currPos;
				segmentFound = currChild;
			}
			
			if (!left && currPos > edgePos) 
			{
				edgePos = currPos;
				segmentFound = currChild;
			}
		}
		
		return segmentFound;
	}
	
	public void SetDragger(DragObject dragObject)
	{
		draggerObject = dragObject;
	}
	
	/// <summary>
	/// Clears drag momentum, jumps the carousel to pos without tweening and recomputes the snap
	/// target.
	/// </summary>
	public void ResetMove(float pos)
	{
		draggerObject.Reset();
		carouselTransform.localPosition = new Vector3(pos, carouselTransform.localPosition.y, carouselTransform.localPosition.z);
		CalculateSnapTarget();
	}
	
	public void AllowWardrobeDragging(bool on)
	{
		dragAllowed = on;
		// DragObject.Reset turns its interaction back on, so AllowInteraction must come after it
		// to leave the dragger off.
		if (!on && draggerObject != null) 
		{
			draggerObject.Reset();
		}
		
		if (draggerObject != null) 
		{
			draggerObject.AllowInteraction(on);
		}
	}
	
	//Drag stuff
	
	void MoveObject(float velocity)
	{
		
		if (!dragAllowed) 
		{
			return;	
		}
		
		Vector3 pos = carouselTransform.localPosition;
		float newXpos = pos.x + velocity;
		carouselTransform.localPosition = new Vector3(newXpos, pos.y, pos.z);
		CalculateSnapTarget();
		// A delegate without a CarouselMoves receiver is skipped; delegateObject must be set
		// through SetDelegateObject before the first move.
		delegateObject.SendMessage("CarouselMoves", newXpos, SendMessageOptions.DontRequireReceiver);
	}
	
	public void SetupSnapVariables(float distPerPage, int slots)
	{
		// slots is not stored, so snapping has no page limit here.
		distancePerPage = distPerPage;
	}
	
	private void CalculateSnapTarget()
	{
		float x = carouselTransform.localPosition.x;
		// Rounds to the nearest multiple of the page distance, e.g. distance 200 and x 330 gives
		// 400; no clamp is applied.
		snapTarget = Mathf.RoundToInt(x/distancePerPage)*distancePerPage;
	}
	
	public void DoSnap(float snapTime)
	{
		Hashtable tweenValues = new Hashtable();
		tweenValues.Add("isLocal", true);
		tweenValues.Add("name", "Snap");
		tweenValues.Add("x", snapTarget);
		tweenValues.Add("easetype", "easeOutBack");
		tweenValues.Add("time", snapTime);
		tweenValues.Add("oncomplete", "DoSnapComplete");
		tweenValues.Add("oncompletetarget", gameObject);
		
		iTween.MoveTo(carouselTransform.gameObject, tweenValues);
	}
	
	private void DoSnapComplete()
	{
		delegateObject.SendMessage("CarouselStopsSnap", carouselTransform.localPosition.x, SendMessageOptions.DontRequireReceiver);
	}
	
	public void DoStopSnap()
	{
		// Stops every iTween named Snap, including ones another component started under that name.
		iTween.StopByName("Snap");
	}
}
