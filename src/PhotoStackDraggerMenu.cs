/*
 * Scrolls the photo stack sideways within scrollMin and scrollMax and hides the left or right
 * arrow at the matching end. ResetMove can jump straight to a stored position.
 */
using UnityEngine;

public class PhotoStackDraggerMenu : DraggerMenu {
	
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
	
	/// <summary>
	/// Clamps the target into range, so 250 with limits -800 and 0 becomes 0. Unlike MoveObject, it
	/// skips the base call and leaves the arrows as they were.
	/// </summary>
	public override void ResetMove(float pos){
		Debug.Log("Photostack resetmove:"+pos);
		Vector3 oldPos = moverTransform.localPosition;

		pos = Mathf.Clamp(pos, scrollMin, scrollMax);
		
		moverTransform.localPosition = new Vector3(pos, oldPos.y, oldPos.z);
	}
}
