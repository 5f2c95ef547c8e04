/*
 * Drags and snaps the mover that holds the profile avatars and reports the resting page to
 * ProfileScreenMgr. Drags move the mover by the finger delta scaled to a 1024-pixel-wide
 * reference. Each frame the position is clamped to the scroll limits, and after the finger lifts
 * the mover eases toward the nearest page. Taps on the left or right colliders step one page with
 * an iTween move, whose completion turns easing back on and tells the manager to show the chosen
 * profile; SetScrollLimits and SetupSnapVariables supply the range and spacing.
 */
using UnityEngine;
using System.Collections;

public class ProfileSwiper : MonoBehaviour
{
	public Transform moverTransform;
	public Collider touchInsideCollider;
	public Collider tapLeftCollider;
	public Collider tapRightCollider;
	
	public float dragMultiplier = 1.0f;
	public float snapDuration = 0.2f;
	
	public int currentMenuPage {get; private set;}
	
	private float screenMultiplier = 1f;
	
	private float scrollMin;
	private float scrollMax;
	public float snapTargetX {get; private set;}
	
	private int numSlots;
	private float distancePerPage;
	
	private bool canSnap = false;
	
	private bool controlsEnabled = true;
	
	void Start ()
	{
		// Converts screen pixels to a 1024-wide reference, e.g. a 2048-wide screen gives 0.5.
		screenMultiplier = 1024f/Screen.width;
	}

	void Update ()
	{
		// Clamping every frame keeps both drags and tweens inside the scroll range.
		Vector3 clampedPos = moverTransform.localPosition;
		clampedPos.x = Mathf.Clamp (clampedPos.x, scrollMin, scrollMax);
		moverTransform.localPosition = clampedPos;
		
		if (canSnap) 
		{
			CalculateSnapTarget();
		}
	}
	
	public void SetScrollLimits(float min, float max)
	{
		scrollMin = min;
		scrollMax = max;
	}
	
	public void SetupSnapVariables(float distPerPage, int slots)
	{
		numSlots = slots;
		distancePerPage = distPerPage;
	}
	
	public void AllowDragging(bool allow)
	{
		controlsEnabled = allow;
	}
	
	void OnFingerDown (FingerDownEvent e)
  	{
		// Touching stops the per-frame easing, so the finger alone moves the mover.
		canSnap = false;
  	}
	
	void OnFingerUp (FingerUpEvent e)
	{
		// Easing resumes even when controls are off; only the delayed ShowProfileChosen is skipped
		// then.
		canSnap = true;
		
		if (!controlsEnabled) 
		{
			return;
		}
		
		ProfileScreenMgr.Instance.Invoke ("ShowProfileChosen", 0.3f);
	}
	
	void OnDrag (DragGesture gesture)
	{
		if(WorldModule.Instance().currentHUDManager.CheckIsShowingPopup()) 
		{
			return;
		}
		
		if (!UtilityFunctions.IsScreenPointWithinCollider ((Vector3)gesture.StartPosition, touchInsideCollider)) 
		{
			return;
		}
		
		if (!controlsEnabled) 
		{
			return;
		}
		
		ProfileScreenMgr.Instance.DraggingMoves();
		
		// Applied to the world position, while clamping and snapping use local x.
		float x = gesture.DeltaMove.x * dragMultiplier * screenMultiplier;
		
		Vector3 pos = moverTransform.position;
		
		pos.x = pos.x + x;	
		
		moverTransform.position = pos;
	}
	
	void OnTap (TapGesture gesture)
	{
		if(WorldModule.Instance().currentHUDManager.CheckIsShowingPopup()) 
		{
			return;
		}

		if (tapLeftCollider == null || tapRightCollider == null) 
		{
			return;
		}
		
		if (!controlsEnabled) 
		{
			return;
		}
		
		if (UtilityFunctions.IsScreenPointWithinCollider ((Vector3)gesture.StartPosition, tapLeftCollider)) 
		{
			Vector3 pos = moverTransform.localPosition;
			// A left tap adds one page distance, moving toward page 0; the page number is stepped
			// and clamped separately from the position.
			pos.x += distancePerPage;
			pos.x = Mathf.Clamp (pos.x, scrollMin, scrollMax);
			
			Debug.Log ("TAP LEFT: " + pos.x);
			
			currentMenuPage--;
			currentMenuPage = Mathf.Clamp(currentMenuPage, 0, numSlots - 1);
			
			DoSnap(pos.x, snapDuration);
		}
		
		if (UtilityFunctions.IsScreenPointWithinCollider ((Vector3)gesture.StartPosition, tapRightCollider)) 
		{
			Vector3 pos = moverTransform.localPosition;
			pos.x -= distancePerPage;
			pos.x = Mathf.Clamp (pos.x, scrollMin, scrollMax);
			
			Debug.Log ("TAP RIGHT: " + pos.x);
			
			currentMenuPage++;
			currentMenuPage = Mathf.Clamp(currentMenuPage, 0, numSlots - 1);
			
			DoSnap(pos.x, snapDuration);
		}
	}
	
	private void CalculateSnapTarget()
	{
		Vector3 pos = moverTransform.localPosition;
		
		// Example: distance 300 and x -420 gives 1.4, so page 1 and target -300. The Lerp by
		// deltaTime*10 covers a fraction of the remaining gap each frame, about a sixth at 60 fps.
		currentMenuPage = Mathf.RoundToInt (pos.x / -distancePerPage);
		currentMenuPage = Mathf.Clamp(currentMenuPage, 0, numSlots - 1);
		
		pos.x = currentMenuPage*-distancePerPage;
		
		snapTargetX = pos.x;
		
		moverTransform.localPosition = Vector3.Lerp(moverTransform.localPosition, pos, Time.deltaTime * 10);
	}
	
	private void AllowSnap()
	{
		canSnap = true;
	}
	
	private void DoSnap (float x, float duration)
	{
		// Easing is off during the tween so the two don't both move the mover; DoSnapComplete
		// turns it back on.
		canSnap = false;
		snapTargetX = x;
		
		Hashtable tweenValues = new Hashtable();
		tweenValues.Add("isLocal", true);
		tweenValues.Add("name", "Snap");
		tweenValues.Add("x", x);
		tweenValues.Add("easetype", "linear");
		tweenValues.Add("time", duration);
		tweenValues.Add("oncomplete", "DoSnapComplete");
		tweenValues.Add("oncompletetarget", gameObject);
		
		iTween.MoveTo(moverTransform.gameObject, tweenValues);
	}
	
	private void DoSnapComplete()
	{
		canSnap = true;
		ProfileScreenMgr.Instance.ShowProfileChosen ();
	}
	
	public void ManualSnapToPage(int page)
	{
		canSnap = false;
		Vector3 pos = moverTransform.localPosition;
		
		currentMenuPage = page;
		// The clamp means an index past the last profile snaps to the last page.
		currentMenuPage = Mathf.Clamp(currentMenuPage, 0, numSlots - 1);
		
		pos.x = currentMenuPage*-distancePerPage;
		
		snapTargetX = pos.x;
		
		DoSnap(snapTargetX, snapDuration);
	}
}
