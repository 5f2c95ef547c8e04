/*
 * Runs looping demo animations for the album help pages as soon as the object starts, with no
 * further updates afterwards. Each help topic gets a swipe hint started on its TutorialSwipe, and
 * the resizing, moving and rotating topics also animate their sprite with iTween. Every tween uses
 * a looping type, so it replays from its start and never finishes.
 */
using UnityEngine;
using System.Collections;

public class AlbumHelpAnimations : MonoBehaviour {
	
	public TutorialSwipe flippingPagesSwipe;
	
	public TutorialSwipe resizingSwipe1, resizingSwipe2;
	public tk2dSprite resizingSprite;
	
	public TutorialSwipe movingSwipe;
	public tk2dSprite movingSprite;
	
	public TutorialSwipe rotatingSwipe1, rotatingSwipe2;
	public tk2dSprite rotatingSprite;
	public Transform rotatingPivot;
	
	public TutorialSwipe deletingSwipe;
	public tk2dSprite deletingSprite;
	
	void Start () {
		
		flippingPagesSwipe.StartSwiping(1, -1);
		
		resizingSwipe1.StartSwiping(0, -1);
		resizingSwipe2.StartSwiping(1, -1);
		
		Hashtable ht1 = new Hashtable();
		ht1.Add ("x", 1.3f);
		ht1.Add ("y", 1.3f);
		ht1.Add("time", 1.2f);
		ht1.Add("easeType", "easeInOutSine");
		ht1.Add("isLocal", true);
		ht1.Add("looptype", "loop");
		
		// The resizing sprite grows to 1.3 times its x and y scale over 1.2 s, then the loop
		// resets it and grows it again.
		iTween.ScaleBy(resizingSprite.gameObject, ht1);
		
		movingSwipe.StartSwiping(1, -1);
		
		Hashtable ht2 = new Hashtable();
		ht2.Add ("x", 120);
		ht2.Add("time", 1.2f);
		ht2.Add("easeType", "easeInOutSine");
		ht2.Add("isLocal", true);
		ht2.Add("looptype", "loop");
		
		// The moving sprite travels 120 units along x in 1.2 s, then jumps back and repeats.
		iTween.MoveBy(movingSprite.gameObject, ht2);
		
		Hashtable ht3 = new Hashtable();
		ht3.Add ("z", 1f);
		ht3.Add("time", 2.4f);
		ht3.Add("easeType", "easeInOutSine");
		ht3.Add("isLocal", true);
		ht3.Add("looptype", "loop");
		
		// iTween's RotateBy counts whole turns, so z 1 spins the sprite once every 2.4 s, and the
		// pivot's 0.5 below turns it half a turn in the same time.
		iTween.RotateBy(rotatingSprite.gameObject, ht3);
		
		Hashtable ht4 = new Hashtable();
		ht4.Add ("z", 0.5f);
		ht4.Add("time", 2.4f);
		ht4.Add("easeType", "easeInOutSine");
		ht4.Add("isLocal", true);
		ht4.Add("looptype", "loop");
		
		iTween.RotateBy(rotatingPivot.gameObject, ht4);
		
		deletingSwipe.StartSwiping(1, -1);
	}
}
