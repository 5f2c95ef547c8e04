/*
 * Wardrobe carousel built on DraggerMenu. Drags move moverTransform along x within scrollMin to
 * scrollMax and report each new x to the WardrobeDresser. Snaps tween to snapTarget and report the
 * x where they come to rest. SetDelegateObject must be called first, because the delegate is used
 * without a null check.
 */
using System.Collections;
using UnityEngine;

public class WardrobeDraggerMenu : DraggerMenu {
	WardrobeDresser myDelegate;

	public void SetDelegateObject(WardrobeDresser dresser) {
		myDelegate = dresser;
	}

	public override void MoveObject(float velocity) {
		
		// Moving while animating causes problems with item fitting, so disable this for now
		if (!draggingAllowed) {
			return;
		}


		Vector3 position = moverTransform.localPosition;
		float newXPos = position.x + velocity;
		
		// Make sure we don't go too far off to one side
		newXPos = Mathf.Clamp(newXPos, scrollMin, scrollMax);
		
		// Clamping happens before the delegate is told, so it never receives an out-of-range x.
		moverTransform.localPosition = new Vector3(newXPos, position.y, position.z);

		myDelegate.CarouselMoves(newXPos);

		
		base.MoveObject(velocity);
	}

	public override void ResetMove(float pos) {
		
		Reset();
		moverTransform.localPosition = new Vector3(pos, moverTransform.localPosition.y, moverTransform.localPosition.z);
		
		CalculateSnapTarget();
	}

	public override void DoSnap(float duration) {
		
		Hashtable args = new Hashtable();
		args.Add("isLocal", true );
		args.Add("name", "Snap");
		args.Add("x", snapTarget);
		args.Add("easetype", "easeInOutSine");
		// The snap is speed-based rather than timed: at 400 units per second, a 200-unit snap
		// takes 0.5 s.
		args.Add("speed", 400);
		args.Add("oncomplete", "DoSnapComplete");
		args.Add("oncompletetarget", gameObject);
		
		iTween.MoveTo(moverTransform.gameObject, args);
	}

	protected override void DoSnapComplete() {
		myDelegate.CarouselStopsSnap(moverTransform.localPosition.x);
	}
}
