/*
 * Moves the store view against the drag velocity, clamped to scrollMin and scrollMax. Real motion
 * restarts the tutorial swipe timer, and each arrow is shown only while there is still room to
 * scroll that way.
 */
using UnityEngine;

public class StoreDraggerMenu : DraggerMenu {
	
	public tk2dSprite leftArrow;
	public tk2dSprite rightArrow;

	public override void MoveObject(float velocity)
	{
		if (!draggingAllowed)
		{
			return;
		}
		
		Vector3 currentPosition = moverTransform.localPosition;
		float newPosXValue = currentPosition.x - velocity;
		
		newPosXValue = Mathf.Clamp(newPosXValue, scrollMin, scrollMax);
		
		moverTransform.localPosition = new Vector3(newPosXValue, currentPosition.y, currentPosition.z);
		
		//cancel tutorial swipe only if manually swiping
		if (velocity != 0)
		{
			// Cancelling resets the tick counter, then restarting begins a fresh one-second timer.
			ShopManager.Instance.CancelTutorialSwipe();
			ShopManager.Instance.StartCheckNeedTutorialSwipe();
		}
		
		// The clamped position is compared, so sitting exactly on a limit hides that side's arrow.
		if (moverTransform.localPosition.x < scrollMax)
		{
			rightArrow.gameObject.SetActive(true);
		}
		else
		{
			rightArrow.gameObject.SetActive(false);
		}
		
		if (moverTransform.localPosition.x > scrollMin)
		{
			leftArrow.gameObject.SetActive(true);
		}
		else
		{
			leftArrow.gameObject.SetActive(false);
		}
	}
}
