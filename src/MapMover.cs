/*
 * Moves this object sideways in local space and snaps it between numSlots pages spaced
 * distancePerPage apart, animating each snap with iTween. Page changes wrap around at both ends.
 * Pages lie at x = 0, -distancePerPage, -2 × distancePerPage and so on, so the snap target is
 * always the page number times minus distancePerPage.
 */
using UnityEngine;
using System.Collections;

public class MapMover : MonoBehaviour 
{
    private Transform myTransform;
    /// <summary>
    /// When true, MoveObject keeps the new x within scrollMin..scrollMax.
    /// </summary>
    public bool clamp;

    [HideInInspector]
    public float scrollMin;
    [HideInInspector]
    public float scrollMax;
    [HideInInspector]
    public float distancePerPage;

    private float snapTarget;
    private int currentMenuPage;

    private int numSlots = 2; // number of snap positions on the menu
    
    void Start()
    {
        myTransform = gameObject.GetComponent<Transform>();
    }
    
    
    /// <summary>
    /// Adds velocity to the local x, clamps it if enabled, then recomputes which page is nearest.
    /// </summary>
    private void MoveObject(float velocity)
    {
        Vector3 pos = myTransform.localPosition;
        float x = pos.x + velocity;
        
        if(clamp)
        {
            x = Mathf.Clamp(x, scrollMin, scrollMax);
        }
        
        myTransform.localPosition = new Vector3(x, pos.y, pos.z);

        CalculateSnapTarget();
    }

    private void CalculateSnapTarget()
    {
        // The position is negated because pages lie at negative x. For example, x = -600 with
        // distancePerPage 500 gives d = 1.2, which rounds to page 1, so snapTarget is -500.
        float currentX = -transform.localPosition.x;
        
        float d = currentX / distancePerPage;
        currentMenuPage = ((int)Mathf.Round(d)) % numSlots;
        
        snapTarget = currentMenuPage * -distancePerPage;
    }

    public void DoSnapToLeft()
    {
        int newPage = currentMenuPage-1;
        // Stepping left from page 0 wraps round to the last page, which is page 1 with two slots.
        if(newPage < 0)
        {
            // loop back round to start from left
            newPage = numSlots-1;
        }
        
        ManualSnapToPage(newPage, 0.5f);
    }
    
    public void DoSnapToRight()
    {
        // Stepping right from the last page wraps to page 0 through the modulo.
        ManualSnapToPage((currentMenuPage+1) % numSlots, 0.5f);
    }
    
    private void ManualSnapToPage(int page, float time)
    {
        currentMenuPage = page;
        Invoke("ChangeCurrentPageIndex", 0.5f);
        snapTarget = currentMenuPage * -distancePerPage;
        DoSnap(time);
    }
    
    public void DoSnap(float snapTime)
    {
        // The tween is named "Snap" so that DoStopSnap can stop it by name. easeOutBack overshoots
        // the target slightly before it settles.
        Hashtable args = new Hashtable();
        args.Add("name", "Snap");
        args.Add("x", snapTarget);
        args.Add("easetype", "easeOutBack");
        args.Add("time", snapTime);
        args.Add("oncomplete", "DoSnapComplete");
        args.Add("oncompletetarget", this.gameObject);
                
        iTween.MoveTo(this.gameObject, args);
    }
    
    private void DoSnapComplete()
    {
    }       
        
    public void DoStopSnap()
    {
        iTween.StopByName("Snap");
    }   
}
