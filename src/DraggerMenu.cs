/*
 * Base for paged drag menus driven by a DraggerMenuControl that registers through SetDragger.
 * Pages lie at negative multiples of distancePerPage along moverTransform's local x, with page 0
 * at x 0. Moves recompute the nearest clamped page when snapping is on, and the snap methods tween
 * moverTransform there with iTween. Virtual hooks for moving, resetting, snapping and snap
 * completion let subclasses add behaviour.
 */
using UnityEngine;
using System.Collections;

public class DraggerMenu : MonoBehaviour 
{

	//drag parent
	public Transform moverTransform;
	public bool snapWhilstDrag = false;
		
	protected int numSlots;
	
	private DraggerMenuControl draggerMenuControl;
	public float snapTarget = 0;
	private float distancePerPage;
	
	protected float scrollMin;
	protected float scrollMax;
	
	public bool overrideAllow = false;
	
	public int currentMenuPage {get; private set;}
	
	public bool draggingAllowed {get; private set;}
	
	public float snapDuration = 0.5f;

	void Awake () 
	{
		DefaultSettings();
		AllowDragging(true);
	}
	
	void Start () 
	{
		currentMenuPage = 0;	
	}
	
	public virtual void DefaultSettings()
	{
		overrideAllow = false;
	}
	
	public void AllowDragging(bool allow)
	{
		draggingAllowed = allow;
		if (!allow && draggerMenuControl != null) 
		{
			draggerMenuControl.Reset();
		}
	}
	
	//Drag stuff
	
	public void SetDragger(DraggerMenuControl dragObject)
	{
		draggerMenuControl = dragObject;
	}
	
	public void SetScrollLimits(float min, float max)
	{
		scrollMin = min;
		scrollMax = max;
	}
	
	/// <summary>
	/// Needs SetDragger to have run first; draggerMenuControl is null until then.
	/// </summary>
	public void Reset()
	{
		draggerMenuControl.Reset();
	}
	
	public virtual void ResetMove(float pos)
	{
		
	}
	
	public virtual void MoveObject (float velocity)
	{
		if (draggerMenuControl.snappingOn) 
		{
			CalculateSnapTarget();
		}
	}
	
	public void SetupSnapVariables(float distPerPage, int slots)
	{
		currentMenuPage = 0;
		numSlots = slots;
		distancePerPage = distPerPage;
	}
	
	protected void CalculateSnapTarget()
	{
		float x = moverTransform.localPosition.x;
		
		// Example: distance 300 and x -680 gives RoundToInt(2.27) = 2 and target -600, while x 50
		// gives page 0. The clamp keeps the page within 0 to numSlots - 1.
		currentMenuPage = Mathf.RoundToInt (x/-distancePerPage);
		currentMenuPage = Mathf.Clamp(currentMenuPage, 0, numSlots - 1);
		
		snapTarget = (currentMenuPage*-distancePerPage);
	}
	
	public virtual void DoSnapToLeft()
	{
		if(currentMenuPage == 0) 
		{
			return;	
		}
		
		ManualSnapToPage(currentMenuPage-1, snapDuration);
	}
	
	public virtual void DoSnapToRight()
	{
		if (currentMenuPage >= numSlots - 1) 
		{
			return;
		}
		
		ManualSnapToPage(currentMenuPage+1, snapDuration);
	}
	
	public void ManualSnapToPage(int page)
	{
		ManualSnapToPage(page, snapDuration);
	}
	
	public void ManualSnapToPage(int page, float duration)
	{
		// The page is not clamped here, so an out-of-range value puts the target beyond the end
		// pages; DoSnapToLeft and DoSnapToRight check the bounds first.
		currentMenuPage = page;
		
		snapTarget = (currentMenuPage*-distancePerPage);
		
		DoSnap(duration); 
	}
	
	public void DoSnap()
	{
		DoSnap(snapDuration);
	}
	
	public virtual void DoSnap(float duration)
	{
		Hashtable tweenValues = new Hashtable();
		tweenValues.Add("isLocal", true);
		tweenValues.Add("name", "Snap");
		tweenValues.Add("x", snapTarget);
		tweenValues.Add("easetype", "easeInOutSine");
		tweenValues.Add("time", duration);
		// The callback targets this object, so a subclass's DoSnapComplete runs when the tween
		// ends.
		tweenValues.Add("oncomplete", "DoSnapComplete");
		tweenValues.Add("oncompletetarget", gameObject);
		
		iTween.MoveTo(moverTransform.gameObject, tweenValues);
	}
	
	protected virtual void DoSnapComplete()
	{
	}
	
	public void DoStopSnap()
	{
		iTween.StopByName("Snap");
	}
}
