/*
 * Drags the street sideways only while dragging is allowed, and restarts the swipe tutorial check
 * whenever a drag actually moves.
 */
using UnityEngine;

public class StreetDraggerMenu : DraggerMenu {

    public override void MoveObject(float velocity)
    {
        if (!draggingAllowed)
            return;

        Vector3 itemPos = moverTransform.localPosition;
        float newX = itemPos.x - velocity;

        moverTransform.localPosition = new Vector3(newX, itemPos.y, itemPos.z);


        // A zero velocity leaves the swipe tutorial alone.
        if (velocity != 0f)
        {
            StreetScreenMgr.Instance.CancelTutorialSwipe();
            StreetScreenMgr.Instance.StartCheckNeedTutorialSwipe();
        }
        
    }
	
}
