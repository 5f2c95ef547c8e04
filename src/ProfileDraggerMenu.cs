using UnityEngine;

public class ProfileDraggerMenu : DraggerMenu {

    /// <summary>
    /// When the snap finishes, the profile screen shows the chosen profile.
    /// </summary>
    protected override void DoSnapComplete()
    {
        ProfileScreenMgr.Instance.ShowProfileChosen();
    }

    public override void MoveObject(float velocity)
    {
        // Does nothing while dragging is disallowed, not even the profile screen notification.
        if (!draggingAllowed)
        {
            return;
        }

        //velocity to be just applied to the position on x axis
        Vector3 currentPos = moverTransform.localPosition;
        // With x at 40, a velocity of 30 and scrollMax at 50, the result is 50.
        float newPos = currentPos.x + velocity;
        //keep the objext within bounds
        newPos = Mathf.Clamp(newPos, scrollMin, scrollMax);
        //apply new pos
        moverTransform.localPosition = new Vector3(newPos, currentPos.y, currentPos.z);

        ProfileScreenMgr.Instance.DraggingMoves();

        base.MoveObject(velocity);

    }
}
