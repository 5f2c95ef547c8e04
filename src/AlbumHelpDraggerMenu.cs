/*
 * Scrolls the album help pages sideways. Each drag step is clamped to the scroll limits before the
 * base class runs, and the arrows are then hidden at whichever end has been reached.
 */
using UnityEngine;

public class AlbumHelpDraggerMenu : DraggerMenu {
	
	public tk2dSprite leftArrow, rightArrow;
	
	public override void DefaultSettings() {
		overrideAllow = true;
	}
	
	public override void MoveObject(float velocity){
		if (!draggingAllowed) return;
		
		Vector3 oldPos = moverTransform.localPosition;
		
		float newXPos = oldPos.x+velocity;
		newXPos = Mathf.Clamp(newXPos, scrollMin, scrollMax);
		
		moverTransform.localPosition = new Vector3(newXPos, oldPos.y, oldPos.z);
		
		base.MoveObject(velocity);
		
		//Left arrow.
		if (moverTransform.localPosition.x < scrollMax) {
			leftArrow.gameObject.SetActive(true);
		} else {
			leftArrow.gameObject.SetActive(false);
		}
		
		//Right arrow.
		if (moverTransform.localPosition.x > scrollMin) {
			rightArrow.gameObject.SetActive(true);
		} else {
			rightArrow.gameObject.SetActive(false);
		}
	}
}
