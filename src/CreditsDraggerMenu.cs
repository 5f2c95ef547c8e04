/*
 * Scrolls the credits vertically, works even while popups are showing, and shows each arrow only
 * while more content lies in that direction.
 */
using UnityEngine;

public class CreditsDraggerMenu : DraggerMenu {

	public tk2dSprite upArrow;
	public tk2dSprite downArrow;

	public override void DefaultSettings() {
		overrideAllow = true;
	}

	public override void MoveObject(float velocity) {
		if(!draggingAllowed) {
			return;
		}
		Vector3 pos = moverTransform.localPosition;
		float newPos = pos.y + velocity;
		newPos = Mathf.Clamp(newPos, scrollMin, scrollMax);
		moverTransform.localPosition = new Vector3(pos.x, newPos, pos.z);

		// The up arrow hides at scrollMin and the down arrow hides at scrollMax.
		if(moverTransform.localPosition.y > scrollMin) {
			upArrow.gameObject.SetActive(true);
		} else {
			upArrow.gameObject.SetActive(false);
		}
		if(moverTransform.localPosition.y < scrollMax) {
			downArrow.gameObject.SetActive(true);
		} else {
			downArrow.gameObject.SetActive(false);
		}
	}
}
