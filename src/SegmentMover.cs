/*
 * Keeps a row of street segments wrapping around the camera as it scrolls, and saves the camera's
 * x to PlayerModule every frame and on destroy. On start the camera goes to the saved street
 * position, or to the tutorial item during that tutorial stage. When the camera passes a switch
 * point, the segment at the trailing edge is moved 30 units past the leading one, and both switch
 * points shift by 30.
 */
using UnityEngine;


public class SegmentMover : MonoBehaviour {
	
	public Camera streetCamera;
	public StreetBuilder streetBuilder;
	
	
	private Transform cameraTransform;
	private float currentPos;
	private float switchRightPos;
	private float switchLeftPos;
	
	void Start ()
	{
		cameraTransform = streetCamera.gameObject.transform;
		
		// Crossing x 19.5 moves the leftmost segment to the rightmost x + 30, and the next right
		// trigger becomes 49.5. If the camera starts beyond a trigger, one segment moves per frame
		// until the thresholds catch up.
		switchRightPos = 19.5f;
		switchLeftPos = -19.5f;
		
		Vector3 camPos = streetCamera.transform.localPosition;
		
		camPos.x = PlayerModule.Instance().positionOnStreet;
		
		if (TutorialModule.Instance().currentTutorialStage == TutorialModule.TutorialStage.Events_Street_StoreHighlight)
		{
			camPos.x = TutorialModule.Instance().GetXPosOfTutorialItem();
		}
		
		streetCamera.transform.localPosition = camPos;
	}
	
	void OnDestroy()
	{
		SetSavePos();
	}
	
	void Update ()
	{
		currentPos = GetCurrentPosition();
		SetSavePos();
		
		if(currentPos > switchRightPos)
		{
			switchRightPos+=30f;
			switchLeftPos+=30f;
			
			Transform movingSegment = GetEdgeSegment(true);
			Vector3 mvSegPos = movingSegment.localPosition;
			
			Transform fixedSegment = GetEdgeSegment(false);
			Vector3 fxSegPos = fixedSegment.localPosition;
		
			float newSegPos = fxSegPos.x + 30f;
			
			movingSegment.localPosition = new Vector3(newSegPos,mvSegPos.y,mvSegPos.z);
			
		}
		else if(currentPos< switchLeftPos)
		{
			
			switchRightPos-=30f;
			switchLeftPos-=30f;
			
			Transform movingSegment = GetEdgeSegment(false);
			Vector3 mvSegPos = movingSegment.localPosition;
			
			Transform fixedSegment = GetEdgeSegment(true);
			Vector3 fxSegPos = fixedSegment.localPosition;
		
			float newSegPos = fxSegPos.x - 30f;
			
			movingSegment.localPosition = new Vector3(newSegPos,mvSegPos.y,mvSegPos.z);
			
		}
	}
	
	
	float GetCurrentPosition()
	{
		return cameraTransform.localPosition.x;
	}
	
	void SetSavePos()
	{
		float currentPosSaved = currentPos;
		float rangeCheck = 60f;
		
		if(currentPosSaved < 0)
		{
			// Wraps into the open range -60 to 60 while keeping the sign, so -75 saves as -15 and
			// 130 saves as 10.
			currentPosSaved = (currentPosSaved*-1f)%rangeCheck*-1f;
		}
		else
			currentPosSaved = currentPosSaved %rangeCheck;

		PlayerModule.Instance().positionOnStreet = currentPosSaved;
	}
	
	Transform GetEdgeSegment(bool left)
	{
		int theIndex = 0;
		float pos = streetBuilder.segments[0].localPosition.x;
		
		// A linear scan finds the smallest x when left is true and the largest otherwise. Ties
		// keep the earlier index.
		for(int i = 1;i< streetBuilder.segments.Length;i++)
		{
			float curPos = streetBuilder.segments[i].localPosition.x; 
			if(left == true && curPos < pos)
			{
				pos = curPos;
				theIndex = i;
			}
			if(left == false && curPos > pos)
			{
				pos = curPos;
				theIndex = i;
			}
		}

		return streetBuilder.segments[theIndex];
	}

}
