/*
 * Turns drag, tap, finger and arrow-button input into a scroll velocity that Update passes to the
 * linked DraggerMenu each frame, then decays linearly. When snapping is on and the speed drops
 * below minVelocityBeforeSnap, it asks the menu to snap once. A finger going down cancels snapping
 * and stops motion until the finger lifts. Input is ignored while dragging is disallowed, and most
 * handlers also ignore it while a HUD popup shows, unless the menu sets overrideAllow.
 */
using UnityEngine;

public class DraggerMenuControl : MonoBehaviour {

	public DraggerMenu draggerMenu;
	public Camera viewCamera;
	public float touchToMoveModifier = 4;
	public float maximumVelocity = 20;
	public float minVelocityBeforeSnap = 0.75f;
	public float decelerationAmount = 0.3f;
	public Collider touchInsideCollider;
	public Collider tapLeftCollider;
	public Collider tapRightCollider;

	public bool verticalMode = false;
	public bool snappingOn;
	public bool tapSnappingOn;
	public bool tapScrollingOn;

	public float arrowButtonSwipeMagnitude = 200;

	[HideInInspector]
	public bool canSnap;				//if snap value reached, will snap. If dragged, snap is cancelled. canSnap will be false until finger down.

	/// <summary>
	/// Per-frame movement handed to MoveObject, already scaled and clamped by SetVelocity.
	/// </summary>
	private float currentVelocity;

	void Awake() {
		// Registers in Awake, so the menu has its controller before any Start runs.
		draggerMenu.SetDragger(this);
	}

	// Use this for initialization
	void Start () {
		Reset();
	}

	public void Reset() {
		StopSnap();
		canSnap = true;
		currentVelocity = 0;
	}
	
	// Update is called once per frame
	void Update () {
		if(!draggerMenu.draggingAllowed) {
			return;
		}
		// Below the threshold the menu is not moved, and it snaps only once per release because
		// SnapToTarget clears canSnap.
		if(snappingOn && Mathf.Abs(currentVelocity) < minVelocityBeforeSnap) {
			if(canSnap) {
				SnapToTarget();
			}
		} else {
			draggerMenu.MoveObject(currentVelocity);
			ApplyDeceleration();
		}
	}

	private void OnDrag(DragGesture gesture) {
		if(!draggerMenu.draggingAllowed) {
			return;
		}
		if(WorldModule.Instance().currentHUDManager.CheckIsShowingPopup() && !draggerMenu.overrideAllow) {
			return;
		}
		Camera cameraToUse = Camera.main;
		if(viewCamera != null) {
			cameraToUse = viewCamera;
		}
		// A drag must begin inside touchInsideCollider; where it ends does not matter.
		if(!UtilityFunctions.IsScreenPointWithinCollider(gesture.StartPosition, touchInsideCollider, cameraToUse)) {
			return;
		}
		if(verticalMode) {
			SetVelocity(gesture.DeltaMove.y);
		} else {
			SetVelocity(gesture.DeltaMove.x);
		}
	}

	private void OnTap(TapGesture gesture) {
		if(!draggerMenu.draggingAllowed) {
			return;
		}
		if(WorldModule.Instance().currentHUDManager.CheckIsShowingPopup() && !draggerMenu.overrideAllow) {
			return;
		}
		// Tap handling needs both tap colliders; if either is missing, taps do nothing.
		if(tapLeftCollider == null || tapRightCollider == null) {
			return;
		}
		Camera cameraToUse = Camera.main;
		if(viewCamera != null) {
			cameraToUse = viewCamera;
		}

		if(UtilityFunctions.IsScreenPointWithinCollider(gesture.StartPosition, tapLeftCollider, cameraToUse)) {
			// Tap scrolling takes priority over tap snapping. Left taps give positive velocity and
			// right taps give negative velocity.
			if(tapScrollingOn) {
				SetVelocity(400);
			} else if(snappingOn && tapSnappingOn) {
				draggerMenu.DoSnapToLeft();
			}
		} else if(UtilityFunctions.IsScreenPointWithinCollider(gesture.StartPosition, tapRightCollider, cameraToUse)) {
			if(tapScrollingOn) {
				SetVelocity(-400);
			} else if(snappingOn && tapSnappingOn) {
				draggerMenu.DoSnapToRight();
			}
		}
	}

	private void OnFingerDown(FingerDownEvent e) {
		if(WorldModule.Instance().currentHUDManager.CheckIsShowingPopup() && !draggerMenu.overrideAllow) {
			return;
		}
		StopSnap();
		StopVelocity();
	}

	private void OnFingerUp(FingerUpEvent e) {
		if(WorldModule.Instance().currentHUDManager.CheckIsShowingPopup() && !draggerMenu.overrideAllow) {
			return;
		}
		AllowSnap();
	}

	public void LeftArrowPressed() {
		SetVelocity(arrowButtonSwipeMagnitude);
	}

	public void RightArrowPressed() {
		SetVelocity(-arrowButtonSwipeMagnitude);
	}

	private void SetVelocity(float swipeMagnitude) {
		// Example: a 10-pixel drag on a 2048-wide screen gives 10*4*1024/2048 = 20, which is
		// exactly the default cap. The 1024/width factor keeps a swipe's effect proportional
		// across screen widths.
		currentVelocity = swipeMagnitude * touchToMoveModifier;
		currentVelocity = currentVelocity * 1024 / Screen.width;
		currentVelocity = Mathf.Clamp(currentVelocity, -maximumVelocity, maximumVelocity);
	}

	private void ApplyDeceleration() {
		// Moves velocity toward zero by decelerationAmount each frame without crossing it; from 20
		// at 0.3 per frame it stops after 67 frames.
		if(currentVelocity > 0) {
			currentVelocity -= decelerationAmount;
			if(currentVelocity < 0) {
				currentVelocity = 0;
			}
		} else if(currentVelocity < 0) {
			currentVelocity += decelerationAmount;
			if(currentVelocity > 0) {
				currentVelocity = 0;
			}
		}
	}

	private void StopVelocity() {
		currentVelocity = 0;
	}

	private void AllowSnap() {
		// Re-arms snapping after the finger lifts and cancels any snap the menu has in progress.
		if(!snappingOn) {
			return;
		}
		canSnap = true;
		draggerMenu.DoStopSnap();
	}

	/// <summary>
	/// Also zeroes velocity, so touching the screen halts a fling while snapping is on.
	/// </summary>
	private void StopSnap() {
		if(!snappingOn) {
			return;
		}
		canSnap = false;
		draggerMenu.DoStopSnap();
		currentVelocity = 0;
	}

	private void SnapToTarget() {
		if(!snappingOn) {
			return;
		}
		canSnap = false;
		currentVelocity = 0;
		draggerMenu.DoSnap();
	}

}
