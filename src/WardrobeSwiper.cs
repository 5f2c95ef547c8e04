/*
 * Moves a row of items sideways under drag and tap gestures, keeps its local X within set limits,
 * and snaps it to the nearest page slot once the finger lifts. Update clamps every frame and,
 * while canSnap is set, eases the row toward the nearest slot. A finger down clears canSnap and a
 * finger up sets it again. A tap starts an iTween move of one page, and canSnap stays cleared
 * until the tween's completion callback runs. SetScrollLimits and SetupSnapVariables should be
 * called before use, because the limits and page distance start at zero.
 */
using UnityEngine;
using System.Collections;

// Code to allow user dragging of a collection of buttons loosely stacked in a horizontal line.

public class WardrobeSwiper : MonoBehaviour 
{
    public Transform moverTransform;            // transform of object to be scrolled
	public Collider touchInsideCollider;	    // only drags starting inside this collider are allowed
    public Collider tapLeftCollider;            // tapping inside this area will go right
    public Collider tapRightCollider;           // tapping inside this area will go left

    // local data
	float scrollMin;			// the transform min X 
	float scrollMax;			// the transform max X 	
    /// <summary>
    /// Converts screen-pixel drag deltas to a 1024-pixel-wide reference. On a 2048-pixel screen
    /// this is 0.5, so a 100-pixel drag moves 50 units before dragMultiplier is applied.
    /// </summary>
    float screenMultiplier = 1.0f;
    int numSlots;
    float distancePerPage;
    bool controlsEnabled = true;
    bool canSnap = false;

    // public configuration you can change via Inspector
    public float dragMultiplier = 1.0f;
    public float snapDuration = 0.2f;
    
    void Start() 
    {
        screenMultiplier = 1024.0f / Screen.width;
    }
    
    void Update()
    {
        Vector3 newPosition = moverTransform.localPosition;
        // The clamp runs every frame, even when controls are off, so it also corrects drags,
        // tweens and snap easing that go past the limits.
        newPosition.x = Mathf.Clamp(newPosition.x, scrollMin, scrollMax);
        moverTransform.localPosition = newPosition;
        if (!controlsEnabled)
        {
            return;
        }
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

    public void ResetMove(float pos)
    {
        Debug.Log("Reset move:" + pos);
        pos = Mathf.Clamp(pos, scrollMin, scrollMax);
        moverTransform.localPosition = new Vector3 (pos, moverTransform.localPosition.y, moverTransform.localPosition.z);
    }
    
    void OnFingerDown(FingerDownEvent e)
    {
        canSnap = false;
    }
    
    void OnFingerUp(FingerUpEvent e)
    {
        canSnap = true;
    }
    
    void TellStopSnap()
    {
        WardrobeDresser.Instance.CarouselStopsSnap(moverTransform.localPosition.x);
    }
    
    void OnDrag(DragGesture gesture)
    {
        if (WorldModule.Instance().currentHUDManager.CheckIsShowingPopup())
        {
            return;
        }
        
        if (!UtilityFunctions.IsScreenPointWithinCollider(gesture.StartPosition, touchInsideCollider))
        {
            return;
        }
        
        if (!controlsEnabled)
        {
            return;
        }
        // Reports the position from before this frame's delta is applied.
        WardrobeDresser.Instance.CarouselMoves(moverTransform.localPosition.x);

        float deltaX = ((gesture.DeltaMove.x * dragMultiplier) * screenMultiplier);				
        // Drags move the world position, but clamping and snapping use local X, so the next Update
        // brings any overshoot back within the limits.
        Vector3 newPosition = moverTransform.position;
        newPosition.x += deltaX;				
        moverTransform.position = newPosition;       		
    } // end OnDrag
    
    void OnTap(TapGesture gesture)
    {
        // check we're not showing any popup (like a tutorial)
        if (WorldModule.Instance().currentHUDManager.CheckIsShowingPopup())
        {
            return;
        }
        
        // you MUST have tap areas left and right of centre
        if (tapLeftCollider == null || tapRightCollider == null)
        {
            return;
        }
        
        if (!controlsEnabled)
        {
            return;
        }
        
        // tapping on the left moves the row to the right
        if (UtilityFunctions.IsScreenPointWithinCollider(gesture.StartPosition, tapLeftCollider))
        {
            // Slots lie at negative multiples of distancePerPage, so adding one page moves toward
            // slot 0. For example, with a page of 300, x = -600 becomes -300.
            Vector3 newLocalPosition = moverTransform.localPosition;
            newLocalPosition.x += distancePerPage;
            newLocalPosition.x = Mathf.Clamp(newLocalPosition.x, scrollMin, scrollMax);
            WardrobeDresser.Instance.CarouselMoves(moverTransform.localPosition.x);
            DoSnap(newLocalPosition.x, snapDuration);
        }
        
        if (UtilityFunctions.IsScreenPointWithinCollider(gesture.StartPosition, tapRightCollider))
        {
            Vector3 newLocalPosition = moverTransform.localPosition;
            newLocalPosition.x -= distancePerPage;
            newLocalPosition.x = Mathf.Clamp(newLocalPosition.x, scrollMin, scrollMax);
            WardrobeDresser.Instance.CarouselMoves(moverTransform.localPosition.x);
            DoSnap(newLocalPosition.x, snapDuration);
        }
    }
    
    void CalculateSnapTarget()
    {
        Vector3 newLocalPosition = moverTransform.localPosition;
        // Gives the index of the nearest slot, where slot n sits at x = -n * distancePerPage. For
        // example, with a page of 300, x = -700 gives 2.33, which rounds to slot 2 at -600. The
        // index is then kept between 0 and numSlots - 1.
        int closestSlot = Mathf.RoundToInt(newLocalPosition.x / -distancePerPage);
        closestSlot = Mathf.Clamp(closestSlot, 0, numSlots - 1);
        newLocalPosition.x = closestSlot * (-distancePerPage);
        // A lerp factor of deltaTime * 10 closes about a sixth of the remaining gap per frame at
        // 60 fps. The target slot, not the current position, is reported on every frame while
        // snapping.
        moverTransform.localPosition = Vector3.Lerp(moverTransform.localPosition, newLocalPosition, Time.deltaTime * 10.0f);           
        WardrobeDresser.Instance.CarouselStopsSnap(newLocalPosition.x);
    }
    
    void DoSnap(float x, float duration)
    {
        // Stops Update's easing from fighting the tween.
        canSnap = false;
        Hashtable snapArgs = new Hashtable();
        snapArgs.Add("isLocal", true);
        snapArgs.Add("name", "Snap");
        snapArgs.Add("x", x);
        snapArgs.Add("easetype", "linear");
        snapArgs.Add("time", duration);
        // iTween calls DoSnapComplete by name on this object, so renaming that method stops
        // snapping from resuming after a tap.
        snapArgs.Add("oncomplete", "DoSnapComplete");
        snapArgs.Add("oncompletetarget", this.gameObject);
        iTween.MoveTo(moverTransform.gameObject, snapArgs);
    }
    
    void DoSnapComplete()
    {
        canSnap = true;
    }
    
}
