/*
 * Vertical dragger for the parents popup. It moves the holder by each drag velocity, clamps it to
 * the scroll limits and shows an arrow for each direction that still has room to move.
 */
using UnityEngine;

public class ParentsPopupDraggerMenu : DraggerMenu
{

		public tk2dSprite upArrow;
		public tk2dSprite downArrow;
		
		/* Can Override This Function To Change Settings */
		public override void DefaultSettings() {
				overrideAllow = true;
		}
		
		/* Specifies Where To Move The Object */
		public override void MoveObject(float velocity) {
				
				if (!draggingAllowed) { return; }
				
				Vector3 pos = moverTransform.localPosition;
				float newY = pos.y + velocity;
				// Clamping comes before the arrow checks, so they see the final position and the
				// matching arrow hides at either limit.
				newY = Mathf.Clamp(newY, scrollMin, scrollMax);
				moverTransform.localPosition = new Vector3(pos.x, newY, pos.z);
				
				if (moverTransform.localPosition.y > scrollMin)
				{
					upArrow.gameObject.SetActive(true);
				}
				else
				{
					upArrow.gameObject.SetActive(false);
				}
				
				if (moverTransform.localPosition.y < scrollMax)
				{
					downArrow.gameObject.SetActive(true);
				}
				else
				{
					downArrow.gameObject.SetActive(false);
				}
		}
}
