/*
 * A vertical dragger for the album gear menu. It clamps the mover's local y between the scroll
 * limits and shows the up or down arrow only while there is room to scroll that way.
 */
using UnityEngine;

public class AlbumGearDraggerMenu : DraggerMenu {	

	public tk2dSprite upArrow;
	public tk2dSprite downArrow;
		
	public override void DefaultSettings()
	{
		// overrideAllow is always set true here.
		overrideAllow = true;
	}
	
	public override void MoveObject(float velocity) {
		
		if(!draggingAllowed) return;

		Vector3 pos = moverTransform.localPosition;
		float newYPos = pos.y + velocity;
		newYPos = Mathf.Clamp(newYPos, scrollMin, scrollMax);
		moverTransform.localPosition = new Vector3(pos.x, newYPos, pos.z);
		
		base.MoveObject(velocity);
		
		// update arrows for album items - gets called on mouse
		if(moverTransform.localPosition.y > scrollMin) upArrow.gameObject.SetActive(true);
		else upArrow.gameObject.SetActive(false);
		
		if(moverTransform.localPosition.y < scrollMax) downArrow.gameObject.SetActive(true);
		else downArrow.gameObject.SetActive(false);
	}
}
