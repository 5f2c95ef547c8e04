/*
 * Animates a row of arrow clones as a swipe hint. StartSwiping cancels any pending timers;
 * AddArrow then places one clone every 0.3 s, each 30 units further along, and begins a new row
 * after four steps. RemoveArrows destroys every clone under the holder. The timers use Invoke with
 * method names, so those names must match the methods.
 */
using UnityEngine;

public class TutorialSwipe : MonoBehaviour {
	
	private const float distanceGap = 30f;
	private const float timeGap = 0.3f;
	
	private const int totalArrows = 4;
	
	public GameObject arrowPrefab;
	public Transform newArrowsHolder;
	
	private int numArrows;
	private int numSequences;
	
	private int arrowDirection;
	private float arrowStepGap;
	
	private int totalSequences;
	
	void Awake () {
		// The prefab is a hidden template, and each clone is activated after Instantiate.
		arrowPrefab.SetActive(false);
	}
	
	public void StartSwiping(int direction, int times) { //-1 or 1
		
		CancelInvoke("RemoveArrows");
		CancelInvoke("AddArrow");
		totalSequences = times; // <0 means infinite
		
		arrowDirection = direction;
		arrowStepGap = -distanceGap;
		// Any direction other than 1 steps left (-30); a direction of 1 steps right and also flips
		// the arrow's x scale.
		if(direction == 1) {
			arrowStepGap = distanceGap;
		}
		
		numSequences = 0;
		numArrows = 0;
		
		AddArrow();
		
		//initial popping timeGap 4 times each animating times and then removing
		float popTime = (1.2f * totalSequences);
		popTime += 1f; //plus time to remove
		// With times = 1, arrows appear at 0, 0.3 and 0.6 s, and removal happens at 1.2 + 1 = 2.2
		// s.
		Invoke("RemoveArrows", popTime);
	}
	
	
	private void AddArrow() {
		
		//loop 4
		numArrows++;
		
		// Because the counter is incremented first, the first row uses steps 1 to 3. On wrap, the
		// counter resets to 0 and the same call places an arrow at step 0. With a finite count,
		// earlier rows are not cleared; a negative count clears the holder on each wrap.
		if(numArrows >= totalArrows) {
			//pop again
			numSequences++;
			if(totalSequences >= 0 && numSequences >= totalSequences) {
				//dont pop again
				return;
			}
			
			numArrows = 0;
			
			if(totalSequences < 0) {
				RemoveArrows();				
			}							
		}
		
		
		GameObject newArrow = Instantiate(arrowPrefab) as GameObject;
		newArrow.SetActive(true);
		newArrow.name = "arrow_"+numArrows;
		
		newArrow.transform.parent = newArrowsHolder;
		newArrow.transform.localPosition = new Vector3(numArrows*arrowStepGap, 0, 0);
		
		newArrow.transform.eulerAngles = new Vector3(0, 0, transform.parent.eulerAngles.z);
		
		Vector3 flipLocalScale = newArrow.transform.localScale;
		
		if(arrowDirection == 1) {
			flipLocalScale.x *= -1;
		}
		
		newArrow.transform.localScale = flipLocalScale;
		
		Invoke("AddArrow", timeGap);
	}
	
	private void RemoveArrows() {
		//loop backwards since the array changes every iteration
		for(int i=newArrowsHolder.childCount; i>0; i--) {
			
			GameObject destroyArrow = newArrowsHolder.GetChild(i-1).gameObject;
			DestroyImmediate(destroyArrow);
		}
	}
}
